/*
 * Generic message pop-up whose text is set either from a localization key or directly, and which
 * deactivates itself on Continue.
 */
using UnityEngine;

public class DialogMessage : GUIObject
{
	public SpriteText txtMessage;
	public SimpleSprite imgBackground;
	
	protected override void Awake()
	{
		base.Awake();
		
		GameUtil gameUtil = GameUtil.GetInstance();
		
		if ( gameUtil.isIPad )
		{
			gameUtil.SetBackgroundFor43Ratio(imgBackground);
		}
	}
	
	public void SetMessageName(string messageName)
	{
		// The key is kept on TextName as well as resolved into Text.
		txtMessage.TextName = messageName;
		txtMessage.Text = Language.Get(messageName);
	}
	
	public void SetMessage(string message)
	{
		txtMessage.Text = message;
	}
	
	private void BtnContinueClicked()
	{
		audioUtil.PlayButtonClickedSound();
		gameObject.SetActiveRecursively(false);
	}
}
