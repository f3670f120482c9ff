/*
 * Main menu controller. On each activation it marks itself as the current GUI, pauses play and
 * sets the main mode. It then refreshes the audio toggle, swaps the social buttons by language,
 * may queue the rating prompt and restarts the title animations. Its navigation handlers move to
 * other pages, and they are ignored while a pop-up animation runs or the daily bonus dialog is
 * showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIStartMenu : GUIObject
{
	public GameObject guiGameClassic;
	public GameObject guiGameVS;
	public GameObject guiOnlineTypeSelection;
	
	public GameObject guiRanking;
	public GameObject guiAboutUs;
	public GameObject guiLanguage;
	
	public UIStateToggleBtn	btnAudio;
	public GameObject btnShop;
	
	public GameObject imgTitle1;	
	public GameObject imgTitle2;
	
	public UIBtnWWW btnFacebook;
	public UIBtnWWW btnTwitter;
	public UIBtnWWW btnSinaWeibo;
	public UIBtnWWW btnQQWeibo;
	
	public SimpleSprite imgNewsTab;
	public GameObject objDifferences;
	
	public GameObject panLeft;
	public GameObject panRight;
	
	public GameObject menuButtons;
	public SimpleSprite imgBackground;
	
	public GameObject btnOnline;
	public SimpleSprite imgOnline;
	
	public DialogExceedOnlineTimes exceedOnlineTimesGUI;
	
	public DialogRateNow rateNowGUI;
	public DialogNews dialogNews;
	public DialogDailyBonus dialogDailyBonus;
    public DialogMessage dialogMessage;
	
	public GameObject imgClassic;
	public GameObject imgVS;
	public GameObject imgRank;
	public GameObject imgLanguage;
	public GameObject imgShop;
	
	private GameUtil gameUtil;
	private AnimUtil animUtil;
	private RecordUtil recordUtil;
	
	/// <summary>
	/// Keeps OnEnable from running the set-up on the first activation, because Unity calls OnEnable
	/// before Start and Start runs it once after the one-time layout.
	/// </summary>
	private bool isFirstTimeLoading = true;
	
	protected override void Awake()
	{
		base.Awake();
		
		animUtil = AnimUtil.GetInstance();
		gameUtil = GameUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
	}
	
	protected override void Start()
	{
		base.Start();
		
		audioUtil.InitAudioStateOnGameStart();
		
		// The iPad layout scales the whole menu by 1.07 and fits the background before the fixed
		// button positions below are applied.
		if (  gameUtil.isIPad )
		{
			gameObject.transform.localScale = new Vector3(1.07f, 1.07f, 1f);
			gameUtil.SetBackgroundFor43RatioSmaller(imgBackground);
		}
		
		menuButtons.transform.localPosition = new Vector3(menuButtons.transform.localPosition.x, 85f, menuButtons.transform.localPosition.z);
		
		btnOnline.transform.localPosition = new Vector3(btnOnline.transform.localPosition.x, -346.5898f, btnOnline.transform.localPosition.z);
		imgOnline.width = 441;
		
		// Cleared only after the first set-up, so later activations run InitThings from OnEnable
		// instead.
		InitThings();
		
		isFirstTimeLoading = false;
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		gameUtil.currentGUI = gameObject;
		gameUtil.PauseGame();
		gameUtil.gameMode = GameMode.Main;
		
		if ( ! isFirstTimeLoading )
		{
			InitThings();
		}
	}
	
	private void InitThings()
	{
		audioUtil.RefreshAudioButtonState(btnAudio);
		
		// Chinese shows the two Weibo buttons and hides Facebook and Twitter; every other language
		// gets the reverse.
		if ( Language.CurrentLanguage() == LanguageCode.ZH )
		{
			btnFacebook.Hide(true);
			btnTwitter.Hide(true);
			btnSinaWeibo.Hide(false);
			btnQQWeibo.Hide(false);
		}
		else
		{
			btnFacebook.Hide(false);
			btnTwitter.Hide(false);
			btnSinaWeibo.Hide(true);
			btnQQWeibo.Hide(true);
		}
		
		if ( recordUtil.needDisplayRateNowDialog )
		{
			// The flag is cleared before the coroutine starts, so the rating prompt appears once
			// per request even if the menu is enabled again.
			recordUtil.needDisplayRateNowDialog = false;
			StartCoroutine(ShowDialogWithDelay(rateNowGUI.gameObject));
		}
		
		// Repeats every 3.5 s after a 1.5 s start. OnDisable cancels it, so enabling the menu
		// again does not stack a second schedule.
		InvokeRepeating("AnimateIcon", 1.5f, 3.5f);
		AnimateGameTitle();
		
		audioUtil.PlayMainMenuBGMusic();
	}
	
	private void OnDisable()
	{
		CancelInvoke("AnimateIcon");
	}
	
	private void Update()
	{
		// GetKey is true on every frame the key is held, so a single press of Escape quits.
		if( Input.GetKey(KeyCode.Escape) ) 
		{
			Application.Quit();
		}
	}
	
	private void AnimateGameTitle()
	{
		// The title is placed off to the left at x -1000, then springs to its menu spot over 0.6 s
		// after a 0.5 s delay.
		imgTitle1.transform.localPosition = new Vector3(-1000f, 65f, 28f);
		
		AnimatePosition.Do(imgTitle1, EZAnimation.ANIM_MODE.To, new Vector3(-280.5853f, 65f, 28f), 
		               		new EZAnimation.Interpolator(EZAnimation.spring), 0.6f, 0.5f, null, null);
		
	}
	
	private void AnimateIcon()
	{
		// ScaleBack runs when this finishes and returns the icon to scale 1 after 0.2 s over 1.5
		// s. That makes a 3.2 s cycle, which fits inside the 3.5 s repeat.
		AnimateScale.Do(imgTitle2, EZAnimation.ANIM_MODE.By, new Vector3(1f, 1f, 1f), new Vector3(1.2f, 1.2f, 1f), new EZAnimation.Interpolator(EZAnimation.spring), 1.5f, 0f, null, ScaleBack);
	}
	
	private void ScaleBack(EZAnimation anim)
	{
		AnimateScale.Do(imgTitle2, EZAnimation.ANIM_MODE.To, new Vector3(1f, 1f, 1f), new EZAnimation.Interpolator(EZAnimation.spring), 1.5f, 0.2f, null, null);
	}
	
	IEnumerator ShowDialogWithDelay(GameObject dialog)
	{
		yield return new WaitForSeconds(1f);
		animUtil.ShowPopUpBoardAnim(dialog, 0f);
	}
	
	void StartClassicGame()
	{
		if ( CanClickButton() )
		{
			audioUtil.PlayButtonClickedSound();
			gameUtil.GoToPage(guiGameClassic, GameMode.Classic, objDifferences);
			gameObject.SetActiveRecursively(false);
		}
	}
	
	void StartVSGame()
	{
		if ( CanClickButton() )
		{
			audioUtil.PlayButtonClickedSound();
			gameUtil.GoToPage(guiGameVS, GameMode.VS, objDifferences);
			gameObject.SetActiveRecursively(false);
		}
	}
	
	void GoTOShop()
	{
		if ( CanClickButton() )
		{
			audioUtil.PlayButtonClickedSound();
			// Unlike the other page moves, this does not deactivate the menu here; GoToShop
			// receives it instead.
			gameUtil.GoToShop(gameObject);
		}
	}
	
	void GoToOnline()
	{
		if ( CanClickButton() )
		{
			audioUtil.PlayButtonClickedSound();
			
			// Opens an external page and leaves this menu active, with no change of game mode.
			string url = "https://play.google.com/store/apps/developer?id=QuateVio";
			Application.OpenURL(url);
		}
	}
	
	void GoToRank()
	{
		if ( CanClickButton() )
		{
			audioUtil.PlayButtonClickedSound();
			gameUtil.GoToPage(guiRanking, GameMode.Rank);
			gameObject.SetActiveRecursively(false);
		}
	}
	
	void AudioOnOff()
	{
		if ( CanClickButton() )
		{
			audioUtil.ClickAudioButton(btnAudio);
		}
	}
	
	void btnShopAnim()
	{
		iTween.ScaleTo(btnShop, iTween.Hash("x", 1.1, "y", 1.1, "time", 0.5, "easetype", iTween.EaseType.linear));
		// The second tween starts 0.5 s later, when the grow to 1.1 has finished, so the shop
		// button pulses once over 1 s.
		iTween.ScaleTo(btnShop, iTween.Hash("x", 1.0, "y", 1.0, "time", 0.5, "delay", 0.5, "easetype", iTween.EaseType.linear));
	}
	
	void GoToAboutUs()
	{
		if ( CanClickButton() )
		{
			audioUtil.PlayButtonClickedSound();
			gameUtil.GoToPage(guiAboutUs, GameMode.AboutUs);
			gameObject.SetActiveRecursively(false);
		}
	}
	
	void GoToLanguage()
	{
		if ( CanClickButton() )
		{
			audioUtil.PlayButtonClickedSound();
			gameUtil.GoToPage(guiLanguage, GameMode.Language);
			gameObject.SetActiveRecursively(false);
		}
	}
	
	private bool CanClickButton()
	{
		return ! animUtil.IsPlayingAnimation && ! dialogDailyBonus.IsDisplaying;
	}
	
	protected override void UpdateLocalizedImages()
	{
		// Re-applies the language-specific textures for the title, the menu labels, the news tab
		// and the online button.
		imgTitle1.renderer.material.mainTexture = Language.GetAsset("game_name_1") as Texture;
		
		imgClassic.renderer.material.mainTexture = Language.GetAsset("imgClassicTitle") as Texture;
		imgVS.renderer.material.mainTexture = Language.GetAsset("imgVsTitle") as Texture;
		imgRank.renderer.material.mainTexture = Language.GetAsset("imgRankTitle") as Texture;
		imgLanguage.renderer.material.mainTexture = Language.GetAsset("imgLanguageTitle") as Texture;
		imgShop.renderer.material.mainTexture = Language.GetAsset("Main_Btn_Shop") as Texture;		
		
		imgNewsTab.renderer.material.mainTexture = Language.GetAsset("news_dialog_tab") as Texture;
		
		imgOnline.renderer.material.mainTexture = Language.GetAsset("imgMoreTitle") as Texture;
	}
}
