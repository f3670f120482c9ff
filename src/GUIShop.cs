/*
 * In-app shop: it initialises IABAndroid at Start and maps each buy button to a product ID. A
 * press either starts a purchase or shows a not-supported message, depending on the static
 * isBillingSupported flag, which Awake resets to false. On enable, the shop shows Continue in game
 * modes and Home otherwise, and swaps its title for a message when the classic end screen reports
 * too few tips. Continue restores the screen saved in gameUtil.tmpGUI and reopens the board the
 * player came from; Back clears the flag and closes any game screens still active.
 */
using UnityEngine;

public class GUIShop : GUIObject
{
    const string AndroidPublicKey = "YOUR_ANDROID_PUBLIC_KEY";

    public const string Product_RemoveAds = "battlefindthedifference2.remove_ads";
    public const string Product_TipsPack1 = "battlefindthedifference2.tips_pack_1";
    public const string Product_TipsPack2 = "battlefindthedifference2.tips_pack_2";
    public const string Product_TipsPack3 = "battlefindthedifference2.tips_pack_3";
    public const string Product_ClockPack1 = "battlefindthedifference2.clock_pack_1";
    
    public GameObject btnContinue;
    public GameObject btnHome;
    public GameObject ItemGUI;
    public GameObject guiGameClassic;
    public GameObject guiGameVS;
    public DialogMessage dialogMessage;
    public SimpleSprite imgBackground;
    public SimpleSprite imgFreeTips;
    public GameObject imgTitle;
    public GameObject panMessage;
    public GUIGameClassicEnd guiGameClassicEnd;
    public SpriteText txtTipsCount;

    /// <summary>
    /// Static, so one value is shared by all instances; purchases and restores are attempted only
    /// while it is true.
    /// </summary>
    public static bool isBillingSupported = false;

    GameUtil gameUtil;
    AdsUtil adsUtil;
    AnimUtil animUtil;

    #region Function
    protected override void Awake()
    {
        base.Awake();

        gameUtil = GameUtil.GetInstance();
        adsUtil = AdsUtil.GetInstance();
        animUtil = AnimUtil.GetInstance();

        isBillingSupported = false;

        if (gameUtil.isIPad)
        {
            gameUtil.SetBackgroundFor43Ratio(this.imgBackground);
        }
    }

    protected override void Start()
    {
        base.Start();

        // Billing is initialised at Start, after Awake has reset the support flag.
        IABAndroid.init(AndroidPublicKey);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // In these modes the player can return to a game, so Continue is shown, placed at x = 380;
        // in any other mode only Home is offered.
        if (gameUtil.gameMode == GameMode.Classic ||
            gameUtil.gameMode == GameMode.VS ||
            gameUtil.gameMode == GameMode.ONLINE_COOP)
        {
            this.btnContinue.transform.localPosition = new Vector3(380, this.btnContinue.transform.localPosition.y, this.btnContinue.transform.localPosition.z);
            this.btnContinue.SetActiveRecursively(true);
            this.btnHome.SetActiveRecursively(false);
        }
        else
        {
            this.btnContinue.SetActiveRecursively(false);
            this.btnHome.SetActiveRecursively(true);
        }

        // Set by GUIGameClassicEnd when continuing needed five tips the player did not have.
        if (guiGameClassicEnd.IsNoEnoughTips)
        {
            this.imgTitle.gameObject.SetActiveRecursively(false);
            this.panMessage.SetActiveRecursively(true);
        }
        else
        {
            this.imgTitle.gameObject.SetActiveRecursively(true);
            this.panMessage.SetActiveRecursively(false);
        }

        RefreshTipsData();

        adsUtil.HideBannerAds();
    }
    
    public void RefreshTipsData()
    {
        txtTipsCount.Text = "x" + RecordUtil.GetInstance().TipsItemCount;
    }

    private void ClickBackToMainGUI()
    {
        if (guiGameClassicEnd != null)
        {
            // Cleared so the next visit to the shop shows the normal title.
            guiGameClassicEnd.IsNoEnoughTips = false;
        }
        gameUtil.BackToMainGUI();

        // Game screens left active behind the shop are deactivated after returning to the main
        // screen.
        if (guiGameClassic.active)
        {
            guiGameClassic.SetActiveRecursively(false);
        }

        if (guiGameVS.active)
        {
            guiGameVS.SetActiveRecursively(false);
        }

        if (guiGameClassicEnd.gameObject.active)
        {
            this.guiGameClassicEnd.gameObject.SetActiveRecursively(false);
        }
    }

