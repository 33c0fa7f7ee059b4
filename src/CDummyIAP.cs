/*
 * Store backend with no platform service: Init marks it ready at once, and Buy returns true
 * without charging or raising any event.
 */
using UnityEngine;

public class CDummyIAP : CIAPBase {

	public CDummyIAP() {
	}

	public override void Init(string key) {
		m_Inited = true;
	}

	public override void Destroy() {
	}

	public override bool Buy(string name, bool rebuyable) {
		return true;
	}

	public override bool canMakePayments { get { return true; } }

	public override void ShowTransactionRecord() {
	}

	public override void Restore() {
	}
}
