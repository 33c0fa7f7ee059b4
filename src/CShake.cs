using UnityEngine;

/// <summary>
/// Shakes an object by jittering its local position for a given time, then puts it back.
/// </summary>
public class CShake
{
	const float m_Range = 8.0f;

	GameObject m_Target;
	Vector3 m_OriginPos;
	float m_TimeCount = 0.0f;

	public void Init(GameObject target)
	{
		m_Target = target;
	}

	public void Shake(float second = 0.5f)
	{
		if (m_TimeCount <= 0.0f)
			m_OriginPos = m_Target.transform.localPosition;
		m_TimeCount = second;
	}

	public void StopShake()
	{
		if (m_TimeCount > 0.0f)
		{
			m_TimeCount = 0.0f;
			m_Target.transform.localPosition = m_OriginPos;
		}
	}

	public void Update()
	{
		if (m_TimeCount <= 0.0f)
			return;
		m_TimeCount -= Time.deltaTime;
		if (m_TimeCount <= 0.0f)
		{
			m_Target.transform.localPosition = m_OriginPos;
			return;
		}
		m_Target.transform.localPosition = m_OriginPos + new Vector3(Random.Range(-m_Range, m_Range), Random.Range(-m_Range, m_Range), 0);
	}
}