    private void ContinueGame()
    {
        if (!animUtil.IsPlayingAnimation)
        {
            audioUtil.PlayButtonClickedSound();

            // Nothing happens unless a screen was saved in tmpGUI before the shop opened.
            if (gameUtil.tmpGUI != null)
            {
                gameUtil.currentGUI = gameUtil.tmpGUI;
                // The saved screen is put back at y = 0, keeping its x and z.
                gameUtil.tmpGUI.transform.position = new Vector3(gameUtil.tmpGUI.transform.position.x, 0, gameUtil.tmpGUI.transform.position.z);

                // In ONLINE_COOP only the screen is restored; no board is reopened or started.
                if (gameUtil.gameMode != GameMode.ONLINE_COOP)
                {
                    if (guiGameClassicEnd != null)
                    {
                        guiGameClassicEnd.IsNoEnoughTips = false;
                    }
                    
                    // A saved board is reactivated, except for the classic end screen, which only
                    // needs its tips count refreshed after possible purchases; with no saved
                    // board, the game is started.
                    if (gameUtil.tmpBoard)
                    {
                        // Just bug fixing for already played, that need to move items between currentGUI and guiGameClassicEnd
                        if (!gameUtil.tmpBoard.name.Equals(guiGameClassicEnd.name))
                        {
                            gameUtil.tmpBoard.SetActiveRecursively(true);
                        }
                        else
                        {
                            guiGameClassicEnd.RefreshTipsData();
                        }
                    }
                    else
                    {
                        gameUtil.StartGame();   
                    }
                }

                AnimUtil.GetInstance().HideSceneAnim(this.gameObject);

                // Banner ads come back only when returning to play; if the classic end screen is
                // up, it becomes the current popup instead.
                if (!guiGameClassicEnd.gameObject.active)
                {
                    adsUtil.DisplayBannerAds();
                }
                else
                {
                    animUtil.SetCurrentPopup(guiGameClassicEnd.gameObject);
                }
            }
        }
    }

    private void BuyTipsClocksPack()
    {
        audioUtil.PlayButtonClickedSound();
        // Each buy handler passes one fixed product ID to BuyNow.
        BuyNow(Product_TipsPack1);
    }

    private void Buy200Tips()
    {
        audioUtil.PlayButtonClickedSound();
        BuyNow(Product_TipsPack2);
    }

    private void Buy500Tips()
    {
        audioUtil.PlayButtonClickedSound();
        BuyNow(Product_TipsPack3);
    }

    private void Buy30Tips()
    {
        audioUtil.PlayButtonClickedSound();
        BuyNow(Product_ClockPack1);
    }

    private void BuyRemoveAds()
    {
        audioUtil.PlayButtonClickedSound();
        BuyNow(Product_RemoveAds);
    }

    private void BtnFreeCoinsClicked()
    {
        audioUtil.PlayButtonClickedSound();
    }

    private void BuyNow(string productId)
    {
        if (isBillingSupported)
        {
            // Cleared before the purchase flow starts; restores clear it too.
            this.gameUtil.countPlayedTimes = false;
            IABAndroid.purchaseProduct(productId);
        }
        else
        {
            ShowPurchaseNotSupported();
        }
    }

    private void RestoreTransaction()
    {
        if (isBillingSupported)
        {
            this.gameUtil.countPlayedTimes = false;
            IABAndroid.restoreTransactions();
        }
        else
        {
            ShowPurchaseNotSupported();
        }
    }

    private void ShowPurchaseNotSupported()
    {
        // The dialog is shown first and then given the message key for a failed purchase.
        animUtil.ShowPopUpBoardAnim(this.dialogMessage.gameObject, 0);
        this.dialogMessage.SetMessageName("shop_purchase_fail");
    }


    #endregion

    protected override void UpdateLocalizedImages()
    {
        this.imgTitle.renderer.material.mainTexture = (Texture)Language.GetAsset("imgShopTitle");
    }
}
