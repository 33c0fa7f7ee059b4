/*
 * Holds per-fight attributes for two kinds of combatant. CMobFightAttr copies a monster's size
 * from its Mob data entry and rescales it on demand. It also tracks HP against either the normal
 * or the safe maximum, depending on state, and derives move speeds from the screen's scaled width.
 * CPlayerFightAttr reads weapon stats through the equipped WeaponInfo and maximum HP from the
 * global game table; current HP is the only value it stores itself.
 */
using UnityEngine;

public class CMobFightAttr
{
    private int m_TypeID;
    private Mob m_DataEntry;

    private int m_HP;

    private eMobState m_State;
    public float m_HalfWidth;
    public float m_HalfHeight;
    private float m_Height;
    private float m_Width;
    private float m_MoveSpeed;
    private float m_AngryMoveSpeed;
    private bool m_HaveAngryMode = true;

    public CMobFightAttr() { }

    public int TypeID
    {
        get { return m_TypeID; }
        set { m_TypeID = value; }
    }

    public Mob DataEntry
    {
        get { return m_DataEntry; }
        set
        {
            // A non-null entry resets all four size fields to unscaled values; assigning null
            // keeps the previous sizes.
            m_DataEntry = value;
            if (m_DataEntry != null)
            {
                m_Width = m_DataEntry.Width;
                m_HalfWidth = m_DataEntry.HalfWidth;
                m_Height = m_DataEntry.Height;
                m_HalfHeight = m_DataEntry.HalfHeight;
            }
        }
    }

    public int HP
    {
        get { return m_HP; }
        set { m_HP = value; }
    }

    //get damaged percent
    public float hprate
    {
        get
        {
            // Normal uses the entry's HP as the maximum, while Safe and Perfect use SafeHP. For
            // example, a maximum of 200 with 50 left gives 0.75; DataEntry must be set first.
            if (m_State == CMobFightAttr.eMobState.Normal)
                return (float)(m_DataEntry.HP - m_HP) / (float)m_DataEntry.HP;
            else
                return (float)(m_DataEntry.SafeHP - m_HP) / (float)m_DataEntry.SafeHP;
        }
    }

    public enum eMobState
    {
        Normal = 0,
        Safe = 1,
        Perfect = 2,
    }
    
    public eMobState State
    {
        get { return m_State; }
        set { m_State = value; }
    }

    public float Width
    {
        get { return m_Width; }
    }

    public float HalfWidth
    {
        get { return m_HalfWidth; }
    }

    public float Height
    {
        get { return m_Height; }
    }

    public float HalfHeight
    {
        get { return m_HalfHeight; }
    }

    public float MoveSpeed
    {
        get { return m_MoveSpeed; }
    }

    public float AngryMoveSpeed
    {
        get { return m_AngryMoveSpeed; }
    }

    public bool HaveAngryMode
    {
        get { return m_HaveAngryMode; }
        set { m_HaveAngryMode = value; }
    }

    public void UpdateScale(float v)
    {
        // Always scales from the data entry's base sizes, so calls do not compound: 0.5 followed
        // by 2 leaves twice the base size.
        m_Width = m_DataEntry.Width * v;
        m_HalfWidth = m_DataEntry.HalfWidth * v;
        m_Height = m_DataEntry.Height * v;
        m_HalfHeight = m_DataEntry.HalfHeight * v;
    }

    public void InitSpeed(float beginshiftx, float basespeed, float angryspeed)
    {
        // Ratio of the scaled screen width to a reference width of 960 units.
        var scaleRate = CUniverse.Inst.Camera.tk2dCamera.ScaledResolution.x / 960.0F;
        var angrypos = CGlobal.m_MoveRegionBoundX;
        if (CUniverse.Inst.Scene.EnabledAngryLine)
        {
            angrypos = CUniverse.Inst.Scene.AngryLinePos;
            // Converts the angry speed between reference and actual screen coordinates. At width
            // 960, scaleRate is 1 and the fraction cancels, leaving angryspeed unchanged; with the
            // angry line disabled, m_AngryMoveSpeed keeps its previous value.
            m_AngryMoveSpeed = angryspeed * (angrypos - CGlobal.m_MoveRegionBoundX * scaleRate) / (angrypos / scaleRate - CGlobal.m_MoveRegionBoundX);
        }

        // Scales basespeed by the span from the start shift to the angry position on the actual
        // screen, divided by the same span at reference width; at width 960 this reduces to
        // basespeed. Without an angry line, the span ends at m_MoveRegionBoundX.
        m_MoveSpeed = basespeed * (CUniverse.Inst.Camera.tk2dCamera.ScaledResolution.x - beginshiftx * scaleRate - angrypos) / (960 - beginshiftx - angrypos / scaleRate);
        // A negative result is only logged; it is still stored.
        if (m_MoveSpeed < 0)
        {
            Debug.LogWarning(string.Format("CFightAttr::InitSpeed Monster {0} m_MoveSpeed {1} < 0", m_TypeID, m_MoveSpeed));
        }
    }
}



/// <summary>
/// / 角色战斗属性
/// </summary>
public class CPlayerFightAttr
{
    private WeaponInfo m_CWeapon;//装备的当前武器
    public WeaponInfo CWeapon
    {
        get { return m_CWeapon; }     
        set { m_CWeapon = value; }
    }

    private int m_HP;

    public CPlayerFightAttr() { }

    public WeaponStage CWeaponStage     //武器当前阶段
    {
        // Always stage 0 of the equipped weapon; CWeapon must be set.
        get { return m_CWeapon.GetStage(0);}
    }

    public float AccuracyAngle
    {
        // This and the stats below all read the level returned by GetLevel(1) of the equipped
        // weapon.
        get { return CWeapon.GetLevel(1).m_AccuracyAngle; }
    }

    public float FirePeriod
    {
        get { return CWeapon.GetLevel(1).m_FirePeriod; }
    }

    public int Attack
    {
        get { return CWeapon.GetLevel(1).m_Attack; }
    }

    public int CriticalRate
    {
        get { return CWeapon.GetLevel(1).m_CriticalRate; }
    }

    public int MaxHP
    {
        // Comes from the global table rather than the weapon, so it is the same for every weapon.
        get { return CGlobal.GameInfoTable.m_MaxHP; }
    }

    public int HP
    {
        get { return m_HP; }
        set { m_HP = value; }
    }
}
