/*
 * Builds the Game scene over prefs written to a fresh folder, drives it with ticks of a chosen
 * length, and checks what the scripts do to transforms, colours, digits, panels and buttons. The
 * prefs file is written before the scene is built, so scripts that read PlayerPrefs on their first
 * tick see it. Tests run one at a time because the engine, Time and Global are static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	// Builds the Game scene with these saved prefs and runs its first frame.
	static UICtrl Load(string prefs = "", float deltaTime = 1 / 60f)
	{
		// Each load gets its own folder, so prefs from an earlier test are never read.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), prefs);
		Scenes.Game();
		Engine.Tick(deltaTime);
		return GameObject.Find("UI").GetComponent<UICtrl>();
	}

	static Transform Find(string name) => GameObject.Find(name).transform;

	static void Frames(int count, float deltaTime)
	{
		for (int i = 0; i < count; i++) Engine.Tick(deltaTime);
	}

	/// <summary>
	/// Catches what is printed, since Debug.Log, OpenURL and PlayClipAtPoint all write to the
	/// console here; LogoTests uses it too.
	/// </summary>
	internal static string Output(Action action)
	{
		var console = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		action();
		Console.SetOut(console);
		return writer.ToString();
	}

	/// <summary>
	/// Reads the digit after "num" in each child's name, clones included, in child order, so
	/// "num3(Clone)" gives 3.
	/// </summary>
	static string Digits(Transform row) => string.Concat(Enumerable.Range(0, row.childCount).Select(i => row.GetChild(i).gameObject.name[3]));

	[Fact]
	public void SkyAndPropTurnAboutWorldUp()
	{
		Load("", 1);
		Frames(9, 1);
		// Ten frames of 1 s (Load's one and nine more) give 1 degree a second for the sky and 50
		// for the prop.
		Assert.Equal(10, Find("Sky").eulerAngles.y, 3);
		Assert.Equal(500, Find("Prop").eulerAngles.y, 3);
	}

	[Fact]
	public void HeadIdxPicksTheCharacterForTheCameraAndAnIndexPastTheEndAnyOne()
	{
		Load("headIdx=1");
		var players = Find("RandomPlayer").GetComponent<RandomPlayer>().players;
		Assert.Equal(new[] { false, true, false }, players.Select(p => p.activeSelf));
		Assert.Same(players[1].GetComponent<CharacterController>(), Find("Main Camera").GetComponent<FollowTarget>().char_ctrl);
		var picked = new HashSet<string>();
		for (int i = 0; i < 30; i++)
		{
			Load("headIdx=3");
			var shown = Find("RandomPlayer").GetComponent<RandomPlayer>().players.Single(p => p.activeSelf);
			Assert.Same(shown.transform, Find("Main Camera").GetComponent<FollowTarget>().target);
			picked.Add(shown.name);
		}
		// Each of the three is picked at random, so 30 loads miss one of them with a chance of
		// about 3 × (2/3)^30, near 1.5 in 100,000.
		Assert.Equal(3, picked.Count);
	}

	[Fact]
	public void CameraKeepsItsOffsetAsTheCharacterMoves()
	{
		Load("headIdx=2");
		Transform player = Find("Player2"), camera = Find("Main Camera");
		Vector3 offset = camera.position - player.position;
		player.position += new Vector3(5, 1, -2);
		Engine.Tick(1 / 60f);
		Assert.Equal(player.position + offset, camera.position);
	}

	[Fact]
	public void PropCameraEasesBehindAndAboveThePropAndLooksAtIt()
	{
		Load();
		Transform camera = Find("Prop Camera"), prop = Find("Prop");
		// One frame of 1/60 s is expected to lift the camera 2/60 of the way from 0 to a height of
		// 5.
		Assert.Equal(5 * 2 / 60f, camera.position.y, 4);
		Frames(600, 1 / 60f);
		Vector3 d = camera.position - prop.position;
		Assert.Equal(5, d.y, 2);
		Assert.Equal(10, Math.Sqrt(d.x * d.x + d.z * d.z), 3);
		// Five above and ten behind give a downward pitch of atan(5/10), about 26.57 degrees.
		Assert.Equal(Math.Atan(0.5) * 180 / Math.PI, camera.eulerAngles.x, 3);
	}

	[Fact]
	public void CubeGoesFromRedToBlueInASecond()
	{
		Load("", 0.25f);
		var cube = Find("Cube").GetComponent<MeshRenderer>();
		// A quarter second in, the colour is a quarter of the way from red to blue; two more
		// seconds hold it at blue.
		Assert.Equal(new Color(0.75f, 0, 0.25f, 1), cube.material.color);
		Frames(2, 1);
		Assert.Equal(Color.blue, cube.material.color);
	}

	[Fact]
	public void ShowNumLaysOutTheDigitsAndBounces()
	{
		var ui = Load();
		Assert.Equal("0", Digits(ui.pos1));
		ui.showNum(305);
		Engine.Tick(0.2f);
		Assert.Equal("305", Digits(ui.pos1));
		float x = ui.pos1.localPosition.x;
		// The 3 is 26 wide and the 0 is 20, and each is followed by a gap of 6, so the digits
		// start at x, x + 32 and x + 58.
		Assert.Equal(new[] { x, x + 26 + 6, x + 26 + 6 + 20 + 6 }, Enumerable.Range(0, 3).Select(i => ui.pos1.GetChild(i).localPosition.x));
		Assert.Equal(0.6f, ui.pos1.localScale.x, 3);
		Engine.Tick(0.2f);
		Assert.Equal(1.3f, ui.pos1.localScale.y, 3);
		Engine.Tick(0.2f);
		Assert.Equal(1, ui.pos1.localScale.x, 3);
	}

	[Fact]
	public void OverPanelCountsUpShowsTheBestAndRevealsItsButtons()
	{
		var ui = Load("bestScore=7");
		Global.score = 23;
		ui.showOverImage();
		Assert.False(ui.scorePanle.activeSelf);
		Assert.True(ui.overPanle.activeSelf);
		var shown = new List<string> { Digits(ui.pos_1) };
		for (int i = 0; i < 6; i++)
		{
			Engine.Tick(0.05f);
			shown.Add(Digits(ui.pos_1));
		}
		// With 23 to reach, the count climbs by 4 each tick of 0.05 s and stops at 23 instead of
		// going on to 24.
		Assert.Equal(new[] { "0", "4", "8", "12", "16", "20", "23" }, shown);
		Assert.Equal("7", Digits(ui.pos_2));
		Engine.Tick(0.05f);
		Assert.True(ui.rateBtn.gameObject.activeSelf);
		Assert.False(ui.topBtn.gameObject.activeSelf);
		Frames(6, 0.05f);
		Assert.True(ui.topBtn.gameObject.activeSelf);
	}

	[Fact]
	public void TogglesShowAndHideTheWrongMarkPlayButtonAndTips()
	{
		var ui = Load();
		ui.showWrongImage(true);
		ui.showPlayBtn(false);
		ui.hideTipImage();
		var shown = new[] { ui.wrong, ui.goBtn.gameObject, ui.leftImg.gameObject, ui.rightImg.gameObject };
		Assert.Equal(new[] { true, false, false, false }, shown.Select(o => o.activeSelf));
	}

	[Fact]
	public void ButtonsLoadTheLevelsRateAndPlayTheClick()
	{
		var ui = Load();
		ui.goBtn.onClick.Invoke();
		Assert.Equal("Game", Application.loadedLevelName);
		ui.homeBtn.onClick.Invoke();
		Assert.Equal("Logo", Application.loadedLevelName);
		string log = Output(() => { ui.rateBtn.onClick.Invoke(); ui.topBtn.onClick.Invoke(); });
		string click = "PlayClipAtPoint click at " + ui.transform.position;
		// Three lines are expected from the two clicks, in this order: a click sound, the rate
		// page, then another click sound.
		Assert.Equal(new[] { click, "OpenURL " + Global.rateUrl, click }, log.Split('\n', StringSplitOptions.RemoveEmptyEntries));
	}
}
