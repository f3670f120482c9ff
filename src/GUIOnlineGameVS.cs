/*
 * Runs one client's side of an online versus game. It sets up the images, resets both win counts,
 * and handles wrong clicks with a 1-second lockout during which further wrong clicks are ignored.
 */
using System.Collections;
using UnityEngine;

public class GUIOnlineGameVS : OnlineGameBase
{
	public Camera mainCam;
	public SimpleSprite imgLeft;
	public SimpleSprite imgRight;
	public GameObject endGameGUI;
	public static bool player;
	/// <summary>
	/// Static, so the lock is shared by every instance and keeps its value while this screen is
	/// hidden.
	/// </summary>
	public static bool playerWrongClick;
	
	public GameObject imgWrong;
	public SimpleSprite[] imgStar;
	
	private void OnEnable(){
		gameUtil.InitGameReferences(imgLeft,imgRight,imgStar,null);
		// A lock left from the last game is cleared before the round board is gone: hiding the
		// screen stopped its reset coroutine.
		StartCoroutine(ResetPlayerStatus());
		gameUtil.player1WinCount = 0;
		gameUtil.player2WinCount = 0;
		gameUtil.InitGame();
		gameUtil.vsGameEndGUI = endGameGUI;
		imgWrong.SetActiveRecursively(false);
		audioUtil.PlayInGameMusic();
		
		StartCoroutine(InitThingsWithDelay());
	}
	
	IEnumerator InitThingsWithDelay() {
		yield return new WaitForSeconds(1f);
		adsUtil.DisplayBannerAds();
	}
	
	private void PlayerWrongClick(){
		if(!playerWrongClick && gameUtil.IsRunning()){
			audioUtil.PlaySoundEffect(SoundEffectType.WrongMark);
			// Only one marker is shown, at the mouse position or at the first touch.
			if(Input.touchCount < 2){
				animUtil.ShowItemAnim(imgWrong, mainCam.ScreenToWorldPoint(Input.mousePosition));
			}else{
				animUtil.ShowItemAnim(imgWrong, mainCam.ScreenToWorldPoint(Input.GetTouch(0).position));
			}
			playerWrongClick = true;
			StartCoroutine(ResetPlayerStatus());
		}
	}
	
	IEnumerator ResetPlayerStatus(){
		yield return new WaitForSeconds(1);
		imgWrong.SetActiveRecursively(false);
		playerWrongClick = false;
	}
}
