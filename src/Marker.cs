/*
 * Represents one difference marker; each difference has a left and a right marker at the same
 * index in GameUtil's marker arrays. MoveTo places and sizes a marker over a difference.
 * MarkerClicked checks the game mode and who may score, then MatchMarker shows both markers of the
 * pair and plays the correct effect. In online modes the click shows as pending, is stamped with
 * the time since game start and is sent to peers; ConfirmMarker later sets the final texture. Hide
 * resets the state and moves the marker to a local y of 500 so it can be reused.
 */
using UnityEngine;

public class Marker : MonoBehaviour {
	
	public UIButton btnMarker;
	public SimpleSprite imgMarker;
	
	public bool IsLeftSide;
	
	/// <summary>
	/// Index shared with the partner marker in the other side's array; MoveTo sets it.
	/// </summary>
	private int index;
	
	private bool isTouched;
	
	private AudioUtil audioUtil;
	private GameUtil gameUtil;
	private MultiplayerUtil multiplayerUtil;
	
	/// <summary>
	/// True when this player found the pair; in online modes it picks the player 1 or player 2
	/// texture.
	/// </summary>
	private bool isMine = false;
	private bool isConfirmed = false;	
	/// <summary>
	/// Seconds from online game start to the click; the value is copied to the partner marker and
	/// sent to peers.
	/// </summary>
	private double clickedTime = 0;
	
	
	public int Index {
		get { return index; }
	}
	
	public bool IsTouched {
		get { return isTouched; }
	}
	
	public bool IsMine {
		get { return isMine; }
		set { isMine = value; }
	}
	
	public bool IsConfirmed {
		get { return isConfirmed; }
		set { isConfirmed = value; }
	}
	
	public double ClickedTime {
		get { return clickedTime; }
	}
	
	
	// Use this for initialization
	private void Start () {
		gameUtil = GameUtil.GetInstance();
		audioUtil = AudioUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
	}

	public void MoveTo(Vector3 differencePos, float width, float height, int _index) {
		index = _index;
		
		// differencePos is used as the top-left corner, so the marker is centered at x + width/2
		// and y - height/2. Left markers then shift left by 538 on iPad or by 500.6 elsewhere.
		float xPos = differencePos.x + width/2;
		float yPos = differencePos.y - height/2;
		
		if (IsLeftSide) {
			if (gameUtil.isIPad) {
				xPos -= 538;
			} else {
				xPos -= 500.6f;
			}
		}
		
		transform.position = new Vector3(xPos, yPos, differencePos.z);
		
		// Scale is the mean side length divided by 64, times 1.1, then clamped to 1.1..2: width 80
		// and height 48 give 64/64*1.1 = 1.1.
		float scaleWidth = (width + height)/2 / 64f * 1.1f;
		if (scaleWidth > 2) {
			scaleWidth = 2;
		} else if (scaleWidth < 1.1f) {
			scaleWidth = 1.1f;
		}
		this.imgMarker.transform.localScale = new Vector3(scaleWidth, scaleWidth, 1);
		
		// Adjust the Width and Height of the outside area to make it easier to touch  
		width *= 1.1f;
		height *= 1.1f;
		
		// A 60 by 120 difference becomes 66 by 132 after the 10% growth, then 100 by 132 after the
		// minimum.
		if (width < 100) {
			width = 100;
		}
		
		if (height < 100) {
			height = 100;
		}
		
		btnMarker.SetSize(width, height);
	}
	
	public void MarkerClicked () {
		// Only a started game and an untouched marker react, so clicking a pair that was already
		// found does nothing.
		if (gameUtil.status == GameStatus.STARTED && !isTouched) {
			switch (gameUtil.gameMode) {
				case GameMode.VS:
					// In local VS the left side belongs to player 1 and the right side to player
					// 2. A side whose wrong-click flag is set is ignored, and player1Found records
					// who scored so ShowMarker can pick the texture.
					if (IsLeftSide && !GUIGameVS.player1WrongClick) {
						audioUtil.PlaySoundEffect(SoundEffectType.CorrectMark);
						GUIGameVS.player1Found = true;
						MatchMarker();
						gameUtil.AddVSBingoTime(GUIGameVS.player1Found);
					} else if (!IsLeftSide && !GUIGameVS.player2WrongClick){
						audioUtil.PlaySoundEffect(SoundEffectType.CorrectMark);
						GUIGameVS.player1Found = false;
						MatchMarker();
						gameUtil.AddVSBingoTime(GUIGameVS.player1Found);
					}
					break;
				case GameMode.ONLINE_VS:
				case GameMode.ONLINE_COOP:
					// Online clicks wait for confirmation, so no bingo time is added here.
					if (!GUIOnlineGameVS.playerWrongClick) {
						audioUtil.PlaySoundEffect(SoundEffectType.CorrectMark);
						MatchMarker(true);
					}
					break;
				default:
					// ROUND
					audioUtil.PlaySoundEffect(SoundEffectType.CorrectMark);
					MatchMarker();
					gameUtil.AddBingoTime();
					break;
			}
			
			
		}
	}
	
