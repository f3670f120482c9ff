/*
 * Starts up the game scene. It hands scene references to the GameUtil and AnimUtil singletons,
 * applies the daily item bonus, starts analytics and push registration, and requests region or
 * info data through APIUtil. InitializeThings does its work only once, guarded by a flag, and it
 * runs again on resume so the cached singletons exist before use. On pause it may save the game
 * record and always stores when the player left; on resume it deducts the time spent away from an
 * online co-op game. On quit it saves the record, ends the Android analytics session and stops the
 * billing service.
 */
using System;
using System.Collections;

using UnityEngine;


public class MainController : MonoBehaviour {
	
	private const string flurryKeyAndroid = "FLURRY_ANDROID_API_KEY";
	private const string flurryKeyiPhone = "FLURRY_IPHONE_API_KEY";

	public GameCenterController gameCenterController;
	
	public Camera mainCamera;
	public Camera uiCamera;
	
	// GUI Objects
	public GameObject guiStartMenu;
	public GameObject guiShop;
	public GameObject dialogDailyBonus;
	public GameObject dialogNewVersionFound;
	public GUIOnlineGameCoop guiOnlineGameCoop;
	
	// Animations
	public GameObject dialogRoundInfo;
	public SpriteText txtRoundNum;
	public GameObject imgWinText;
	public GameObject imgLossText;
	public GameObject imgGreyBG;
	public ParticleSystem psCorrectEffect1;
	public ParticleSystem psCorrectEffect2;
	
	// Difference Images
	public SimpleSprite[] imgDifferences;
	public Marker[] objMarkersRight;
	public Marker[] objMarkersLeft;
	public GameObject objDifferencesMarkers;
	
	
	// Bonus Items
	private int bonusTipAmount = 0;
	/// <summary>
	/// Together with bonusTipAmount, holds the amounts SetDailyBonus granted at launch, which
	/// SetDailyBonusInfo shows later; both stay zero when no bonus is given.
	/// </summary>
	private int bonusClockAmount = 0;

	
	private AnimUtil animUtil;
	private GameUtil gameUtil;
	private RecordUtil recordUtil;
	private MultiplayerUtil multiplayerUtil;
	private FlurryAgent flurryAgent;
	
	/// <summary>
	/// Set inside InitializeThings, so references are wired only once even though the method runs
	/// from Awake and on every resume.
	/// </summary>
	private bool hasInitializedThings = false;
	
	
	/* Init */
	private void Awake () {
		InitializeThings();
		dialogRoundInfo.SetActiveRecursively(true);
			
		SetDailyBonus();
		
		// Keeps the device screen from dimming or locking while the app runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	private void InitializeThings () {
		
		if (!hasInitializedThings) {
			
			/* Game Util */
			gameUtil = GameUtil.GetInstance();
			gameUtil.guiStartMenu = guiStartMenu;
			gameUtil.guiShop = guiShop;
			gameUtil.imgDifferences = imgDifferences;
			gameUtil.objMarkersRight = objMarkersRight;
			gameUtil.objMarkersLeft = objMarkersLeft;
			gameUtil.objDifferencesMarkers = objDifferencesMarkers;
			
			/* Animation Util */
			animUtil = AnimUtil.GetInstance();
			animUtil.InitGameObjectReferences(dialogRoundInfo, txtRoundNum, 
				imgWinText, imgLossText, imgGreyBG, psCorrectEffect1, psCorrectEffect2);
			
			/* Record Util */
			recordUtil = RecordUtil.GetInstance();
			
			/* Multiplayer Util */
			multiplayerUtil = MultiplayerUtil.GetInstance();
			
			hasInitializedThings = true;
			
			/* For API util */
			APIUtil apiUtil = APIUtil.GetInstance();
			apiUtil.SetReferences(this);

			if (gameUtil.isIPad) {
				TuneForiPad();
			}
		}
	}
	
	private void TuneForiPad () {
		// An orthographic size of 384 makes each camera show 768 world units from bottom to top.
		this.mainCamera.orthographicSize = 384;
		this.uiCamera.orthographicSize = 384;
	}
	
	// Use this for initialization
	private void Start () {
		InitFlurry();
		StartCoroutine(RegisterGCM());
		
		APIUtil apiUtil = APIUtil.GetInstance();
		// With no stored region, InitRegion runs; otherwise the info request runs directly.
		if (!PlayerPrefs.HasKey(PrefName.REGION)) {
			StartCoroutine(apiUtil.InitRegion());
		} else {
			StartCoroutine(apiUtil.GetInfo());
		}
		
		
	}
	
	private void InitFlurry () {
		// The analytics session starts only on Android; the agent is fetched once and reused.
		if (Application.platform == RuntimePlatform.Android) {
			if (flurryAgent == null) {
				flurryAgent = FlurryAgent.Instance;
			}
			flurryAgent.onStartSession(flurryKeyAndroid);
			
		}
	}
	
