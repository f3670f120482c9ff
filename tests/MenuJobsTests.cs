/*
 * Drives the menu-side jobs through a GameHarness that takes text commands (send, wait, show, key,
 * quit, pause) and returns what the game printed. The tests then check active screens, texture
 * names, printed lines and the prefs file. Most tests open a harness in a using block, some seeded
 * with tab-separated prefs lines built by Int. The last tests call RecordUtil, OMMessage and
 * GameUtil directly to pin the rules behind the played flows: best-score ordering, the rate prompt
 * on every sixth play, the message text format and the online image list.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 9 to 16 of the start issue (ranking, language, sound, rate prompt, news, exit, ads,
/// records) played through the host's commands, and the rules they rest on.</summary>
public class MenuJobsTests
{
	/// <summary>
	/// Builds one prefs line as key, type and value joined by tab characters, the same form the
	/// prefs file is later searched for; Int("BEST_SCORE0", 900) gives BEST_SCORE0, int and 900
	/// separated by tabs.
	/// </summary>
	static string Int(string key, int value)
	{
		return key + "\tint\t" + value;
	}

	/// <summary>
	/// Returns the name of the main texture of a GameObject field read through game.Field; the
	/// language tests compare these names because each screen's pictures come from a folder per
	/// language code.
	/// </summary>
	static string Picture(GameHarness game, object screen, string field)
	{
		return game.Field<GameObject>(screen, field).renderer.material.mainTexture.name;
	}

	/// <summary>
	/// Reads the audio toggle's StateNum; the sound test expects 1 once sound is off and 0 once it
	/// is back on.
	/// </summary>
	static int ButtonState(GameHarness game, object screen)
	{
		return game.Field<UIStateToggleBtn>(screen, "btnAudio").StateNum;
	}

	/// <summary>A classic game from the menu whose five differences are found at once (500 points);
	/// the next round's time runs out and the end screen has counted the score up.</summary>
	static void PlayClassicGameScoring500(GameHarness game)
	{
		// The two-second wait lets the classic round start before the markers are sent.
		game.Run("send GUIStartMenu StartClassicGame", "wait 2");
		// Five finds sent at once score 100 each, which makes the 500 that the background test
		// later expects as BEST_SCORE0.
		for (int i = 0; i < 5; i++)
			game.Run("send MarkerLeft" + i + " MarkerClicked");
		// 100 seconds covers the next round running out and the end screen counting the score up.
		game.Run("wait 100");
	}

	[Fact]
	public void RankingShowsTheThreeBestScoresAndAboutUsGoesBack()
	{
		// Seeds the three stored best scores so the ranking screen has known values for its three
		// rows.
		using (GameHarness game = GameHarness.WithPrefs(new[] { Int("BEST_SCORE0", 900), Int("BEST_SCORE1", 640), Int("BEST_SCORE2", 70) }))
		{
			string shown = game.Run("send GUIStartMenu GoToRank", "wait 1", "show");
			// show prints each screen with indented field = value lines; CRLF is turned into LF so
			// the multi-line block matches whatever line ending the platform prints.
			Assert.Contains("GUIRanking\n  txtScore1 = 900\n  txtScore2 = 640\n  txtScore3 = 70\n", shown.Replace("\r\n", "\n"));
			// About us replaces the start menu, and its back button brings the menu back.
			game.Run("send GUIRanking ClickBackToMainGUI", "wait 1", "send GUIStartMenu GoToAboutUs", "wait 1");
			Assert.True(game.Active("GUIAboutUs"));
			Assert.False(game.Active("GUIStartMenu"));
			game.Run("send GUIAboutUs ClickBackToMainGUI", "wait 1");
			Assert.False(game.Active("GUIAboutUs"));
			Assert.True(game.Active("GUIStartMenu"));
		}
	}

	[Theory]
	[InlineData("radZH", "ZH", "购买失败。", false)]
	[InlineData("radZA", "ZA", "購買失敗。", true)]
	public void ChosenLanguageSwitchesEveryScreenAndEnglishSwitchesBack(string radio, string code, string failed, bool facebook)
	{
		// Each row pairs a radio button with its picture folder code, the shop's failure text in
		// that language, and whether btnFacebook stays visible.
		using (GameHarness game = new GameHarness())
		{
			GUIStartMenu menu = game.Get<GUIStartMenu>();
			// The change button applies the language while the language screen is still up, so
			// that screen's own title switches before leaving it.
			game.Run("send GUIStartMenu GoToLanguage", "wait 1", "select " + radio, "send GUILanguage btnChangeLanguage");
			Assert.Equal("Languages/" + code + "/imgLanguageTitle", Picture(game, game.Get<GUILanguage>(), "imgTitle"));
			game.Run("send GUILanguage ClickBackToMainGUI", "wait 1");
			Assert.Equal("Languages/" + code + "/imgClassicTitle", Picture(game, menu, "imgClassic"));
			// btnFacebook is visible for the radZA language and hidden for radZH.
			Assert.Equal(facebook, !game.Field<UIBtnWWW>(menu, "btnFacebook").IsHidden());
			game.Run("send GUIStartMenu GoToRank", "wait 1");
			Assert.Equal("Languages/" + code + "/imgRankTitle", Picture(game, game.Get<GUIRanking>(), "imgTitle"));
			// A remove-ads purchase fails in the harness, so the message dialog shows the failure
			// text in the chosen language.
			string shown = game.Run("send GUIRanking ClickBackToMainGUI", "wait 1", "send GUIStartMenu GoTOShop", "wait 1", "send GUIShop BuyRemoveAds", "wait 1", "show");
			Assert.Contains("txtMessage = " + failed, shown);

			// Continue closes the message before leaving the shop; choosing radEN then restores
			// the English pictures and shows btnFacebook again.
			game.Run("send DialogMessage BtnContinueClicked", "send GUIShop ClickBackToMainGUI", "wait 1", "send GUIStartMenu GoToLanguage", "wait 1",
				"select radEN", "send GUILanguage btnChangeLanguage", "send GUILanguage ClickBackToMainGUI", "wait 1");
			Assert.Equal("Languages/EN/imgClassicTitle", Picture(game, menu, "imgClassic"));
			Assert.False(game.Field<UIBtnWWW>(menu, "btnFacebook").IsHidden());
		}
	}

	[Fact]
	public void SoundButtonsTurnMusicAndEffectsOffAndOnAndTheChoiceOutlivesARestart()
	{
		using (GameHarness game = new GameHarness())
		{
			// Switching sound off on the menu pauses the menu music and plays no click sound for
			// the switch itself.
			string switched = game.Run("send GUIStartMenu AudioOnOff");
			Assert.Contains("Audio paused: _Audio/bg_menu", switched);
			Assert.DoesNotContain("Sound:", switched);
			Assert.Equal(1, ButtonState(game, game.Get<GUIStartMenu>()));
			// With sound off, a game and its pause board play neither effects nor music, and the
			// pause board's button already shows the off state.
			string played = game.Run("send GUIStartMenu StartClassicGame", "wait 3", "key escape", "wait 1");
			Assert.DoesNotContain("Sound:", played);
			Assert.DoesNotContain("Audio plays", played);
			Assert.Equal(1, ButtonState(game, game.Get<GUIGamePause>()));

			// Turning sound on from pause resumes the music and plays the click.
			switched = game.Run("send GUIGamePause AudioOnOff");
			Assert.Contains("Audio plays", switched);
			Assert.Contains("Sound: _Audio/ButtonClick", switched);
			Assert.Equal(0, ButtonState(game, game.Get<GUIGamePause>()));
			// Continuing and waiting 95 seconds lets the round run out, and the time-up sound
			// plays now that sound is on.
			Assert.Contains("Sound: _Audio/TimesUp", game.Run("send GUIGamePause ClickContinueGame", "wait 95"));
			Assert.Contains("Audio paused", game.Run("send GUIGameClassicEnd AudioOnOff"));
			Assert.Equal(1, ButtonState(game, game.Get<GUIGameClassicEnd>()));

			// After quit and Start, no music plays and the menu button still shows off, so the
			// choice was kept across the restart.
			game.Run("quit");
			game.Start();
			Assert.DoesNotContain("Audio plays", game.Printed);
			Assert.Equal(1, ButtonState(game, game.Get<GUIStartMenu>()));
		}
	}

	[Theory]
	[InlineData("BtnYesClicked", true)]
	[InlineData("BtnNoClicked", false)]
	public void RatePromptFollowsTheSixthFinishedGame(string answer, bool rated)
	{
		// PLAYED_TIMES of 5 makes the game finished here the sixth.
		using (GameHarness game = GameHarness.WithPrefs(new[] { Int("PLAYED_TIMES", 5) }))
		{
			// 96 seconds ends the round; half a second after returning to the menu the dialog is
			// not up yet, and it shows one second later.
			game.Run("send GUIStartMenu StartClassicGame", "wait 96", "send GUIGameClassicEnd ClickBackToMainGUI", "wait 0.5");
			Assert.False(game.Active("DialogRateNow"));
			Assert.Contains("txtMessage = You have played 6 games!", game.Run("wait 1", "show"));
			// Either answer closes the dialog; only yes opens the store link and sets HAS_RATED.
			string printed = game.Run("send DialogRateNow " + answer, "wait 1");
			Assert.False(game.Active("DialogRateNow"));
			Assert.Equal(rated, printed.Contains("Open URL: market://details?id=com.quatevio.battlefindthedifference2"));
			Assert.Equal(rated, PrefsUtil.GetBool("HAS_RATED"));
		}
	}

	[Fact]
	public void NewsTabSlidesUpOnEveryThirdShowingOfTheMenuAndOpensItsLink()
	{
		using (GameHarness game = new GameHarness())
		{
			// The news panel's y position tells its state: -640 is slid down and -426 is slid up.
			Transform news = game.Find("DialogNews").transform;
			// Counting the start, this return is the second showing of the menu, so the tab stays
			// down.
			game.Run("send GUIStartMenu GoToRank", "wait 1", "send GUIRanking ClickBackToMainGUI", "wait 3");
			Assert.Equal(-640f, news.localPosition.y, 1);
			// The third showing slides the tab up.
			game.Run("send GUIStartMenu GoToRank", "wait 1", "send GUIRanking ClickBackToMainGUI", "wait 3");
			Assert.Equal(-426f, news.localPosition.y, 1);

			// BtnNewsClicked toggles the tab down and up, and the cross slides it down.
			game.Run("send DialogNews BtnNewsClicked", "wait 1");
			Assert.Equal(-640f, news.localPosition.y, 1);
			game.Run("send DialogNews BtnNewsClicked", "wait 1");
			Assert.Equal(-426f, news.localPosition.y, 1);
			game.Run("send DialogNews BtnCrossClicked", "wait 1");
			Assert.Equal(-640f, news.localPosition.y, 1);
			game.Run("send DialogNews BtnNewsClicked", "wait 1");
			// Tapping the content opens its store link and slides the tab down.
			Assert.Contains("Open URL: market://details?id=com.quatevio.battleludoonlinev2", game.Run("send DialogNews BtnContentClicked"));
			Assert.Equal(-640f, news.localPosition.y, 1);
		}
	}

	[Fact]
	public void BackKeyOnTheMenuQuitsStoringRecordsAndTheExitDialogPausesUntilCancel()
	{
		using (GameHarness game = new GameHarness())
		{
			GameObject exit = game.Find("DialogExit");
			game.Run("send GUIStartMenu StartClassicGame", "wait 3");
			// Shown directly through AnimUtil, the exit dialog pauses the round: GetTimeLeft stays
			// the same across two seconds.
			AnimUtil.GetInstance().ShowPopUpBoardAnim(exit, 0);
			GUIGameClassic classic = game.Get<GUIGameClassic>();
			float used = classic.GetTimeLeft();
			game.Run("wait 2");
			Assert.Equal(used, classic.GetTimeLeft());
			// Cancel hides the dialog and the round runs again; GetTimeLeft grows, so it counts
			// time used.
			game.Run("send DialogExit CancelExit", "wait 1");
			Assert.False(exit.active);
			Assert.True(classic.GetTimeLeft() > used);

			AnimUtil.GetInstance().ShowPopUpBoardAnim(exit, 0);
			// ExitNow prints the quit line and the harness marks the program ended.
			Assert.Contains("Application quit", game.Run("wait 1", "send DialogExit ExitNow"));
			Assert.True(game.Program.Ended);

			// After a restart, escape on the menu quits at once, and the sound-off choice made
			// just before is already in the prefs file.
			game.Start();
			Assert.Contains("Application quit", game.Run("send GUIStartMenu AudioOnOff", "key escape"));
			Assert.True(game.Program.Ended);
			Assert.Contains("PLAY_SOUND\tint\t0", File.ReadAllText(game.PrefsFile));
		}
	}

	[Fact]
	public void BannerShowsASecondIntoAGameAndAnInterstitialFollowsAFinishedGame()
	{
		using (GameHarness game = new GameHarness())
		{
			// The banner appears between 0.9 and 1.1 seconds into the game.
			Assert.DoesNotContain("Ad banner", game.Run("send GUIStartMenu StartClassicGame", "wait 0.9"));
			Assert.Contains("Ad banner shown", game.Run("wait 0.2"));
			// The interstitial is requested during the game but shown only once the finished game
			// goes back to the menu.
			Assert.Contains("Interstitial requested", game.Run("wait 3"));
			Assert.Contains("Ad banner hidden", game.Run("wait 95"));
			Assert.Contains("Interstitial shown", game.Run("send GUIGameClassicEnd ClickBackToMainGUI", "wait 1"));

			// VS games show the banner too, and leaving through the pause board hides it.
			Assert.Contains("Ad banner shown", game.Run("send GUIStartMenu StartVSGame", "wait 2"));
			Assert.Contains("Ad banner hidden", game.Run("key escape", "wait 1", "send GUIGamePause ClickBackToMainGUI", "wait 1"));
		}
	}

	/// <summary>The long side decides whether there are ads, the diagonal in inches which banner.</summary>
	[Theory]
	[InlineData("480", "320", "160", false, null)]
	[InlineData("480", "800", "240", false, "phone_320x50")]
	[InlineData("1280", "800", "160", false, "tablet_728x90")]
	[InlineData(null, null, null, true, null)]
	public void AdsFollowTheScreenAndTheirRemoval(string width, string height, string dpi, bool removed, string banner)
	{
		// Screen size and DPI go to the harness as named settings. Traced through the rows:
		// 480x320 at 160 dpi has a long side of 480 and gets no ads; 480x800 at 240 dpi is about
		// 3.9 inches across and gets the phone banner; 1280x800 at 160 dpi is about 9.4 inches and
		// gets the tablet banner. The null row tests removal only.
		using (GameHarness game = new GameHarness("SCREEN_WIDTH", width, "SCREEN_HEIGHT", height, "SCREEN_DPI", dpi))
		{
			if (removed)
			{
				// A successful remove-ads purchase followed by a restart must keep banner and
				// interstitial off after the reload.
				IABAndroidManager.RaisePurchaseSucceeded(GUIShop.Product_RemoveAds);
				game.Run("quit");
				game.Start();
			}
			string printed = game.Run("send GUIStartMenu StartClassicGame", "wait 5");
			if (banner == null)
			{
				Assert.DoesNotContain("Ad banner", printed);
				Assert.DoesNotContain("Interstitial", printed);
			}
			else
			{
				Assert.Contains("Ad banner created: " + banner, printed);
				Assert.Contains("Interstitial requested", printed);
			}
		}
	}

	[Fact]
	public void BackgroundStoresTheBestScoresTheSoundChoiceAndTheLeaveTime()
	{
		using (GameHarness game = new GameHarness())
		{
			// Sound off, then a 500-point game; pause stands for the app going to the background,
			// which writes the prefs file.
			game.Run("send GUIStartMenu AudioOnOff");
			PlayClassicGameScoring500(game);
			game.Run("pause");
			string prefs = File.ReadAllText(game.PrefsFile);
			Assert.Contains("BEST_SCORE0\tint\t500", prefs);
			Assert.Contains("PLAY_SOUND\tint\t0", prefs);
			// The leave time is matched only on today's date, so the test does not depend on the
			// clock time it ran at.
			Assert.Contains("LAST_LEAVE_TIME\tstring\t" + DateTime.Now.ToString("MM/dd/yyyy"), prefs);

			// A restart reads the stored best score back into the ranking's first row.
			game.Start();
			Assert.Contains("txtScore1 = 500", game.Run("send GUIStartMenu GoToRank", "wait 1", "show"));
		}
	}

	[Theory]
	[InlineData(400, 400, 300, 200)]
	[InlineData(250, 300, 250, 200)]
	[InlineData(150, 300, 200, 150)]
	[InlineData(50, 300, 200, 100)]
	public void BestScoresKeepTheThreeHighestInOrder(int score, int first, int second, int third)
	{
		// Stored scores are 300, 200 and 100. For example, 250 goes between 300 and 200 and pushes
		// 100 out, 400 goes first, and 50 changes nothing.
		using (GameHarness game = GameHarness.WithPrefs(new[] { Int("BEST_SCORE0", 300), Int("BEST_SCORE1", 200), Int("BEST_SCORE2", 100) }))
		{
			RecordUtil records = RecordUtil.GetInstance();
			records.SetBestScore(score);
			Assert.Equal(new[] { first, second, third }, new[] { records.GetBestScore(0), records.GetBestScore(1), records.GetBestScore(2) });
		}
	}

	[Theory]
	[InlineData(5, false, true)]
	[InlineData(6, false, false)]
	[InlineData(11, true, false)]
	public void RatePromptIsAskedForOnEverySixthPlayUntilRated(int playedBefore, bool rated, bool asked)
	{
		// 5 played becomes 6 and the prompt is due; 6 becomes 7 and it is not; 11 becomes 12, but
		// HAS_RATED stops it.
		using (GameHarness game = GameHarness.WithPrefs(new[] { Int("PLAYED_TIMES", playedBefore), Int("HAS_RATED", rated ? 1 : 0) }))
		{
			RecordUtil.GetInstance().AddPlayedTimes();
			Assert.Equal(asked, RecordUtil.GetInstance().needDisplayRateNowDialog);
		}
	}

	[Fact]
	public void MessagesJoinSenderAndPairsAndReadBackWithDefaults()
	{
		// ToString writes the sender, then each key and value in the order added, all joined by
		// the -`# separator; a bool prints as True.
		OMMessage message = new OMMessage("host");
		message.AddInteger("round", 3);
		message.AddBoolean("ready", true);
		message.AddString("images", "3,0,7");
		string text = message.ToString();
		Assert.Equal("host-`#round-`#3-`#ready-`#True-`#images-`#3,0,7", text);

		// Parsing restores each value; a missing key gives -1 for numbers, false for booleans and
		// an empty string for text.
		OMMessage read = OMMessage.GetMessageObject(text);
		Assert.Equal("host", read.sender);
		Assert.Equal(3, read.GetInteger("round"));
		Assert.True(read.GetBoolean("ready"));
		Assert.Equal("3,0,7", read.GetString("images"));
		Assert.Equal(-1, read.GetInteger("score"));
		Assert.Equal(-1d, read.GetDouble("time"));
		Assert.False(read.GetBoolean("lost"));
		Assert.Equal(string.Empty, read.GetString("name"));
	}

	[Fact]
	public void MessageParsingDropsATrailingUnpairedComponent()
	{
		// Items after the sender are read in pairs, so a lone key at the end is dropped and not
		// written again; a sender alone round-trips, and an empty string gives null.
		OMMessage read = OMMessage.GetMessageObject("host-`#round-`#3-`#extra");
		Assert.Equal(3, read.GetInteger("round"));
		Assert.Equal("host-`#round-`#3", read.ToString());
		Assert.Equal("host", OMMessage.GetMessageObject("host").ToString());
		Assert.Null(OMMessage.GetMessageObject(string.Empty));
	}

	[Fact]
	public void OnlineImageListRoundTripsThroughItsString()
	{
		using (GameHarness game = new GameHarness())
		{
			// The list is set from comma-separated ids; GetNextRoundImageId returns 3, the first
			// id, and an empty list gives -1.
			GameUtil util = GameUtil.GetInstance();
			util.SetOnlineImageList("3,0,7");
			Assert.Equal("3,0,7", util.GetOnlineImageListStr());
			Assert.Equal(3, util.GetNextRoundImageId());
			util.SetOnlineImageList(string.Empty);
			Assert.Equal(string.Empty, util.GetOnlineImageListStr());
			Assert.Equal(-1, util.GetNextRoundImageId());
		}
	}
}
