/*
 * Shown when an online match breaks off. The message names who left, and a VS match gets forced
 * win counts. Continue routes either back to online type selection or on to the coop or VS end
 * screen.
 */
using UnityEngine;

public class GUIOnlineDisconnect : GUIObject
{
	public SpriteText txtMessage;
	public SimpleSprite imgBackground;
	
	public GUIOnlineGameVS onlineVSGameGUI;
	public GUIOnlineGameVSEnd onlineVsEndGUI;
	
	public GUIOnlineGameCoop onlineCoopGameGUI;
	public GUIOnlineGameCoopEnd onlineCoopEndGUI;
	
	public GUIOnlineTypeSelection onlineTypeSelectionGUI;
	
	private GameUtil gameUtil;
	private MultiplayerUtil multiplayerUtil;
	private AnimUtil animUtil;
	
	protected override void Awake()
	{
		base.Awake();
		
		gameUtil = GameUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		
		if ( gameUtil.isIPad )
		{
			gameUtil.SetBackgroundFor43Ratio(imgBackground);
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// A quit on the ready page takes priority and leaves the win counts untouched.
		if ( multiplayerUtil.isQuitInReadyPage )
		{
			txtMessage.Text = multiplayerUtil.GetOpponentName() + " has quit!";
		}
		else
		{		
			if ( multiplayerUtil.isMeDisconnected )
			{
				txtMessage.Text = "You have disconnected!";
				
				// The VS tally becomes 0 to 3 when this side dropped, and 3 to 0 below when the
				// opponent dropped.
				if ( multiplayerUtil.gameMode == OnlineGameMode.VS )
				{
					gameUtil.player1WinCount = 0;
					gameUtil.player2WinCount = 3;
				}
			}
			else
			{
				txtMessage.Text = multiplayerUtil.GetOpponentName() + " has disconnected!";
				
				if ( multiplayerUtil.gameMode == OnlineGameMode.VS )
				{
					gameUtil.player1WinCount = 3;
					gameUtil.player2WinCount = 0;
				}
			}
		}
	}
	
	void BtnContinueClicked()
	{
		if ( multiplayerUtil.isQuitInReadyPage )
		{
			gameUtil.GoToPage(onlineTypeSelectionGUI.gameObject, GameMode.ONLINE);
		}
		else if ( multiplayerUtil.gameMode == OnlineGameMode.COOP )
		{
			RecordUtil recordUtil = RecordUtil.GetInstance();
			animUtil.ShowPopUpBoardAnim(onlineCoopEndGUI.gameObject, 0.5f);
			// Only a score above the stored coop best replaces it; an equal score keeps the old
			// record.
			if ( gameUtil.GetCurrentScore() > recordUtil.OnlineCoopBestScore )
			{
				recordUtil.SaveOnlineCoopBestScore(gameUtil.GetCurrentScore());
			}
			
			if ( onlineCoopGameGUI.gameObject.active )
			{
				onlineCoopGameGUI.HideMeWithDelay();
			}
			
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			// The game screen is hidden only if it is still active, before the VS end board pops
			// up after 0.5 s.
			if ( onlineVSGameGUI.gameObject.active )
			{
				onlineVSGameGUI.HideMeWithDelay();
			}
			
			animUtil.ShowPopUpBoardAnim(onlineVsEndGUI.gameObject, 0.5f);
		}
		
		gameObject.SetActiveRecursively(false);
	}
}
