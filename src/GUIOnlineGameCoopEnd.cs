/*
 * Shows the cooperative game's end board: the score counts up from 0 to the team score, then the
 * best-score animation and music follow. A time-up or win banner is chosen by how many rounds were
 * completed. Online mode is switched off at once and the session quits 2 seconds later. The back
 * and replay buttons only work once the count-up has finished.
 */
using System.Collections;
using UnityEngine;

public class GUIOnlineGameCoopEnd : GUIObject
{
	public SpriteText txtScore;
	public SpriteText txtBestScore;
	public SpriteText txtCompletedRounds;
	public GameObject imgAnimBest;
	public GameObject imgTimeUp;
	public GameObject imgWin;
    public UIStateToggleBtn btnAudio;
    public SimpleSprite imgBackground;
    public GUIOnlineTypeSelection onlineTypeSelectionGUI;
    public DialogExceedOnlineTimes exceedOnlineTimesGUI;
	
	private int scoreAddInterval = 10;
	private int tempScore;
	private bool animChecker;
	
	private GameUtil gameUtil;
	private RecordUtil recordUtil;
	private MultiplayerUtil multiplayerUtil;
	private AnimUtil animUtil;

    protected override void Awake() {
        base.Awake();
        gameUtil = GameUtil.GetInstance();
        recordUtil = RecordUtil.GetInstance();
        multiplayerUtil = MultiplayerUtil.GetInstance();
        animUtil = AnimUtil.GetInstance();
        if (gameUtil.isIPad) {
            gameUtil.SetBackgroundFor43Ratio(imgBackground);
        }
    }

	protected override void OnEnable(){
		base.OnEnable();	
		txtScore.Text = "0";
		// The step per tick is 1/300 of the score with a floor of 10: 6000 gives 20, while 1500
		// gives 5, which is raised to 10.
		scoreAddInterval = gameUtil.GetCurrentScore() / 300;
		if(scoreAddInterval < 10)
			scoreAddInterval = 10;
		imgAnimBest.SetActiveRecursively(false);
		// Count-up ticks start after 3 seconds and keep running until Update cancels them.
		InvokeRepeating("ScoreAnim", 3, 0.005f);
		txtBestScore.Text = recordUtil.OnlineCoopBestScore.ToString();
		txtCompletedRounds.Text = gameUtil.GetCurrentRound().ToString();
		tempScore = 0;
		animChecker = false;
		// Fewer completed rounds than images means time ran out. Reaching the image count means
		// all images were cleared, which shows the win banner.
		if(gameUtil.GetCurrentRound() < gameUtil.imageCount){
			imgTimeUp.SetActiveRecursively(true);
			imgWin.SetActiveRecursively(false);
		}else{
			imgTimeUp.SetActiveRecursively(false);
			imgWin.SetActiveRecursively(true);
		}
		
        StartCoroutine(DelayEndGame());

        RecordUtil.GetInstance().AddPlayedTimes();
        audioUtil.RefreshAudioButtonState(btnAudio);
        gameUtil.TrackFlurryEvent("Online Coop End", "Round", gameUtil.GetCurrentRound().ToString());
	}
	
	IEnumerator DelayEndGame() {
		multiplayerUtil.isOnlineMultiplayer = false;
		yield return new WaitForSeconds(2);
		multiplayerUtil.QuitOnline();
	}
	
	private void Update(){
		// tempScore can overshoot the score by up to one step, so the exact score is written once
		// it passes. animChecker makes this block run only once per showing.
		if(!animChecker && tempScore > gameUtil.GetCurrentScore()){
			animChecker = true;
			CancelInvoke("ScoreAnim");		
			txtScore.Text = gameUtil.GetCurrentScore().ToString();
			if (gameUtil.GetCurrentRound() < gameUtil.imageCount) {
				StartCoroutine(PlayGameOverMusicWithDelay());
			}
			if(gameUtil.GetCurrentScore() > recordUtil.OnlineCoopBestScore){
				// The best score is compared before being stored. The best-score text is updated
				// 0.5 seconds later to match the animation.
				imgAnimBest.SetActiveRecursively(true);
				animUtil.ShowItemAnim(imgAnimBest.gameObject, imgAnimBest.gameObject.transform.position);
				Invoke("ShowBestScore", 0.5f);
				recordUtil.OnlineCoopBestScore = gameUtil.GetCurrentScore();
			}
		}		
	}

    IEnumerator PlayGameOverMusicWithDelay() {
        yield return new WaitForSeconds(0.5f);
        audioUtil.PlayLargeSoundEffect(LargeSoundEffectType.GameOver);
    }
	
	private void ClickBackToMainGUI(){
		animUtil.objPopUpBoard = gameObject;
		// Back and replay ignore clicks until the count-up is done.
		if (animChecker) {
			gameUtil.BackToMainGUI();
		}
	}
	
	private void ClickReplayGame(){	
        audioUtil.PlayButtonClickedSound();
		if(animChecker){
			audioUtil.PlayMainMenuBGMusic();
			gameUtil.HideMarkers();
			animUtil.HidePopUpBoardAnim();
			// Returns to type selection, which reopens the matchmaker for the same mode after 0.5
			// seconds.
			gameUtil.GoToPage(onlineTypeSelectionGUI.gameObject, gameUtil.gameMode);
            onlineTypeSelectionGUI.ShowMatchMakerWithDelay();
            gameObject.SetActiveRecursively(false);
		}
	}
	
    private void AudioOnOff() {
        audioUtil.ClickAudioButton(btnAudio);
    }
	private void ScoreAnim(){
		tempScore += scoreAddInterval;	
		txtScore.Text = tempScore.ToString();
	}
	
	private void ShowBestScore(){
		txtBestScore.Text = gameUtil.GetCurrentScore().ToString();
	}
	
    protected override void UpdateLocalizedImages() {
        imgAnimBest.renderer.material.mainTexture = (Texture)Language.GetAsset("imgEndBestScore");
        imgTimeUp.renderer.material.mainTexture = (Texture)Language.GetAsset("imgEndTitle");
        imgWin.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgWinTxt");
    }
}
