/*
 * Wraps an Android billing client in a single shared instance that registers a fixed product list,
 * starts purchases and replays owned purchases for restore. Each successful purchase or restored
 * item sets one pending SKU and dispatches PURCHASE_COMPLETED with the purchase JSON and
 * signature. It then waits for an outside call to ServerValidationCompleted or
 * ServerValidationFailed. Restore queues owned purchases and sends them one at a time. Each
 * validation result advances the queue, and when the queue empties, the completed and failed
 * counts pick the final alert.
 */
using System.Collections.Generic;
using UnityEngine;

public class AndroidIAPManager {
	private bool _isInited = false;

	private bool _isWaitingForServerValidation = false;
	private int _restoreCompletedCount = 0;
	private int _restoreFailedCount = 0;
	private bool _isWaitingForRestore = false;
	private List<GooglePurchaseTemplate> _SKUsToRestore = new List<GooglePurchaseTemplate>();
	/// <summary>
	/// The SKU awaiting validation; empty means nothing is pending.
	/// </summary>
	private string _waitingSKU = string.Empty;

	/// <summary>
	/// Set on each Restore call. It gates most restore alerts, but not the full-success alert in
	/// RecoveryIterationEnded.
	/// </summary>
	private bool _showDefaultAlert = true;

	public AndroidIAPManager() {
	}

	private static AndroidIAPManager _singleton = new AndroidIAPManager();

	public static AndroidIAPManager Get() {
		return _singleton;
	}

	public bool isWaitingForServerValidation {
		get {
			return _isWaitingForServerValidation;
		}
	}

	public string waitingSKU {
		get {
			return _waitingSKU;
		}
	}

	public bool ShowDefaultAlert {
		get {
			return _showDefaultAlert;
		}
	}


	private static string[] _itemIDs = new string[] {
		"IAP_01", "IAP_02", "IAP_03", "IAP_04", "IAP_05", "IAP_06", "IAP_07", "IAP_08", "IAP_09", "IAP_10", "IAP_11", "IAP_12", "IAP_13"
	};

	/// <summary>
	/// Runs at most once: it registers the products, subscribes the purchase handler and connects.
	/// The guard keeps the handler from being subscribed twice, which would handle and dispatch
	/// each purchase twice.
	/// </summary>
	public void Initialize() {
		if(_isInited)
			return;

		for(int i = 0; i < _itemIDs.Length; i++) {
			AndroidInAppPurchaseManager.Client.AddProduct(_itemIDs[i]);
		}

		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.Client.Connect();
		_isInited = true;
	}

	public void Purchase(string SKU) {
		Initialize();
		AndroidInAppPurchaseManager.Client.Purchase(SKU);
	}

	public void Restore(bool showDefaultAlert = true) {
		_showDefaultAlert = showDefaultAlert;
		GameManager.Get().ShowLoadingAlert();
		Initialize();
		// The handler unsubscribes itself when it runs, so each Restore receives one retrieval
		// result.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
		AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
	}

	private void OnProductPurchased(BillingResult result) {
		if (result.IsSuccess) {
			WaitForServerValidation(result.Purchase.SKU);

			// When the gas popup has a gift item, a gift stack entry is recorded under the
			// store-specific item ID before the completion event is dispatched.
			Popup_Gas gasPopupData = Singleton<PopupManager>.Get().TryGetPopup<Popup_Gas>(PopupManager.Type.Popup_Gas);

			if (gasPopupData != null && gasPopupData.itemToGift != null) {
                if (Constants.ONESTORE)
                {
                    GameManager.Get().AddPurchaseGiftStack(gasPopupData.itemToGift.onestoreItemID, gasPopupData.giftTarget);
                }
                else
                {
                    GameManager.Get().AddPurchaseGiftStack(gasPopupData.itemToGift.googleItemID, gasPopupData.giftTarget);
                }
            }

			GameManager.Get().dispatchEvent(new GameEvent(GameEventType.PURCHASE_COMPLETED, result.Purchase.OriginalJson, result.Purchase.Signature));
		} else {
			GameManager.Get().dispatchEvent(new GameEvent(GameEventType.PURCHASE_FAILED, null, null));
		}
	}

