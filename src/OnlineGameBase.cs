/*
 * Shared base for the online game screens. It settles who owns a difference that both players may
 * tap, and it moves both devices to the next round together. Each settled marker is scored on both
 * sides: one side scores it as its own and the other as the peer's, through confirmation or
 * rejection messages. Scoring goes through AddBingoTimes, which can end the round or the game. A
 * round change needs two triggers, the local finish and the peer's ChangeRoundRequest, and
 * isReadyToChangeRound records the first of them.
 */
using UnityEngine;
using System.Collections;

public class OnlineGameBase : MonoBehaviour {
	
	public GameObject panControls;
	public SimpleSprite imgBackground;
	
	protected AnimUtil animUtil;
	protected GameUtil gameUtil;
	protected MultiplayerUtil multiplayerUtil;
	protected RecordUtil recordUtil;
	protected AudioUtil audioUtil;
	protected AdsUtil adsUtil;
	
	/// <summary>
	/// This is set by whichever round-end trigger arrives first; the second trigger then starts the
	/// next round.
	/// </summary>
	protected bool isReadyToChangeRound;
	/// <summary>
	/// Round and image ids last received in the peer's ChangeRoundRequest; each is -1 when its key
	/// is missing.
	/// </summary>
	protected int nextRoundId;
	protected int nextImageId;
	
	protected virtual void Awake() {
		gameUtil = GameUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
		audioUtil = AudioUtil.GetInstance();
		adsUtil = AdsUtil.GetInstance();
		
		isReadyToChangeRound = false;
	}

	/// <summary>
	/// On iPad the screen and the difference markers are scaled up by 7%, and the controls move
	/// down 25 units.
	/// </summary>
	protected virtual void Start() {
		if (gameUtil.isIPad) {
			gameUtil.SetBackgroundFor43RatioSmaller(imgBackground);
			gameObject.transform.localScale = new Vector3(1.07f, 1.07f, 1.0f);
			if (panControls != null) {
				panControls.transform.localPosition = new Vector3(
					panControls.transform.localPosition.x, 
					panControls.transform.localPosition.y - 25.0f, 
					panControls.transform.localPosition.z); 
			}
			if (gameUtil.objDifferencesMarkers != null) {
				gameUtil.objDifferencesMarkers.transform.localScale = new Vector3(
					1.07f, 
					1.07f, 
					1.0f);
			}
		}
	}
	
	/// <summary>
	/// Banner ads are hidden whenever a screen is disabled.
	/// </summary>
	protected virtual void OnDisable() {
		adsUtil.HideBannerAds();
	}
	
	public void MarkerRequestReceived(string data) {
		OMMessage msg = OMMessage.GetMessageObject(data);
		if (msg != null) {
			string clickedTimeStr = msg.GetString(ServerConstants.CLICK_TIME, string.Empty);
			string tag = msg.GetString(ServerConstants.MARKER_TAG, string.Empty);
			int index;
			if (!tag.Equals(string.Empty) && !clickedTimeStr.Equals(string.Empty) && TryGetMarkerIndex(tag, out index)) {
				Marker marker1, marker2;
				marker1 = gameUtil.objMarkersLeft[index];
				marker2 = gameUtil.objMarkersRight[index];

				if (marker1.IsTouched && !marker1.IsConfirmed && marker1.ClickedTime > 0) {
					double opponentClickedTime;
					// An unparsable time leaves the marker untouched and sends no reply.
					if (double.TryParse(clickedTimeStr, out opponentClickedTime)) {
						CompareMarkerTime(marker1, marker2, opponentClickedTime);
					}
				} else {
					marker1.IsMine = false;
					marker2.IsMine = false;
					marker1.ShowMarker(false);
					marker2.ShowMarker(false);
					MarkerConfirmIsOpponentsRequest(tag);
				}
			}
		}
	}
	
