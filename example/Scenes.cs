// The engine's part for the start: builds the Logo or Game scene as its scene file would hold it, then runs its frames.
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Scenes
{
	public static void Main(string[] args)
	{
		// With "Logo" as the first argument the Logo scene is built, its ad host taken from the
		// second argument or the local default; any other argument, or none, builds Game.
		if (args.Length > 0 && args[0] == "Logo")
			Logo(args.Length > 1 ? args[1] : "http://127.0.0.1:8000/");
		else
			Game();
		// 420 ticks of 1/60 s give seven seconds of game time, and the sleep between ticks lets
		// downloads, which run in real time, keep roughly in step.
		for (int i = 0; i < 7 * 60; i++)
		{
			Engine.Tick(1 / 60f);
			Thread.Sleep(1000 / 60);
		}
		Engine.Print();
	}

	public static void Logo(string adHost)
	{
		Engine.Clear();
		Add<RotaSky>("Sky");
		// The ad panel starts inactive, so its children AdImage and AdClose stay hidden until
		// LogoUI turns it on.
		var panel = Add<Transform>("AdPanel", null, false);
		Add<LogoUI>("LogoUI").adPanel = panel.gameObject;
		var ad = Add<TestWWW>("Ad");
		ad.fileUrl = adHost;
		// The Button is added beside the Image, so img is a button whose object also holds the ad
		// picture.
		ad.img = Add<Image>("AdImage", panel).gameObject.AddComponent<Button>();
		ad.close = Add<Button>("AdClose", panel);
	}

	public static void Game()
	{
		Engine.Clear();
		Add<RotaSky>("Sky");
		var prop = Add<RoateProp>("Prop").transform;
		Add<MeshRenderer>("Cube").gameObject.AddComponent<testt>();
		var picker = Add<RandomPlayer>("RandomPlayer");
		picker.players = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			picker.players[i] = Add<CharacterController>("Player" + i, null, false).gameObject;
			// The players stand at x = -4, 0 and 4 for i = 0, 1 and 2, all at z = 10, and start
			// inactive.
			picker.players[i].transform.position = new Vector3(4 * i - 4, 0, 10);
		}
		picker.follow = Add<FollowTarget>("Main Camera");
		picker.follow.transform.position = new Vector3(0, 3, 4);
		var propCamera = Add<SmoothFollow>("Prop Camera");
		// The damping fields are private, so they are set through SetField, and a misspelt name
		// makes it throw.
		SetField(propCamera, "target", prop);
		SetField(propCamera, "rotationDamping", 3f);
		SetField(propCamera, "heightDamping", 2f);

		var ui = Add<UICtrl>("UI");
		ui.clickClip = new AudioClip { name = "click" };
		var prefabs = Add<Transform>("Prefabs", null, false);
		ui.numList = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			var digit = Add<Image>("num" + i, prefabs);
			// Each digit has its own width, from 20 for num0 up to 38 for num9, so the spacing can
			// be checked digit by digit.
			digit.rectTransform.sizeDelta = new Vector2(20 + 2 * i, 40);
			ui.numList[i] = digit.gameObject;
		}
		ui.scorePanle = Add<Transform>("ScorePanel").gameObject;
		ui.pos1 = Add<Transform>("Score", ui.scorePanle.transform);
		ui.pos1.localPosition = new Vector3(-20, 300, 0);
		var over = Add<Transform>("OverPanel", null, false);
		ui.overPanle = over.gameObject;
		ui.pos_1 = Add<Transform>("OverScore", over);
		ui.pos_2 = Add<Transform>("BestScore", over);
		ui.pos_2.localPosition = new Vector3(0, -100, 0);
		ui.wrong = Add<Transform>("Wrong", null, false).gameObject;
		ui.goBtn = Add<Button>("GoBtn");
		ui.homeBtn = Add<Button>("HomeBtn", over);
		ui.rateBtn = Add<Button>("RateBtn", over, false);
		ui.topBtn = Add<Button>("TopBtn", over, false);
		ui.leftImg = Add<Image>("LeftTip");
		ui.rightImg = Add<Image>("RightTip");
	}

	// A new object under parent with a component T; a Transform is the one every object has.
	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		var o = new GameObject(name);
		o.transform.SetParent(parent);
		o.SetActive(active);
		// A fresh object holds only its Transform, so Add<Transform> returns that one, and any
		// other type gets a new component.
		return o.GetComponent<T>() ?? o.AddComponent<T>();
	}

	// The engine sets a script's private serialized fields.
	static void SetField(object script, string field, object value)
	{
		// Only non-public instance fields match; a public or missing field gives a null FieldInfo,
		// and SetValue then throws.
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
	}
}
