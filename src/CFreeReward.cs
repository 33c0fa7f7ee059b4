/*
 * Tracks when a free reward can next be claimed, storing that moment as a DateTime.ToBinary value
 * in m_NextTime. Get checks and advances it using the device UTC clock. PeformGet instead asks
 * CGameApp.App.TimeQuery for network time and reports through a callback: -1 means not yet due by
 * the device clock, -2 means no network time, -3 means not yet due by network time, and 0 means
 * claimed.
 */
using UnityEngine;
using System;

/// <summary>
/// 免費獎勵
/// </summary>
public class CFreeReward
{
	long m_NextTime;
	long m_OffsetTime;
	bool m_TimeAdjusted = false;
	System.Action<int> m_PerformGet_ResultFun;
	long m_GetPeriod;

	public long NextTime
	{
		get { return m_NextTime; }
	}

	public CFreeReward( long time )
	{
		m_NextTime = time;
	}

	//是否可領取
	public bool Valid()
	{
		return GetTimeDiff() < 0;
	}

	//標記已取得網路時間
	public void PeformTimeAdjust( string networkTime )
	{
		if( string.IsNullOrEmpty( networkTime ) )
			return;
		m_TimeAdjusted = true;
	}

	//領取獎勵,並設置下一次獲得獎勵的時間.
	public bool Get( long period )
	{
		if (!Valid())
			return false;
		DateTime curTime = DateTime.FromBinary(GetNowTime());
		m_NextTime = curTime.AddSeconds( period ).ToBinary();
		return true;
	}

	//以網路時間領取獎勵
	public void PeformGet( long period, System.Action<int> ResultFun)
	{
		if (!Valid())
		{
			ResultFun(-1);
			return;
		}
		m_GetPeriod = period;//秒
		// Held until the query answers; a second PeformGet before then replaces both the period
		// and the callback.
		m_PerformGet_ResultFun = ResultFun;
		CGameApp.App.TimeQuery.GetTime( PeformGetTimeQuery );
	}

	void PeformGetTimeQuery( string networkTime )
	{
		if( string.IsNullOrEmpty( networkTime ) )
		{
			m_PerformGet_ResultFun(-2);
			return;
		}
		DateTime netTime = DateTime.Parse( networkTime );
		netTime = netTime.ToUniversalTime();
		TimeSpan timeDiff = DateTime.FromBinary(m_NextTime) - netTime;
		if( timeDiff.TotalSeconds < 0 )
		{
			m_NextTime = netTime.AddSeconds(m_GetPeriod).ToBinary();
			m_PerformGet_ResultFun(0);
		}
		else
		{
			m_PerformGet_ResultFun(-3);
		}
	}

	public void Update()
	{
	}

	//取得多久可以領取獎品
	public void GetTime( out int hour, out int min, out int sec )
	{
		double diff = GetTimeDiff();
		// Example: 3725.9 seconds left truncates to 3725, giving 1 h 2 min 5 s.
		sec = (int)diff;
		if( sec < 0 )//負的時候,讓他顯示00:00:00
			sec = 0;
		min = sec/60;
		sec = sec%60;
		hour = min/60;
		min = min%60;
	}

	long GetNowTime()
	{
		return DateTime.UtcNow.ToBinary();
	}

	double GetTimeDiff()
	{
		return (DateTime.FromBinary(m_NextTime)-DateTime.FromBinary(GetNowTime())).TotalSeconds;
	}
}
