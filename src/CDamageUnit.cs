//伤害单元
public class CDamageUnit
{
    private CFight.eAttackType m_AttackType;//攻击类型

    private CFight.eFightObjType m_DamageOwnerType;//伤害所属者类型
    public CFight.eFightObjType DamageOwnerType
    {
        get { return m_DamageOwnerType; }
    }

    private int m_Damage;
    public int Damage
    {
        get { return m_Damage; }
        set { m_Damage = value; }
    }

    /// <summary>
    /// Starts at one hit per unit; the setter accepts any count.
    /// </summary>
    private int m_HitNum = 1;
    public int HitNum//伤害命中次数
    {
        get { return m_HitNum; }
        set { m_HitNum = value; }
    }

    /// <summary>
    /// Plain storage; nothing in this class applies it to Damage.
    /// </summary>
    private float m_DamageIncreaseRate;
    public float DamageIncreaseRate
    {
        get { return m_DamageIncreaseRate; }
        set { m_DamageIncreaseRate = value; }
    }

    private float m_KnockbackDistance;//击退距离
    public float KnockbackDistance
    {
        get { return m_KnockbackDistance; }
        set { m_KnockbackDistance = value; }
    }

    /// <summary>
    /// Defaults to 1, which means rightward under the sign rule on the property below.
    /// </summary>
    private float m_Direction = 1;
    public float Direction      //右为+，左为-
    {
        get { return m_Direction; }
        set { m_Direction = value; }
    }

    /// <summary>
    /// The owner type is fixed here, since DamageOwnerType has no setter.
    /// </summary>
    public CDamageUnit(CFight.eFightObjType ownertype)
    {
        m_DamageOwnerType = ownertype;
    }

    public CFight.eAttackType AttackType
    {
        get { return m_AttackType; }
        set { m_AttackType = value; }
    }

    private float m_FreezeEffectTime;
    public float FreezeEffectTime
    {
        get { return m_FreezeEffectTime; }
        set { m_FreezeEffectTime = value; }
    }

    private bool m_CriticalHit;
    public bool CriticalHit
    {
        get { return m_CriticalHit; }
        set { m_CriticalHit = value; }
    }

    private bool m_ShakeCamera;
    public bool ShakeCamera
    {
        get { return m_ShakeCamera; }
        set { m_ShakeCamera = value; }
    }
}
