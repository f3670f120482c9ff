using System;
using UnityEngine;

/// <summary>
/// Waiting screen for an online match. It finishes when MultiplayerUtil.HasDataLoaded reports every
/// handshake step done: opponent info, round trip time and image list.
/// </summary>
public class GUIOnlineWaiting : MonoBehaviour
{
	public GameObject onlineReadyGUI;
	public SpriteText txtMessage;
	public SimpleSprite imgBackground;
	
	private GameUtil gameUtil;
	private MultiplayerUtil multiplayerUtil;
	
	private string gameObjectName;
	
	private int myDrawnNum = -1;
	private int opponentDrawnNum = -1;

	private double dataSentTime = -1;
	
	void Awake()
	{
		gameUtil = GameUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
		gameObjectName = "GUIOnlineWaiting";
		
		//if this screen is iPad, then sets background image by 4:3 ratio
		if (gameUtil.isIPad)
			gameUtil.SetBackgroundFor43Ratio(imgBackground);
	}
	
	public void SetMessage(string message)
	{
		txtMessage.Text = message;
	}
	
	/// <summary>
	/// Sends this player's mode, level and win/loss counts. The send time is kept so the
	/// confirmation can measure the round trip.
	/// </summary>
	public void TellOthersMyInfo()
	{
		OMMessage omMsg = new OMMessage(multiplayerUtil.MyPlayerId);
		omMsg.AddInteger(ServerConstants.GAME_MODE, (int)multiplayerUtil.gameMode);
		
		//send your info to others
		Player player = multiplayerUtil.me;
		omMsg.AddInteger(ServerConstants.LEVEL, player.onlineLevel);
		omMsg.AddInteger(ServerConstants.WIN_COUNT, player.onlineVSWinCount);
		omMsg.AddInteger(ServerConstants.LOSS_COUNT, player.onlineVSLossCount);	
		
		dataSentTime = multiplayerUtil.GetTimeNow();
		
		//sends to all peers in same session using reliable transport.
		GameCenterMultiplayerBinding.sendMessageToAllPeers(gameObjectName, "PlayerInfoReceived", omMsg.ToString(), true);
	}
	
	/// <summary>
	/// Message handler called by name from sendMessageToAllPeers. It confirms receipt straight away
	/// so the sender can take its round trip time, then settles the shared game mode.
	/// </summary>
	public void PlayerInfoReceived(string data)
	{
		OMMessage omMsg = OMMessage.GetMessageObject(data);
		if (omMsg != null)
		{
			ConfirmPlayerInfoReceived();
			
			multiplayerUtil.hasOpponentInfoReceived = true;
			
			string senderId = omMsg.sender;
			OnlineGameMode _gameMode = (OnlineGameMode) omMsg.GetInteger(ServerConstants.GAME_MODE);
			
			//Reads player information to get oppoent's level for choosing images
			if (multiplayerUtil.players != null)
			{
				foreach (Player opponent in multiplayerUtil.players)
				{		
					//find the right opponent
					if (opponent.ID.Equals(senderId))
					{
						opponent.onlineLevel = omMsg.GetInteger(ServerConstants.LEVEL);
						opponent.onlineVSWinCount = omMsg.GetInteger(ServerConstants.WIN_COUNT);
						opponent.onlineVSLossCount = omMsg.GetInteger(ServerConstants.LOSS_COUNT);
					}	
				}
			}
			
			//if opponent game mode is Relax then the current mode is kept, unless it is Relax too
			if (_gameMode == OnlineGameMode.RELAX)
			{
				if (multiplayerUtil.gameMode == OnlineGameMode.RELAX)
					multiplayerUtil.gameMode = OnlineGameMode.VS;
			}
			else if (_gameMode == multiplayerUtil.gameMode)
			{
				//Nothing different				
			}
			else if (multiplayerUtil.gameMode == OnlineGameMode.RELAX)
			{
				//If current mode is relax then take opponent's mode
				multiplayerUtil.gameMode = _gameMode;
			}
			else
			{
				multiplayerUtil.gameMode = OnlineGameMode.VS;
			}
			multiplayerUtil.hasOpponentInfoReceived = true;
			
			IsReadyToGo();
		}
	}
	
	private void ConfirmPlayerInfoReceived()
	{
		OMMessage omMsg = new OMMessage(multiplayerUtil.MyPlayerId);
		GameCenterMultiplayerBinding.sendMessageToAllPeers(gameObjectName, "PlayerInfoReceivedConfirmation", omMsg.ToString(), true);
	}
	
