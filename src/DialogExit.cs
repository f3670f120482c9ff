/*
 * Exit confirmation that pauses play when opened unless the game is still Ready, then either quits
 * the application or resumes Classic and VS games and hides the pop-up.
 */
using UnityEngine;

public class DialogExit : MonoBehaviour
{
	private AnimUtil animUtil;
	
	private GameUtil gameUtil;
	
	private void Awake()
	{
		animUtil = AnimUtil.GetInstance();
		gameUtil = GameUtil.GetInstance();
	}
	
	private void OnEnable()
	{
		if ( gameUtil.status != GameStatus.Ready )
		{
			gameUtil.PauseGame();
		}
	}

	public void ExitNow()
	{
		Application.Quit();
	}
	
	public void CancelExit()
	{
		if ( gameUtil.gameMode == GameMode.Classic || gameUtil.gameMode == GameMode.VS )
		{
			gameUtil.StartGame();
		}
		
		animUtil.HidePopUpBoardAnim();
	}
}
