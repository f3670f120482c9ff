/*
 * Lets the player choose online coop or versus. Each showing shuffles the images, resets the
 * multiplayer data, turns online mode on and starts an empty player list. If the player is
 * authenticated, choosing a mode opens the waiting page and the matchmaker; otherwise a login
 * message is shown. The end screens call ShowMatchMakerWithDelay to start a new match in the same
 * mode.
 */
using UnityEngine;
using System.Collections;

public class GUIOnlineTypeSelection : GUIObject
{
	public GameObject onlineWaitingGUI;
	public GameObject onlineReadyGUI;
	public DialogMessage messageGUI;
	public GameObject imgTitle;
	public GameObject imgCoop;
	public GameObject imgVs;
	public SimpleSprite imgBackground;
	public SpriteText txtCoop;
	
	private AnimUtil animUtil;
	private GameUtil gameUtil;
	private MultiplayerUtil multiplayerUtil;
	
	protected override void Awake() {
		base.Awake();
		animUtil = AnimUtil.GetInstance();
		gameUtil = GameUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
        if (gameUtil.isIPad) {
            gameUtil.SetBackgroundFor43Ratio(imgBackground);
        }
	}
	
	protected override void OnEnable(){
        base.OnEnable();
		gameUtil.ShuffleImagesForOnlineMode();
		multiplayerUtil.ResetGameData();
		multiplayerUtil.isOnlineMultiplayer = true;
		multiplayerUtil.players = new System.Collections.Generic.List<Player>();
	}
	
	protected override void Start() {
		base.Start();
		txtCoop.Text = Language.Get("online_select_coop");
	}
	
	private void StartCoopGame() {
        audioUtil.PlayButtonClickedSound();
		if(multiplayerUtil.IsPlayerAuthenticated){
			gameUtil.GoToPage(onlineWaitingGUI, GameMode.ONLINE_COOP);
			multiplayerUtil.gameMode = OnlineGameMode.COOP;
			// The coop and versus matchmaker calls differ only in the third argument: 1 here and 2
			// for versus.
			GameCenterMultiplayerBinding.showMatchmakerWithFilters(2, 2, 1, 0);
            gameObject.SetActiveRecursively(false);
		}else{
			ShowPleaseLoginGCDialog();
		}
	}
	
	private void StartVSGame() {
        audioUtil.PlayButtonClickedSound();
		if(multiplayerUtil.IsPlayerAuthenticated){
			gameUtil.GoToPage(onlineWaitingGUI, GameMode.ONLINE_COOP);
			multiplayerUtil.gameMode = OnlineGameMode.VS;
			GameCenterMultiplayerBinding.showMatchmakerWithFilters(2, 2, 2, 0);
            gameObject.SetActiveRecursively(false);
		}else{
			ShowPleaseLoginGCDialog();
		}
	}
	
	private void ShowPleaseLoginGCDialog() {
		animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0);
		messageGUI.SetMessageName("online_login");
	}
	
	private void ClickBackToMainGUI(){
		GameUtil.GetInstance().BackToMainGUI();
	}
	
	public void ShowMatchMakerWithDelay() {
        StartCoroutine(ShowMatchMaker());
    }
	
	IEnumerator ShowMatchMaker() {
		yield return new WaitForSeconds(0.5f);
		// After 0.5 seconds the stored mode is started again. This screen is deactivated whether
		// matchmaking opened or the login message was shown.
		if (multiplayerUtil.gameMode == OnlineGameMode.COOP) {
			StartCoopGame();
		}else{
			StartVSGame();
		}
        gameObject.SetActiveRecursively(false);
	}
	
    protected override void UpdateLocalizedImages() {
        imgTitle.renderer.material.mainTexture = (Texture)Language.GetAsset("imgOnlineTitle");
        imgCoop.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgCoop");
        imgVs.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgVS");
    }
}
