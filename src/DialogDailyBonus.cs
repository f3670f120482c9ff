/*
 * Shows the daily bonus pop-up and fills its two texts through MainController when enabled. It
 * exposes whether it is on screen, so other menus can block their buttons while it shows; either
 * button hides it again.
 */
using UnityEngine;

public class DialogDailyBonus : GUIObject
{
	public MainController mainController;
	public SpriteText txtTip;
	public SpriteText txtClock;
	
	public static int bonusTipAmount;
	public static int bonusClockAmount;
	
	public SimpleSprite imgBackground;
	public SimpleSprite imgFreeTips;
	
	private bool isDisplaying;
	private GameUtil gameUtil;
	
	protected override void Awake()
	{
		base.Awake();
		
		gameUtil = GameUtil.GetInstance();
		
		if ( gameUtil.isIPad )
		{
			gameUtil.SetBackgroundFor43Ratio(imgBackground);
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// The flag is raised on activation, so IsDisplaying reads true for as long as the dialog
		// stays active.
		isDisplaying = true;
		
		mainController.SetDailyBonusInfo(txtTip, txtClock);
	}
	
	public bool IsDisplaying
	{
		get
		{ 
			return isDisplaying;
		}
	}
	
	private void BtnContinueClicked()
	{
		audioUtil.PlayButtonClickedSound();
		isDisplaying = false;
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Behaves the same as BtnContinueClicked: the sound plays, the flag is cleared and the whole
	/// hierarchy is deactivated.
	/// </summary>
	private void BtnFreeCoinsClicked()
	{
		audioUtil.PlayButtonClickedSound();
		
		isDisplaying = false;
		gameObject.SetActiveRecursively(false);
	}
	
	protected override void UpdateLocalizedImages()
	{
		imgFreeTips.renderer.material.mainTexture = Language.GetAsset("free_tips") as Texture;
	}
}
