/*
 * Drives in-app purchases through the GoogleIAB plugin. The constructor subscribes to
 * GoogleIABManager events, and Init starts billing. The billing-supported callback then queries
 * the store for every key in CGlobal.SellList. The inventory reply marks matching sell units Valid
 * and reports owned non-rebuyable items through m_OnBuySucceed with the flag true. It then sets
 * m_Inited and tells the current CUIStageIAP stage that setup is done. Buy works only after that;
 * it stores the product name because the failure callback carries only a text result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CAndroidIAP : CIAPBase {

	/// <summary>
	/// Raised with the bought unit; the flag is false for a fresh purchase and true when the unit
	/// is found already owned during the inventory query.
	/// </summary>
	public static event Action<CIAPSellUnit, bool> m_OnBuySucceed;
	public static event Action<CIAPSellUnit> m_OnBuyCanceled;
	/// <summary>
	/// Product name of the latest Buy call, read back by _OnPurchaseFailed to find which unit
	/// failed.
	/// </summary>
	private string m_BuyingName;

	public CAndroidIAP() {
		GoogleIABManager.billingSupportedEvent += _OnBillingSupport;
		GoogleIABManager.billingNotSupportedEvent += _OnBillingNotSupport;
		GoogleIABManager.purchaseSucceededEvent += _OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += _OnPurchaseFailed;
		GoogleIABManager.queryInventorySucceededEvent += _OnQueryInventorySucceeded;
		GoogleIABManager.consumePurchaseSucceededEvent += _consumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += _consumePurchaseFailed;
	}
	/// <summary>
	/// The service is unbound only when m_Inited is set, which happens only at the end of
	/// _OnQueryInventorySucceeded.
	/// </summary>
	public override void Destroy() {
		if (m_Inited) {
			GoogleIAB.unbindService();
		}
		
		GoogleIABManager.billingSupportedEvent -= _OnBillingSupport;
		GoogleIABManager.billingNotSupportedEvent -= _OnBillingNotSupport;
		GoogleIABManager.purchaseSucceededEvent -= _OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= _OnPurchaseFailed;
		GoogleIABManager.queryInventorySucceededEvent -= _OnQueryInventorySucceeded;
	}
	public override bool canMakePayments { get { return true; } }

	public override void Init(string key) {
		GoogleIAB.init(key);
	}

	/// <summary>
	/// Returns false until the inventory query has finished. For rebuyable items a consume request
	/// for the same product goes out first, so an earlier owned copy is used up and it can be
	/// bought again. Results arrive through the event handlers, not through the return value.
	/// </summary>
	public override bool Buy(string name, bool rebuyable) {
		if (m_Inited) {
			m_BuyingName = name;
			if (rebuyable) {
				GoogleIAB.consumeProduct(name);
			}

			GoogleIAB.purchaseProduct(name);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Asks the store about every product key in the sell list; the reply lands in
	/// _OnQueryInventorySucceeded.
	/// </summary>
	private void _OnBillingSupport() {
		List<string> items = new List<string>();
		foreach (KeyValuePair<string, CIAPSellUnit> unit in CGlobal.SellList.Data) {
			items.Add(unit.Key);
		}

		GoogleIAB.queryInventory(items.ToArray());
	}

	private void _OnBillingNotSupport(string res) {
		Debug.LogError(string.Format("_OnBillingNotSupport {0}", res));
	}

	private void _OnPurchaseSucceeded(GooglePurchase purchase) {
		Debug.Log(string.Format("_OnPurchaseSucceeded {0}", purchase.ToString()));
		// A product missing from the sell list is ignored without a log; a unit the store never
		// confirmed stays invalid and is only logged.
		CIAPSellUnit unit = CGlobal.SellList.GetByIAPName(purchase.productId);
		if (unit != null) {
			if (unit.Valid) {
				m_OnBuySucceed(unit, false);
			} else {
				Debug.LogError(string.Format("_OnPurchaseSucceeded {0} something error because the unit is invalid", purchase.productId));
			}
		}
	}

	private void _OnPurchaseFailed(string result) {
		Debug.LogError(string.Format("_OnPurchaseFailed {0}", result));
		// The failure result has no product id, so the unit is looked up from m_BuyingName; if no
		// unit matches, the handlers receive null.
		m_OnBuyCanceled(CGlobal.SellList.GetByIAPName(m_BuyingName));
	}

	public override void ShowTransactionRecord() {
	}

	private void _OnQueryInventorySucceeded(List<GooglePurchase> purchaseItems, List<GoogleSkuInfo> info) {
		CIAPSellUnit unit;
		// Only products the store returned are marked Valid; sell list entries it left out keep
		// their earlier Valid value.
		foreach (GoogleSkuInfo item in info) {
			unit = CGlobal.SellList.GetByIAPName(item.productId);
			if (unit != null) {
				unit.Valid = true;
				Debug.Log(string.Format("IAB unit sell list received {0}", item.productId));
			} else {
				Debug.Log(string.Format("IAB unit sell list received {0} (Invalid)", item.productId));
			}
		}

		Debug.Log("purchased item list start-----");
		// An owned purchase is reported with the flag true only when both the sell list and
		// CGlobal.IAPData know the product and the item is not rebuyable.
		foreach (GooglePurchase item in purchaseItems) {
			Debug.Log(string.Format("purchased item {0}", item.ToString()));

			unit = CGlobal.SellList.GetByIAPName(item.productId);
			if (unit == null) {
				continue;
			}

			ShopItem shopItem = CGlobal.IAPData.GetByIAPName(item.productId);
			if (shopItem == null) {
				continue;
			}

			if (shopItem.m_Rebuyable) {
				continue;
			}

			m_OnBuySucceed(unit, true);
		}
		Debug.Log("purchased item list end-------");

		// Set only after the inventory pass; Buy and the unbind in Destroy both depend on it.
		m_Inited = true;

		// The UI is notified only when the IAP stage is the one currently shown.
		CUIStageIAP iapStage = CGameApp.App.gameui.currentstage as CUIStageIAP;

		if (iapStage != null) {
			iapStage.OnFinishIAPInit();
		}
	}

	private void _consumePurchaseSucceeded(GooglePurchase purchase) {
		Debug.Log(string.Format("consumePurchaseSucceeded {0}", purchase.productId));
	}

	private void _consumePurchaseFailed(string result) {
		Debug.LogError(string.Format("consumePurchaseFailed {0}", result));
	}

	public override void Restore() {
	}
}
