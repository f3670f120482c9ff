/*
 * Shows the about screen: on iPad the background is fitted to a 4:3 ratio, and the back click
 * returns to the main screen.
 */
using UnityEngine;

public class GUIAboutUs : GUIObject {
	
	public SimpleSprite imgBackground;
	
	public GameUtil gameUtil;
	
	protected override void Awake() {
		base.Awake();
		gameUtil = GameUtil.GetInstance();
		if (gameUtil.isIPad) {
			gameUtil.SetBackgroundFor43Ratio(imgBackground);
		}
	}
	
	private void ClickBackToMainGUI() {
		gameUtil.BackToMainGUI();
	}
}
