/*
 * Describes a pop-up menu for CUIStagePopUpList. It holds an atlas for the item sprites, a world
 * position, a press scale, an ordered list of named items with click actions, and an optional
 * close action.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CPopUpListSet
{
    public class CItem
    {
        string m_Name;
        Action m_OnClick;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public Action OnClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    float m_X;
    float m_Y;
    /// <summary>
    /// A value of 1 makes each item use a pair of normal and pressed sprites. Any other value is
    /// applied as a press scale instead.
    /// </summary>
    float m_Scale = 1;
    UIAtlas m_Atlas;
    public List<CItem> m_Item = new List<CItem>();
    public Action m_OnClose;

    public CPopUpListSet(UIAtlas Atlas)
    {
        m_Atlas = Atlas;
    }

    public float X
    {
        get { return m_X; }
        set { m_X = value; }
    }
    public float Y
    {
        get { return m_Y; }
        set { m_Y = value; }
    }
    public float PressScale
    {
        get { return m_Scale; }
        set { m_Scale = value; }
    }

    public UIAtlas Atlas
    {
        get { return m_Atlas; }
    }
}
