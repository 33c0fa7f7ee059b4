/*
 * Keyed collection of sell units, looked up by store product name.
 */
using System.Collections.Generic;
using UnityEngine;

public class CIAPSellList {
	
	public CIAPSellList() {
		m_Data = new Dictionary<string, CIAPSellUnit>();
	}

	public Dictionary<string, CIAPSellUnit> Data {
		get { return m_Data; }
	}

	/// <summary>
	/// Returns null rather than throwing when the name is unknown; a null name makes TryGetValue
	/// throw.
	/// </summary>
	public CIAPSellUnit GetByIAPName(string name) {
		CIAPSellUnit unit = null;
		m_Data.TryGetValue(name, out unit);

		return unit;
	}

	/// <summary>
	/// Returns -1 when no unit has that product name; otherwise it copies in the name, price and
	/// currency, marks the unit Valid and returns 0.
	/// </summary>
	public int UpdatePrice(string iapname, string name, float price, string currencyname) {
		CIAPSellUnit unit =  GetByIAPName(iapname);

		if (unit == null) {
			return -1;
		}

		unit.Name = name;
		unit.Price = price;
		unit.CurrencyName = currencyname;
		unit.Valid = true;
		return 0;
	}

	/// <summary>
	/// Walks the whole dictionary on every read.
	/// </summary>
	public int ValidCount {
		get {
			int count = 0;

			foreach (KeyValuePair<string, CIAPSellUnit> item in m_Data) {
				if (item.Value.Valid) {
					++count;
				}
			}

			return count;
		}
	}

	private Dictionary<string, CIAPSellUnit> m_Data;
}
