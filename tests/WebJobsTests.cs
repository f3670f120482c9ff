/*
 * Runs the game through GameHarness against a local WebServer that answers each request from files
 * the test writes into a fresh temp folder, and checks the server's request log. Each test writes
 * its replies with Reply before starting the game, because the requests go out during the first
 * seconds of a run. The constructor starts the server on a free port and builds the proxy address.
 * Dispose stops the server and deletes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Region, news and new version, with the web server stand-in answering from a folder of replies
/// the test writes, and the game's requests sent to it through HTTP_PROXY.
/// </summary>
public sealed class WebJobsTests : IDisposable
{
	const string Region = "api/get_region.php";
	const string Info = "find_the_difference_2/get_info.php";
	/// <summary>
	/// Prefix of the logged info request. Tests append the stored region, so a start with region EU
	/// logs this text followed by EU 200 OK.
	/// </summary>
	const string AskInfo = "GET http://api.example-games.example/find_the_difference_2/get_info.php?device=A&version=5&region=";
	/// <summary>
	/// A new Guid per instance gives each test its own folder, since xUnit creates a new class
	/// instance for every test.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-web-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TcpListener server;
	readonly string proxy;

	public WebJobsTests()
	{
		Directory.CreateDirectory(folder);
		// Port 0 lets the system pick a free port. Synchronized serializes calls on the log, which
		// matters if the server writes to it from other threads.
		server = WebServer.Start(0, folder, TextWriter.Synchronized(log));
		// The actual port is known only after the start, so it is read back from LocalEndpoint.
		proxy = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
	}

	void Reply(string path, string text)
	{
		// Creates any parent folders of the reply path, such as the one for the info reply, before
		// the file is written.
		Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, path)));
		File.WriteAllText(Path.Combine(folder, path), text);
	}

	/// <summary>A first start, its requests answered.</summary>
	GameHarness Start()
	{
		GameHarness game = new GameHarness("HTTP_PROXY", proxy);
		// The tests read the log and the game state only after this two-second wait.
		game.Run("wait 2");
		return game;
	}

	[Fact]
	public void FirstStartStoresTheRegionThenAsksForTheInfoWithIt()
	{
		Reply(Region, "{\"region\":\"EU\"}");
		Reply(Info, "{}");
		using (GameHarness game = Start())
		{
			Assert.Equal("EU", PlayerPrefs.GetString(PrefName.REGION));
			// Carriage returns are removed so the expected newline between the two log entries
			// matches on any platform.
			Assert.Contains("get_region.php 200 OK\n" + AskInfo + "EU 200 OK", log.ToString().Replace("\r", ""));
		}
	}

	[Fact]
	public void LaterStartAsksForTheInfoAtOnce()
	{
		Reply(Region, "{\"region\":\"EU\"}");
		Reply(Info, "{}");
		using (GameHarness game = Start())
		{
			game.Run("quit");
			// Clearing the log leaves only the requests of the second start for the assertions
			// below.
			log.GetStringBuilder().Clear();
			game.Start();
			game.Run("wait 2");
			Assert.StartsWith(AskInfo + "EU 200 OK", log.ToString());
			// The region stored by the first start lets the second start skip the region request.
			Assert.DoesNotContain("get_region", log.ToString());
		}
	}

	[Theory]
	[InlineData("news1.png", "http://news.example/news1.png")]
	[InlineData("missing.png", "Languages/EN/news_ludo_android")]
	public void NewsTabShowsThePictureAndOpensTheLink(string picture, string shown)
	{
		Reply(Region, "{\"region\":\"EU\"}");
		Reply(Info, "{\"path\":\"http://news.example/" + picture + "\",\"link\":\"http://news.example/promo\"}");
		Reply("news1.png", "PNG");
		// The third showing of the menu slides the news up with the built-in picture, before the info.
		using (GameHarness game = GameHarness.WithPrefs(new[] { "NEWS_COUNTER\tint\t2" }, "HTTP_PROXY", proxy))
		{
			game.Run("wait 3", "send DialogNews BtnNewsClicked", "wait 1", "send DialogNews BtnNewsClicked", "wait 2");
			// The server has a news1.png file but none for missing.png, so in that case the
			// built-in picture stays.
			Assert.Equal(shown, game.Get<DialogNews>().imgContent.renderer.material.mainTexture.name);
			Assert.Contains("Open URL: http://news.example/promo", game.Run("send DialogNews BtnContentClicked"));
		}
	}

	[Theory]
	[InlineData("BtnYesClicked", "Open URL: market://details?id=com.quatevio.battlefindthedifference2\n")]
	[InlineData("BtnNoClicked", "")]
	public void NewVersionDialogYesOpensTheStoreNoCloses(string button, string opened)
	{
		Reply(Region, "{\"region\":\"EU\"}");
		Reply(Info, "{\"new\":true}");
		using (GameHarness game = Start())
		{
			Assert.Contains("DialogNewVersionFound\n  txtMessage = A new version is available. Update now?", game.Run("show").Replace("\r", ""));
			// Both buttons play the click sound. Only the yes button adds the open-URL line after
			// it.
			Assert.Equal("Sound: _Audio/ButtonClick\n" + opened, game.Run("send DialogNewVersionFound " + button).Replace("\r", ""));
			Assert.False(game.Active("DialogNewVersionFound"));
		}
	}

	[Theory]
	[InlineData(null)]
	[InlineData("<html>Service Unavailable</html>")]
	public void ServerDownOrNotJsonStoresNothingAndTheGameRunsOn(string reply)
	{
		// A null reply stops the server so the requests fail. Otherwise the region reply is HTML
		// that isn't JSON.
		if (reply == null)
			server.Stop();
		else
			Reply(Region, reply);
		Reply(Info, "{\"new\":true}");
		using (GameHarness game = Start())
		{
			Assert.False(PlayerPrefs.HasKey(PrefName.REGION));
			// Without a stored region the info request is never sent, so the new flag in its reply
			// can't show the dialog.
			Assert.DoesNotContain("get_info", log.ToString());
			Assert.False(game.Active("DialogNewVersionFound"));
			game.Run("send GUIStartMenu StartClassicGame");
			Assert.True(game.Active("GUIGameClassic"));
		}
	}

	[Fact]
	public void RegionReplyWithoutRegionAsksForNoInfo()
	{
		// The key is country rather than region, so the reply parses but yields no region.
		Reply(Region, "{\"country\":\"EU\"}");
		Reply(Info, "{\"new\":true}");
		using (GameHarness game = Start())
		{
			Assert.Contains("get_region.php 200 OK", log.ToString());
			Assert.DoesNotContain("get_info", log.ToString());
			Assert.False(game.Active("DialogNewVersionFound"));
		}
	}

	[Fact]
	public void InfoWithoutNewShowsNoDialog()
	{
		Reply(Region, "{\"region\":\"EU\"}");
		Reply(Info, "{\"path\":\"http://news.example/news1.png\",\"link\":\"http://news.example/promo\"}");
		using (GameHarness game = Start())
		{
			Assert.Contains(AskInfo + "EU 200 OK", log.ToString());
			Assert.False(game.Active("DialogNewVersionFound"));
		}
	}

	public void Dispose()
	{
		server.Stop();
		// The recursive delete also removes every reply file written by Reply.
		Directory.Delete(folder, true);
	}
}
