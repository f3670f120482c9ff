using UnityEngine;

public class GameCenterController : MonoBehaviour {

	public GUIOnlineWaiting onlineWaitingGUI;
	public GameObject onlineTypeSelectionGUI;
	public GUIOnlineReady onlineReadyGUI;
	public GUIOnlineDisconnect onlineDisconnectGUI;
}
