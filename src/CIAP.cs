/*
 * Creates one shared CAndroidIAP the first time Inst is read and returns that same instance on
 * every later read.
 */
using UnityEngine;

public class CIAP {

	private static CIAPBase m_Inst = null;
	
	public static CIAPBase Inst {
		get {
			if (m_Inst == null) {
				m_Inst = new CAndroidIAP();
			}

			return m_Inst;
		}
	}
}
