/*
 * Holds one purchasable offer: its type, store product name, amount and price, plus the display
 * name, currency and validity filled in later.
 */
using UnityEngine;

public class CIAPSellUnit{

	/// <summary>
	/// Currency starts as USD and Valid starts false until the store reply or UpdatePrice changes
	/// them; Name stays null until it is set.
	/// </summary>
	public CIAPSellUnit(eSellUnitType type, string iapname, int amount, float price) {
		m_Type = type;
		m_IAPName = iapname;
		m_Amount = amount;
		m_Price = price;
		m_CurrencyName = "USD";
	}

	public eSellUnitType Type {
		set { m_Type = value; }
		get { return m_Type; }
	}

	public int Amount {
		set { m_Amount = value; }
		get { return m_Amount; }
	}

	public float Price {
		set { m_Price = value; }
		get { return m_Price; }
	}

	/// <summary>
	/// Read-only after construction, unlike the other fields.
	/// </summary>
	public string IAPName {
		get { return m_IAPName; }
	}

	public string CurrencyName {
		set { m_CurrencyName = value; }
		get { return m_CurrencyName; }
	}

	public bool Valid {
		set { m_bValid = value; }
		get { return m_bValid; }
	}

	public string Name {
		set { m_Name = value; }
		get { return m_Name; }
	}

	private eSellUnitType m_Type = eSellUnitType.Diamond;
	private int m_Amount = 0;
	private float m_Price = 0f;
	private string m_IAPName;
	private string m_CurrencyName;
	private bool m_bValid = false;
	private string m_Name;
}