	/// <summary>
	/// The round trip counts from the last TellOthersMyInfo. If dataSentTime is still -1 the result
	/// is the current time plus one, not a real delay.
	/// </summary>
	public void PlayerInfoReceivedConfirmation(string data)
	{
		multiplayerUtil.roundTripTime = multiplayerUtil.GetTimeNow() - dataSentTime;
		multiplayerUtil.hasRoundTripTimeReceived = true;
		
		IsReadyToGo();
	}
	
	/// <summary>
	/// Host election. Each side draws a number and the higher one becomes host and sends the image
	/// list. Equal numbers make both sides draw again.
	/// </summary>
	public void DrawANumber()
	{
		myDrawnNum = UnityEngine.Random.Range(0,999999);
		opponentDrawnNum = -1;
		
		OMMessage omMsg = new OMMessage(multiplayerUtil.MyPlayerId);
		omMsg.AddInteger(ServerConstants.DRAWN_NUM, myDrawnNum);
		
		//sends to all peers in same session using reliable transport.
		GameCenterMultiplayerBinding.sendMessageToAllPeers(gameObjectName, "DrawNumberReceived", omMsg.ToString(), true);
	}
	
	public void DrawNumberReceived(string data)
	{
		OMMessage omMsg = OMMessage.GetMessageObject(data);
		if (omMsg != null)
		{
			// A message with no drawn_num reads as -1, so any real draw of 0 or more beats it.
			opponentDrawnNum = omMsg.GetInteger(ServerConstants.DRAWN_NUM, -1);
			
			// If this side has not drawn yet, it draws now so the other side gets a number to
			// compare with, then compares its own number in the same way.
			if (myDrawnNum > -1)
			{
				// Only the host marks the images as decided at this point. The other side waits
				// for ImageListReceived.
				if (myDrawnNum > opponentDrawnNum)
				{
					multiplayerUtil.hasImagesDecided = true;
					multiplayerUtil.me.isHost = true;
					SendMyImageListToOpponent();
					
					IsReadyToGo();
				}
				else if (myDrawnNum < opponentDrawnNum)
				{
					//wait for opponent's shuffled image list
				}
				else
				{	
					//same number, draw number again
					DrawANumber();
				}
			}
			else
			{
				DrawANumber();
				DrawNumberReceived(data);
			}
		}
	}
	
	private void SendMyImageListToOpponent()
	{
		string shuffledImgListStr = gameUtil.GetOnlineImageListStr();
		// An empty list means no shuffle has been done yet, so a new shuffled list is made before
		// sending.
		if (shuffledImgListStr.Equals(string.Empty))
		{
			gameUtil.ShuffleImagesForOnlineMode();
			shuffledImgListStr = gameUtil.GetOnlineImageListStr();
		}
			
		OMMessage omMsg = new OMMessage(multiplayerUtil.MyPlayerId);
		omMsg.AddString(ServerConstants.IMAGE_LIST, shuffledImgListStr);
		
		//sends to all peers in same session using reliable transport.
		GameCenterMultiplayerBinding.sendMessageToAllPeers(gameObjectName, "ImageListReceived", omMsg.ToString(), true);
	}
	
	public void ImageListReceived(string data)
	{
		OMMessage omMsg = OMMessage.GetMessageObject(data);
		if (omMsg != null)
		{
			string shuffledImgListStr = omMsg.GetString(ServerConstants.IMAGE_LIST);
			gameUtil.SetOnlineImageList(shuffledImgListStr);
			multiplayerUtil.hasImagesDecided = true;
			
			IsReadyToGo();
		}
	}
	
	public void IsReadyToGo()
	{
		if (multiplayerUtil.HasDataLoaded())
		{
			GoToReadyPage();
		}
	}
	
	/// <summary>
	/// Clears the per-match flags so the next match has to receive opponent data again.
	/// </summary>
	private void GoToReadyPage()
	{
		//reset after used hasOpponentNameLoaded and hasOpponentInfoReceived
		multiplayerUtil.hasOpponentNameLoaded = false;
		multiplayerUtil.hasOpponentInfoReceived = false;
		
		gameUtil.GoToPage(onlineReadyGUI, gameUtil.gameMode);
		this.gameObject.SetActiveRecursively(false);
	}
	
	private void ClickBackToMainGUI()
	{
		multiplayerUtil.QuitOnline();
		
		gameUtil.BackToMainGUI();
		this.gameObject.SetActiveRecursively(false);
	}
}
