using UnityEngine;

[System.Serializable]
public class WeaponInfo
{
	public int m_ID = 0;
	
	/// <summary>
	/// 새무기를 획득하기 위한 레벨
	/// </summary>
	public bool m_UnlockLv = false;

	/// <summary>
	/// 새무기를 획득하기 위한 필드
	/// </summary>
	public bool m_UnlockSubLv = false;

	/// <summary>
	/// 무기 이름
	/// </summary>
	public string	m_Name;

	/// <summary>
	/// 무기 종류
	/// </summary>
	public int	m_Type;

	public bool m_CameraShake;

	/// <summary>
	/// 사용하는 총알
	/// </summary>
	public string	m_ResPcName;

	/// <summary>
	/// 사용하는 총알
	/// </summary>
	public string	m_ResName;

	/// <summary>
	/// 보상 타입
	/// </summary>
	public string	m_RewardName;

	public string	m_UIName;

	/// <summary>
	/// 정지 무기용 프리팹
	/// </summary>
	public WeaponStage m_Stage0;

	/// <summary>
	/// 움직이는 무기용 프리팹
	/// </summary>
	public WeaponStage m_Stage1;
	
	/// <summary>
	/// 비행하는 무기용 프리팹
	/// </summary>
	public WeaponStage m_Stage2;

	/// <summary>
	/// Filled only by Init from m_Stage0..m_Stage2, in that order.
	/// </summary>
	private WeaponStage[] m_Stage = new WeaponStage[3];
	
	/// <summary>
	/// 총구에서 타겟까지의 길이
	/// </summary>
	public float	m_FireLength;

	/// <summary>
	/// 무기를 발사할때 나는 소리
	/// </summary>
	public string	m_FireSfx;

	public AudioClip m_FireSound = null;

	/// <summary>
	/// 무기를 맞는 소리가 루프인지?
	/// </summary>
	public bool		m_FireSoundLoop = false;

	/// <summary>
	/// 히트 판정 가능 범위
	/// </summary>
	public float	m_HitRange = 0;
	
	/// <summary>
	/// 센터 히트와 히트의 차이
	/// </summary>
	public float	m_HitCenterSfxScale = 1;
	
	/// <summary>
	/// 무기 히트 중앙에 맞는 소리
	/// </summary>
	public string	m_HitCenterSfx;

	public AudioClip m_HitCenterSound = null;

	/// <summary>
	/// 웨이 갯수
	/// </summary>
	public int	m_WayNum = 1;
	
	/// <summary>
	/// 웨이 각도
	/// </summary>
	public float	m_WayAngle;
	
	/// <summary>
	/// 웨이 높이
	/// </summary>
	public float	m_WayHeight = 50.0f;
	
	/// <summary>
	/// 웨이 회전 스피드
	/// </summary>
	public float	m_RotateSpeed = 270.0f;
	
	/// <summary>
	/// 무기를 맞는 소리
	/// </summary>
	public string	m_HitSfx;
	
	/// <summary>
	/// 웨이 무기 이동 속도
	/// </summary>
	public float	m_MoveSpeed = 1000.0f;
	
	/// <summary>
	/// 무기 등급 스텟
	/// </summary>
	public WeaponLevel[]	m_Level;
	
	/// <summary>
	/// 레벨 0일때 상용될 데이터
	/// </summary>
	private static WeaponLevel		m_NullLevel = new WeaponLevel();
	
	public string ResName
	{
		get { return m_ResName; }
	}

	public string ResPcName
	{
		get { return m_ResPcName; }
	}

	public float FireLength { get { return m_FireLength; } }

	public int WayNum { get { return m_WayNum; } }
	public float WayAngle { get { return m_WayAngle; } }
	public float WayHeight { get { return m_WayHeight; } }
	public float RotateSpeed { get { return m_RotateSpeed; } }
	public float MoveSpeed { get { return m_MoveSpeed; } }
	
	// 무기 등급 스텟 반환
	public WeaponLevel GetLevel(int i)
	{
		// Levels are 1-based: level 1 reads m_Level[0]. Zero, negative or past-the-end values
		// return the shared m_NullLevel instead of throwing, so callers must not modify the
		// returned object.
		if(i <= 0 || i > m_Level.Length) return m_NullLevel;
		return m_Level[i-1];
	}

	public void Init()
	{
		// m_Stage is private and not serialized, so it stays empty until Init copies the three
		// inspector fields in; GetStage returns null for every index before Init runs.
		m_Stage[0] = m_Stage0;
		m_Stage[1] = m_Stage1;
		m_Stage[2] = m_Stage2;
	}

	public WeaponStage GetStage( int i )
	{
		// Out-of-range indices are clamped rather than rejected: -1 reads stage 0 and 5 reads
		// stage 2.
		i = CMath.Clamp(i,0,2);
		return m_Stage[i];
	}
}

/// <summary>
/// Asset holding every WeaponInfo; each entry still needs Init before GetStage is used.
/// </summary>
public class WeaponTable : ScriptableObject
{
	public WeaponInfo[] m_Data;
}
