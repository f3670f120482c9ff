/*
 * Plays online co-op and VS from this player's side, with the test acting as opponent p2 by
 * sending messages built by Msg in OMMessage's format. Last reads back what the game sent to peers
 * from the printed log. The helpers chain Open, which starts a mode from the type selection, then
 * Handshake, where the match is found, player info is exchanged and the opponent's draw comes one
 * lower, then Play, where both players are ready and three seconds pass. Tests check marker
 * requests and answers, shared clocks, round changes, disconnects, end screens and the stored
 * online records.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Online co-op and VS played from the host, the test playing the opponent "p2" (Bob) with the
/// messages the game itself writes.
/// </summary>
public class OnlineJobsTests
{
	/// <summary>The opponent's message as OMMessage writes it: the sender, then key and value pairs.</summary>
	static string Msg(params object[] pairs)
	{
		// For example, Msg("marker_tag", 0) gives p2, marker_tag and 0 joined by the -`#
		// separator.
		string text = "p2";
		foreach (object item in pairs)
			text += "-`#" + item;
		return text;
	}

	/// <summary>The last value the game sent under that key.</summary>
	static string Last(string printed, string key)
	{
		// Captures what follows the key and the separator up to the next dash or whitespace, and
		// returns the last match, or null when the key was never sent.
		MatchCollection found = Regex.Matches(printed, Regex.Escape(key) + "-`#([^-\\s]+)");
		return found.Count == 0 ? null : found[found.Count - 1].Groups[1].Value;
	}

	static GameHarness SignedIn()
	{
		// Gives a harness with player id p1 signed in; without these settings online play asks the
		// player to log in.
		return new GameHarness("GAMECENTER_PLAYER_ID", "p1", "GAMECENTER_PLAYER_ALIAS", "Alice");
	}

	static string Open(GameHarness game, string mode)
	{
		// Activates the type selection directly and starts Coop or VS through StartCoopGame or
		// StartVSGame.
		return game.Run("activate GUIOnlineTypeSelection", "wait 1", "send GUIOnlineTypeSelection Start" + mode + "Game", "wait 1");
	}

	/// <summary>The match found and Bob's side of the handshake, Bob drawing lower; gives what the game sent.</summary>
	static string Handshake(GameHarness game, int opponentMode)
	{
		// The opponent sends its mode, level, wins and losses, then confirms; this side answers
		// with its own draw, and the opponent's draw is one lower so this side wins it.
		string sent = game.Run("match p2 Bob", "send GUIOnlineWaiting PlayerInfoReceived " + Msg("game_mode", opponentMode, "level", 3, "win_count", 4, "loss_count", 5),
			"send GUIOnlineWaiting PlayerInfoReceivedConfirmation p2");
		// The return includes the image list this side sends after winning the draw.
		return sent + game.Run("send GUIOnlineWaiting DrawNumberReceived " + Msg("drawn_num", int.Parse(Last(sent, "drawn_num")) - 1));
	}

	/// <summary>A game of co-op (Coop) or VS under way, Bob ready first.</summary>
	static void Play(GameHarness game, string mode)
	{
		Open(game, mode);
		Handshake(game, mode == "Coop" ? 1 : 2);
		// The opponent's ready arrives before this side's button; three seconds let the game
		// screen start.
		game.Run("send GUIOnlineReady PlayerReadyReceived p2", "send GUIOnlineReady BtnReadyClicked", "wait 3");
	}

	static string Colour(GameHarness game, int marker)
	{
		// The texture name is markerPending while awaiting an answer, markerPlayer1 for this side
		// and markerPlayer2 for the opponent.
		return game.Find("MarkerLeft" + marker).GetComponent<Marker>().imgMarker.renderer.material.mainTexture.name;
	}

	/// <summary>The seconds used of the first co-op round (90 s), as the time bar shows them.</summary>
	static float Used(GameHarness game)
	{
		// The bar's y scale times 90 gives the seconds used, which holds only in the first round,
		// whose length is 90.
		return game.Get<GUIOnlineGameCoop>().imgTime.transform.localScale.y * 90f;
	}

	[Theory]
	[InlineData("Coop")]
	[InlineData("VS")]
	public void NotSignedInOnlinePlayAsksToLogIn(string mode)
	{
		using (GameHarness game = new GameHarness())
		{
			// Opening a mode without a signed-in player shows the log-in message and no
			// matchmaker, and the type selection stays up.
			string printed = Open(game, mode);
			Assert.Contains("Sign-in: no player signed in", game.Printed);
			Assert.DoesNotContain("Matchmaker shown", printed);
			Assert.True(game.Active("GUIOnlineTypeSelection"));
			Assert.Equal("Please log in to Game Center to play online.", game.Text(game.Get<DialogMessage>(), "txtMessage"));
			Assert.True(game.Active("DialogMessage"));
		}
	}

	[Fact]
	public void MatchExchangesInfoDrawsAgainOnATieAndShowsBothPlayers()
	{
		// Seeds level 2, 7 wins and 1 loss so the info this side sends can be checked value by
		// value.
		using (GameHarness game = GameHarness.WithPrefs(new[] { "ONLINE_LEVELS\tint\t2", "ONLINE_VS_WIN_COUNT\tint\t7", "ONLINE_VS_LOSS_COUNT\tint\t1" },
			"GAMECENTER_PLAYER_ID", "p1", "GAMECENTER_PLAYER_ALIAS", "Alice"))
		{
			Open(game, "Coop");
			string sent = game.Run("match p2 Bob", "send GUIOnlineWaiting PlayerInfoReceived " + Msg("game_mode", 1, "level", 3, "win_count", 4, "loss_count", 5),
				"send GUIOnlineWaiting PlayerInfoReceivedConfirmation p2");
			Assert.Contains("to peers: GUIOnlineWaiting PlayerInfoReceived p1-`#game_mode-`#1-`#level-`#2-`#win_count-`#7-`#loss_count-`#1", sent);
			Assert.Contains("to peers: GUIOnlineWaiting PlayerInfoReceivedConfirmation p1", sent);
			// Echoing this side's own draw is a tie: it draws again, sends no image list and stays
			// on the waiting screen.
			sent = game.Run("send GUIOnlineWaiting DrawNumberReceived " + Msg("drawn_num", Last(sent, "drawn_num")));
			Assert.Contains("to peers: GUIOnlineWaiting DrawNumberReceived p1-`#drawn_num-`#", sent);
			Assert.DoesNotContain("ImageListReceived", sent);
			Assert.True(game.Active("GUIOnlineWaiting"));

			// A lower opponent draw makes this side send the image list, 101 comma-separated ids,
			// and the ready screen shows both players' names and records.
			sent = game.Run("send GUIOnlineWaiting DrawNumberReceived " + Msg("drawn_num", int.Parse(Last(sent, "drawn_num")) - 1));
			Assert.Matches("to peers: GUIOnlineWaiting ImageListReceived p1-`#image_list-`#\\d+(,\\d+){100}\n", sent);
			Assert.False(game.Active("GUIOnlineWaiting"));
			GUIOnlineReady ready = game.Get<GUIOnlineReady>();
			Assert.True(game.Active("GUIOnlineReady"));
			Assert.Equal(new[] { "Co-op", "Alice", "2", "7", "1", "Bob", "3", "4", "5" }, new[] { ready.txtTitle.Text, ready.player1Name.Text, ready.player1LV.Text,
				ready.player1Win.Text, ready.player1Loss.Text, ready.player2Name.Text, ready.player2LV.Text, ready.player2Win.Text, ready.player2Loss.Text });
		}
	}

	[Fact]
	public void ADrawOfTheOpponentBeforeOursIsAnsweredThenCompared()
	{
		using (GameHarness game = SignedIn())
		{
			Open(game, "Coop");
			// An opponent draw of 0 that arrives first is answered with this side's draw, and the
			// image list follows at once.
			string sent = game.Run("send GUIOnlineWaiting DrawNumberReceived " + Msg("drawn_num", 0));
			Assert.Matches("to peers: GUIOnlineWaiting DrawNumberReceived p1-`#drawn_num-`#\\d+\nto peers: GUIOnlineWaiting ImageListReceived ", sent);
		}
	}

	[Fact]
	public void ClosingTheMatchmakerGoesBackToTheTypeSelection()
	{
		using (GameHarness game = SignedIn())
		{
			Open(game, "Coop");
			// cancel closes the matchmaker and returns to the type selection; VS then shows the
			// matchmaker for group 2.
			game.Run("cancel", "wait 1");
			Assert.False(game.Active("GUIOnlineWaiting"));
			Assert.True(game.Active("GUIOnlineTypeSelection"));
			Assert.Contains("Matchmaker shown for group 2", game.Run("send GUIOnlineTypeSelection StartVSGame"));
		}
	}

	[Theory]
	[InlineData("Coop", true, "GUIOnlineGameCoop")]
	[InlineData("VS", false, "GUIOnlineGameVS")]
	public void TheGameStartsOnTheSideThatSeesBothReady(string mode, bool opponentFirst, string screen)
	{
		using (GameHarness game = SignedIn())
		{
			Open(game, mode);
			Handshake(game, mode == "Coop" ? 1 : 2);
			GUIOnlineReady ready = game.Get<GUIOnlineReady>();
			// first and second order the two ready events; the ready from p3 beforehand is
			// ignored.
			string first = opponentFirst ? "send GUIOnlineReady PlayerReadyReceived p2" : "send GUIOnlineReady BtnReadyClicked";
			string second = opponentFirst ? "send GUIOnlineReady BtnReadyClicked" : "send GUIOnlineReady PlayerReadyReceived p2";
			game.Run("send GUIOnlineReady PlayerReadyReceived p3");
			Assert.True(ready.txtP2Ready.IsHidden());
			string sent = game.Run(first);
			Assert.True(game.Active("GUIOnlineReady"));
			// After the first event only that side's ready mark shows, and this side announces its
			// ready only when its own button came first.
			Assert.Equal(opponentFirst, !ready.txtP2Ready.IsHidden());
			Assert.Equal(!opponentFirst, !ready.player1Status.IsHidden());
			Assert.Equal(!opponentFirst, sent.Contains("to peers: GUIOnlineReady PlayerReadyReceived p1"));
			// The second event starts the game on the side that receives it.
			game.Run(second, "wait 1");
			Assert.False(game.Active("GUIOnlineReady"));
			Assert.True(game.Active(screen));
		}
	}

	[Fact]
	public void CoopMarkersClocksRoundsAndTheSharedEnd()
	{
		using (GameHarness game = SignedIn())
		{
			Play(game, "Coop");
			GUIOnlineGameCoop coop = game.Get<GUIOnlineGameCoop>();
			// A local find is not final: it sends a request with its click time, and the marker
			// shows pending.
			Assert.Contains("to peers: GUIOnlineGameCoop MarkerRequestReceived p1-`#click_time-`#", game.Run("send MarkerLeft0 MarkerClicked"));
			Assert.Equal("markerPending", Colour(game, 0));
			// The confirmation gives marker 0 to this side, the rejection gives marker 1 to the
			// opponent, and the opponent's request for marker 2 is confirmed back.
			game.Run("send GUIOnlineGameCoop MarkerConfirmationReceived " + Msg("marker_tag", 0), "send MarkerLeft1 MarkerClicked");
			game.Run("send GUIOnlineGameCoop MarkerRejectionReceived " + Msg("marker_tag", 1));
			string sent = game.Run("send GUIOnlineGameCoop MarkerRequestReceived " + Msg("click_time", 5, "marker_tag", 2));
			Assert.Contains("to peers: GUIOnlineGameCoop MarkerConfirmationReceived p1-`#marker_tag-`#2", sent);
			Assert.Equal(new[] { "markerPlayer1", "markerPlayer2", "markerPlayer2" }, new[] { Colour(game, 0), Colour(game, 1), Colour(game, 2) });

			float used = Used(game);
			// Across the wrong tap, which sends a deduct request, and the opponent's deduct
			// request, the time used grows by 6 to 6.1 seconds.
			Assert.Contains("to peers: GUIOnlineGameCoop DeductTimeRequestReceived p1", game.Run("mouse 100 100", "send GUIOnlineGameCoop WrongClick"));
			game.Run("send GUIOnlineGameCoop DeductTimeRequestReceived p2");
			Assert.InRange(Used(game) - used, 6, 6.1);
			// The opponent's add-time request brings the time used back to about zero.
			game.Run("send GUIOnlineGameCoop AddTimeRequestReceived p2");
			Assert.InRange(Used(game), 0, 0.03);
			// A local clock spends one of the 20 and sends its own add-time request.
			Assert.Contains("to peers: GUIOnlineGameCoop AddTimeRequestReceived p1", game.Run("send GUIOnlineGameCoop DeductTimeRequestReceived p2", "send GUIOnlineGameCoop ClickAddTime"));
			Assert.Equal("x19", coop.txtClock.Text);
			Assert.InRange(Used(game), 0, 0.03);

			// Markers 3 and 4 complete all five; two seconds later this side proposes round 1's
			// change with i_won False, but the round dialog waits for the opponent's request.
			game.Run("send GUIOnlineGameCoop MarkerRequestReceived " + Msg("click_time", 5, "marker_tag", 3));
			sent = game.Run("send GUIOnlineGameCoop MarkerRequestReceived " + Msg("click_time", 5, "marker_tag", 4), "wait 2");
			Assert.Matches("to peers: GUIOnlineGameCoop ChangeRoundRequest p1-`#round_id-`#1-`#image_id-`#\\d+-`#i_won-`#False", sent);
			Assert.False(game.Active("dialogRoundInfo"));
			game.Run("send GUIOnlineGameCoop ChangeRoundRequest " + Msg("round_id", 1, "image_id", Last(sent, "image_id"), "i_won", true));
			Assert.True(game.Active("dialogRoundInfo"));
			// Round 2 starts, and three seconds later its markers are hidden again.
			Assert.Equal("2", game.Text(game.Get<MainController>(), "txtRoundNum"));
			game.Run("wait 3");
			Assert.True(game.Find("MarkerLeft0").GetComponent<Marker>().imgMarker.IsHidden());

			// 86 more seconds run out the round: this side sends its score of 500, but the end
			// screen waits for the opponent's score.
			Assert.Contains("to peers: GUIOnlineGameCoop EndGameRequestReceived p1-`#score-`#500", game.Run("wait 86"));
			Assert.False(game.Active("GUIOnlineGameCoopEnd"));
			// The opponent's 900 is the score reported, stored as best and shown, with one
			// completed round.
			Assert.Contains("Score reported: findthedifference2.score_online 900", game.Run("send GUIOnlineGameCoop EndGameRequestReceived " + Msg("score", 900), "wait 6"));
			Assert.Equal(900, PlayerPrefs.GetInt(PrefName.ONLINE_COOP_BEST_SCORE));
			GUIOnlineGameCoopEnd end = game.Get<GUIOnlineGameCoopEnd>();
			Assert.False(game.Active("GUIOnlineGameCoop"));
			Assert.Equal(new[] { "900", "900", "1" }, new[] { end.txtScore.Text, end.txtBestScore.Text, end.txtCompletedRounds.Text });
			// Replay from co-op's end goes back to matchmaking for group 1.
			Assert.Contains("Matchmaker shown for group 1", game.Run("send GUIOnlineGameCoopEnd ClickReplayGame", "wait 1"));
			Assert.True(game.Active("GUIOnlineWaiting"));
			Assert.False(game.Active("GUIOnlineGameCoopEnd"));
		}
	}

	/// <summary>Three finds of a VS round, this side's (confirmed by Bob) or Bob's, then Bob's round change.</summary>
	static string VSRound(GameHarness game, bool mine)
	{
		// When mine is true, this side sends each find and the opponent confirms it; otherwise the
		// opponent requests them. The opponent's round change then repeats the round and image ids
		// this side sent, with i_won the opposite of mine.
		string sent = string.Empty;
		for (int i = 0; i < 3; i++)
		{
			sent += mine ? game.Run("send MarkerLeft" + i + " MarkerClicked", "send GUIOnlineGameVS MarkerConfirmationReceived " + Msg("marker_tag", i))
				: game.Run("send GUIOnlineGameVS MarkerRequestReceived " + Msg("click_time", 5, "marker_tag", i));
		}
		return sent + game.Run("send GUIOnlineGameVS ChangeRoundRequest " + Msg("round_id", Last(sent, "round_id"), "image_id", Last(sent, "image_id"), "i_won", !mine));
	}

	[Fact]
	public void VSThreeFindsWinARoundAndThreeRoundsTheMatch()
	{
		using (GameHarness game = SignedIn())
		{
			Play(game, "VS");
			// Winning a round sends round_id 1 and shows the win text; the lost round shows the
			// loss text instead.
			Assert.Contains("to peers: GUIOnlineGameVS ChangeRoundRequest p1-`#round_id-`#1-`#image_id-`#", VSRound(game, true));
			Assert.True(game.Active("imgWinText"));
			Assert.False(game.Active("imgLossText"));
			game.Run("wait 3");
			Assert.Contains("i_won-`#False", VSRound(game, false));
			Assert.True(game.Active("imgLossText"));
			Assert.False(game.Active("imgWinText"));
			game.Run("wait 3");
			VSRound(game, true);
			game.Run("wait 3");
			Assert.False(game.Active("GUIOnlineGameVSEnd"));
			// The third win ends the match after 1.5 seconds: win image, win_rounds reported as 1,
			// one win, no loss and experience 5.
			string printed = VSRound(game, true) + game.Run("wait 1.5");
			GUIOnlineGameVSEnd end = game.Get<GUIOnlineGameVSEnd>();
			Assert.True(game.Active("GUIOnlineGameVSEnd"));
			Assert.False(game.Active("GUIOnlineGameVS"));
			Assert.True(end.imgWin.active);
			Assert.False(end.imgLose.active);
			Assert.Contains("Score reported: findthedifference2.win_rounds 1", printed);
			Assert.Equal(new[] { 1, 0, 5 }, new[] { PlayerPrefs.GetInt(PrefName.ONLINE_VS_WIN_COUNT), PlayerPrefs.GetInt(PrefName.ONLINE_VS_LOSS_COUNT), PlayerPrefs.GetInt(PrefName.ONLINE_EXPERIENCE) });
			Assert.DoesNotContain("Disconnected from the match", printed);
			// The match stays connected on the end screen; replay disconnects and opens the VS
			// matchmaker, group 2.
			Assert.Matches("Disconnected from the match\n(.*\n)*Matchmaker shown for group 2", game.Run("send GUIOnlineGameVSEnd ClickReplayGame", "wait 1"));
			Assert.True(game.Active("GUIOnlineWaiting"));
			Assert.False(game.Active("GUIOnlineGameVSEnd"));
		}
	}

	[Fact]
	public void OpponentQuittingTheReadyScreenLeadsBackToTheTypeSelection()
	{
		using (GameHarness game = SignedIn())
		{
			Open(game, "VS");
			Handshake(game, 2);
			// drop stands for the opponent leaving; on the ready screen it leads to the disconnect
			// screen, whose continue returns to the type selection.
			game.Run("drop", "wait 1");
			Assert.False(game.Active("GUIOnlineReady"));
			Assert.True(game.Active("GUIOnlineDisconnect"));
			Assert.Equal("Bob has quit!", game.Text(game.Get<GUIOnlineDisconnect>(), "txtMessage"));
			game.Run("send GUIOnlineDisconnect BtnContinueClicked", "wait 1");
			Assert.False(game.Active("GUIOnlineDisconnect"));
			Assert.True(game.Active("GUIOnlineTypeSelection"));
		}
	}

	[Theory]
	[InlineData("Coop", "drop", "Bob has disconnected!", PrefName.ONLINE_COOP_BEST_SCORE, 100)]
	[InlineData("VS", "drop", "Bob has disconnected!", PrefName.ONLINE_VS_WIN_COUNT, 1)]
	[InlineData("VS", "lost", "You have disconnected!", PrefName.ONLINE_VS_LOSS_COUNT, 1)]
	public void LeavingMidGameStopsItAndContinueOpensTheEndScreen(string mode, string command, string message, string record, int value)
	{
		// drop is the opponent leaving and lost is this side's connection; in VS they count as a
		// win and a loss, and in co-op the 100 from the opponent's find becomes the best score.
		using (GameHarness game = SignedIn())
		{
			Play(game, mode);
			game.Run("send GUIOnlineGame" + mode + " MarkerRequestReceived " + Msg("click_time", 5, "marker_tag", 0), command, "wait 1");
			Assert.True(game.Active("GUIOnlineDisconnect"));
			Assert.Equal(message, game.Text(game.Get<GUIOnlineDisconnect>(), "txtMessage"));
			// Once disconnected, a local find sends nothing to peers.
			Assert.DoesNotContain("MarkerRequestReceived", game.Run("send MarkerLeft1 MarkerClicked"));
			game.Run("send GUIOnlineDisconnect BtnContinueClicked", "wait 5");
			Assert.False(game.Active("GUIOnlineDisconnect"));
			Assert.False(game.Active("GUIOnlineGame" + mode));
			Assert.True(game.Active("GUIOnlineGame" + mode + "End"));
			Assert.Equal(value, PlayerPrefs.GetInt(record));
			Assert.False(game.Active("GUIStartMenu"));
			Assert.Contains("Audio plays: _Audio/bg_menu", game.Run("send GUIOnlineGame" + mode + "End ClickBackToMainGUI", "wait 1"));
			Assert.False(game.Active("GUIOnlineGame" + mode + "End"));
			Assert.True(game.Active("GUIStartMenu"));
		}
	}

	[Fact]
	public void TimeAwayFromACoopGameComesOffTheClock()
	{
		using (GameHarness game = SignedIn())
		{
			Play(game, "Coop");
			float used = Used(game);
			game.Run("pause");
			Assert.NotEqual(string.Empty, PlayerPrefs.GetString(PrefName.ONLINE_COOP_LEAVE_TIME));
			// The stored leave time is moved 20 seconds back before resume; the away time is added
			// to the time used and the stored value is cleared.
			PlayerPrefs.SetString(PrefName.ONLINE_COOP_LEAVE_TIME, DateTime.Now.AddSeconds(-20).ToString("MM/dd/yyyy HH:mm:ss"));
			game.Run("resume");
			Assert.InRange(Used(game) - used, 20, 21.1);
			Assert.Equal(string.Empty, PlayerPrefs.GetString(PrefName.ONLINE_COOP_LEAVE_TIME));
		}
	}

	[Theory]
	[InlineData(-1, "markerPlayer2", "MarkerConfirmationReceived")]
	[InlineData(0, "markerPlayer1", "MarkerRejectionReceived")]
	public void AContestedMarkerGoesToTheEarlierClickATieToThisSide(double offset, string colour, string answer)
	{
		using (GameHarness game = SignedIn())
		{
			Play(game, "Coop");
			// With the opponent one second earlier it gets the marker, and with an equal time the
			// request is rejected and the marker stays this side's.
			double mine = double.Parse(Last(game.Run("send MarkerLeft0 MarkerClicked"), "click_time"));
			string sent = game.Run("send GUIOnlineGameCoop MarkerRequestReceived " + Msg("click_time", mine + offset, "marker_tag", 0));
			Assert.Contains("to peers: GUIOnlineGameCoop " + answer + " p1-`#marker_tag-`#0", sent);
			Assert.Equal(colour, Colour(game, 0));
		}
	}

	[Theory]
	[InlineData(1, 2, "Battle")]
	[InlineData(1, 3, "Co-op")]
	[InlineData(3, 3, "Battle")]
	[InlineData(3, 1, "Co-op")]
	public void BothSidesAgreeOnTheGameMode(int mine, int theirs, string title)
	{
		using (GameHarness game = SignedIn())
		{
			Open(game, "Coop");
			// This side's mode is set directly as an OnlineGameMode number before the opponent's
			// arrives: 1 with 2 gives Battle, 1 with 3 gives Co-op, 3 with 3 gives Battle, and 3
			// with 1 gives Co-op.
			MultiplayerUtil.GetInstance().gameMode = (OnlineGameMode)mine;
			Handshake(game, theirs);
			Assert.Equal(title, game.Get<GUIOnlineReady>().txtTitle.Text);
		}
	}

	[Fact]
	public void AHigherDrawOfTheOpponentMakesItHostAndItsImagesAndRoundsArePlayed()
	{
		using (GameHarness game = SignedIn())
		{
			Open(game, "Coop");
			// The opponent's draw is one higher, so this side sends nothing and waits for the
			// opponent's image list; the first id, 7, is played, and the opponent's change to
			// image 42 is followed.
			string draw = Last(game.Run("match p2 Bob", "send GUIOnlineWaiting PlayerInfoReceived " + Msg("game_mode", 1), "send GUIOnlineWaiting PlayerInfoReceivedConfirmation p2"), "drawn_num");
			string sent = game.Run("send GUIOnlineWaiting DrawNumberReceived " + Msg("drawn_num", int.Parse(draw) + 1));
			Assert.DoesNotContain("to peers", sent);
			Assert.True(game.Active("GUIOnlineWaiting"));
			game.Run("send GUIOnlineWaiting ImageListReceived " + Msg("image_list", "7,3,5"), "send GUIOnlineReady PlayerReadyReceived p2", "send GUIOnlineReady BtnReadyClicked");
			Assert.Equal("_images/7", game.Get<GUIOnlineGameCoop>().imgLeft.renderer.material.mainTexture.name);
			for (int i = 0; i < 5; i++)
				game.Run("send GUIOnlineGameCoop MarkerRequestReceived " + Msg("click_time", 5, "marker_tag", i));
			game.Run("wait 2", "send GUIOnlineGameCoop ChangeRoundRequest " + Msg("round_id", 1, "image_id", 42, "i_won", true), "wait 3");
			Assert.Equal("_images/42", game.Get<GUIOnlineGameCoop>().imgLeft.renderer.material.mainTexture.name);
		}
	}

	[Theory]
	[InlineData(0, 4, 0)]
	[InlineData(0, 5, 1)]
	[InlineData(101, 99999999, 101)]
	public void AWinLevelsUpOnceTheExperienceReachesTheNextLevel(int level, int experience, int expected)
	{
		// After a VS win by the opponent dropping out, level 0 stays at 0 with 4 experience and
		// rises to 1 with 5, reported only on a change; level 101 stays even with a huge
		// experience.
		using (GameHarness game = GameHarness.WithPrefs(new[] { "ONLINE_LEVELS\tint\t" + level, "ONLINE_EXPERIENCE\tint\t" + experience },
			"GAMECENTER_PLAYER_ID", "p1", "GAMECENTER_PLAYER_ALIAS", "Alice"))
		{
			Play(game, "VS");
			string printed = game.Run("drop", "send GUIOnlineDisconnect BtnContinueClicked", "wait 2");
			Assert.Equal(expected, PlayerPrefs.GetInt(PrefName.ONLINE_LEVELS));
			Assert.Equal(level != expected, printed.Contains("Score reported: findthedifference2.levels " + expected));
		}
	}

	[Theory]
	[InlineData("MarkerRequestReceived", "p2-`#click_time-`#5")]
	[InlineData("MarkerRequestReceived", "p2-`#click_time-`#5-`#marker_tag-`#5")]
	[InlineData("MarkerRequestReceived", "p2-`#click_time-`#soon-`#marker_tag-`#0")]
	[InlineData("MarkerConfirmationReceived", "p2")]
	[InlineData("MarkerRejectionReceived", "p2-`#marker_tag-`#x")]
	public void MarkerMessagesWithoutAKeyOrWithABadValueAreIgnored(string method, string message)
	{
		using (GameHarness game = SignedIn())
		{
			Play(game, "Coop");
			game.Run("send MarkerLeft0 MarkerClicked");
			// The messages lack marker_tag, use tag 5, a non-numeric click time or a non-numeric
			// tag; none makes the game send anything, and the marker stays pending.
			Assert.DoesNotContain("to peers", game.Run("send GUIOnlineGameCoop " + method + " " + message));
			Assert.Equal("markerPending", Colour(game, 0));
		}
	}
}
