using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Joins the sign-in and multiplayer service to the online screens: it signs the player in, fills
/// the players of a found match and starts the handshake, and shows the disconnect notice.
/// </summary>
public class GameCenterController : MonoBehaviour {

	public GUIOnlineWaiting onlineWaitingGUI;
	public GameObject onlineTypeSelectionGUI;
	public GUIOnlineReady onlineReadyGUI;
	public GUIOnlineDisconnect onlineDisconnectGUI;
	
	private GameUtil gameUtil;
	private AnimUtil animUtil;
	private MultiplayerUtil multiplayerUtil;
	
	private void Awake () {
		gameUtil = GameUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
	}
	
	/// <summary>
	/// The binding events are static, so each handler added here is removed in OnDisable. Otherwise
	/// a disabled or destroyed controller would still get callbacks, and enabling it again would
	/// add every handler twice.
	/// </summary>
	private void OnEnable () {
		GameCenterBinding.playerAuthenticated += playerAuthenticated;
		GameCenterBinding.profilePhotoLoaded += profilePhotoLoaded;
		GameCenterMultiplayerBinding.matchFound += matchFound;
		GameCenterMultiplayerBinding.matchmakerCancelled += matchmakerCancelled;
		GameCenterMultiplayerBinding.playerDisconnected += playerDisconnected;
		GameCenterMultiplayerBinding.matchConnectionLost += matchConnectionLost;
	}
	
	private void OnDisable () {
		GameCenterBinding.playerAuthenticated -= playerAuthenticated;
		GameCenterBinding.profilePhotoLoaded -= profilePhotoLoaded;
		GameCenterMultiplayerBinding.matchFound -= matchFound;
		GameCenterMultiplayerBinding.matchmakerCancelled -= matchmakerCancelled;
		GameCenterMultiplayerBinding.playerDisconnected -= playerDisconnected;
		GameCenterMultiplayerBinding.matchConnectionLost -= matchConnectionLost;
	}
	
	private void Start () {
		// The sign-in result arrives through playerAuthenticated, which builds the local player
		// and requests the profile photo.
		GameCenterBinding.authenticateLocalPlayer();
	}
	
	private void playerAuthenticated () {
		multiplayerUtil.IsPlayerAuthenticated = true;
	}
	
	private void profilePhotoLoaded (string path) {
		// The photo is only requested after sign-in, so me is already set when this runs.
		multiplayerUtil.me.photoPath = path;
		onlineReadyGUI.UpdatePlayerImage(true, path);
	}
	
	/// <summary>
	/// The local player and the opponent make up the match; the handshake on the waiting screen
	/// then exchanges info, round trip, draw and image list.
	/// </summary>
	private void matchFound (string playerId, string alias) {
		multiplayerUtil.isQuitInReadyPage = false;
		multiplayerUtil.isMeDisconnected = false;
		// A found match leaves the local player as non-host, so GoToNextRound adopts the round
		// data the peer sends.
		multiplayerUtil.me.isHost = false;
		
		// Each match gets a new list with the local player first. GetOpponent finds the other
		// player by ID, not by position.
		multiplayerUtil.players = new List<Player>();
		multiplayerUtil.players.Add(multiplayerUtil.me);
		multiplayerUtil.players.Add(new Player(playerId, alias));
		multiplayerUtil.hasOpponentNameLoaded = true;
		
		onlineWaitingGUI.TellOthersMyInfo();
		onlineWaitingGUI.DrawANumber();
	}
	
	private void matchmakerCancelled () {
		gameUtil.GoToPage(onlineTypeSelectionGUI, GameMode.ONLINE);
		onlineWaitingGUI.gameObject.SetActiveRecursively(false);
	}
	
	private void playerDisconnected (string playerId) {
		// Only a match still in play is left; after the end screen the match is over anyway.
		if (multiplayerUtil.isOnlineMultiplayer) {
			// Before the game, on the waiting or the ready screen, the opponent has quit.
			if (onlineWaitingGUI.gameObject.active || onlineReadyGUI.gameObject.active) {
				multiplayerUtil.isQuitInReadyPage = true;
				onlineWaitingGUI.gameObject.SetActiveRecursively(false);
				onlineReadyGUI.gameObject.SetActiveRecursively(false);
			} else {
				gameUtil.PauseGame();
			}
			animUtil.ShowPopUpBoardAnim(onlineDisconnectGUI.gameObject, 0);
		}
	}
	
	private void matchConnectionLost () {
		// This is set before the shared path runs, so it is already true while the disconnect
		// notice opens.
		multiplayerUtil.isMeDisconnected = true;
		playerDisconnected(multiplayerUtil.MyPlayerId);
	}
}
