/*
 * Common contract for store backends; subclasses set m_Inited when they are ready, and Inited
 * exposes that flag read-only to callers.
 */
using UnityEngine;

public abstract class CIAPBase {

	public abstract void Init(string key);

	public abstract void Destroy();

	public abstract bool Buy(string name, bool rebuyable);

	public abstract bool canMakePayments { get; }

	public abstract void ShowTransactionRecord();

	public abstract void Restore();

	public bool Inited {
		get { return m_Inited; }
	}

	protected bool m_Inited = false;
}
