using UnityEngine;

/// <summary>
/// Exposes only the CMonster members that the AI uses.
/// </summary>
public class CAIMonster : CAIObj
{
	private CMonster m_Obj;
	
	public CAIMonster(CMonster obj)
	{
		m_Obj = obj;
	}
	
	public bool Moving
	{
		get
		{
			return m_Obj.Moving;
		}
	}
	
	public Transform transform
	{
		get
		{
			return m_Obj.transform;
		}
	}
	
	public void MoveThere( float x, float y )
	{
		m_Obj.MoveThere( x, y );
	}
}

// 몬스터 AI
public class CMonsterAI_Basic1 : CMonsterAI_Basic
{
	public CMonsterAI_Basic1()
	{
	}
	
	/// <summary>
	/// The vertical movement range comes from the shared CGlobal values, so changing them affects
	/// every monster that uses this AI.
	/// </summary>
	override public float MobMoveYMin{ get { return CGlobal.m_MobMoveYMin; } }
	override public float MobMoveYMax{ get { return CGlobal.m_MobMoveYMax; } }
}

/// <summary>
/// Steers one monster; Update runs once per frame with the frame time. While PauseTime is
/// positive the AI gives no move orders.
/// </summary>
public abstract class CMonsterAI
{
	protected float m_PauseTime = 0.0f;

	public float PauseTime
	{
		set { m_PauseTime = value; }
	}

	public abstract void Update(float dt);
}
