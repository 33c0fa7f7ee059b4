/*
 * iOS store backend whose methods do nothing. Buy returns true only once m_Inited is set, and it
 * starts no purchase either way.
 */
using System;
using UnityEngine;

public class CIOSIAP : CIAPBase {
	
	public CIOSIAP() {
	}

	/// <summary>
	/// OnBuySucceed gives instance-level read and write access to this static event; setting it
	/// replaces every existing handler at once.
	/// </summary>
	public static event Action<CIAPSellUnit, bool> m_OnBuySucceed;

	public Action<CIAPSellUnit, bool> OnBuySucceed {
		set { m_OnBuySucceed = value; }
		get { return m_OnBuySucceed; }
	}

	public override void Destroy() {
	}

	public override bool canMakePayments { get { return true; } }

	public override void Init(string key) {
	}

	public override bool Buy(string name, bool rebuyable) {
		if (m_Inited) {
			return true;
		}

		return false;
	}

	public override void ShowTransactionRecord() {
	}

	public override void Restore() {
	}
}
