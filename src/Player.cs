/*
 * Holds an online player's id, name, and ready, host and disconnect flags, plus the local player's
 * online stats. InitMyStats loads the stats from PlayerPrefs. The win, loss and co-op round
 * methods add experience, which can raise the level, and each change is written back to
 * PlayerPrefs; the win count and the level are also reported to leaderboards.
 */
using UnityEngine;

public class Player {

	private string id;
	private string name;
	
	public int onlineLevel;
	public int onlineVSWinCount;
	public int onlineVSLossCount;
	public int onlineExperience;
	
	public string photoPath;
	
	public bool isReady;
	public bool hasDisconnected;
	
	public bool isHost;
	
	
	public Player (string _id, string _name) {
		id = _id;
		name = _name;
		photoPath = string.Empty;
		isReady = false;
		isHost = false;
		hasDisconnected = false;
	}
	
	public string ID {
		get { return id; }
		set { id = value; }
	}
	
	public string Name {
		get { return name; }
		set { name = value; }
	}
	
	public void InitMyStats () {
		onlineLevel = PlayerPrefs.GetInt (PrefName.ONLINE_LEVELS, 0);
		onlineVSWinCount = PlayerPrefs.GetInt (PrefName.ONLINE_VS_WIN_COUNT, 0);
		onlineVSLossCount = PlayerPrefs.GetInt (PrefName.ONLINE_VS_LOSS_COUNT, 0);
		onlineExperience = PlayerPrefs.GetInt (PrefName.ONLINE_EXPERIENCE, 0);				
	}
	
	/// <summary>
	/// A win adds 5 experience, a loss adds 2 and a co-op round adds 1.
	/// </summary>
	public void AddOnlineVSWinCount() {
		onlineVSWinCount ++;
		AddExperience(5);
		PlayerPrefs.SetInt(PrefName.ONLINE_VS_WIN_COUNT, onlineVSWinCount);
		GameUtil.GetInstance().ReportScoreToLeaderboard(LeaderboardType.ONLINE_WIN_ROUNDS, onlineVSWinCount);
	}
	
	public void AddOnlineVSLossCount() {
		onlineVSLossCount ++;
		AddExperience(2);
		PlayerPrefs.SetInt(PrefName.ONLINE_VS_LOSS_COUNT, onlineVSLossCount);
	}
	
	public void AddOnlineCoopExpEachRound() {
		AddExperience(1);
	}
	
	private void AddExperience(int expToAdd) {
		onlineExperience += expToAdd;
		
		RecordUtil recordUtil = RecordUtil.GetInstance();
		// The level rises by at most one per call; RecordUtil decides from the current level and
		// the new experience total.
		if (recordUtil.IsLevelUp(onlineLevel, onlineExperience)) {
			AddOnlineLevel();
		}
		PlayerPrefs.SetInt(PrefName.ONLINE_EXPERIENCE, onlineExperience);
	}
	
	private void AddOnlineLevel() {
		onlineLevel ++;
		PlayerPrefs.SetInt(PrefName.ONLINE_LEVELS, onlineLevel);
		GameUtil.GetInstance().ReportScoreToLeaderboard(LeaderboardType.ONLINE_LEVEL, onlineLevel);
	}
}
