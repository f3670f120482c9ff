/*
 * News panel that slides up from a resting position at the bottom of the screen. It shows either a
 * downloaded image tied to a remote link or a bundled localized image with a fixed link. It opens
 * itself on every third enable, counted in PlayerPrefs, and its buttons are ignored while a pop-up
 * animation runs or the daily bonus dialog is displayed.
 */
using UnityEngine;
using System.Collections;

public class DialogNews : MonoBehaviour
{
	public SimpleSprite imgContent;
	
	public DialogDailyBonus dialogDailyBonus;
	
	private GameUtil gameUtil;
	private APIUtil apiUtil;
	private AnimUtil animUtil;
	
	private Vector3 targetBottomPos;
	
	string defaultLink = "itms-apps://itunes.apple.com/app/battle-ludo-online/id508657726";

	private void Awake()
	{
		gameUtil = GameUtil.GetInstance();
		apiUtil = APIUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		
		// The resting y is -640, or -678 on iPad; x and z keep their scene values.
		float y = -640f;
		if ( gameUtil.isIPad )
		{
			y -= 38f;
		}
		
		targetBottomPos = new Vector3(gameObject.transform.localPosition.x, y , gameObject.transform.localPosition.z);
		
		defaultLink = "market://details?id=com.quatevio.battleludoonlinev2";
	}
	
	private void Start()
	{
		if ( gameUtil.isIPad )
		{
			gameObject.transform.localPosition = targetBottomPos;
		}
	}
	
	private void OnEnable()
	{
		if ( ShouldAutoShow() )
		{
			ShowDialog(1.5f);
		}
	}
	
	/// <summary>
	/// A stored counter of 0 becomes 1 and 1 becomes 2; 2 becomes 3, which exceeds 2, so it resets
	/// to 0 and the panel shows. The third enable after the last showing opens it.
	/// </summary>
	private bool ShouldAutoShow()
	{
		bool shouldShow = false;
		
		int counter = PlayerPrefs.GetInt(PrefName.NEWS_COUNTER, 0);
		counter++;
		
		if ( counter > 2 )
		{
			counter = 0;
			shouldShow = true;
		}
		
		PlayerPrefs.SetInt(PrefName.NEWS_COUNTER, counter);
		
		return shouldShow;
	}
	
	private void BtnContentClicked()
	{
		if ( CanClickButton() )
		{
			if ( GotRemoteContent() )
			{
				Application.OpenURL(apiUtil.newsImageLink);
			}
			else
			{
				Application.OpenURL(defaultLink);
			}
			
			gameObject.transform.localPosition = targetBottomPos;
		}
	}
	
	private void BtnCrossClicked()
	{
		if ( CanClickButton() )
		{
			AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, targetBottomPos, 
			               		new EZAnimation.Interpolator(EZAnimation.cubicInOut), 0.8f, 0, null, null);
		}
	}
	
	private void BtnNewsClicked()
	{
		if ( CanClickButton() )
		{
			// Open positions are -426 or -466 and resting ones -640 or -678, so -500 separates the
			// two states and the button toggles between them.
			if ( gameObject.transform.localPosition.y > -500f )
			{
				BtnCrossClicked();
			}
			else
			{
				ShowDialog(0f);
			}
		}
	}
	
	public void ShowDialog(float delay)
	{
		gameObject.transform.localPosition = targetBottomPos;
		
		float y = -426f;
		
		if ( gameUtil.isIPad )
		{
			y -= 40f;
		}
		
		Vector3 targetTopPos = new Vector3(gameObject.transform.localPosition.x, y, gameObject.transform.localPosition.z);
		
		AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, targetTopPos, 
		               		new EZAnimation.Interpolator(EZAnimation.cubicInOut), 0.9f, delay, null, null);
		
		if ( GotRemoteContent() )
		{
			StartCoroutine(LoadRemoteContent());
		}
		else
		{
			imgContent.renderer.material.mainTexture = Language.GetAsset("news_ludo_android") as Texture;
		}
		
		// Opening by hand also restarts the auto-show count.
		PlayerPrefs.SetInt(PrefName.NEWS_COUNTER, 0);
	}
	
	private bool GotRemoteContent()
	{
		if ( ! apiUtil.newsImagePath.Equals(string.Empty) && ! apiUtil.newsImageLink.Equals(string.Empty) )
		{
			return true;
		}
		
		return false;
	}
	
	IEnumerator LoadRemoteContent()
	{
		WWW www = new WWW(apiUtil.newsImagePath);
		yield return www;
		
		// On any error the image keeps its current texture.
		if ( www != null && www.error == null && www.texture != null )
		{
			imgContent.renderer.material.mainTexture = www.texture;
		}
	}
	
	private bool CanClickButton()
	{
		return !animUtil.IsPlayingAnimation && ! dialogDailyBonus.IsDisplaying;
	}
}
