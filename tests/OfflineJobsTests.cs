/*
 * Plays the offline jobs (start menu, daily bonus, classic rounds, items, end screen, pause, local
 * VS and shop) through GameHarness commands and checks screens, texts, textures, timings and the
 * RecordUtil counts. Helpers seed prefs lines: Prefs adds item counts and a leave time. Classic
 * starts a running first round, and WinMatch plays a VS side to three round wins. GetTimeLeft
 * grows as a round runs, and RoundTime divides it by the time bar's y scale to recover the round's
 * length.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 3, jobs 1 to 8 (start, daily bonus, classic mode, items and end, pause, local VS, shop)
/// played through the host's commands, and the rules they rest on.
/// </summary>
public class OfflineJobsTests
{
	/// <summary>
	/// Shortcut to the RecordUtil instance that holds the item counts and best scores these tests
	/// read.
	/// </summary>
	static RecordUtil Records
	{
		get { return RecordUtil.GetInstance(); }
	}

	static string Tex(Component c)
	{
		return c.renderer.material.mainTexture.name;
	}

	/// <summary>
	/// The leave time is written in the MM/dd/yyyy HH:mm:ss pattern with the invariant culture, so
	/// the text does not depend on the machine's culture.
	/// </summary>
	static string[] Prefs(int tips, int clocks, DateTime left)
	{
		return new[] { "ITEM_TIP_AMOUNT\tint\t" + tips, "ITEM_CLOCK_AMOUNT\tint\t" + clocks,
			"LAST_LEAVE_TIME\tstring\t" + left.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) };
	}

	/// <summary>A classic game, its first round running.</summary>
	static GameHarness Classic(params string[] prefs)
	{
		GameHarness game = GameHarness.WithPrefs(prefs);
		// The two-second wait lets the first round start before the caller acts.
		game.Run("send GUIStartMenu StartClassicGame", "wait 2");
		return game;
	}

	/// <summary>The length of the running classic round, read off its time bar.</summary>
	static double RoundTime(GameHarness game)
	{
		GUIGameClassic classic = game.Get<GUIGameClassic>();
		// If 17 of a round's 85 seconds are used, the bar's scale is 0.2, and 17 / 0.2 gives 85;
		// callers wait first, so the scale is not zero.
		return classic.GetTimeLeft() / classic.imgTime.transform.localScale.y;
	}

	[Fact]
	public void StartShowsTheMenuWithTitleMusicAndTwentyItems()
	{
		using (GameHarness game = new GameHarness())
		{
			// The title starts off-screen at x -1000 and slides in, sitting at about -280.585
			// after two seconds.
			Transform title = game.Get<GUIStartMenu>().imgTitle1.transform;
			Assert.True(game.Active("GUIStartMenu"));
			Assert.Contains("Audio plays: _Audio/bg_menu", game.Printed);
			Assert.Equal(-1000f, title.localPosition.x);
			game.Run("wait 2");
			Assert.Equal(-280.5853, title.localPosition.x, 3);
			// A fresh start gives 20 of each item.
			Assert.Equal(20, Records.TipsItemCount);
			Assert.Equal(20, Records.ClockItemCount);
		}
	}

	[Fact]
	public void ReturningNextDayGivesTheBonusAndTheMenuWaitsForContinue()
	{
		// 5 tips and 8 clocks, last left yesterday: the tips gain 3 to reach 8, and the clocks,
		// near 10, are raised to 10, a gain of 2.
		using (GameHarness game = GameHarness.WithPrefs(Prefs(5, 8, DateTime.Now.AddDays(-1))))
		{
			string shown = game.Run("wait 1", "show");
			Assert.Contains("  txtTip = +3", shown);
			Assert.Contains("  txtClock = +2", shown);
			Assert.Equal(8, Records.TipsItemCount);
			Assert.Equal(10, Records.ClockItemCount);
			// While the bonus dialog is up, the menu buttons do nothing; only after its continue
			// does About us open.
			game.Run("send GUIStartMenu StartClassicGame", "send GUIStartMenu GoTOShop", "send GUIStartMenu GoToAboutUs");
			Assert.False(game.Active("GUIGameClassic"));
			Assert.False(game.Active("GUIShop"));
			Assert.False(game.Active("GUIAboutUs"));
			game.Run("send DialogDailyBonus BtnContinueClicked", "send GUIStartMenu GoToAboutUs");
			Assert.False(game.Active("DialogDailyBonus"));
			Assert.True(game.Active("GUIAboutUs"));
		}
	}

	/// <summary>MainController.SetDailyBonus: under 10 gains 3, near 10 is raised to 10, at 10 or
	/// more nothing, the dialog showing whenever a bonus was given; the days between the calendar
	/// dates count, and a leave time later than today takes 3 of each.</summary>
	[Theory]
	[InlineData(8, 5, -1, 10, 8, true)]
	[InlineData(9, 9, -1, 10, 10, true)]
	[InlineData(10, 15, -1, 10, 15, false)]
	[InlineData(5, 5, 0, 8, 8, true)]
	[InlineData(5, 5, 1, 2, 2, false)]
	public void DailyBonusBranches(int tips, int clocks, int leftInDays, int tipsAfter, int clocksAfter, bool dialog)
	{
		// 0 stands for Dec 31 of last year.
		DateTime left = leftInDays == 0 ? new DateTime(DateTime.Now.Year - 1, 12, 31) : DateTime.Now.AddDays(leftInDays);
		// Rows traced: tips 8 are raised to 10 and clocks 5 gain 3; 9 and 9 both go to 10; 10 and
		// 15 stay, so no dialog. A leave time on the last day of last year still counts as a past
		// date, so 5 gains 3. A leave time tomorrow takes 3 of each, 5 to 2, with no dialog.
		using (GameHarness game = GameHarness.WithPrefs(Prefs(tips, clocks, left)))
		{
			Assert.Equal(tipsAfter, Records.TipsItemCount);
			Assert.Equal(clocksAfter, Records.ClockItemCount);
			Assert.Equal(dialog, game.Active("DialogDailyBonus"));
			if (dialog)
			{
				DialogDailyBonus bonus = game.Get<DialogDailyBonus>();
				// The dialog shows each gain as the difference between the counts after and
				// before.
				Assert.Equal("+" + (tipsAfter - tips), bonus.txtTip.Text);
				Assert.Equal("+" + (clocksAfter - clocks), bonus.txtClock.Text);
			}
		}
	}

	[Fact]
	public void ClassicRoundMarksBothPicturesScoresAndGoesOnFaster()
	{
		using (GameHarness game = Classic())
		{
			MainController main = game.Get<MainController>();
			GUIGameClassic classic = game.Get<GUIGameClassic>();
			Assert.StartsWith("_images/", Tex(classic.imgLeft));
			Assert.All(main.imgDifferences, d => Assert.False(d.IsHidden()));
			// A left find marks the same difference on both pictures, unlocks the first star and
			// scores 100 this early in the round.
			game.Run("send MarkerLeft0 MarkerClicked");
			Assert.False(main.objMarkersLeft[0].imgMarker.IsHidden());
			Assert.False(main.objMarkersRight[0].imgMarker.IsHidden());
			Assert.Equal("imgStar", Tex(classic.imgStar[0]));
			Assert.Equal("imgStarLock", Tex(classic.imgStar[1]));
			Assert.Equal(100, GameUtil.GetInstance().GetCurrentScore());

			float used = classic.GetTimeLeft();
			// A mouse tap at 100,100 adds 3.04 seconds to the time used and shows the first wrong
			// sign left of centre.
			game.Run("mouse 100 100", "send GUIGameClassic WrongClick");
			Assert.Equal(used + 3.04, classic.GetTimeLeft(), 2);
			Assert.Equal(1f, classic.imgWrong1.color.a);
			Assert.True(classic.imgWrong1.transform.localPosition.x < 0);
			used = classic.GetTimeLeft();
			// This touch command costs 6.04 seconds and shows the second wrong sign.
			game.Run("touch 100 100 1000 600", "send GUIGameClassic WrongClick");
			Assert.Equal(used + 6.04, classic.GetTimeLeft(), 2);
			Assert.Equal(1f, classic.imgWrong2.color.a);

			// Finds can come from either picture; the fifth ends the round and the round number
			// becomes 2.
			game.Run("send MarkerLeft1 MarkerClicked", "send MarkerRight2 MarkerClicked", "send MarkerLeft3 MarkerClicked", "send MarkerLeft4 MarkerClicked");
			Assert.Equal("2", main.txtRoundNum.Text);
			// After the 3.5-second change the next round is 85 seconds, 5 less than the first
			// round's 90.
			game.Run("wait 3.5");
			Assert.True(GameUtil.GetInstance().IsRunning());
			Assert.Equal(85, RoundTime(game), 1);
		}
	}

	/// <summary>GameUtil.CountScore: the less time used, the more a find scores.</summary>
	[Theory]
	[InlineData(5, 100)]
	[InlineData(25, 80)]
	[InlineData(45, 60)]
	public void AFindScoresByTimeUsed(int seconds, int score)
	{
		using (GameHarness game = Classic())
		{
			// Traced through the rows: a find after 5 seconds scores 100, after 25 scores 80 and
			// after 45 scores 60, so each extra 20 seconds cost 20 points here.
			game.Run("wait " + seconds, "send MarkerLeft0 MarkerClicked");
			Assert.Equal(score, GameUtil.GetInstance().GetCurrentScore());
		}
	}

	[Fact]
	public void ASecondTapOnAFoundDifferenceCountsNothingAndFiveEndTheRound()
	{
		using (GameHarness game = Classic())
		{
			GameUtil util = GameUtil.GetInstance();
			// Right 0 and the second left 0 hit a difference already found, so four distinct finds
			// score 400 and the fifth star stays locked.
			game.Run("send MarkerLeft0 MarkerClicked", "send MarkerRight0 MarkerClicked", "send MarkerLeft0 MarkerClicked",
				"send MarkerLeft1 MarkerClicked", "send MarkerLeft2 MarkerClicked", "send MarkerLeft3 MarkerClicked");
			Assert.Equal(400, util.GetCurrentScore());
			Assert.Equal("imgStarLock", Tex(game.Get<GUIGameClassic>().imgStar[4]));
			Assert.True(util.IsRunning());
			// The fifth find ends the round: the round number is still 1 and the game is not
			// running during the change.
			game.Run("send MarkerLeft4 MarkerClicked");
			Assert.Equal(1, util.GetCurrentRound());
			Assert.False(util.IsRunning());
		}
	}

	[Fact]
	public void ClassicItemsFindADifferenceAndAddTimeThenOpenTheShop()
	{
		// 1 tip and 2 clocks, with the leave time set to now.
		using (GameHarness game = Classic(Prefs(1, 2, DateTime.Now)))
		{
			GUIGameClassic classic = game.Get<GUIGameClassic>();
			// A tip finds the first difference for the player and scores it as a normal find, 100.
			game.Run("send GUIGameClassic ClickTips");
			Assert.True(game.Get<MainController>().objMarkersLeft[0].IsTouched);
			Assert.Equal(100, GameUtil.GetInstance().GetCurrentScore());
			Assert.Equal("x0", classic.txtTip.Text);
			// After 15 seconds used, a clock leaves 5 to 7 seconds used, so it took off between 8
			// and 10 seconds.
			game.Run("wait 15", "send GUIGameClassic ClickAddTime");
			Assert.InRange(classic.GetTimeLeft(), 5f, 7f);
			Assert.Equal("x1", classic.txtClock.Text);
			// The second clock brings the time used to about 0 and not below it, and the clock
			// count reaches 0.
			game.Run("send GUIGameClassic ClickAddTime");
			Assert.InRange(classic.GetTimeLeft(), 0f, 0.1f);
			Assert.Equal(0, Records.ClockItemCount);
			// With no tips left, ClickTips opens the shop and stops the round.
			game.Run("send GUIGameClassic ClickTips");
			Assert.True(game.Active("GUIShop"));
			Assert.False(GameUtil.GetInstance().IsRunning());
		}
	}

	[Fact]
	public void ClassicEndCountsTheScoreKeepsTheBestAndContinuesOrReplays()
	{
		// 5 tips, exactly enough for one continue.
		using (GameHarness game = Classic("ITEM_TIP_AMOUNT\tint\t5"))
		{
			GUIGameClassicEnd end = game.Get<GUIGameClassicEnd>();
			// One find, then 92 seconds: the round ends and the end screen starts its score at 0,
			// counting it up to 100 over the next seconds.
			game.Run("send MarkerLeft0 MarkerClicked", "wait 92");
			Assert.True(game.Active("GUIGameClassicEnd"));
			Assert.Equal("0", end.txtScore.Text);
			string printed = game.Run("wait 5");
			Assert.Equal("100", end.txtScore.Text);
			Assert.Equal("100", end.txtBestScore.Text);
			Assert.Equal(100, Records.GetBestScore(0));
			Assert.Contains("Score reported: findthedifference2.score_local 100", printed);

			// Continue spends the 5 tips and restarts with a round of 180 seconds.
			game.Run("send GUIGameClassicEnd BtnContinueClicked", "wait 3");
			Assert.False(game.Active("GUIGameClassicEnd"));
			Assert.Equal(0, Records.TipsItemCount);
			Assert.Equal(180, RoundTime(game), 1);

			// Replay after that game's end resets the score, and the round length goes back to 90
			// seconds.
			game.Run("wait 190", "send GUIGameClassicEnd ClickReplayGame", "wait 3");
			Assert.False(game.Active("GUIGameClassicEnd"));
			Assert.Equal(0, GameUtil.GetInstance().GetCurrentScore());
			Assert.Equal(90, RoundTime(game), 1);
		}
	}

	[Fact]
	public void ContinueWithoutFiveTipsOpensTheShopWithItsMessage()
	{
		// 4 tips is one short of a continue: the count stays, and the shop opens with its message
		// panel in place of the title.
		using (GameHarness game = Classic("ITEM_TIP_AMOUNT\tint\t4"))
		{
			GUIShop shop = game.Get<GUIShop>();
			game.Run("wait 97", "send GUIGameClassicEnd BtnContinueClicked", "wait 1");
			Assert.Equal(4, Records.TipsItemCount);
			Assert.True(game.Active("GUIShop"));
			Assert.True(shop.panMessage.active);
			Assert.False(shop.imgTitle.active);
			// ContinueGame in the shop returns to the end screen it came from.
			game.Run("send GUIShop ContinueGame", "wait 1");
			Assert.False(game.Active("GUIShop"));
			Assert.True(game.Active("GUIGameClassicEnd"));
			game.Run("send GUIGameClassicEnd ClickBackToMainGUI", "wait 1");
			Assert.True(game.Active("GUIStartMenu"));
			Assert.False(game.Active("GUIGameClassicEnd"));
			Assert.False(game.Active("GUIGameClassic"));
		}
	}

	[Fact]
	public void PauseBoardShowsScoreAndRoundAndLeadsOnward()
	{
		using (GameHarness game = Classic())
		{
			GUIGamePause pause = game.Get<GUIGamePause>();
			GameUtil util = GameUtil.GetInstance();
			// show prints the pause board's round and total score; carriage returns are removed
			// before the block is matched.
			string shown = game.Run("send MarkerLeft0 MarkerClicked", "key escape", "wait 1", "show");
			Assert.Contains("GUIGamePause\n  roundNum = 1\n  scoreTotal = 100\n", shown.Replace("\r", ""));
			Assert.False(util.IsRunning());

			// Sound off and on from the pause board toggles the playing music and the button
			// state.
			Assert.Contains("Audio paused: _Audio/bg_playing", game.Run("send GUIGamePause AudioOnOff"));
			Assert.Equal(1, pause.btnAudio.StateNum);
			Assert.Contains("Audio plays: _Audio/bg_playing", game.Run("send GUIGamePause AudioOnOff"));
			Assert.Equal(0, pause.btnAudio.StateNum);

			game.Run("send GUIGamePause ClickContinueGame", "wait 1");
			Assert.False(game.Active("GUIGamePause"));
			Assert.True(util.IsRunning());

			// The shop opened from pause returns to the pause board, not to the round.
			game.Run("key escape", "wait 1", "send GUIGamePause GoToShop", "wait 1");
			Assert.True(game.Active("GUIShop"));
			Assert.False(game.Active("GUIGamePause"));
			game.Run("send GUIShop ContinueGame", "wait 1");
			Assert.True(game.Active("GUIGamePause"));
			Assert.False(game.Active("GUIShop"));

			game.Run("send GUIGamePause ClickBackToMainGUI", "wait 1");
			Assert.True(game.Active("GUIStartMenu"));
			Assert.False(game.Active("GUIGameClassic"));
		}
	}

	[Fact]
	public void ATapWhilePausedDoesNothing()
	{
		using (GameHarness game = Classic())
		{
			GUIGameClassic classic = game.Get<GUIGameClassic>();
			game.Run("key escape", "wait 1");
			float used = classic.GetTimeLeft();
			// While paused, a find, a wrong tap, a tip and a clock all leave the markers, score,
			// time and 20 items unchanged, and no shop opens.
			game.Run("send MarkerLeft0 MarkerClicked", "mouse 100 100", "send GUIGameClassic WrongClick",
				"send GUIGameClassic ClickTips", "send GUIGameClassic ClickAddTime");
			Assert.False(game.Get<MainController>().objMarkersLeft[0].IsTouched);
			Assert.Equal(0, GameUtil.GetInstance().GetCurrentScore());
			Assert.Equal(used, classic.GetTimeLeft());
			Assert.Equal(20, Records.TipsItemCount);
			Assert.Equal(20, Records.ClockItemCount);
			Assert.False(game.Active("GUIShop"));
		}
	}

	/// <summary>Three round wins of one side: each round is the first three finds of that side.</summary>
	static void WinMatch(GameHarness game, string side)
	{
		// Each loop waits out the round change and sends the first three finds of one side; the
		// end screen must not be up before the third win.
		for (int round = 0; round < 3; round++)
		{
			Assert.False(game.Active("GUIGameVSEnd"));
			game.Run("wait 3.5", "send Marker" + side + "0 MarkerClicked", "send Marker" + side + "1 MarkerClicked", "send Marker" + side + "2 MarkerClicked");
		}
		Assert.True(game.Active("GUIGameVSEnd"));
	}

	[Fact]
	public void LocalVsPlaysSidesLocksRoundsAndMatch()
	{
		using (GameHarness game = new GameHarness())
		{
			MainController main = game.Get<MainController>();
			GUIGameVS vs = game.Get<GUIGameVS>();
			GUIGameVSEnd end = game.Get<GUIGameVSEnd>();
			// 22 seconds into a VS game, both lock buttons are showing.
			game.Run("send GUIStartMenu StartVSGame", "wait 22");
			Assert.True(vs.btnLockPlayer1.active);
			Assert.True(vs.btnLockPlayer2.active);
			// After a wrong tap at x 1100 and player one's lock click, a right-side find 1.5
			// seconds later is ignored and player one's lock button is gone.
			game.Run("mouse 1100 300", "send GUIGameVS PlayerWrongClick", "send GUIGameVS PlayerOneLockClick", "wait 1.5", "send MarkerRight0 MarkerClicked");
			Assert.False(main.objMarkersRight[0].IsTouched);
			Assert.False(vs.btnLockPlayer1.active);
			// Three seconds later right 0 counts for player two and left 1 for player one, and
			// each mark shows on both pictures.
			game.Run("wait 3", "send MarkerRight0 MarkerClicked", "send MarkerLeft1 MarkerClicked");
			Assert.Equal("markerPlayer2", Tex(main.objMarkersLeft[0].imgMarker));
			Assert.Equal("markerPlayer1", Tex(main.objMarkersRight[1].imgMarker));

			// A wrong tap at 100,100 shows the first wrong sign and blocks the next left find
			// until a second passes.
			game.Run("mouse 100 100", "send GUIGameVS PlayerWrongClick", "send MarkerLeft2 MarkerClicked");
			Assert.Equal(1f, vs.imgWrong1.color.a);
			Assert.False(main.objMarkersLeft[2].IsTouched);
			// Left 2 and 3 give player one a third find, winning the round: the first star is
			// player one's and the win text sits at x -250.
			game.Run("wait 1", "send MarkerLeft2 MarkerClicked", "send MarkerLeft3 MarkerClicked");
			Assert.Equal("imgStarPlayer1", Tex(vs.imgStar[0]));
			Assert.True(main.imgWinText.active);
			Assert.Equal(-250f, main.imgWinText.transform.localPosition.x);

			// Two more left-side rounds win the match 3-0; the end screen puts the win at x -300
			// and the loss at 300.
			game.Run("wait 3.5", "send MarkerLeft0 MarkerClicked", "send MarkerLeft1 MarkerClicked", "send MarkerLeft2 MarkerClicked");
			game.Run("wait 3.5", "send MarkerLeft0 MarkerClicked", "send MarkerLeft1 MarkerClicked", "send MarkerLeft2 MarkerClicked");
			Assert.True(game.Active("GUIGameVSEnd"));
			Assert.Equal(-300f, end.objWin.transform.position.x);
			Assert.Equal(300f, end.objLose.transform.position.x);

			// Replay resets the stars; a match won by the right side mirrors both positions.
			game.Run("send GUIGameVSEnd ClickReplayGame", "wait 1");
			Assert.False(game.Active("GUIGameVSEnd"));
			Assert.Equal("imgStarLock", Tex(vs.imgStar[0]));
			WinMatch(game, "Right");
			Assert.Equal(300f, end.objWin.transform.position.x);
			Assert.Equal(-300f, end.objLose.transform.position.x);
			game.Run("send GUIGameVSEnd ClickBackToMainGUI", "wait 1");
			Assert.True(game.Active("GUIStartMenu"));
			Assert.False(game.Active("GUIGameVS"));
		}
	}

	/// <summary>GameUtil.AddVSBingoTime: two finds each decide nothing; the third of a side wins.</summary>
	[Fact]
	public void AVsRoundGoesToTheFirstSideWithThreeFinds()
	{
		using (GameHarness game = new GameHarness())
		{
			GUIGameVS vs = game.Get<GUIGameVS>();
			// Two finds each leave the round running; the third right find wins it for player two,
			// whose win text sits at x 250.
			game.Run("send GUIStartMenu StartVSGame", "wait 2", "send MarkerLeft0 MarkerClicked", "send MarkerLeft1 MarkerClicked",
				"send MarkerRight2 MarkerClicked", "send MarkerRight3 MarkerClicked");
			Assert.True(GameUtil.GetInstance().IsRunning());
			Assert.Equal("imgStarLock", Tex(vs.imgStar[0]));
			game.Run("send MarkerRight4 MarkerClicked");
			Assert.Equal("imgStarPlayer2", Tex(vs.imgStar[0]));
			Assert.Equal(250f, game.Get<MainController>().imgWinText.transform.localPosition.x);
		}
	}

	[Fact]
	public void ShopAsksBillingForEachItemAndReturnsWhereItCameFrom()
	{
		// Zero tips, so ClickTips in a game later opens the shop.
		using (GameHarness game = GameHarness.WithPrefs(new[] { "ITEM_TIP_AMOUNT\tint\t0" }))
		{
			GUIShop shop = game.Get<GUIShop>();
			DialogMessage message = game.Get<DialogMessage>();
			game.Run("send GUIStartMenu GoTOShop", "wait 1");
			Assert.True(game.Active("GUIShop"));
			Assert.False(game.Active("GUIStartMenu"));
			Assert.True(shop.btnHome.active);
			Assert.False(shop.btnContinue.active);
			// Every billing request is answered failed in the harness; restore has its own
			// message, and each dialog closes on continue.
			foreach (string buy in new[] { "BuyTipsClocksPack", "Buy200Tips", "Buy500Tips", "Buy30Tips", "BuyRemoveAds", "RestoreTransaction" })
			{
				Assert.Contains("answered: failed", game.Run("send GUIShop " + buy, "wait 1"));
				Assert.True(game.Active("DialogMessage"));
				Assert.Equal(buy == "RestoreTransaction" ? "Your purchases could not be restored." : "The purchase has failed.", message.txtMessage.Text);
				game.Run("send DialogMessage BtnContinueClicked");
				Assert.False(game.Active("DialogMessage"));
			}
			Assert.Equal(0, Records.TipsItemCount);
			game.Run("send GUIShop ClickBackToMainGUI", "wait 1");
			Assert.True(game.Active("GUIStartMenu"));
			Assert.False(game.Active("GUIShop"));

			// Reached from a game, the shop shows btnContinue, and ContinueGame returns to the
			// running round.
			game.Run("send GUIStartMenu StartClassicGame", "wait 2", "send GUIGameClassic ClickTips", "wait 1");
			Assert.True(game.Active("GUIShop"));
			Assert.True(shop.btnContinue.active);
			game.Run("send GUIShop ContinueGame", "wait 1");
			Assert.False(game.Active("GUIShop"));
			Assert.True(GameUtil.GetInstance().IsRunning());
		}
	}
}