	/// <summary>
	/// Fails on a non-numeric tag, on missing marker arrays or on an index outside either array, so
	/// the callers' array reads stay in bounds.
	/// </summary>
	private bool TryGetMarkerIndex(string tag, out int index) {
		if (!int.TryParse(tag, out index))
			return false;
		return gameUtil.objMarkersLeft != null && gameUtil.objMarkersRight != null && index >= 0
			&& index < gameUtil.objMarkersLeft.Length && index < gameUtil.objMarkersRight.Length;
	}
	
	private void CompareMarkerTime(Marker marker1, Marker marker2, double opponentClickedTime) {
		// Only a strictly earlier peer time wins, so ties go to me. For example, with mine at
		// 1500, theirs at 1499 is the peer's and theirs at 1500 is mine.
		if (opponentClickedTime < marker1.ClickedTime) {
			marker1.IsMine = false;
			marker2.IsMine = false;
			marker1.ConfirmMarker();
			marker2.ConfirmMarker();
			MarkerConfirmIsOpponentsRequest(marker1.Index.ToString());
		} else {
			marker1.IsMine = true;
			marker2.IsMine = true;
			marker1.ConfirmMarker();
			marker2.ConfirmMarker();
			AddBingoTimes(true);
			MarkerRejectOpponentsRequest(marker1.Index.ToString());
		}
	}
	
	/// <summary>
	/// Scores the marker for the peer locally, then sends MarkerConfirmationReceived so that the
	/// peer scores it as its own.
	/// </summary>
	private void MarkerConfirmIsOpponentsRequest(string markerTag) {
		AddBingoTimes(false);
		OMMessage omMsg = new OMMessage(multiplayerUtil.MyPlayerId);
		omMsg.AddString(ServerConstants.MARKER_TAG, markerTag);
		GameCenterMultiplayerBinding.sendMessageToAllPeers(
				multiplayerUtil.GetMessageTarget(), "MarkerConfirmationReceived", omMsg.ToString(), true);
	}
	
	/// <summary>
	/// No score is added here, because the caller has already scored the marker as mine.
	/// </summary>
	private void MarkerRejectOpponentsRequest(string markerTag) {
		OMMessage omMsg = new OMMessage(multiplayerUtil.MyPlayerId);
		omMsg.AddString(ServerConstants.MARKER_TAG, markerTag);
		GameCenterMultiplayerBinding.sendMessageToAllPeers(
				multiplayerUtil.GetMessageTarget(), "MarkerRejectionReceived", omMsg.ToString(), true);
	}
	
	public void MarkerConfirmationReceived(string data) {
		OMMessage msg = OMMessage.GetMessageObject(data);
		if (msg != null) {
			string tag = msg.GetString(ServerConstants.MARKER_TAG, string.Empty);
			int index;
			if (!tag.Equals(string.Empty) && TryGetMarkerIndex(tag, out index)) {
				Marker marker1, marker2;
				marker1 = gameUtil.objMarkersLeft[index];
				marker2 = gameUtil.objMarkersRight[index];
				
				// The IsConfirmed check stops a repeated or late message from scoring the same
				// marker twice.
				if (!marker1.IsConfirmed) {
					ConfirmMarkerIsMine(marker1, marker2);
				}
			}
		}
	}
	
	private void ConfirmMarkerIsMine(Marker marker1, Marker marker2) {
		marker1.IsMine = true;
		marker2.IsMine = true;
		AddBingoTimes(true);
		marker1.ConfirmMarker();
		marker2.ConfirmMarker();
	}
	
	public void MarkerRejectionReceived(string data) {
		OMMessage msg = OMMessage.GetMessageObject(data);
		if (msg != null) {
			string tag = msg.GetString(ServerConstants.MARKER_TAG, string.Empty);
			int index;
			if (!tag.Equals(string.Empty) && TryGetMarkerIndex(tag, out index)) {
				Marker marker1, marker2;
				marker1 = gameUtil.objMarkersLeft[index];
				marker2 = gameUtil.objMarkersRight[index];
				
				if (!marker1.IsConfirmed) {
					marker1.IsMine = false;
					marker2.IsMine = false;
					AddBingoTimes(false);
					marker1.ConfirmMarker();
					marker2.ConfirmMarker();
				}
			}
		}
	}
	
