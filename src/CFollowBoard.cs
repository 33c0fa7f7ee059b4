/*
 * Keeps UI status boards positioned over followed world objects by projecting each follower's
 * position through the 3D camera into UI coordinates, and pools boards for reuse. The manager's
 * TryGet reuses a pooled board (reset and re-enabled) or builds one through the caller's factory
 * and registers it. Each manager Update moves newly disabled boards into the pool and repositions
 * the enabled ones. Callers release a board by setting Enabled to false; it becomes reusable on
 * the next manager Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFollowBoard : CFollowBoardBase
{
    public CFollowBoard(CStatusBoard data, GameObject follower)
    {
        m_Data = data;
        m_Follower = follower;
    }
    CStatusBoard m_Data;
    GameObject m_Follower;
    float m_OffsetY;
    bool m_Enabled = true;
    bool m_Recycled;
    
    #region implemented abstract members of CFollowBoardBase
    public override bool Enabled
    {
        get
        {
            return m_Enabled;
        }
        set
        {
            // Toggles the board's GameObject only on a real change.
            if (m_Enabled == value)
                return;
            m_Enabled = value;
            if (m_Enabled)
            {
                m_Data.gameObject.SetActive(true);
            }else{
                m_Data.gameObject.SetActive(false);
            }
        }
    }
    public override bool Recycled
    {
        get
        {
            return m_Recycled;
        }
        set
        {
            m_Recycled = value;
        }
    }
    public override GameObject Follower
    {
        get
        {
            return m_Follower;
        }
        set
        {
            m_Follower = value;
        }
    }
    public CStatusBoard Data
    {
        get
        {
            return m_Data;
        }
    }
    public float OffsetY
    {
        get
        {
            return m_OffsetY;
        }
        set
        {
            m_OffsetY = value;
        }
    }
    public override UnityEngine.Transform transform
    {
        get
        {
            return m_Data.transform;
        }
    }
    public override void Update(Camera cam3D)
    {
        var ratio = (float)Screen.width/Screen.height;
        float xscale = CGameUIBase.UIMaxHeight*ratio;
        float yscale = CGameUIBase.UIMaxHeight;
        float offsetX = 0; 
        // Raises the anchor by OffsetY above the follower; the x offset is fixed at zero.
        var pos3D = new Vector3(m_Follower.transform.position.x + offsetX, m_Follower.transform.position.y + m_OffsetY, m_Follower.transform.position.z);
        var pos2D = cam3D.WorldToScreenPoint(pos3D);
        // Maps screen pixels to UI units whose height is UIMaxHeight. For example, a 1920x1080
        // screen with UIMaxHeight 720 maps screen point (960, 540) to (640, 360). The board's own
        // z is kept.
        float x = pos2D.x * xscale / Screen.width;
        float y = pos2D.y * yscale / Screen.height;
        m_Data.transform.localPosition = new Vector3(x, y, m_Data.gameObject.transform.localPosition.z);
    }
    public override void Destroy()
    {
        // Destroys only the board's GameObject, not the follower.
        if(m_Data != null)
            GameObject.Destroy(m_Data.gameObject);
    }
    public override void Reset()
    {
        m_Data.Reset();
    }
    #endregion
}

public abstract class CFollowBoardBase {
    public abstract UnityEngine.Transform transform
    {
        get;
    }

    public abstract bool Enabled
    {
        get;
        set;
    }
    public abstract bool Recycled
    {
        get;
        set;
    }
    public abstract GameObject Follower
    {
        get;
        set;
    }

    public abstract void Destroy();
    public abstract void Update(Camera cam3D);
    public abstract void Reset();
}

public class CFollowBoardManager
{
    /// <summary>
    /// m_Data holds every board ever created, pooled ones included. m_Collection holds the boards
    /// waiting for reuse.
    /// </summary>
    private List<CFollowBoardBase> m_Data;
    private Stack<CFollowBoardBase> m_Collection;
    public CFollowBoardManager()
    {
        m_Data = new List<CFollowBoardBase>();
        m_Collection = new Stack<CFollowBoardBase>();
    }

    public CFollowBoardBase TryGet(Func<CFollowBoardBase> creator)
    {
        if(m_Collection.Count >0)
        {
            // A pooled board is already in m_Data, so it is not added again. It is reset before it
            // is re-enabled.
            var item = m_Collection.Pop();
            item.Reset();
            item.Recycled = false;
            item.Enabled = true;
            return item;
        }
        else
        {
            var newItem = creator();
            m_Data.Add(newItem);
            return newItem;
        }
    }

    public void Update(Camera cam3D)
    {
        foreach (var item in m_Data)
        {
            if (!item.Enabled)
            {
                // The Recycled flag ensures a disabled board is pushed into the pool only once,
                // however many frames it stays disabled.
                if (!item.Recycled)
                {
                    m_Collection.Push(item);
                    item.Recycled = true;
                }
                continue;
            }
            
            item.Update(cam3D);
        }
    }

    public void Destroy()
    {
        foreach (var item in m_Data)
        {
            item.Destroy();
        }
        // Empties the list and the pool together, so no pooled board outlives its destroyed
        // GameObject.
        m_Data.Clear();
        m_Collection.Clear();
    }
}
