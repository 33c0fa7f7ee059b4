/*
 * Picks ids at random by weight. Init turns appear rates into a running total, and QueryID draws
 * from 1 to that total and returns the first id whose running total covers the draw.
 */
using System.Collections.Generic;
using UnityEngine;

public class CRandomQuery
{	
	System.Random m_RandomNumber=new System.Random();
	int m_MaxSpawnRate=0;
	public int MaxSpawnRate
	{
		get{ return m_MaxSpawnRate;}
	}
	List<KeyValuePair<int,int>> m_Data;
	List<KeyValuePair<int,int>> Data
	{
		get{return m_Data;}
	}
	
	public void Init(AppearUnit[] appeardata)
	{	
		m_Data=new List<KeyValuePair<int, int>>();
		m_MaxSpawnRate=0;
        foreach(AppearUnit unit in appeardata)
		{
			// Units with a negative id or a non-positive rate are skipped and add nothing to the
			// total.
			if(unit.m_ID<0)continue;
			if(unit.m_AppearRate<=0)continue;
			m_MaxSpawnRate+=unit.m_AppearRate;
			// With rates 3 and 7, the keys stored are 3 and 10, so draws 1–3 give the first id and
			// 4–10 the second.
			m_Data.Add(new KeyValuePair<int, int>(m_MaxSpawnRate,unit.m_ID));
		}
		
	}
	public int QueryID()
	{
		// Returns 0 when Init found no usable unit or has not been called.
		if(m_MaxSpawnRate==0)
		{
			return 0;
		}
		// Next excludes its upper bound, so adding one makes the draw range 1 to the total
		// inclusive.
		int query=m_RandomNumber.Next(1,m_MaxSpawnRate+1);
		foreach(KeyValuePair<int,int> pair in m_Data)
		{
			if(query<=pair.Key)
			{
				return pair.Value;
			}
		}
		return 0;
	}
	
	

}
