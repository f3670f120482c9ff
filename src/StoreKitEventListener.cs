/*
 * Holds scene references to the message dialog, classic game, coop and shop screens.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
	public DialogMessage dialogMessage;
	public GUIGameClassic classicGameGUI;
	public GUIOnlineGameCoop onlineCoopGUI;
	public GUIShop guiShop;
}
