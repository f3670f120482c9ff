/*
 * Drives the game's UI motion through EZAnimation, iTween and particle effects, as a singleton
 * that holds the references passed to InitGameObjectReferences. That method must be called before
 * any animation runs. The round board moves through a chain of callbacks. ShowRoundBoardAnim
 * slides it down and fades in a cover, and HideRoundBoardAnim fades the cover out. GoToNextRound
 * then slides the board back up while the round changes behind it, and CompleteRoundBoardAnim
 * starts play. Popup and scene slides set isPlayingAnimation while they move.
 */
using UnityEngine;

public class AnimUtil
{
	private static AnimUtil instance;
	
	private GameObject objRoundBoard;
	private SpriteText objRoundBoardTxt;
	private GameObject objRoundBoardWin;
	private GameObject objRoundBoardLose;
	private GameObject imgFadeBoard;
	private ParticleSystem correctEffect1;
	private ParticleSystem correctEffect2;
	
	public GameObject objPopUpBoard;
	
	private bool isPlayingAnimation;
	private GameObject objChangeScene;
	private GameUtil gameUtil;
	
	/// <summary>
	/// Used as the local y position above the screen that boards slide in from and back out to; on
	/// iPad it is 768 instead of 680.
	/// </summary>
	private float topPosX = 680f;
	
	public void Init()
	{
		gameUtil = GameUtil.GetInstance();
	}
	
	public static AnimUtil GetInstance()
	{
		if(instance == null)
		{
			instance = new AnimUtil();
			instance.Init();
		}
	
		return instance;
	}
	
	public void InitGameObjectReferences(GameObject _objRoundBoard, SpriteText _objRoundBoardTxt, GameObject _objRoundBoardWin, GameObject _objRoundBoardLose, GameObject _imgFadeBoard, ParticleSystem _correctEffect1, ParticleSystem _correctEffect2)
	{
		objRoundBoard = _objRoundBoard;
		objRoundBoardTxt = _objRoundBoardTxt;
		objRoundBoardWin = _objRoundBoardWin;
		objRoundBoardLose = _objRoundBoardLose;
		imgFadeBoard = _imgFadeBoard;
		correctEffect1 = _correctEffect1;
		correctEffect2 = _correctEffect2;
		
		if(gameUtil.isIPad)
			topPosX = 768f;
	}
	
	/// <summary>
	/// True from the start of a popup or scene slide until its completion callback runs; the
	/// round-board, page and item animations do not change it.
	/// </summary>
	public bool IsPlayingAnimation
	{
		get{return isPlayingAnimation;}
		set{isPlayingAnimation = value;}
	}
	
	public void SetCurrentPopup(GameObject gObject)
	{
		this.objPopUpBoard = gObject;
	}
	
