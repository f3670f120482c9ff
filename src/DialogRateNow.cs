/*
 * Rating prompt that shows a localized message containing the played-games count. Yes records a
 * rating and opens the store page; No only hides the pop-up.
 */
using UnityEngine;

public class DialogRateNow : MonoBehaviour
{
	public SpriteText txtMessage;
	public SimpleSprite imgBackground;
	
	private AnimUtil animUtil;
	private AudioUtil audioUtil;
	
	private void Awake()
	{
		audioUtil = AudioUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		
		GameUtil gameUtil = GameUtil.GetInstance();
		
		if ( gameUtil.isIPad )
		{
			gameUtil.SetBackgroundFor43Ratio(imgBackground);
		}
	}
	
	private void OnEnable()
	{
		int times = PlayerPrefs.GetInt(PrefName.PLAYED_TIMES, 0);
		string message = Language.Get("comment");
		message = message.Replace("\\n", "\n\n");
		// Every '#' becomes the PLAYED_TIMES count, so a stored 12 yields text containing 12; a
		// missing key gives 0.
		message = message.Replace("#", times + string.Empty);
		txtMessage.Text = message;
	}
	
	void BtnYesClicked()
	{
		audioUtil.PlayButtonClickedSound();
		
		PrefsUtil.SetBool(PrefName.HAS_RATED, true);
		
		Application.OpenURL("market://details?id=com.quatevio.battlefindthedifference2");
		
		gameObject.SetActiveRecursively(false);
	}
	
	void BtnNoClicked()
	{
		audioUtil.PlayButtonClickedSound();
		animUtil.HidePopUpBoardAnim();
	}
}
