/*
 * Update prompt that shows the localized new-version text when enabled. Yes opens the store page
 * and No only closes, and both play the click sound and deactivate the dialog.
 */
using UnityEngine;

public class DialogNewVersionFound : MonoBehaviour
{
	public SpriteText txtMessage;
	
	private AudioUtil audioUtil;
	
	private void Awake()
	{
		audioUtil = AudioUtil.GetInstance();
	}
	
	private void OnEnable()
	{
		txtMessage.Text = Language.Get("new_version_found");
	}
	
	void BtnYesClicked()
	{
		audioUtil.PlayButtonClickedSound();
		
		Application.OpenURL("market://details?id=com.quatevio.battlefindthedifference2");
		
		gameObject.SetActiveRecursively(false);
	}
	
	void BtnNoClicked()
	{
		audioUtil.PlayButtonClickedSound();
		gameObject.SetActiveRecursively(false);
	}
}
