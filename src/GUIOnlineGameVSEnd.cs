/*
 * Shows the versus result board. It records a win or loss for the local player, plays the matching
 * sound, and keeps only the matching image visible. Online mode is left through the delayed quit,
 * while both buttons quit at once.
 */
using System.Collections;
using UnityEngine;

public class GUIOnlineGameVSEnd : GUIObject
{
	public GUIOnlineTypeSelection onlineTypeSelectionGUI;
    public DialogExceedOnlineTimes exceedOnlineTimesGUI;
	public GameObject imgWin;
	public GameObject imgLose;
	public GameObject imgWinTxt;
	public GameObject imgLoseTxt;
    public SimpleSprite imgBackground;
	
	private GameObject objectToHide;
    private GameUtil gameUtil;
    private AnimUtil animUtil;
    private MultiplayerUtil multiplayerUtil;

    protected override void Awake() {
        base.Awake();
        gameUtil = GameUtil.GetInstance();
        animUtil = AnimUtil.GetInstance();
        multiplayerUtil = MultiplayerUtil.GetInstance();
        if (gameUtil.isIPad) {
            gameUtil.SetBackgroundFor43Ratio(imgBackground);
        }
    }

	protected override void OnEnable(){
		base.OnEnable();
        audioUtil.StopBackgroundMusic();
        
		Player me = multiplayerUtil.me;
		// Player 1's win count is compared with player 2's; a tie, e.g. 2 to 2, counts as a loss.
		if(gameUtil.player1WinCount > gameUtil.player2WinCount){
			me.AddOnlineVSWinCount();
			audioUtil.PlayLargeSoundEffect(LargeSoundEffectType.WinRound);
			imgLose.SetActiveRecursively(false);
			imgWin.SetActiveRecursively(true);
			// The image not chosen is already inactive here, and HideImages deactivates it again 1
			// second later.
			objectToHide = imgLose;
		}else{
            me.AddOnlineVSLossCount();
			audioUtil.PlayLargeSoundEffect(LargeSoundEffectType.GameOver);
			imgLose.SetActiveRecursively(true);
			imgWin.SetActiveRecursively(false);
			objectToHide = imgWin;
		}
		
		StartCoroutine(HideImages());
		StartCoroutine(DelayEndGame());
        RecordUtil.GetInstance().AddPlayedTimes();
	}
	
	/// <summary>
	/// Online mode is switched off at once, and the quit happens 2 seconds later, giving final
	/// messages time to be delivered; leaving the screen sooner stops this, so its buttons quit.
	/// </summary>
	IEnumerator DelayEndGame() {
		multiplayerUtil.isOnlineMultiplayer = false;
		yield return new WaitForSeconds(2);
		multiplayerUtil.QuitOnline();
	}

	IEnumerator HideImages(){
		yield return new WaitForSeconds(1);
        if (objectToHide != null) {
		    objectToHide.SetActiveRecursively(false);
        }
	}
	
	private void ClickBackToMainGUI(){
		animUtil.objPopUpBoard = gameObject;
		multiplayerUtil.QuitOnline();
		gameUtil.BackToMainGUI();
	}
	
	private void ClickReplayGame(){
        multiplayerUtil.QuitOnline();
        audioUtil.PlayButtonClickedSound();
        audioUtil.PlayMainMenuBGMusic();
		gameUtil.HideMarkers();
		animUtil.HidePopUpBoardAnim();
		// Goes back to type selection, which reopens the matchmaker for the same mode after 0.5
		// seconds.
		gameUtil.GoToPage(onlineTypeSelectionGUI.gameObject, gameUtil.gameMode);
        onlineTypeSelectionGUI.ShowMatchMakerWithDelay();
        gameObject.SetActiveRecursively(false);
	}

    protected override void UpdateLocalizedImages() {
        imgWinTxt.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgWinTxt");
        imgLoseTxt.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgLossTxt");
    }
}
