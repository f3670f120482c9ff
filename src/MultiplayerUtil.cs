/*
 * Holds the shared online match state in one lazily created instance. That state covers the local
 * player, the match's players, the online mode and the flags set by the pre-game handshake.
 * HasDataLoaded is true only when all four handshake flags are set, and ResetGameData clears them.
 * Setting IsPlayerAuthenticated to true builds the local Player from the platform's id and alias
 * and requests its photo. The recent-pause flag lives in PlayerPrefs rather than in a field.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplayerUtil {

	private static MultiplayerUtil instance;

	// set to true while load game on-line, set to false while quit on-line vs.
	public bool isOnlineMultiplayer;
	public double gameStartedTime = -1;
	public double roundTripTime = -1;
	private bool isPlayerAuthenticated;
	public Player me;
	public List<Player> players;
	public OnlineGameMode gameMode;
	
	public bool hasOpponentNameLoaded;
	public bool hasOpponentInfoReceived;
	public bool hasImagesDecided;
	public bool hasRoundTripTimeReceived;
	public bool isQuitInReadyPage;
	
	// Me disconnected to the match server
	public bool isMeDisconnected;
	
	private MultiplayerUtil() { }

	public static MultiplayerUtil GetInstance() {
		if (instance == null) {
			instance = new MultiplayerUtil();
			// Init runs only on first access, so the flags start false and the mode starts as
			// UNKNOWN.
			instance.Init();
		}

		return instance;
	}
	
	private void Init() {
		isPlayerAuthenticated = false;
		isOnlineMultiplayer = false;
		ResetGameData();
		gameMode = OnlineGameMode.UNKNOWN;
	}
	
	public void ResetGameData() {
		hasOpponentNameLoaded = false;
		hasOpponentInfoReceived = false;
		hasImagesDecided = false;
		hasRoundTripTimeReceived = false;
	}
	
	/// <summary>
	/// Both directions pass through to me; while me is null, reads give an empty string and writes
	/// are dropped.
	/// </summary>
	public string MyPlayerId {
		get {
			if (me != null)
				return me.ID;

			return string.Empty;
		}
		
		set {
			if (me != null)
				me.ID = value;
		}
	}
	
	public string MyPlayerName {
		get {
			if (me != null)
				return me.Name;
			
			return string.Empty;
		}

		set {
			if (me != null)
				me.Name = value;
		}
	}
	
	/* Properties */
	public bool IsPlayerAuthenticated {
		get { return isPlayerAuthenticated; }
		
		set {
			isPlayerAuthenticated = value;
			// Each true assignment replaces me with a fresh Player, so a repeated sign-in reloads
			// id, alias, photo and stats.
			if (isPlayerAuthenticated) {
				me = new Player(string.Empty, string.Empty);
				MyPlayerId = GameCenterBinding.playerIdentifier();
				MyPlayerName = GameCenterBinding.playerAlias();
				GameCenterBinding.loadProfilePhotoForLocalPlayer();
				me.InitMyStats();
			}
		}
	}

	/// <summary>
	/// Returns the first player whose ID differs from mine, or null. When players is set, me must
	/// be set too.
	/// </summary>
	public Player GetOpponent() {
		if (players != null) {
			foreach (Player p in players) {
				if (!p.ID.Equals(me.ID))
					return p;
			}
		}

		return null;
	}
	
	public string GetOpponentName() {
		Player opp = GetOpponent();

		string playerName = "Opponent";
		if (opp != null) {
			playerName = opp.Name;
		}
		
		return playerName;
	}
	
	public bool IsOpponentReady() {
		Player opp = GetOpponent();
		if (opp != null && opp.isReady)
			return true;
		return false;
	}

	public bool HasDataLoaded() {
		if (hasOpponentNameLoaded && hasOpponentInfoReceived && hasImagesDecided && hasRoundTripTimeReceived)
			return true;
		return false;
	}
	
	/// <summary>
	/// Milliseconds elapsed since one fixed UTC instant, so stamps from both devices compare on one
	/// scale.
	/// </summary>
	public double GetTimeNow() {
		System.DateTime epochStart = new System.DateTime(2010, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
		return (System.DateTime.UtcNow - epochStart).TotalMilliseconds;
	}
	
	/// <summary>
	/// Names the screen object that peer messages are sent to; any mode other than COOP uses the
	/// versus screen.
	/// </summary>
	public string GetMessageTarget() {
		if (gameMode == OnlineGameMode.COOP) {
			return "GUIOnlineGameCoop";
		} else {
			return "GUIOnlineGameVS";
		}
	}

	public void IHavePaused() {
		PrefsUtil.SetBool(PrefName.HAS_PAUSED_RECENTLY, true);
	}

	public void ResetPauseGameStatus() {
		PrefsUtil.SetBool(PrefName.HAS_PAUSED_RECENTLY, false);
	}

	public bool IHavePausedGameRecently() {
		return PrefsUtil.GetBool(PrefName.HAS_PAUSED_RECENTLY, false);
	}

	public void QuitOnline() {
		isOnlineMultiplayer = false;
 		GameCenterMultiplayerBinding.disconnectFromMatch();
 	}
}