	public void ShowRoundBoardAnim()
	{
		objRoundBoard.SetActiveRecursively(true);
		
		// In online VS mode after the first round, a centred win or lose board is shown in place
		// of the round number.
		if(gameUtil.gameMode == GameMode.ONLINE_VS && gameUtil.GetCurrentRound() > 0)
		{
			objRoundBoard.SetActiveRecursively(false);
			objRoundBoardTxt.Text = string.Empty;
			
			//IN ONLINE VS MODE, SHOWS WHO IS WINNER OF THE ROUND
			if (gameUtil.IsIWonTheRound())
			{
				objRoundBoardWin.SetActiveRecursively(true);
				objRoundBoardLose.SetActiveRecursively(false);
				objRoundBoardWin.transform.localPosition = new Vector3(0, objRoundBoardWin.transform.localPosition.y, objRoundBoardWin.transform.localPosition.z);
			}
			else
			{
				objRoundBoardWin.SetActiveRecursively(false);
				objRoundBoardLose.SetActiveRecursively(true);
				objRoundBoardLose.transform.localPosition = new Vector3(0, objRoundBoardWin.transform.localPosition.y, objRoundBoardWin.transform.localPosition.z);
			}
		}
		else if(gameUtil.gameMode == GameMode.VS && gameUtil.GetCurrentRound() > 0)
		{
			// In local VS mode the single win board is placed at x -250 when IsIWonTheRound is
			// true and at x 250 otherwise.
			objRoundBoard.SetActiveRecursively(false);
			objRoundBoardTxt.Text = string.Empty;
			objRoundBoardWin.SetActiveRecursively(true);
			objRoundBoardLose.SetActiveRecursively(false);
			
			//IN VS MODE, SHOWS WHO IS WINNER OF THE ROUND
			if (gameUtil.IsIWonTheRound())
			{
				objRoundBoardWin.transform.localPosition = new Vector3(-250, objRoundBoardWin.transform.localPosition.y, objRoundBoardWin.transform.localPosition.z);
			}
			else
			{
				objRoundBoardWin.transform.localPosition = new Vector3(250, objRoundBoardWin.transform.localPosition.y, objRoundBoardWin.transform.localPosition.z);
			}
		}
		else
		{
			objRoundBoard.SetActiveRecursively(true);
			// Round indices start at 0, so index 0 shows "1".
			objRoundBoardTxt.Text = (gameUtil.GetCurrentRound() + 1).ToString();
			objRoundBoardWin.SetActiveRecursively(false);
			objRoundBoardLose.SetActiveRecursively(false);
		}
		
		// For round index 0 the cover and board start at once; for later rounds they wait 1
		// second.
		float delay = 1.2f;
		if(gameUtil.GetCurrentRound() > 0)
			delay = 1f;
		else //first round
			delay = 0f;
		iTween.FadeTo(imgFadeBoard, iTween.Hash("alpha", 1, "easeType", "linear", "time", 0.5, "delay", delay));	
		
		Vector3 pos = new Vector3(objRoundBoard.transform.localPosition.x, 0, objRoundBoard.transform.localPosition.z);
		
		// Slides the board to y 0 over 0.7 s; when it finishes, HideRoundBoardAnim continues the
		// chain.
		AnimatePosition.Do(objRoundBoard, EZAnimation.ANIM_MODE.To, pos, new EZAnimation.Interpolator(EZAnimation.quinticOut), 0.7f, delay, null, HideRoundBoardAnim );
	}
	
	public void HideRoundBoardAnim(EZAnimation anim)
	{
		// The hide delay ends up 0 for the first round and 0.6 s for later rounds.
		float delay = 0.2f;
		if(gameUtil.GetCurrentRound() > 0)
			delay = 0.6f;
		else //first round
			delay = 0f;
		
		iTween.FadeTo(imgFadeBoard, iTween.Hash("alpha", 0, "easeType", "linear", "time", 0.5, "delay", delay));	
		GoToNextRound(delay);
	}
	
	public void GoToNextRound(float delay)
	{
		Vector3 pos = new Vector3(objRoundBoard.transform.localPosition.x, topPosX, objRoundBoard.transform.localPosition.z);
		AnimatePosition.Do(objRoundBoard, EZAnimation.ANIM_MODE.To, pos, new EZAnimation.Interpolator(EZAnimation.quinticIn), 0.7f, delay, null, CompleteRoundBoardAnim );
		
		// After the first round, or when IsContinueGame is set, markers are hidden and the round
		// changes while the board still covers the screen.
		if(gameUtil.GetCurrentRound() > 0 || gameUtil.IsContinueGame)
		{
			gameUtil.HideMarkers();
			
			gameUtil.ChangeRound();
		}
	}
	
	//after slide out round board
	
