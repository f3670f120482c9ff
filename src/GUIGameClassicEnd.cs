/*
 * End-of-round screen for classic mode: on enable it picks the win or time-up layout, starts a
 * count-up of the score, and refreshes the tips, audio and ads state. Update watches the count-up
 * each frame. Once the count-up passes the real score, it shows the exact value, plays the
 * game-over sound on time-up, and records the score in the top-three list, celebrating a new top
 * score. Replay waits for that count-up to finish. Continue spends five tips, or sends the player
 * to the shop and raises IsNoEnoughTips so the shop can show its message.
 */
using UnityEngine;

public class GUIGameClassicEnd : GUIObject
{
    public GameObject imgWin;
    public GameObject imgTimeUp;
    public SpriteText txtScore;
    public SpriteText txtBestScore;
    public SpriteText txtCompletedRounds;
    public GameObject imgAnimBest;
    public SimpleSprite imgBackground;
    public UIStateToggleBtn btnAudio;
    public SpriteText txtTipsCount;

    public GameObject panContinue;
    public GameObject panWin;

    public GUIGameClassic classicGameGUI;

    // Temp score
    int tempScore;
    // Scoring animation checker, true is finished animation, false is not yet
    bool animChecker;
    GameUtil gameUtil;
    RecordUtil recordUtil;

    /// <summary>
    /// Points added per ScoreAnim tick; recomputed on every OnEnable.
    /// </summary>
    int scoreAddInterval = 10;

    bool isNoEnoughTips;

