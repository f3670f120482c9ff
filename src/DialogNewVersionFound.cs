using UnityEngine;

/// <summary>
/// Update prompt.
/// </summary>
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
		string message = Language.Get("new_version_found");
		txtMessage.Text = message;
	}
	
	void BtnYesClicked()
	{
		audioUtil.PlayButtonClickedSound();
		
		string url = string.Empty;
		
		// The market scheme opens the Play Store app directly.
		url = "market://details?id=com.quatevio.battlefindthedifference2";
		
		Application.OpenURL(url);
		
		gameObject.SetActiveRecursively(false);
	}
	
	void BtnNoClicked()
	{
		audioUtil.PlayButtonClickedSound();
		gameObject.SetActiveRecursively(false);
	}
}
