/*
 * Runs the Logo scene against a local HTTP listener and checks that the ad panel opens with the
 * right picture, or closes when there is no ad to show. The constructor gives each test a new
 * port, listener and scene. Each test then changes what the listener serves and ticks until the
 * panel settles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Logo scene's house ad, against an ad host on 127.0.0.1 serving stubs/ads.
public class LogoTests : IDisposable
{
	const string List = "sys_advertise.txt";
	readonly HttpListener host = new HttpListener();
	readonly Dictionary<string, byte[]> files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "ads")).ToDictionary(Path.GetFileName, File.ReadAllBytes);
	readonly LogoUI logo;
	readonly TestWWW ad;
	bool hang;

	public LogoTests()
	{
		// Port 0 makes the system pick a free port, which is read and then released for the
		// HttpListener to bind.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		host.Prefixes.Add(url);
		host.Start();
		// Serve loops on a pool thread; Dispose closes the listener, after which GetContext throws
		// and the loop ends.
		Task.Run(Serve);
		// Static state shared across tests is reset here, since other tests may have set it.
		Global.showMyAd = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Logo(url);
		logo = GameObject.Find("LogoUI").GetComponent<LogoUI>();
		ad = GameObject.Find("Ad").GetComponent<TestWWW>();
	}

	public void Dispose() => host.Close();

	void Serve()
	{
		while (true)
		{
			var context = host.GetContext();
			string file = context.Request.Url.AbsolutePath.TrimStart('/');
			// While hang is set, each request is taken but never answered, so the client keeps
			// waiting.
			if (hang) continue;
			if (files.TryGetValue(file, out byte[] body)) context.Response.OutputStream.Write(body);
			else context.Response.StatusCode = 404;
			context.Response.Close();
		}
	}

	// Serves the ad list with only the ad_admob rows that keep() passes.
	void ServeRows(Func<string, bool> keep)
	{
		var rows = Encoding.UTF8.GetString(files[List]).Split('\n').Where(row => !row.StartsWith("ad_admob") || keep(row));
		files[List] = Encoding.UTF8.GetBytes(string.Join("\n", rows));
	}

	void Until(Func<bool> done)
	{
		// At most 200 ticks of 0.05 s, ten seconds of game time, with a short real sleep so
		// downloads can finish between ticks.
		for (int i = 0; i < 200 && !done(); i++)
		{
			Engine.Tick(0.05f);
			Thread.Sleep(10);
		}
	}

	// ad_04 is bundled and closed by its button; ad_09 is downloaded and clicked, which opens its link.
	[Theory]
	[InlineData("ad_04", 320, 100, false)]
	[InlineData("ad_09", 300, 250, true)]
	public void ShowsTheRowsImageAndClosesOnAClick(string pic, float width, float height, bool downloaded)
	{
		ServeRows(row => row.Contains(pic));
		Until(() => logo.adPanel.activeSelf);
		Rect rect = ad.img.GetComponent<Image>().sprite.rect;
		Assert.Equal((width, height), (rect.width, rect.height));
		string log = GameTests.Output((downloaded ? ad.img : ad.close).onClick.Invoke);
		// Clicking the downloaded ad must log its link; closing the bundled ad with its button
		// must not.
		Assert.Equal(downloaded, log.Contains("OpenURL https://example.com/" + pic + "\n"));
		Assert.False(logo.adPanel.activeSelf);
		Assert.True(Global.showMyAd);
	}

	[Theory]
	[InlineData("closed before")]
	[InlineData("no network")]
	[InlineData("failed list")]
	[InlineData("no enabled row")]
	[InlineData("no answer in 6 s")]
	[InlineData("failed image")]
	public void ClosesWhenThereIsNoAd(string why)
	{
		Global.showMyAd = why == "closed before";
		if (why == "no network") Application.internetReachability = NetworkReachability.NotReachable;
		if (why == "failed list") files.Remove(List);
		if (why == "no enabled row") ServeRows(row => row.EndsWith("\t0"));
		if (why == "failed image") { ServeRows(row => row.Contains("ad_09")); files.Remove("ad_09.png"); }
		hang = why == "no answer in 6 s";
		// The panel is opened by hand, so each case shows the scene closing it.
		logo.adPanel.SetActive(true);
		Until(() => !logo.adPanel.activeSelf);
		Assert.False(logo.adPanel.activeSelf);
		Assert.True(Global.showMyAd);
	}
}
