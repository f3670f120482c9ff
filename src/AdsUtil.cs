/*
 * Controls AdMob banner and interstitial ads on Android. Init decides once per process whether ads
 * may show, from the saved preference and the screen size. It also decides whether the device
 * counts as a tablet, which picks the ad size and unit. A banner is created on its first display
 * and is then only hidden or shown. Destroying it clears the flag, so the next display creates it
 * again.
 */
using UnityEngine;

public class AdsUtil
{
	private bool displayAds;
	
	public float inches = 5f;
	private bool isTablet;
	
	private int classicGamePlayTimes;
	private bool hasBannerAdsInited;
	private bool isInterstitalInited;
	
	private static AdsUtil instance;
	
	public static AdsUtil GetInstance()
	{
		if(instance == null)
		{
			instance = new AdsUtil();
			instance.Init();
		}
	
		return instance;
	}
	
	private void Init()
	{
		hasBannerAdsInited = false;
		
		displayAds = PrefsUtil.GetBool(PrefName.DISPLAY_ADS, true);
		
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		// Swaps the values so that screenWidth holds the longer side in either orientation;
		// 320x480 becomes 480 and 320, and 480 is under 600, which turns ads off.
		if(screenWidth < screenHeight)
		{
			screenWidth = screenHeight;
			screenHeight = Screen.width;
		}
		
		//do not show ads on iPhone 3G
		if(screenWidth < 600)
		{
			displayAds = false;
		}
		
		// Diagonal in inches from the pixel size and dpi: 1536x2048 at 264 dpi gives about 5.82
		// and 7.76, a diagonal near 9.7, so the device counts as a tablet.
		float widthPow = Mathf.Pow(Screen.width / Screen.dpi, 2);
        float heightPow = Mathf.Pow(Screen.height / Screen.dpi, 2);
        inches = Mathf.Sqrt(widthPow + heightPow);
		isTablet = inches > 8.5f;
	}
	

	public void DisplayBannerAds()
	{
		if(displayAds)
		{
			//create first, show later
			if(!hasBannerAdsInited)
				CreateBannerAds();
			
			ShowBannerAds();
		}
	}
	
	private void CreateBannerAds()
	{
		float bannerPosX = 0;
		float bannerPosY = 0;
		float screenDensity = AdMobAndroid.getScreenDensity();
		
		if(isTablet)
		{
			AdMobAndroid.init("YOUR_TABLET_BANNER_AD_UNIT_ID");
			// Centres the banner horizontally and puts it at the bottom, scaling its size by the
			// screen density: a width of 720 at density 2 gives x = (720 - 640) / 2 = 40.
			bannerPosX = (Screen.width - 728 * screenDensity) / 2;
			bannerPosY = Screen.height - 90 * screenDensity;	
			AdMobAndroid.createBanner( AdMobAndroidAd.tablet_728x90 , bannerPosX, bannerPosY);	
		}
		else
		{
			AdMobAndroid.init("YOUR_PHONE_BANNER_AD_UNIT_ID");
			bannerPosX = (Screen.width - 320 * screenDensity) / 2;
			bannerPosY = Screen.height - 50 * screenDensity;	
			AdMobAndroid.createBanner( AdMobAndroidAd.phone_320x50 , bannerPosX, bannerPosY);	
		}
		
		hasBannerAdsInited = true;
	}
	
	private void ShowBannerAds()
	{
		if(displayAds)
		{
			AdMobAndroid.hideBanner(false);
		}
	}
	
	public void HideBannerAds()
	{
		AdMobAndroid.hideBanner(true);
	}
	
	public void DestroyBannerAds()
	{
		AdMobAndroid.destroyBanner();
		hasBannerAdsInited = false;
	}
	
	public void PurchasedRemoveAds()
	{
		hasBannerAdsInited = false;
		// Saved so that Init reads false on a later launch.
		PrefsUtil.SetBool(PrefName.DISPLAY_ADS, false);
		DestroyBannerAds();
	}
	

	public void CacheInterstitial()
	{
		if(displayAds)
		{
			if(isTablet)
			{
				AdMobAndroid.requestInterstital("YOUR_TABLET_INTERSTITIAL_AD_UNIT_ID");
			}
			else
			{
				AdMobAndroid.requestInterstital("YOUR_PHONE_INTERSTITIAL_AD_UNIT_ID");
			}
		}
	}
	
	public void DisplayInterstitialAfterGamePlay()
	{
		if(displayAds)
		{
			// Shows only an ad already loaded through CacheInterstitial; if none is ready, nothing
			// happens.
			if(AdMobAndroid.isInterstitalReady())
			{
				AdMobAndroid.displayInterstital();	
			}
		}
	}
}
