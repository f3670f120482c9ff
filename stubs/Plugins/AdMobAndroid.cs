// Stand-in for the AdMob Android plugin: prints a line for each banner and interstitial step a
// player would see. A requested interstitial is ready at once.
using System;
using UnityEngine;

public enum AdMobAndroidAd { phone_320x50, tablet_728x90 }

public static class AdMobAndroid
{
	static bool interstitialReady;

	public static void init(string publisherId)
	{
	}

	public static float getScreenDensity()
	{
		return Screen.dpi / 160f;
	}

	public static void createBanner(AdMobAndroidAd type, float x, float y)
	{
		Console.WriteLine("Ad banner created: " + type);
	}

	public static void hideBanner(bool shouldHide)
	{
		Console.WriteLine(shouldHide ? "Ad banner hidden" : "Ad banner shown");
	}

	public static void destroyBanner()
	{
		Console.WriteLine("Ad banner destroyed");
	}

	public static void requestInterstital(string unitId)
	{
		Console.WriteLine("Interstitial requested");
		interstitialReady = true;
		Console.WriteLine("Interstitial ready");
	}

	public static bool isInterstitalReady()
	{
		return interstitialReady;
	}

	public static void displayInterstital()
	{
		interstitialReady = false;
		Console.WriteLine("Interstitial shown");
	}
}
