/*
 * Keeps persistent player records in one lazily created instance. It holds the item counts, the
 * top three scores, the online coop best score and an experience table for online levels. Item
 * counts are written to PlayerPrefs on every set, but the top scores are written only by
 * SaveGameRecord.
 */
using UnityEngine;

public class RecordUtil {
	
	private static RecordUtil instance;

	private int tipsItemCount;
	private int clockItemCount;
	
	private int[] bestScore;
	private int onlineCoopBestScore;
	/// <summary>
	/// Entry n is the experience at which level n levels up; for example, level 0 needs 10 and
	/// level 1 needs 21.
	/// </summary>
	private int[] onlineExperienceLevelMapping = new int[] {
		10,21,34,49,66,85,106,129,154,181,210,241,274,309,346,385,426,469,514,561,610,661,
		714,769,826,885,946,1009,1074,1141,1210,1281,1354,1429,1506,1585,1666,1749,1834,1921,
		2010,2101,2194,2289,2386,2485,2586,2689,2794,2901,3010,3121,3234,3349,3466,3585,3706,
		3829,3954,4081,4210,4341,4474,4609,4746,4885,5026,5169,5314,5461,5610,5761,5914,6069,
		6226,6385,6546,6709,6874,7041,7210,7381,7554,7729,7906,8085,8266,8449,8634,8821,9010,
		9201,9394,9589,9786,9985,10186,10389,10594,10801,9999999
	};
	
	public bool needDisplayRateNowDialog;

	public RecordUtil() { }

	public static RecordUtil GetInstance() {
		if (instance == null) {
			instance = new RecordUtil();
			instance.Init();
		}

		return instance;
	}
	
	public void Init() {
		bestScore = new int[3];
		InitGameRecord();
	}

	public void InitGameRecord() {
		// A missing key goes through the setter, so the starting 20 is also stored. A key that is
		// present is only read into the field.
		if (!PlayerPrefs.HasKey(PrefName.ITEM_TIP_AMOUNT))
			TipsItemCount = 20;
		else
			tipsItemCount = PlayerPrefs.GetInt(PrefName.ITEM_TIP_AMOUNT, 20);

		if (!PlayerPrefs.HasKey(PrefName.ITEM_CLOCK_AMOUNT))
			ClockItemCount = 20;
		else
			clockItemCount = PlayerPrefs.GetInt(PrefName.ITEM_CLOCK_AMOUNT, 20);

		for (int i = 0; i < 3; i++)
			bestScore[i] = PlayerPrefs.GetInt(PrefName.BEST_SCORE + i, 0);
		
		onlineCoopBestScore = PlayerPrefs.GetInt(PrefName.ONLINE_COOP_BEST_SCORE, 0);
	}

	public void SaveGameRecord() {
		PlayerPrefs.SetString(PrefName.LAST_LEAVE_TIME, System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
		for (int i = 0; i < bestScore.Length; i++) {
			PlayerPrefs.SetInt(PrefName.BEST_SCORE + i.ToString(), bestScore[i]);
		}
		
		AudioUtil.GetInstance().SaveAudioState();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Inserts a score into the top three and shifts the lower entries down. For example,
	/// [50,30,10] with 40 gives [50,40,30]. A score equal to an entry changes nothing.
	/// </summary>
	public void SetBestScore(int score) {
		if (score > bestScore[0]) {
			bestScore[2] = bestScore[1];
			bestScore[1] = bestScore[0];
			bestScore[0] = score;
		} else if (score > bestScore[1] && score < bestScore[0]) {
			bestScore[2] = bestScore[1];
			bestScore[1] = score;
		} else if (score > bestScore[2] && score < bestScore[1]) {
			bestScore[2] = score;
		}
	}
	
	public int GetBestScore(int rank) {
		return bestScore[rank];
	}

	public int TipsItemCount {
		get { return tipsItemCount; }
		set { 
			tipsItemCount = value; 
			PlayerPrefs.SetInt(PrefName.ITEM_TIP_AMOUNT, tipsItemCount);
		}
	}
	
	public int ClockItemCount {
		get { return clockItemCount; }
		set { 
			clockItemCount = value;
			PlayerPrefs.SetInt(PrefName.ITEM_CLOCK_AMOUNT, clockItemCount);
		}
	}
	
	/// <summary>
	/// The setter only changes memory. SaveOnlineCoopBestScore writes its argument and reports it
	/// to the leaderboard.
	/// </summary>
	public int OnlineCoopBestScore {
		get { return onlineCoopBestScore; }
		set { onlineCoopBestScore = value; }
	}
	
	public void SaveOnlineCoopBestScore(int bestScore) {
		PlayerPrefs.SetInt(PrefName.ONLINE_COOP_BEST_SCORE, bestScore);
		GameUtil.GetInstance().ReportScoreToLeaderboard(LeaderboardType.ONLINE_SCORE, bestScore);
	}
	
	public bool IsLevelUp(int currentLevel, int experience) {
		// Level 101 and above never level up. For example, level 1 with 25 experience levels up,
		// because entry 1 is 21.
		if (currentLevel < 101 && experience >= onlineExperienceLevelMapping[currentLevel])
			return true;
		return false;
	}
	
	public void AddPlayedTimes() {
		int playedTimes = PlayerPrefs.GetInt(PrefName.PLAYED_TIMES, 0);
		playedTimes++;
		PlayerPrefs.SetInt(PrefName.PLAYED_TIMES, playedTimes);
		
		bool hasRated = PrefsUtil.GetBool(PrefName.HAS_RATED, false);
		// The rating prompt is flagged every sixth play, for example plays 6, 12 and 18, until the
		// player has rated.
		if (!hasRated && playedTimes > 0 && playedTimes % 6 == 0) {
			needDisplayRateNowDialog = true;
		} else {
			needDisplayRateNowDialog = false;
		}
	}
	
	public void PurchasedRemoveAds() {
		PrefsUtil.SetBool(PrefName.LIMIT_ONLINE_MP, false);
		AdsUtil.GetInstance().PurchasedRemoveAds();
	}
}
