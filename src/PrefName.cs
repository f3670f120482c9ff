/*
 * Collects the PlayerPrefs key names used across the game, so code that reads a setting and code
 * that writes it use the same spelling. Each value matches its constant's name, except
 * PICTURE_TOTAL, stored as ITEM_PICTURE_TOTAL, and TAP_POINTS, stored as TAP.
 */
using UnityEngine;

public class PrefName {
	
	public const string BEST_SCORE = "BEST_SCORE";
	
	public const string ITEM_TIP_AMOUNT = "ITEM_TIP_AMOUNT";
	public const string ITEM_CLOCK_AMOUNT = "ITEM_CLOCK_AMOUNT";
	public const string COIN_AMOUNT = "COIN_AMOUNT";
	
	public const string ITEM_PICTURE_NO = "ITEM_PICTURE_NO";
	public const string PICTURE_TOTAL = "ITEM_PICTURE_TOTAL";
	
	/// <summary>
	/// SetDailyBonus reads this key as a date and compares calendar days.
	/// </summary>
	public const string LAST_LEAVE_TIME = "LAST_LEAVE_TIME";
	public const string LAST_ADD_BONUS = "LAST_ADD_BONUS";
		
	public const string DISPLAY_ADS = "DISPLAY_ADS";
	public const string LIMIT_ONLINE_MP = "LIMIT_ONLINE_MP";
	public const string PLAY_SOUND = "PLAY_SOUND";
	
	public const string ONLINE_VS_WIN_COUNT = "ONLINE_VS_WIN_COUNT";
	public const string ONLINE_VS_LOSS_COUNT = "ONLINE_VS_LOSS_COUNT";
	public const string ONLINE_EXPERIENCE = "ONLINE_EXPERIENCE";
	public const string ONLINE_LEVELS = "ONLINE_LEVELS";
	public const string ONLINE_ROUNDS = "ONLINE_ROUNDS";
	public const string ONLINE_COOP_BEST_SCORE = "ONLINE_COOP_BEST_SCORE";
	/// <summary>
	/// Written on pause as a month-first timestamp, and cleared after the resume check.
	/// </summary>
	public const string ONLINE_COOP_LEAVE_TIME = "ONLINE_COOP_LEAVE_TIME";
		
	public const string HAS_PAUSED_RECENTLY = "HAS_PAUSED_RECENTLY";
	
	public const string PLAYED_TIMES = "PLAYED_TIMES";
	public const string HAS_RATED = "HAS_RATED";
	public const string REGION = "REGION";
	public const string NEWS_COUNTER = "NEWS_COUNTER";
	
	public const string HAS_REGISTERED_GCM = "HAS_REGISTERED_GCM";
	
	public const string TAP_POINTS = "TAP";
}
