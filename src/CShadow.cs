/*
 * Wraps an instance of the "Common/Shadow" prefab and its tk2dSprite, optionally parented to a
 * given transform. Scale sets uniform x and y scale with z kept at 1.
 */
using UnityEngine;

public class CShadow
{
    GameObject m_SpriteObj            = null;
    tk2dSprite m_Sprite               = null;
    float      m_Scale                = 1f;

    public CShadow(Transform parent)
    {
        m_SpriteObj         = Object.Instantiate(Resources.Load("Common/Shadow", typeof(GameObject))) as GameObject;
        m_SpriteObj.transform.parent = parent;
        m_Sprite = m_SpriteObj.GetComponent<tk2dSprite>();
    }
    public CShadow()
    {
        m_SpriteObj = Object.Instantiate(Resources.Load("Common/Shadow", typeof(GameObject))) as GameObject;
        m_Sprite = m_SpriteObj.GetComponent<tk2dSprite>();
    }


    public float Scale
    {
        get
        {
            return m_Scale;
        }
        set
        {
            m_Scale = value;
            // For example, a value of 0.5 gives a local scale of (0.5, 0.5, 1).
            m_SpriteObj.transform.localScale = new Vector3(m_Scale, m_Scale, 1);
        }
    }

    /// <summary>
    /// Returns null if no instance exists, so callers must check it.
    /// </summary>
    public Transform transform
    {
        get
        {
            if (m_SpriteObj != null)
            {
                return m_SpriteObj.transform;
            }

            return null;
        }
    }

    public tk2dSprite Sprite
    {
        get
        {
            return m_Sprite;
        }
    }
}