	public void CompleteRoundBoardAnim(EZAnimation anim)
	{
		// Play starts only after the board has slid off the screen.
		gameUtil.StartGame();
		
		objRoundBoard.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Stores the board in objPopUpBoard so that HidePopUpBoardAnim later moves the same board.
	/// </summary>
	public void ShowPopUpBoardAnim(GameObject objBoard, float delay)
	{
		isPlayingAnimation = true;
		
		objPopUpBoard = objBoard;

		objPopUpBoard.SetActiveRecursively(true);
		Vector3 pos = new Vector3(objPopUpBoard.transform.localPosition.x, 0, objPopUpBoard.transform.localPosition.z);
		
		// Placed at topPosX first so that it slides down into view from above each time.
		objPopUpBoard.transform.localPosition = new Vector3(objPopUpBoard.transform.localPosition.x, topPosX, objPopUpBoard.transform.localPosition.z);
		AnimatePosition.Do(objPopUpBoard, EZAnimation.ANIM_MODE.To, pos, new EZAnimation.Interpolator(EZAnimation.expOut), 0.7f, delay, null, ShowPopUpBoardAnimCompleted );
	}
	
	private void ShowPopUpBoardAnimCompleted(EZAnimation anim)
	{
		isPlayingAnimation = false;
	}
	
	/// <summary>
	/// Needs objPopUpBoard to have been set by ShowPopUpBoardAnim or SetCurrentPopup.
	/// </summary>
	public void HidePopUpBoardAnim()
	{
		isPlayingAnimation = true;
		Vector3 pos = new Vector3(objPopUpBoard.transform.localPosition.x, topPosX, objPopUpBoard.transform.localPosition.z);
		AnimatePosition.Do(objPopUpBoard, EZAnimation.ANIM_MODE.To, pos, new EZAnimation.Interpolator(EZAnimation.expOut), 0.7f, 0f, null, CompletePopUpBoardAnim );
	}
	
	public void CompletePopUpBoardAnim(EZAnimation anim)
	{
		objPopUpBoard.SetActiveRecursively(false);	
		isPlayingAnimation = false;
	}

	public void ChangePageAnim(GameObject page)
	{
		page.SetActiveRecursively(true);

		// Starts the page at topPosX and slides it to local y 0 with no completion callback.
		page.transform.position = new Vector3(page.transform.position.x, topPosX, page.transform.position.z);
		Vector3 pos = new Vector3(page.transform.localPosition.x, 0, page.transform.localPosition.z);
		AnimatePosition.Do(page, EZAnimation.ANIM_MODE.To, pos, new EZAnimation.Interpolator(EZAnimation.expOut), 0.7f, 0f, null, null );
	}
	
	public void AnimateDifferences(GameObject objDifferences)
	{
		objDifferences.SetActiveRecursively(true);

		objDifferences.transform.position = new Vector3(objDifferences.transform.position.x, topPosX, objDifferences.transform.position.z);
		
		Vector3 pos = new Vector3(objDifferences.transform.localPosition.x, 51.16374f, objDifferences.transform.localPosition.z);
		AnimatePosition.Do(objDifferences, EZAnimation.ANIM_MODE.To, pos, new EZAnimation.Interpolator(EZAnimation.expOut), 0.7f, 0f, null, null );
	}
	
	public void HideSceneAnim(GameObject SceneObj)
	{
		isPlayingAnimation = true;
		// Kept so that CompleteHideSceneAnim knows which object to deactivate.
		objChangeScene = SceneObj;
		Vector3 pos = new Vector3(SceneObj.transform.localPosition.x, topPosX, SceneObj.transform.localPosition.z);
		AnimatePosition.Do(SceneObj, EZAnimation.ANIM_MODE.To, pos, new EZAnimation.Interpolator(EZAnimation.expOut), 0.5f, 0f, null, CompleteHideSceneAnim );
	}
	
	public void CompleteHideSceneAnim(EZAnimation anim)
	{
		isPlayingAnimation = false;
		objChangeScene.SetActiveRecursively(false);
	}
	
	public void ShowItemAnim(GameObject marker, Vector3 pos)
	{
		marker.SetActiveRecursively(true);
		marker.transform.localPosition = new Vector3(pos.x, pos.y, marker.transform.localPosition.z);
		
		// Scales the marker up from zero over 0.3 s with a slight overshoot.
		iTween.ScaleFrom(marker, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}
	
	public void ShowCorrectEffect(Vector3 pos1, Vector3 pos2)
	{
		correctEffect1.transform.position = pos1;
		correctEffect1.Play();
		
		correctEffect2.transform.position = pos2;
		correctEffect2.Play();
	}
	
	public void ShowFadeInAnim(SpriteRoot marker, Vector3 pos)
	{
		marker.transform.localPosition = new Vector3(pos.x, pos.y, marker.transform.localPosition.z);
		// A zero duration sets the sprite to red at once; the callback then fades it out.
		FadeSpriteAlpha.Do(marker, EZAnimation.ANIM_MODE.To, Color.red, new EZAnimation.Interpolator(EZAnimation.linear), 0f, 0f, null, ShowFadeOutAnim );
	} 
	
	public void ShowFadeOutAnim(EZAnimation anim)
	{
		// Fades the sprite of the finished animation to clear over 0.5 s, after a 0.2 s delay.
		FadeSpriteAlpha.Do((anim.GetSubject() as SpriteRoot), EZAnimation.ANIM_MODE.To, Color.clear, new EZAnimation.Interpolator(EZAnimation.linear), 0.5f, 0.2f, null, null );
	}
}
