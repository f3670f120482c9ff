/*
 * Pause popup: each time it is shown, it fills in the score and round and syncs the audio button;
 * its buttons resume play, open the shop or return to the main screen.
 */
using UnityEngine;

public class GUIGamePause : GUIObject
{
    public SpriteText roundNum;
    public SpriteText scoreTotal;
    
    public UIStateToggleBtn btnAudio;
    public GameObject imgTitle;
    public GameObject imgShop;
    public SimpleSprite imgBackground;

    GameUtil gameUtil;
    AnimUtil animUtil;

    protected override void Awake()
    {
        base.Awake();

        gameUtil = GameUtil.GetInstance();
        animUtil = AnimUtil.GetInstance();

        if (gameUtil.isIPad)
        {
            gameUtil.SetBackgroundFor43Ratio(this.imgBackground);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // The score label is optional and is filled only when assigned.
        if (this.scoreTotal)
        {
            scoreTotal.Text = gameUtil.GetCurrentScore().ToString();
        }

        // Rounds are counted from zero, so round 0 is shown as 1.
        roundNum.Text = (gameUtil.GetCurrentRound() + 1).ToString();
        
        audioUtil.RefreshAudioButtonState(this.btnAudio);
    }

    private void ClickBackToMainGUI()
    {
        gameUtil.BackToMainGUI();
    }

    public void ClickContinueGame()
    {
        // Presses are ignored while a popup animation is still running.
        if (!animUtil.IsPlayingAnimation)
        {
            audioUtil.PlayButtonClickedSound();

            // The popup to hide is handed to AnimUtil before asking it to hide, and only then does
            // the game resume.
            animUtil.objPopUpBoard = this.gameObject;
            animUtil.HidePopUpBoardAnim();
            gameUtil.StartGame();
        }
    }

    private void GoToShop()
    {
        if (!animUtil.IsPlayingAnimation)
        {
            audioUtil.PlayButtonClickedSound();
            gameUtil.GoToShop(this.gameObject);
        }
    }

    private void AudioOnOff()
    {
        audioUtil.ClickAudioButton(this.btnAudio);
    }

    protected override void UpdateLocalizedImages()
    {
        imgTitle.renderer.material.mainTexture = (Texture)Language.GetAsset("imgPauseTitle");
        imgShop.renderer.material.mainTexture = (Texture)Language.GetAsset("Main_Btn_Shop");
    }
   
}
