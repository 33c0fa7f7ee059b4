/*
 * Shows floating text from a pool. Create reuses a stacked CFlyText or instantiates "Common/hurt",
 * places it 80 units above the given point at z 1, sets text and color, and restarts its
 * TweenPosition. Update advances enabled items and pushes each one onto the stack when it turns
 * disabled. Clear destroys all items and empties both collections.
 */
using UnityEngine;
using System.Collections.Generic;

public class CTextEmmiter
{
    private GameObject m_Root = null;
    private List<CFlyText> m_Data = new List<CFlyText>();
    private Stack<CFlyText> m_Collection = new Stack<CFlyText>();
    private Vector3 m_Offset = new Vector3(0, 80, 0);
    /// <summary>
    /// Passed to each new CFlyText at creation; reused items keep it.
    /// </summary>
    private readonly float m_LifeTime = 0.25f;

    public CTextEmmiter() { }

    public void Update()
    {
        foreach (CFlyText item in m_Data)
        {
            if (item.Enabled)
            {
                item.Update(Time.deltaTime);
                // Pushed only on the update where the item turns disabled, so it enters the stack
                // once per use.
                if (!item.Enabled)
                {
                    m_Collection.Push(item);
                }
            }
        }
    }

    public void Init(string sObjPath)
    {
        this.m_Root = GameObject.Find(sObjPath);
    }

    public void Create(Vector3 initPos, string hurtNum, Color textColor)
    {
        CFlyText fText = null;
        // A new item is instantiated only when the stack is empty; items already in m_Data are
        // never added twice.
        if (m_Collection.Count > 0)
        {
            fText = m_Collection.Pop();
        }

        if (fText == null)
        {
            GameObject obj = Object.Instantiate(Resources.Load("Common/hurt")) as GameObject;
            if (obj != null)
            {
                fText = new CFlyText();
                fText.Init(obj, this.m_LifeTime);
                if (this.m_Root != null)
                {
                    obj.transform.parent = m_Root.transform;
                }
                m_Data.Add(fText);
            }
            else
            {
                Debug.LogError("CTextEmmiter::Create, GameObject Instantiate() fail!");
            }
        }

        if (fText != null)
        {
            fText.Enabled = true;
            // Drops the given z. For example, (100, 200, 5) becomes (100, 280, 1) after the
            // offset.
            Vector3 realPos = new Vector3(initPos.x, initPos.y, 1f);
            fText.Obj.transform.position = realPos + this.m_Offset;
            // Moves the first child to the world origin before the tween restarts.
            fText.Obj.transform.GetChild(0).transform.position = new Vector3(0f, 0f, 0f);
            tk2dTextMesh ttm = fText.Obj.GetComponentInChildren<tk2dTextMesh>();
            if (ttm != null)
            {
                ttm.text = hurtNum;
                ttm.color = textColor;
                ttm.Commit();
            }

            TweenPosition tp = fText.Obj.transform.GetComponentInChildren<TweenPosition>();
            if (tp != null)
            {
                // Resetting and enabling the tween makes a reused text animate from the start
                // again.
                tp.Reset();
                tp.enabled = true;
            }
        }
    }

    public void Clear()
    {
        foreach (CFlyText item in m_Data)
        {
            item.Destroy();
        }
        this.m_Data.Clear();
        this.m_Collection.Clear();
    }
}
