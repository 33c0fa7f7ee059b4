/*
 * Holds fight-related enums and a static damage formula.
 */
using UnityEngine;

public class CFight
{
	/// <summary>
	/// 攻擊類型
	/// </summary>
	public enum eAttackType
	{
		ATKTYPE_ATK1 = 0,	// 攻擊1

		ATKTYPE_NUM
	}

	/// <summary>
	/// 攻擊物種類
	/// </summary>
	public enum eFightObjType
	{
		PC = 0,

		MOB,

		BOSS
	}

	public enum eSpAttackType
	{
		SPATTACKTYPE_FREEZE = 0,
		SPATTACKTYPE_INVINCIBLE,
		SPATTACKTYPE_DEAD
	}

	public enum eHitType
	{
		NORMAL = 0, //被成功攻擊
		INVINCIBLE, //無傷害攻擊(反射)
		NONE_TARGET //無傷害攻擊(攻擊到不存在的目標)
	}

	//取得地圖所對應的難度關卡數
	private static int GetLevelCount( int level, int sublevel )
	{
		return 1;
	}

	//一般攻擊傷害值計算 str:攻擊者的力量值, attack:基礎攻擊數量, atkoffset:攻擊浮動範圍, CrticalHit:是否為爆擊
	public static int NormalDamageCount( int str, int attack, float atkoffset, bool CrticalHit = false )
	{
		// Random.Range on floats includes both ends, so atkoffset 0.1 scales attack by 0.9 to 1.1.
		// Example: str 10, attack 20, offset 0.05 gives 10 + 21 = 31, or 10 + 27.3 = 37 as a
		// critical, since 1.3 scales only the attack part and the cast truncates.
		float offset = UnityEngine.Random.Range( -atkoffset, atkoffset );
		int dam = 0;
		if( !CrticalHit )
		{
			dam = (int)( str + attack * ( 1 + offset ) );
		}
		else
		{
			dam = (int)( str + attack * ( 1 + offset ) * 1.3f );
		}
		// Clamps to at least 1, even for negative inputs.
		if( dam < 1 )
			dam = 1;
		return dam;
	}
}