    protected override void Awake()
    {
        base.Awake();

        gameUtil = GameUtil.GetInstance();
        recordUtil = RecordUtil.GetInstance();

        if (gameUtil.isIPad)
        {
            gameUtil.SetBackgroundFor43Ratio(this.imgBackground);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        this.txtScore.Text = "0";

        // One three-hundredth of the score, with a floor of 10: a score of 6000 counts up by 20
        // per tick, while 2000 gives 6, which is raised to 10.
        this.scoreAddInterval = gameUtil.GetCurrentScore() / 300;
        if (this.scoreAddInterval < 10)
        {
            this.scoreAddInterval = 10;
        }

        this.imgAnimBest.SetActiveRecursively(false);
        // The count-up begins after 3.5 seconds and repeats at a tiny rate; Update cancels it once
        // tempScore passes the real score.
        this.InvokeRepeating("ScoreAnim", 3.5f, 0.001f);

        this.txtBestScore.Text = recordUtil.GetBestScore(0).ToString();
        this.txtCompletedRounds.Text = gameUtil.GetCurrentRound().ToString();

        this.tempScore = 0;
        this.animChecker = false;

        // Fewer completed rounds than images means time ran out, so the continue panel is offered;
        // otherwise every image was cleared and the win panel shows.
        if (gameUtil.GetCurrentRound() < gameUtil.imageCount)
        {
            this.imgWin.SetActiveRecursively(false);
            this.imgTimeUp.SetActiveRecursively(true);

            this.panContinue.SetActiveRecursively(true);
            this.panWin.SetActiveRecursively(false);
        }
        else
        {
            this.imgWin.SetActiveRecursively(true);
            this.imgTimeUp.SetActiveRecursively(false);

            this.panContinue.SetActiveRecursively(false);
            this.panWin.SetActiveRecursively(true);
        }

        RefreshTipsData();

        // Counted each time this screen is shown.
        recordUtil.AddPlayedTimes();

        audioUtil.RefreshAudioButtonState(this.btnAudio);

        AdsUtil.GetInstance().HideBannerAds();

        gameUtil.TrackFlurryEvent("Classic End", "Round", gameUtil.GetCurrentRound().ToString());
    }

    public bool IsNoEnoughTips
    {
        get { return this.isNoEnoughTips; }
        set { this.isNoEnoughTips = value; }
    }

    public void RefreshTipsData()
    {
        this.txtTipsCount.Text = "x" + recordUtil.TipsItemCount;
    }

    private void Update()
    {
        if (!animChecker)
        {
            // Strictly greater, so the count-up overshoots before stopping: with a score of 0 the
            // first tick (10) ends it, and a score of 30 with a step of 10 needs four ticks.
            if (tempScore > gameUtil.GetCurrentScore())
            {
                // Set first so this block runs once per showing; it also unlocks ClickReplayGame.
                this.animChecker = true;
                this.CancelInvoke("ScoreAnim");
                int tempCurrentScore = gameUtil.GetCurrentScore();
                this.txtScore.Text = tempCurrentScore.ToString();

                if (gameUtil.GetCurrentRound() < gameUtil.imageCount)
                {
                    StartCoroutine(PlayGameOverMusicWithDelay());
                }

                // Index 2 is the lowest of the three kept best scores (the ranking screen shows
                // indices 0 to 2), so beating it earns a place in the list.
                int lastBestScore = recordUtil.GetBestScore(2);
                if (tempCurrentScore > lastBestScore)
                {
                    // This runs before SetBestScore below, so it compares against the previous top
                    // score; only a new top score gets the animation, the delayed best-score text
                    // and the leaderboard report.
                    if (tempCurrentScore > recordUtil.GetBestScore(0))
                    {
                        this.imgAnimBest.SetActiveRecursively(true);
                        AnimUtil.GetInstance().ShowItemAnim(this.imgAnimBest.gameObject, this.imgAnimBest.gameObject.transform.position);
                        this.Invoke("ShowBestScore", 0.5f);

                        SubmitBestScoreToLeaderBoard(tempCurrentScore);
                    }

                    recordUtil.SetBestScore(gameUtil.GetCurrentScore());
                }
            }
        }
    }

    System.Collections.IEnumerator PlayGameOverMusicWithDelay()
    {
        yield return new WaitForSeconds(0.5f);

        audioUtil.PlayLargeSoundEffect(LargeSoundEffectType.GameOver);
    }

    private void SubmitBestScoreToLeaderBoard(int score)
    {
        gameUtil.ReportScoreToLeaderboard(LeaderboardType.LOCAL_SCORE, score);
    }

    private void ClickBackToMainGUI()
    {
        gameUtil.BackToMainGUI();

        CheckInterstitialAds();
    }

    private void ClickReplayGame()
    {
        // Ignored until the score count-up has finished.
        if (this.animChecker)
        {
            audioUtil.PlayButtonClickedSound();

            gameUtil.ReplayGame();

            CheckInterstitialAds();
        }
    }

    private void BtnContinueClicked()
    {
        audioUtil.PlayButtonClickedSound();

        // Continuing costs five tips. With four or fewer, the flag is raised and the shop opens
        // instead, where GUIShop reads IsNoEnoughTips to swap its title for a message panel.
        if (recordUtil.TipsItemCount >= 5) 
        {
            recordUtil.TipsItemCount -= 5;
            this.UpdateItemCountDisplay();
            AdsUtil.GetInstance().DisplayBannerAds();
            gameUtil.ContinueGame();

            CheckInterstitialAds();
        }
        else
        {
            isNoEnoughTips = true;
            gameUtil.GoToShop(gameObject);
        }
    }

    private void AudioOnOff()
    {
        audioUtil.ClickAudioButton(this.btnAudio);
    }

    private void ScoreAnim()
    {
        this.tempScore += this.scoreAddInterval;
        this.txtScore.Text = this.tempScore.ToString();
    }

    private void ShowBestScore()
    {
        this.txtBestScore.Text = gameUtil.GetCurrentScore().ToString();
    }

    private void UpdateItemCountDisplay()
    {
        // The classic game screen's counter is refreshed only while that screen is active.
        if (classicGameGUI.gameObject.active)
        {
            classicGameGUI.UpdateItemCount();
        }
    }

    private void CheckInterstitialAds()
    {
        AdsUtil.GetInstance().DisplayInterstitialAfterGamePlay();
    }

    protected override void UpdateLocalizedImages()
    {
        imgWin.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgWinTxt");
        imgTimeUp.renderer.material.mainTexture = (Texture)Language.GetAsset("imgEndTitle");
        imgAnimBest.renderer.material.mainTexture = (Texture)Language.GetAsset("imgEndBestScore");
    }

}
