/*
 * Turns Android in-app billing events into game changes. Billing support is stored in a static
 * flag on the shop. A successful purchase either removes ads or raises the stored item counts,
 * depending on its product id. Each outcome then opens the shared message board with a message
 * key. Handlers are attached in OnEnable and detached in OnDisable, so events that arrive while
 * this object is disabled are not handled.
 */
using UnityEngine;
using System.Collections;

public class IABAndroidEventListener : MonoBehaviour {

	public DialogMessage messageGUI;
	public GUIGameClassic classicGameGUI;
	public GUIShop guiShop;
	
	private AnimUtil animUtil;
	private RecordUtil recordUtil;
	
	void Awake() {
		animUtil = AnimUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
	}
	
	void OnEnable() {
		// Listen to all events
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
	}

	void OnDisable() {
		// Remove all event handlers
		IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
	}

	private void billingSupportedEvent( bool isSupported ) {
		// The flag is stored on the shop class itself, so every shop instance reads the same
		// answer.
		GUIShop.isBillingSupported = isSupported;
	}

	private void purchaseSignatureVerifiedEvent( Hashtable payload ) {
	}

	private void purchaseSucceededEvent(string productId, string developerPayload) {
		// An unmatched product id changes no counts, but it is still tracked and still shows the
		// success message.
		switch (productId) {
			case "battlefindthedifference2.remove_ads":
				recordUtil.PurchasedRemoveAds();
			break;

			case "battlefindthedifference2.tips_pack_1":
				// Each count setter writes the new total to PlayerPrefs at once; for example, 20
				// tips become 120.
				recordUtil.TipsItemCount += 100;
				recordUtil.ClockItemCount += 100;
				UpdateItemCountDisplay();
			break;
			
			case "battlefindthedifference2.tips_pack_2":
				recordUtil.TipsItemCount += 200;
				UpdateItemCountDisplay();
			break;
			
			case "battlefindthedifference2.tips_pack_3":
				recordUtil.TipsItemCount += 500;
				UpdateItemCountDisplay();
			break;
			
			case "battlefindthedifference2.clock_pack_1":
				recordUtil.TipsItemCount += 30;
				UpdateItemCountDisplay();
			break;
		}
		
		GameUtil.GetInstance().TrackFlurryEvent("Purchased", "Item", productId);

		// The board is shown only when both references exist, so items are granted even when no
		// message board is set.
		if (animUtil != null && messageGUI != null) {
			animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0.0f);
			messageGUI.SetMessageName("shop_purchase_succeed");
		}
	}

	private void purchaseCancelledEvent(string productId, string developerPayload) {
		if (animUtil != null && messageGUI != null) {
			animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0.0f);
			messageGUI.SetMessageName("shop_purchase_fail");
		}
	}

	private void purchaseRefundedEvent(string productId, string developerPayload) {
		// A refund is only logged, and item counts and ad status stay as they are.
		Debug.Log("purchaseRefundedEvent: " + productId);
	}

	private void purchaseFailedEvent(string productId, string developerPayload) {
		if (animUtil != null && messageGUI != null) {
			animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0.0f);
			messageGUI.SetMessageName("shop_purchase_fail");
		}
	}

	private void transactionsRestoredEvent() {
		animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0.0f);
		messageGUI.SetMessageName("shop_restore_succeed");
	}

	private void transactionRestoreFailedEvent( string error ) {
		if (animUtil != null && messageGUI != null) {
			animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0.0f);
			messageGUI.SetMessageName("shop_restore_fail");
		}
	}
	
	/// <summary>
	/// Only screens that are active at this moment have their counters refreshed.
	/// </summary>
	private void UpdateItemCountDisplay() {
		if (classicGameGUI.gameObject.active) {
			classicGameGUI.UpdateItemCount();
		}
		
		if (guiShop.gameObject.active) {
			guiShop.RefreshTipsData();
		}
	}
}
