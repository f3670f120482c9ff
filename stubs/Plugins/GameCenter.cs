// Stand-in for the Game Center sign-in and multiplayer plugin (GameCenterBinding,
// GameCenterMultiplayerBinding). It is not a server: it signs in the player whose id and alias
// the settings GAMECENTER_PLAYER_ID and GAMECENTER_PLAYER_ALIAS name (no one when they are
// unset), with the photo at GAMECENTER_PLAYER_PHOTO if given; it prints the scores reported and
// the messages sent to peers. The Answer... methods stand for the service's answers (host/'s
// match, cancel, drop and lost commands); the opponent's messages arrive by SendMessage.
using System;

public static class GameCenterBinding
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action<string> profilePhotoLoaded;

	static string Setting(string name)
	{
		return Environment.GetEnvironmentVariable(name) ?? string.Empty;
	}

	public static void authenticateLocalPlayer()
	{
		if (Setting("GAMECENTER_PLAYER_ID").Equals(string.Empty))
		{
			Console.WriteLine("Sign-in: no player signed in");
			if (playerFailedToAuthenticate != null)
				playerFailedToAuthenticate("no player signed in");
		}
		else
		{
			Console.WriteLine("Sign-in: " + playerAlias() + " signed in");
			if (playerAuthenticated != null)
				playerAuthenticated();
		}
	}

	public static string playerIdentifier()
	{
		return Setting("GAMECENTER_PLAYER_ID");
	}

	public static string playerAlias()
	{
		return Setting("GAMECENTER_PLAYER_ALIAS");
	}

	public static void loadProfilePhotoForLocalPlayer()
	{
		string path = Setting("GAMECENTER_PLAYER_PHOTO");
		if (!path.Equals(string.Empty) && profilePhotoLoaded != null)
			profilePhotoLoaded(path);
	}

	public static void reportScore(long score, string leaderboardId)
	{
		Console.WriteLine("Score reported: " + leaderboardId + " " + score);
	}
}

public static class GameCenterMultiplayerBinding
{
	/// <summary>The matchmaker found this opponent: id and alias.</summary>
	public static event Action<string, string> matchFound;
	public static event Action matchmakerCancelled;
	/// <summary>The opponent with this id left the match.</summary>
	public static event Action<string> playerDisconnected;
	/// <summary>This device lost its connection to the match.</summary>
	public static event Action matchConnectionLost;

	static string opponentId = string.Empty;

	public static void showMatchmakerWithFilters(int minPlayers, int maxPlayers, int playerGroup, int playerAttributes)
	{
		Console.WriteLine("Matchmaker shown for group " + playerGroup);
	}

	public static void sendMessageToAllPeers(string target, string method, string message, bool reliably)
	{
		Console.WriteLine("to peers: " + target + " " + method + " " + message);
	}

	public static void disconnectFromMatch()
	{
		Console.WriteLine("Disconnected from the match");
	}

	public static void AnswerMatchFound(string playerId, string alias)
	{
		opponentId = playerId;
		if (matchFound != null)
			matchFound(playerId, alias);
	}

	public static void AnswerMatchmakerCancelled()
	{
		if (matchmakerCancelled != null)
			matchmakerCancelled();
	}

	public static void AnswerOpponentLeft()
	{
		if (playerDisconnected != null)
			playerDisconnected(opponentId);
	}

	public static void AnswerConnectionLost()
	{
		if (matchConnectionLost != null)
			matchConnectionLost();
	}
}
