using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the live projectiles under an optional root object and destroys each one that asks for it.
/// An item inserted with a delay starts moving once the delay has passed.
/// </summary>
public class CFlyItemSystem
{
	GameObject m_Root = null;

	List<KeyValuePair<float, CFlyItemBase>> m_Data = new List<KeyValuePair<float, CFlyItemBase>>();

	public void Init(string sObjPath)
	{
		m_Root = GameObject.Find(sObjPath);
	}

	public void Insert(CFlyItemBase item, float delaySec)
	{
		if (m_Root != null)
		{
			item.transform.parent = m_Root.transform;
		}
		m_Data.Add(new KeyValuePair<float, CFlyItemBase>(delaySec, item));
	}

	public void Update()
	{
		for (int i = 0; i < m_Data.Count; ++i)
		{
			CFlyItemBase item = m_Data[i].Value;
			float delay = m_Data[i].Key - Time.deltaTime;
			if (delay > 0.0f)
			{
				m_Data[i] = new KeyValuePair<float, CFlyItemBase>(delay, item);
				continue;
			}
			m_Data[i] = new KeyValuePair<float, CFlyItemBase>(0.0f, item);
			item.Update();
			if (item.NeedDestroy)
			{
				item.Destroy();
				m_Data.RemoveAt(i);
				--i;
			}
		}
	}

	// Empties the system; it stays usable for the next items.
	public void Destroy()
	{
		foreach (KeyValuePair<float, CFlyItemBase> pair in m_Data)
		{
			pair.Value.Destroy();
		}
		m_Data.Clear();
	}

	public void OnDrawGizmos()
	{
		foreach (KeyValuePair<float, CFlyItemBase> pair in m_Data)
		{
			pair.Value.OnDrawGizmos();
		}
	}
}
