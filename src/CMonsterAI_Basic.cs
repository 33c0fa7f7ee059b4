using UnityEngine;

/// <summary>
/// Walks the monster through its waypoints (world positions, in order), then on to the left in
/// steps, keeping its height within MobMoveYMin..MobMoveYMax. A new order is given whenever the
/// monster has stopped moving.
/// </summary>
public class CMonsterAI_Basic : CMonsterAI
{
	const float m_StepX = 200.0f;

	CAIObj m_Obj;
	Vector2[] m_WayPoints;
	int m_NextWayPoint = 0;

	public virtual float MobMoveYMin { get { return CGlobal.m_MobMoveYMin; } }
	public virtual float MobMoveYMax { get { return CGlobal.m_MobMoveYMax; } }

	public void Init(CAIObj obj, Vector2[] waypoints)
	{
		m_Obj = obj;
		m_WayPoints = waypoints;
		m_NextWayPoint = 0;
	}

	public override void Update(float dt)
	{
		if (m_PauseTime > 0.0f)
		{
			m_PauseTime -= dt;
			return;
		}
		if (m_Obj.Moving)
			return;

		Vector3 pos = m_Obj.transform.position;
		if (m_WayPoints != null && m_NextWayPoint < m_WayPoints.Length)
		{
			Vector2 target = m_WayPoints[m_NextWayPoint++];
			m_Obj.MoveThere(target.x, CMath.Clamp(target.y, MobMoveYMin, MobMoveYMax));
		}
		else
		{
			m_Obj.MoveThere(pos.x - m_StepX, CMath.Clamp(pos.y, MobMoveYMin, MobMoveYMax));
		}
	}
}
