/*
 * Shared base for in-game screens. It caches the utility singletons and adjusts the layout for
 * iPad. On each activation it hands its sprites to GameUtil, shuffles and starts a round, plays
 * the game music and schedules ads. Banner ads are hidden again on disable, and subclasses open
 * the pause board through ShowPauseDialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IGameBase : MonoBehaviour
{
	public GameObject imgTime;
	public Camera mainCam;
	public SimpleSprite imgLeft;
	public SimpleSprite imgRight;
	public SimpleSprite imgBackground;
	
	public GameObject panControls;
	
	public GameObject guiGameEnd;
	public GameObject guiGamePause;
	
	public SpriteRoot imgWrong1;
	public SpriteRoot imgWrong2;
	public SimpleSprite[] imgStar;
	
	protected AudioUtil audioUtil;
	protected AnimUtil animUtil;
	protected GameUtil gameUtil;
	protected RecordUtil recordUtil;
	protected AdsUtil adsUtil;
	
	FlurryAgent flurryAgent;
	protected string flurryEventName = string.Empty;
	
	protected virtual void Awake()
	{
		gameUtil = GameUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
		audioUtil = AudioUtil.GetInstance();
		
		adsUtil = AdsUtil.GetInstance();
		
		if ( gameUtil.isIPad )
		{
			gameObject.transform.localScale = new Vector3(1.07f, 1.07f, 1f);
		
			if ( panControls != null )
			{
				// On iPad the controls move down 25 units, on top of the 1.07 scale above.
				panControls.transform.localPosition = new Vector3(panControls.transform.localPosition.x, panControls.transform.localPosition.y - 25f, panControls.transform.localPosition.z);
			}
			
			if ( gameUtil.objDifferencesMarkers != null )
			{
				gameUtil.objDifferencesMarkers.transform.localScale = new Vector3(1.07f, 1.07f, 1f);
			}
		}
	}
	
	protected virtual void Start()
	{
		if ( gameUtil.isIPad )
		{
			gameUtil.SetBackgroundFor43RatioSmaller(imgBackground);
		}
	}
	
	protected virtual void OnEnable()
	{
		// The references are handed over first, ahead of the shuffle and the start of the round.
		gameUtil.InitGameReferences(imgLeft, imgRight, imgStar, imgTime);
		
		gameUtil.ShuffleImages();
		gameUtil.InitGame();
		audioUtil.PlayInGameMusic();
		
		StartCoroutine(InitThingsWithDelay());
	}
	
	private IEnumerator InitThingsWithDelay()
	{
		// The banner shows 1 s after activation, and the interstitial is cached 3 s later, 4 s in
		// total.
		yield return new WaitForSeconds(1f);
		adsUtil.DisplayBannerAds();
		
		yield return new WaitForSeconds(3f);
		adsUtil.CacheInterstitial();
	}
	
	private void OnDisable()
	{
		adsUtil.HideBannerAds();
	}
	
	protected void ShowPauseDialog()
	{
		// Only a running game with no pop-up animation in progress can be paused, so repeated
		// presses during the board animation are ignored.
		if ( gameUtil.IsRunning() && ! animUtil.IsPlayingAnimation )
		{
			audioUtil.PlaySoundEffect(SoundEffectType.ButtonClick);
			
			gameUtil.PauseGame();
			animUtil.ShowPopUpBoardAnim(guiGamePause, 0f);
		}
	}
}
