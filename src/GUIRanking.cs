/*
 * Shows the three stored best scores, indices 0 to 2 in order, and refreshes them every time the
 * screen is enabled.
 */
using UnityEngine;

public class GUIRanking : GUIObject
{
    public SpriteText txtScore1;
    public SpriteText txtScore2;
    public SpriteText txtScore3;
    public GameObject localRankGUI;
    public GameObject imgTitle;
    public SimpleSprite imgBackground;
    public DialogMessage messageGUI;

    GameUtil gameUtil;
    RecordUtil recordUtil;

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

        this.ClickLocalRank();
    }
   
    private void ClickBackToMainGUI()
    {
        gameUtil.BackToMainGUI();
    }

    private void ClickLocalRank()
    {
        // Index 0 is the top score; GUIGameClassicEnd adds new scores to this same list.
        txtScore1.Text = recordUtil.GetBestScore(0).ToString();
        txtScore2.Text = recordUtil.GetBestScore(1).ToString();
        txtScore3.Text = recordUtil.GetBestScore(2).ToString();
    }

    protected override void UpdateLocalizedImages()
    {
        imgTitle.renderer.material.mainTexture = (Texture)Language.GetAsset("imgRankTitle");
    }
}