	/// <summary>
	/// COOP counts every find toward one shared total, while other modes record which side won it.
	/// The correct-mark sound plays only for the peer's finds.
	/// </summary>
	private void AddBingoTimes(bool isMeWon) {
		bool roundFinished = false;
		if (multiplayerUtil.gameMode == OnlineGameMode.COOP) {
			roundFinished = gameUtil.AddBingoTime();
		} else {
			roundFinished = gameUtil.AddVSBingoTime(isMeWon);
		}
		
		if (!isMeWon) {
			audioUtil.PlaySoundEffect(SoundEffectType.CorrectMark);
		}

		if (roundFinished) { // Find all markers of this round
			// A negative image id ends the game. Otherwise the peer is told the round, the image
			// and who won before this side advances.
			int newNextImageId = gameUtil.GetNextRoundImageId();
			if (newNextImageId > -1) {
				OMMessage omMsg = new OMMessage(multiplayerUtil.MyPlayerId);
				omMsg.AddInteger(ServerConstants.ROUND_ID, gameUtil.GetCurrentRound());
				omMsg.AddInteger(ServerConstants.IMAGE_ID, newNextImageId);
				omMsg.AddBoolean(ServerConstants.I_WON, isMeWon);
				
				GameCenterMultiplayerBinding.sendMessageToAllPeers(
					multiplayerUtil.GetMessageTarget(), 
					"ChangeRoundRequest", 
					omMsg.ToString(), 
					true);
				
				if (multiplayerUtil.gameMode == OnlineGameMode.COOP) {
					multiplayerUtil.me.AddOnlineCoopExpEachRound();
				}
				
				GoToNextRound();
			} else {
				gameUtil.PauseGame();
				RequestEndGame();
			}
		}
	}
	
	public void ChangeRoundRequest(string data) {
		OMMessage msg = OMMessage.GetMessageObject(data);
		if (msg != null) {
			nextRoundId = msg.GetInteger(ServerConstants.ROUND_ID, -1);
			nextImageId = msg.GetInteger(ServerConstants.IMAGE_ID, -1);
			
			// Advances now only if this side has also finished and both ids are valid. Otherwise
			// it just sets the flag, so the local finish will advance.
			if (gameUtil.HasFinishedRound() && nextRoundId > -1 && nextImageId > -1) {
				GoToNextRound();
			} else {
				isReadyToChangeRound = true;
			}
		}
	}
	
	private void GoToNextRound() {
		if (isReadyToChangeRound) {
			int curRoundIndex = gameUtil.GetCurrentRound();
			
			int next = gameUtil.GetNextRoundImageId();
			
			// A non-host whose round or image differs adopts the received ids, so both devices
			// play the same image.
			if (curRoundIndex != nextRoundId || next != nextImageId) {
				if (!multiplayerUtil.me.isHost) {
					gameUtil.UseHostRoundData(nextRoundId, nextImageId);
				}
			}
			
			isReadyToChangeRound = false;
			gameUtil.PlayNextRoundAnim(this);
		} else {
			isReadyToChangeRound = true;
		}
	}
	
	/// <summary>
	/// Deactivates the whole screen hierarchy one second after the call.
	/// </summary>
	public void HideMeWithDelay() {
		StartCoroutine(HideMe());
	}
	
	private IEnumerator HideMe() {
		yield return new WaitForSeconds(1.0f);
		gameObject.SetActiveRecursively(false);
	}
	
	protected void HideWaitingDialog() {
	}
	
	protected virtual void RequestEndGame() {
	}
}
