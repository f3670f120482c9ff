/*
 * Holds the pre-game screen where both matched players confirm they are ready. It fills in each
 * player's name, level and win/loss counts and loads their photos, then exchanges ready messages.
 * Whichever client sees both players ready starts the game, switching to the coop or versus screen
 * by the chosen online mode and recording a start time. Pressing ready again has no further effect
 * until the screen is shown again.
 */
using System.Collections;
using UnityEngine;

public class GUIOnlineReady : GUIObject
{
	public SpriteText txtTitle;
	public UIStateToggleBtn togPlayer1;
	public SpriteText txtPlayer1Button;
	
	public SimpleSprite player1Img;
	public SpriteText player1Name;
	public SpriteText player1LV;
	public SpriteText player1Win;
	public SpriteText player1Loss;
	public SpriteText player1Status;

    public SimpleSprite player2Img;
	public SpriteText player2Name;
	public SpriteText player2LV;
	public SpriteText player2Win;
	public SpriteText player2Loss;
	public SpriteText txtP2Ready;

    public SimpleSprite imgBackground;
	public GameObject coopGUI;
	public GameObject vsGUI;
	
	private GameUtil gameUtil;
    private MultiplayerUtil multiplayerUtil;
	private bool isMeReady;

    protected override void Awake() {
        base.Awake();
        gameUtil = GameUtil.GetInstance();
        multiplayerUtil = MultiplayerUtil.GetInstance();
        if (gameUtil.isIPad) {
            gameUtil.SetBackgroundFor43Ratio(imgBackground);
        }
    }
	
	protected override void OnEnable(){
        base.OnEnable();
		if(multiplayerUtil.gameMode == OnlineGameMode.COOP)
			txtTitle.Text = Language.Get("online_ready_coop");
		else
			txtTitle.Text = Language.Get("online_ready_battle");
		
		isMeReady = false;
		Player me = multiplayerUtil.me;
		if(me != null){
			player1Name.Text = me.Name;
			player1LV.Text = me.onlineLevel.ToString();
			player1Win.Text = me.onlineVSWinCount.ToString();
			player1Loss.Text = me.onlineVSLossCount.ToString();
		}
		
		Player opponent = multiplayerUtil.GetOpponent();
		if(opponent != null){
			player2Name.Text = opponent.Name;
			player2LV.Text = opponent.onlineLevel.ToString();
			player2Win.Text = opponent.onlineVSWinCount.ToString();
			player2Loss.Text = opponent.onlineVSLossCount.ToString();
		}
		
		// Ready flags are cleared on each showing, and the opponent's photo is reset to a plain
		// texture before the photos load.
		multiplayerUtil.me.isReady = false;
		txtP2Ready.Text = Language.Get("online_ready_wait");
		txtP2Ready.Hide(true);
		togPlayer1.SetToggleState(0);
		player1Status.Text = string.Empty;
		player1Status.Hide(true);
		txtPlayer1Button.Text = Language.Get("online_ready_go");
		player2Img.renderer.material.mainTexture = Resources.Load("white") as Texture;
		InitPlayerPhotos();
	}

	private void InitPlayerPhotos() {
		if (multiplayerUtil.players != null) {
			foreach (Player player in multiplayerUtil.players) {
				// Players with no photo path are skipped. The local player's photo goes to the
				// left slot and every other player's goes to the opponent slot.
				if (!player.photoPath.Equals(string.Empty)) {
					if (multiplayerUtil.me.ID.Equals(player.ID)) {
						StartCoroutine(LoadPhoto(player1Img, player.photoPath));		
					}else{
						StartCoroutine(LoadPhoto(player2Img, player.photoPath));	
					}
				}
			}
		}
	}
	
	private void BtnReadyClicked() {
		togPlayer1.SetToggleState(1);
		// isMeReady lets the ready message go out only once per showing, though the toggle is set
		// on every click.
		if(!isMeReady){
            audioUtil.PlayButtonClickedSound();
			isMeReady = true;
			multiplayerUtil.me.isReady = true;
			player1Status.Hide(false);
			player1Status.Text = Language.Get("online_ready_ready");
			txtPlayer1Button.Text = Language.Get("online_ready_ready");
			
			OMMessage message = new OMMessage(multiplayerUtil.MyPlayerId);
			GameCenterMultiplayerBinding.sendMessageToAllPeers("GUIOnlineReady", "PlayerReadyReceived", message.ToString(), true);
			
			Player opponent = multiplayerUtil.GetOpponent();
			// If the opponent's ready message came first, this side starts now, using its own
			// current time as the start time.
			if (opponent != null && opponent.isReady) {
				multiplayerUtil.gameStartedTime = multiplayerUtil.GetTimeNow();
				StartOnlineGame();			
			}
		}
	}
	
	public void PlayerReadyReceived(string data) {
		OMMessage message = OMMessage.GetMessageObject(data);
		if (message != null) {
			string playerId = message.sender;
			Player opponent = multiplayerUtil.GetOpponent();
			
			// Ready messages from anyone but the current opponent are ignored.
			if (opponent != null && opponent.ID.Equals(playerId)) {
				opponent.isReady = true;
				txtP2Ready.Hide(false);
				txtP2Ready.Text = Language.Get("online_ready_ready");
				if (multiplayerUtil.me.isReady) {
					// The start time is set back by half the round trip to estimate when the other
					// side started: with a 0.2-second round trip it is 0.1 seconds before now.
					multiplayerUtil.gameStartedTime = multiplayerUtil.GetTimeNow() - (multiplayerUtil.roundTripTime / 2.0);
					StartOnlineGame();
				}
			}
		}
	}
	
	private void StartOnlineGame() {
		GameObject objectToStart = null;
		if(multiplayerUtil.gameMode == OnlineGameMode.COOP){
			objectToStart = coopGUI;
			gameUtil.gameMode = GameMode.ONLINE_COOP;
		}else{
			objectToStart = vsGUI;
			gameUtil.gameMode = GameMode.ONLINE_VS;
		}
		
		togPlayer1.SetToggleState(0);
		txtPlayer1Button.Text = Language.Get("online_ready_ready");
		gameUtil.GoToPage(objectToStart, gameUtil.gameMode);
		// Pause status is reset as the game screen opens, before this screen hides.
		multiplayerUtil.ResetPauseGameStatus();
		gameObject.SetActiveRecursively(false);
	}
	
	public void UpdatePlayerImage(bool isMyPhoto, string path) {
		if (!path.Equals(string.Empty)) {
			SimpleSprite photo = null;
			if (isMyPhoto) {
				photo = player1Img;
			}else{
				photo = player2Img;
			}
			StartCoroutine(LoadPhoto(photo, path));
		}
	}
	
	IEnumerator LoadPhoto(SimpleSprite playerPhoto, string path) {
		// The path is read as a local file, and the sprite's texture is replaced only if one
		// loaded.
		if (!path.Equals(string.Empty) && playerPhoto != null) {
			WWW www = new WWW("file://" + path);
			yield return www;
			
			if (www != null && www.texture != null) {
				playerPhoto.renderer.material.mainTexture = www.texture;
			}
		}
	}
	
	private void ClickBackToMainGUI(){
		multiplayerUtil.QuitOnline();
		GameUtil.GetInstance().BackToMainGUI();
		gameObject.SetActiveRecursively(false);
	}
}