	private void OnRetrieveProductsFinished(BillingResult result) {
		// Drops any leftover queue and resets the counters before a new queue is built.
		ClearRecovery();
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;

		if(!result.IsSuccess) {
			if(_showDefaultAlert) {
				GameManager.Get().showAlert(LocalizerUtility.L("setting_purchase_restore_fail_text"), Panel_Alert.ButtonType.OKAY);
			}
			GameManager.Get().HideLoadingAlert();
			return;
		}

		// A SKU is queued only if it is owned and has purchase details. For example, an owned
		// IAP_03 whose details come back null is skipped.
		bool boughtSKU = false;
		for(int i = 0; i < _itemIDs.Length; i++) {
			string s = _itemIDs[i];
			GooglePurchaseTemplate template = AndroidInAppPurchaseManager.Client.Inventory.GetPurchaseDetails(s);

			bool isBought = AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(s);
			if(!isBought) {
				continue;
			}

			if(template != null) {
				_SKUsToRestore.Add(template);
				boughtSKU = true;
			}
		}
		if(!boughtSKU) {
			if(_showDefaultAlert) {
				GameManager.Get().showAlert(LocalizerUtility.L("setting_purchase_restore_no_item"), Panel_Alert.ButtonType.OKAY);
			}
			GameManager.Get().HideLoadingAlert();
		} else {
			_isWaitingForRestore = true;
			RequestRecovery();
		}
	}

	/// <summary>
	/// Pops the head of the queue and makes it the pending SKU. A false return means the queue was
	/// empty, and callers treat that as the end of the restore pass.
	/// </summary>
	private bool RequestRecovery() {
		if(_SKUsToRestore.Count == 0) {
			return false;
		}

		GooglePurchaseTemplate template = _SKUsToRestore[0];
		_SKUsToRestore.RemoveAt(0);

		WaitForServerValidation(template.SKU);
		GameManager.Get().dispatchEvent(new GameEvent(GameEventType.PURCHASE_COMPLETED, template.OriginalJson, template.Signature));

		return true;
	}

	private void ClearRecovery() {
		StopWaitForRecovery();
	}

	private void StopWaitForRecovery() {
		_SKUsToRestore.Clear();

		_isWaitingForRestore = false;
		_restoreCompletedCount = 0;
		_restoreFailedCount = 0;
	}

	private void WaitForServerValidation(string SKU) {
		_isWaitingForServerValidation = true;
		_waitingSKU = SKU;
	}

	/// <summary>
	/// Clears the pending SKU without consuming it. Outside a restore, nothing else happens.
	/// </summary>
	public void ServerValidationFailed() {
		StopWaitForServerValidation();
		if(_isWaitingForRestore) {
			_restoreFailedCount++;

			if(RequestRecovery()) {
				//다음칸 진행
				return;
			}

			RecoveryIterationEnded();
		}
	}

	/// <summary>
	/// The outcome depends on the counts. Zero failed and zero completed shows "no need"; zero
	/// failed with some completed shows success. Some failed with some completed shows partial
	/// failure, and all failed shows failure. For example, 2 completed and 1 failed gives partial
	/// failure.
	/// </summary>
	private void RecoveryIterationEnded() {
		if(_restoreFailedCount == 0) {
			//전체 성공
			if(_restoreCompletedCount == 0) {
				if(_showDefaultAlert) {
					GameManager.Get().showAlert(LocalizerUtility.L("setting_purchase_restore_no_need_text"), Panel_Alert.ButtonType.OKAY);
				}
			} else {
				GameManager.Get().showAlert(LocalizerUtility.L("setting_purchase_restore_success_text"), Panel_Alert.ButtonType.OKAY);
			}
		} else {
			if(_restoreCompletedCount != 0) {
				//몇개는 성공
				if(_showDefaultAlert) {
					GameManager.Get().showAlert(LocalizerUtility.L("setting_purchase_restore_partial_fail_text"), Panel_Alert.ButtonType.OKAY);
				}
			} else {
				//다 실패
				if(_showDefaultAlert) {
					GameManager.Get().showAlert(LocalizerUtility.L("setting_purchase_restore_fail_text"), Panel_Alert.ButtonType.OKAY);
				}
			}
		}
		GameManager.Get().HideLoadingAlert();
		StopWaitForRecovery();
	}

	private void StopWaitForServerValidation() {
		_isWaitingForServerValidation = false;
		_waitingSKU = string.Empty;
	}

	/// <summary>
	/// Ignored when nothing is pending or the SKU is empty.
	/// </summary>
	public void ServerValidationCompleted(bool isGift = false) {
		if(_isWaitingForServerValidation) {
			if(Utility.IsNullOrEmpty(_waitingSKU)) {
				return;
			}

			if(isGift) {
				GameManager.Get().ConsumePurchaseGiftStack(_waitingSKU);
			}
            AndroidInAppPurchaseManager.Client.Consume(_waitingSKU);

			// Clears the pending state before RequestRecovery, because that call sets the next
			// pending SKU.
			StopWaitForServerValidation();

			if (_isWaitingForRestore) {
				_restoreCompletedCount++;
				if(RequestRecovery()) {
					return;
				}

				RecoveryIterationEnded();
			}
		}
	}
}
