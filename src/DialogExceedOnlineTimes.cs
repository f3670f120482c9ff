/*
 * Pop-up shown when online play is limited. It shows the localized limit message and offers either
 * a trip to the shop, which also closes any online end screen still active, or a plain dismissal.
 */
using UnityEngine;

public class DialogExceedOnlineTimes : GUIObject
{
	public GUIOnlineGameCoopEnd guiOnlineCoopEnd;
	public GUIOnlineGameVSEnd guiOnlineVSEnd;
	
	public SpriteText txtMessage;
	public SimpleSprite imgBackground;
	
	private AnimUtil animUtil;
	
	protected override void Awake()
	{
		base.Awake();
		
		animUtil = AnimUtil.GetInstance();
		
		GameUtil gameUtil = GameUtil.GetInstance();
		
		if ( gameUtil.isIPad )
		{
			gameUtil.SetBackgroundFor43Ratio(imgBackground);
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		string message = Language.Get("online_limit");
		// Turns each literal backslash-n pair in the localized text into two real line breaks,
		// leaving a blank line between paragraphs.
		message = message.Replace("\\n", "\n\n");
		txtMessage.Text = message;
	}
	
	void BtnYesClicked()
	{
		audioUtil.PlayButtonClickedSound();
		
		GameUtil gameUtil = GameUtil.GetInstance();
		gameUtil.GoToShop(gameObject);
		
		if ( guiOnlineCoopEnd != null && guiOnlineCoopEnd.gameObject.active )
		{
			guiOnlineCoopEnd.gameObject.SetActiveRecursively(false);
		}
		
		if ( guiOnlineVSEnd != null && guiOnlineVSEnd.gameObject.active )
		{
			guiOnlineVSEnd.gameObject.SetActiveRecursively(false);
		}
	}
	
	void BtnNoClicked()
	{
		audioUtil.PlayButtonClickedSound();
		animUtil.HidePopUpBoardAnim();
	}
}
