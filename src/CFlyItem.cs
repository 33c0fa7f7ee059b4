/*
 * Runs a projectile: a sprite effect (CSfx) that moves a set speed each frame, checks for hits
 * through the main player's attack count, and hides itself and raises NeedDestroy when it hits
 * something or leaves the screen. Init must succeed before Update or Show are used, because both
 * act on the effect it creates. The owner polls NeedDestroy and then calls Destroy, which releases
 * the effect. Update checks the NeedDestroy flag first, so once the flag is set the item stops
 * moving.
 */
using System;
using UnityEngine;

public class CFlyItem : CFlyItemBase
{
    CSfx m_Sfx;
    Vector2 m_FaceDir = new Vector2(1.0f, 0.0f);
    float m_Speed = 10.0f;
    Vector2 m_Size = new Vector2(10.0f, 10.0f);
    Vector2 m_SizeOffset = new Vector2(0.0f, 0.0f);

    CFight.eFightObjType m_OwnerType;
    CFight.eAttackType m_AttakType;
    int m_AttackLine = 1;

    bool m_bExtraAttack;

    SkillUnit m_SkillUnit;

    float m_DestPos;
    bool m_bNeedDestroy;

    public CFight.eFightObjType OwnerType { get { return m_OwnerType; } set { m_OwnerType = value; } }
    public CFight.eAttackType AttackType { get { return m_AttakType; } set { m_AttakType = value; } }
    public bool ExtraAttack { get { return m_bExtraAttack; } set { m_bExtraAttack = value; } }
    public int AttackLine { get { return m_AttackLine; } set { m_AttackLine = value; } }
    public SkillUnit skillunit { get { return m_SkillUnit; } set { m_SkillUnit = value; } }
    public bool NeedDestroy { get { return m_bNeedDestroy; } }
    public float DestPos { get { return m_DestPos; } set { m_DestPos = value; } }

    public Transform transform { get { return m_Sfx.transform; } }
    public Vector2 FaceDir { get { return m_FaceDir; } }
    public float RotateSpeed { get { if (m_Sfx == null) return 0.0f; else return m_Sfx.RotateSpeed; }  set { if (m_Sfx != null) m_Sfx.RotateSpeed = value; } }

    /// <summary>
    /// Returns -1 after releasing a half-built effect if CSfx.Init fails, and 0 on success.
    /// </summary>
    public int Init(string sPathTag, string sfxname, float initx, float inity, Vector2 facedir, float speed )
    {
        m_Sfx = new CSfx();
        int iRet = m_Sfx.Init(sPathTag, sfxname, initx, inity, 0);
        if(iRet < 0 )
        {
            m_Sfx.Destroy();
            m_Sfx = null;
            return -1;
        }
        
        int spriteId = m_Sfx.sprite.anim.clips[0].frames[0].spriteId;
        var sprCollection = m_Sfx.sprite.Collection;
        // When the first frame's sprite has collider vertices, vertex 0 becomes the hit-box offset
        // and vertex 1 is doubled into its full size, so a vertex 1 of (4, 6) gives a 8x12 box.
        // Otherwise the default 10x10 box with zero offset stays.
        if(sprCollection.spriteDefinitions[spriteId].colliderVertices.Length > 0)
        {
            m_SizeOffset = sprCollection.spriteDefinitions[spriteId].colliderVertices[0];
            m_Size = sprCollection.spriteDefinitions[spriteId].colliderVertices[1] * 2.0f;
        }
        
        m_FaceDir = facedir;
        // Normalizes the direction, so (3, 4) becomes (0.6, 0.8).
        m_FaceDir.Normalize();
        m_Sfx.FaceDir = m_FaceDir;
        m_Sfx.RotateSpeed = 270;

        m_Speed = speed;
        return 0;
    }

    public void Destroy()
    {
        if (m_Sfx != null)
        {
            m_Sfx.Destroy();
            m_Sfx = null;
        }
    }

    public void Update()
    {
        if (m_bNeedDestroy)
            return;

        if (m_Sfx == null)
        {
            m_bNeedDestroy = true;
            return;
        }
        
        // Moves along the effect's own x axis, so the heading comes from the effect's orientation;
        // m_FaceDir is not read here. At speed 10 and a 0.02 s frame, this is 0.2 units.
        m_Sfx.transform.Translate(m_Speed * Time.deltaTime, 0, 0, Space.Self);
        // A hit and leaving the screen each set the flag independently, and the effect still gets
        // its Update this frame.
        if(CountCollision())
        {
            m_Sfx.Show(false);
            m_bNeedDestroy = true;
        }
        if (m_Sfx.IsInsideScreen() == false)
        {
            m_Sfx.Show(false);
            m_bNeedDestroy = true;
        }
        
        m_Sfx.Update();
    }

    public void TryDestroy()
    {
        // Only hides and flags the item; releasing the effect is left to Destroy.
        m_Sfx.Show(false);
        m_bNeedDestroy = true;
    }

    bool CountCollision()
    {
        // Hits are counted only while the stage is in its Normal state.
        if (CGameStage.Inst.gamestate != CGameStage.eGameState.Normal)
            return false;

        Vector2 objpos = new Vector2(transform.position.x + m_SizeOffset.x, transform.position.y + m_SizeOffset.y);
        // Passes the box centre (position plus offset) and half its size; any positive count is
        // treated as a hit.
        int countObj = CGameStage.Inst.MainPlayer.ExecuteAttackCount(m_AttakType, objpos, m_Size * 0.5f);
        if (countObj > 0)
            return true;

        return false;
    }

    public void Show(bool bShow)
    {
        m_Sfx.Show(bShow);
    }

    public void OnDrawGizmos()
    {
        if(m_Sfx != null)
        {
            Gizmos.color = new Color(1, 0, 0, 0.5f);
            Vector3 pos = m_Sfx.transform.position;
            pos.x += m_SizeOffset.x;
            pos.y += m_SizeOffset.y;

            // Draws the box in the sprite's local space, centred on its origin, at full size.
            Gizmos.matrix = m_Sfx.sprite.transform.localToWorldMatrix;
            Gizmos.DrawWireCube(new Vector3(0, 0, 0), new Vector3(m_Size.x, m_Size.y, 1));
            Gizmos.matrix = Matrix4x4.identity;
        }
    }

    public bool IsHitable()
    {
        // Only an item that is not yet flagged and is owned by a MOB can be hit.
        if (m_bNeedDestroy)
            return false;
        if (OwnerType != CFight.eFightObjType.MOB)
            return false;

        return true;
    }

    public Vector2 GetBound1()
    {
        return new Vector2(0, 1);
    }

    public bool IsInsideScreen()
    {
        // With no effect, the item counts as off-screen.
        if (m_Sfx == null)
            return false;

        return m_Sfx.IsInsideScreen();
    }
}
