/*
 * Names the leaderboards scores can go to: three online and one local.
 */
using UnityEngine;

public enum LeaderboardType { ONLINE_LEVEL, ONLINE_WIN_ROUNDS, ONLINE_SCORE, LOCAL_SCORE }