	private void MatchMarker() {
		MatchMarker(false);
	}
	
	/// <summary>
	/// Finds the partner marker by the same index in the other side's array; a null partner means
	/// nothing is shown.
	/// </summary>
	private void MatchMarker (bool needConfirmation) {
		
		Marker opMarker;
		
		if (IsLeftSide) {
			opMarker = gameUtil.objMarkersRight[index];
		} else {
			opMarker = gameUtil.objMarkersLeft[index];
		}
		
		if (opMarker != null) {
			
			// Offline, the pair belongs to this player at once. Online, the click is timestamped
			// and sent, and ownership is left unset here.
			if (!needConfirmation) {
				isMine = true;
				opMarker.isMine = true;
			} else {
				clickedTime = multiplayerUtil.GetTimeNow() - multiplayerUtil.gameStartedTime;
				opMarker.clickedTime = this.clickedTime;
				TellOpponentMyMarker();
			}
			ShowMarker(needConfirmation);
			opMarker.ShowMarker(needConfirmation);
			
			AnimUtil.GetInstance().ShowCorrectEffect(this.transform.position, opMarker.transform.position);
		}
	}
	
	public void ShowMarker (bool needConfirmation) {
		
		// The texture follows the mode: local VS uses player1Found, online modes use the pending
		// texture or the owner's texture, and every other mode uses the player 1 texture.
		if (gameUtil.gameMode == GameMode.VS) {
			if (GUIGameVS.player1Found) {
				this.imgMarker.renderer.material.mainTexture = gameUtil.player1Marker;
			} else {
				this.imgMarker.renderer.material.mainTexture = gameUtil.player2Marker;
			}
		} else if (multiplayerUtil.gameMode == OnlineGameMode.COOP || multiplayerUtil.gameMode == OnlineGameMode.VS) {
			if (needConfirmation) {
				this.imgMarker.renderer.material.mainTexture = gameUtil.pendingMarker;
			} else {
				isConfirmed = true;
				if (isMine) {
					this.imgMarker.renderer.material.mainTexture = gameUtil.player1Marker;
				} else {
					this.imgMarker.renderer.material.mainTexture = gameUtil.player2Marker;
				}
			}
		} else {
			this.imgMarker.renderer.material.mainTexture = gameUtil.player1Marker;
		}
		
		// Setting isTouched here blocks later MarkerClicked calls and lets the tip item skip this
		// marker.
		isTouched = true;
		imgMarker.Hide(false);
		
		AnimUtil.GetInstance().ShowItemAnim(imgMarker.gameObject, new Vector3(0, 0, 0));
	}
	
	/// <summary>
	/// Clears every per-round field so MoveTo can place the marker again in a later round.
	/// </summary>
	public void Hide () {
		isTouched = false;
		
		isMine = false;
		isConfirmed = false;
		
		clickedTime = 0;
		
		imgMarker.Hide(true);
		
		transform.localPosition = new Vector3(transform.localPosition.x, 500, transform.localPosition.z);
	}
	
	public void ConfirmMarker () {
		isConfirmed = true;
		
		if (isMine) {
			this.imgMarker.renderer.material.mainTexture = gameUtil.player1Marker;
		} else {
			this.imgMarker.renderer.material.mainTexture = gameUtil.player2Marker;
		}
	
	}
	
	private void TellOpponentMyMarker() {
		// The message carries this player's id, the click time and the marker index, joined into
		// one string by OMMessage.
		OMMessage om = new OMMessage(multiplayerUtil.MyPlayerId);
		om.AddString(ServerConstants.CLICK_TIME, clickedTime.ToString());
		om.AddString(ServerConstants.MARKER_TAG, this.index.ToString());
		
		GameCenterMultiplayerBinding.sendMessageToAllPeers(multiplayerUtil.GetMessageTarget(), "MarkerRequestReceived", om.ToString(), true);
	}
}