	private IEnumerator RegisterGCM () {
		// Waits 10 seconds after start before push registration; a null instance skips
		// registration entirely.
		yield return new WaitForSeconds(10);

		AndroidGCM androidGCM = AndroidGCM.GetInstance();
		if (androidGCM != null) {
			string serverPath = "http://message.example/find_the_difference_2/";
			androidGCM.Init(serverPath);
			androidGCM.RegisterGCM();
		}
	}
	
	
	/* When the app is paused or quitted */
	private void OnApplicationPause (bool isPaused) {
		if (isPaused) {
			// While countPlayedTimes is false, a pause only sets it, so the record is saved on a
			// later pause instead.
			if (gameUtil.countPlayedTimes) {
				recordUtil.SaveGameRecord();
			} else {
				gameUtil.countPlayedTimes = true;
			}
			SaveCoopLeaveTime();

		} else {
			// On resume, InitializeThings does nothing once it has run. Clearing the animation
			// flag matters because the game screens check it before opening the shop. Co-op time
			// lost while away is applied last.
			InitializeThings();
			animUtil.IsPlayingAnimation = false;
			CheckCoopLeaveTime();
		}
	}
	
	private void OnApplicationQuit () {
		recordUtil.SaveGameRecord();
		
		if (Application.platform == RuntimePlatform.Android) {
			// InitFlurry is the only place that sets flurryAgent, and it does so only on Android,
			// so this call is guarded by the same platform check.
			flurryAgent.onEndSession();
		}
		
		IABAndroid.stopBillingService();
	}
	
	
	/* API and other things */
	public void StartGetInfoAPI() {
		APIUtil apiUtil = APIUtil.GetInstance();
		
		StartCoroutine(apiUtil.GetInfo());
	}
	
	
	/* Bonus Items */
	private void SetDailyBonus () {
		string lastLeaveTime = PlayerPrefs.GetString(PrefName.LAST_LEAVE_TIME, string.Empty);
		
		if (!lastLeaveTime.Equals(string.Empty)) {
			
			DateTime lastLeaveDateTime = DateTime.Parse(lastLeaveTime);
			// The calendar dates are compared, so leaving on Dec 31 and returning on Jan 1 is one day.
			float dayDiff = (DateTime.Now.Date - lastLeaveDateTime.Date).Days;
			// A stored leave date later than today lowers both item counts by 3.
			if (dayDiff < 0) {
				recordUtil.TipsItemCount -= 3;
				recordUtil.ClockItemCount -= 3;
				
			} else if (dayDiff > 0) {
				
				// Each count rises by 3 but never past 10: a count of 8 gains 2 and becomes 10, a
				// count of 5 gains 3 and becomes 8, and a count of 10 or more gains nothing.
				if (recordUtil.TipsItemCount < 10) {
					if (recordUtil.TipsItemCount > 7) {
						bonusTipAmount = 10 - recordUtil.TipsItemCount;
						recordUtil.TipsItemCount = 10;
					} else {
						bonusTipAmount = 3;
						recordUtil.TipsItemCount += bonusTipAmount;
					}
				}
				
				if (recordUtil.ClockItemCount < 10) {
					if (recordUtil.ClockItemCount > 7) {
						bonusClockAmount = 10 - recordUtil.ClockItemCount;
						recordUtil.ClockItemCount = 10;
					} else {
						bonusClockAmount = 3;
						recordUtil.ClockItemCount += bonusClockAmount;
					}
				}
				
				// The popup shows whenever either count was raised.
				if (bonusTipAmount > 0 || bonusClockAmount > 0) {
					animUtil.ShowPopUpBoardAnim(dialogDailyBonus, 0);
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the bonus popup's labels with this launch's amounts, such as "+2" and "+3".
	/// </summary>
	public void SetDailyBonusInfo(SpriteText txtTip, SpriteText txtClock) {
		txtTip.Text = "+" + bonusTipAmount;
		txtClock.Text = "+" + bonusClockAmount;
	}
	
	
	private IEnumerator ClearNotificationBadges() {
		yield return new WaitForSeconds(1);
	}
	
	private IEnumerator InitNotifications() {
		yield return new WaitForSeconds(1.5f);
	}
	
	
	private void SaveCoopLeaveTime () {
		// Stored with the month first and a 24-hour clock; CheckCoopLeaveTime reads it back with
		// DateTime.Parse.
		PlayerPrefs.SetString(PrefName.ONLINE_COOP_LEAVE_TIME, DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
	}
	
	private void CheckCoopLeaveTime () {
		string lastLeaveTime = PlayerPrefs.GetString(PrefName.ONLINE_COOP_LEAVE_TIME, string.Empty);
		if (!lastLeaveTime.Equals(string.Empty)) {
			// Time away is deducted only in online co-op and only when the gap is positive:
			// leaving at 10:00:00 and returning at 10:00:45 deducts 45 seconds.
			if (gameUtil.gameMode == GameMode.ONLINE_COOP) {
				DateTime lastLeaveDateTime = DateTime.Parse(lastLeaveTime);
				TimeSpan timeDiff = DateTime.Now - lastLeaveDateTime;
				float timeInSec = (float) timeDiff.TotalSeconds;
				if (timeInSec > 0) {
					guiOnlineGameCoop.DeductTimeAfterPausing(timeInSec);
				}
			}
			
			// The stored time is cleared in every mode, so a later resume can't deduct the same
			// gap twice.
			PlayerPrefs.SetString(PrefName.ONLINE_COOP_LEAVE_TIME, string.Empty);
			
		}
	}
	
	private IEnumerator ResetPauseGameStatus () {
		yield return new WaitForSeconds(10);
		
		multiplayerUtil.ResetPauseGameStatus();
	}
	
	public void ShowNewVersionFoundDialog () {
		dialogNewVersionFound.SetActiveRecursively(true);
	}
}
