/*
 * Result screen for local two-player mode: on enable it plays the ending sound, places the win and
 * lose labels over the two players according to their win counts, and counts a play. Replay clears
 * the counts first.
 */
using UnityEngine;

public class GUIGameVSEnd : GUIObject
{
    public GameObject player1;
    public GameObject player2;
    public GameObject objWin;
    public GameObject objLose;
    public SimpleSprite imgBackground;

    GameUtil gameUtil;

    protected override void Awake()
    {
        base.Awake();

        gameUtil = GameUtil.GetInstance();

        if (gameUtil.isIPad)
        {
            gameUtil.SetBackgroundFor43Ratio(this.imgBackground);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        audioUtil.StopBackgroundMusic();
        audioUtil.PlayLargeSoundEffect(LargeSoundEffectType.GameVSEnd);
        Vector3 p1Pos = player1.transform.position;
        Vector3 p2Pos = player2.transform.position;

        // Ties go to player two: with 2 wins each, the win label sits on player two.
        if (gameUtil.player1WinCount > gameUtil.player2WinCount)
        {
            this.objWin.transform.position = p1Pos;
            this.objLose.transform.position = p2Pos;
        }
        else
        {
            this.objWin.transform.position = p2Pos;
            this.objLose.transform.position = p1Pos;
        }

        RecordUtil.GetInstance().AddPlayedTimes();
    }    

    private void ClickBackToMainGUI()
    {
        gameUtil.BackToMainGUI();
    }

    private void ClickReplayGame()
    {
        audioUtil.PlayButtonClickedSound();
        // Counts are cleared so the next match starts from zero.
        gameUtil.player1WinCount = 0;
        gameUtil.player2WinCount = 0;
        gameUtil.ReplayGame();
    }

    protected override void UpdateLocalizedImages()
    {
        objWin.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgWinTxt");
        objLose.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgLossTxt");
    }
}
