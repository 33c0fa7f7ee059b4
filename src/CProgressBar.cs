/*
 * Drives a trailing fill bar. Source follows Target's fillAmount, waits DelayCatchTime after a
 * change, then shrinks by Interval per physics step; m_Finished is set once Source reaches zero.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/ProgressBar")]
public class CProgressBar : MonoBehaviour {
	public float Interval = 0.005f;
	public float DelayCatchTime = 0.5f;
	public UIFilledSprite Target;
	public UIFilledSprite Source;
	public bool ChangeRefresh;
	private float _PrevTarget;
	
	private float m_TimeCount; // 经过时间
	private bool m_Finished; // 进度条已走完
	
	void Start()
	{
		m_TimeCount = DelayCatchTime;
		m_Finished = false;
	}
	
	void FixedUpdate () 
	{
		// Decrements before the null checks below; without a Target there is nothing to follow.
		m_TimeCount -= Time.deltaTime;
		if (Target)
			_PrevTarget = Target.fillAmount;
		
		if (Target && Source && m_TimeCount < 0)
		{			
			float diff = Source.fillAmount - Target.fillAmount;
			// Only shrinking is animated; when Target is above Source the gap is negative and
			// Source jumps straight to it. Example: 0.8 to 0.5 at 0.005 takes about 60 steps.
			if (diff > Interval)
			{
				Source.fillAmount -= Interval;	
			}
			else
			{
				Source.fillAmount = Target.fillAmount;
				
				if( Source.fillAmount == 0.0f )
				{
					m_Finished = true;
				}
			}
		}
	}
	
	/// <summary>
	/// With ChangeRefresh, Source snaps to the last Target value seen, and the catch-up delay
	/// restarts whenever the two match.
	/// </summary>
	void OnSliderChange()
	{
		if( ChangeRefresh )
			Source.fillAmount = _PrevTarget;
		
		if( _PrevTarget == Source.fillAmount )
			m_TimeCount = DelayCatchTime;
	}
}
