/*
 * Loads the scene named Main as soon as this object starts.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	
	void Start () {
		Application.LoadLevel("Main");
	}
	
	IEnumerator GotoMainSceneLater() {
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel("Main");
	}
}
