/*
 * Shows a CPopUpListSet as a column of buttons. _OnCreate adds one button per item, starts it
 * invisible, and has it send an OnClick plus index message to the hud. The first _Update makes the
 * buttons visible, sets the grid row height from the first button and moves the grid to the set's
 * position. An item click runs that item's action and then the close action. A background click
 * runs only the close action, and escape is forwarded to the component's ClickBackground.
 */
using System.Collections.Generic;
using UnityEngine;

public class CUIStagePopUpList : CUIStage
{
    /// <summary>
    /// Must be assigned before Launch, because _OnCreate reads its items.
    /// </summary>
    CPopUpListSet m_PopUpListSet;
    PopUpListComponent m_Comp;
	List<CGameButton> m_Item = new List<CGameButton>();

	bool m_bUpdatePos = true;
    /// <summary>
    /// Fallback row height, used only when the list has no buttons.
    /// </summary>
    float m_BtHeight = 50;

	public CPopUpListSet PopUpListSet
	{
        get { return m_PopUpListSet; }
        set { m_PopUpListSet = value; }
	}

    protected override void _OnEnter()
    {
    }

    protected override void _OnCreate(GameObject hud, CUIArgument argu)
    {
		PopUpListComponent comp = hud.GetComponent<PopUpListComponent>();
        comp.Stage = this;
        m_Comp = comp;
        SetButtonMessage(comp.Background, hud, "ClickBackground");

        for(int i=0; i<m_PopUpListSet.m_Item.Count; i++)
        {
            GameObject go = NGUITools.AddChild(comp.m_Grid.gameObject, Resources.Load("UI/Component/Button") as GameObject);
            UIButtonMessage bm = go.GetComponent<UIButtonMessage>();
			// Button i sends OnClick followed by its index to the hud object; for example, the
			// third item sends OnClick2.
			this.SetButtonMessage(bm, hud, "OnClick" + i.ToString());

			UISprite transJust = go.GetComponent<UISprite>();
			transJust.MakePixelPerfect();
			// Alpha 0 hides each button until the first _Update has positioned the grid.
			transJust.color = new Color(1, 1, 1, 0);

			CGameButton cg = go.GetComponent<CGameButton>();
			UISprite s = go.GetComponent<UISprite>();
			s.atlas = m_PopUpListSet.Atlas;

            // With a press scale of 1, an item named X uses sprites X1 and X2. Otherwise it uses X
            // alone and scales when pressed.
            if (m_PopUpListSet.PressScale == 1)
            {
                this.SetButtonSprite(go, m_PopUpListSet.m_Item[i].Name + "1", m_PopUpListSet.m_Item[i].Name + "2");
            }
            else
            {
                this.SetButtonSprite(go, m_PopUpListSet.m_Item[i].Name, string.Empty);
                CGameButton button = go.GetComponent<CGameButton>();
                button.PresslScale = m_PopUpListSet.PressScale;
            }

			m_Item.Add(cg);
        }
    }

    protected override void _OnLeave()
    {
    }

    protected override string _GetPrefabName()
    {
        return "UIPopUpList";
    }

    protected override void _Update()
    {
		if(m_bUpdatePos)
		{
            if (m_Item.Count > 0)
            {
                // The row height comes from the first button's local y scale.
                m_BtHeight = m_Item[0].transform.localScale.y;
            }

			for (int i = 0; i < m_Item.Count; i++)
			{
				UISprite transJust = m_Item[i].GetComponent<UISprite>();
				transJust.color = new Color(1, 1, 1, 1);
			}

			PopUpListComponent comp = _Hud.GetComponent<PopUpListComponent>();
            comp.m_Grid.cellHeight = m_BtHeight;
			comp.m_Grid.repositionNow = true;
            // The grid's top is raised by the list height divided by 320. For example, 4 rows of
            // 50 at Y 0 give 0.625.
            float y = m_PopUpListSet.Y + (m_BtHeight * m_PopUpListSet.m_Item.Count) / 320.0f;
			// Move to the list position.
			comp.m_Grid.transform.Translate(m_PopUpListSet.X - comp.m_Grid.transform.position.x,
				y - comp.m_Grid.transform.position.y,
				0,
				Space.World);

			// Positioning runs only once, on the first frame after creation.
			m_bUpdatePos = false;
		}
    }

    public override void RestoreStatus()
    {
    }

    public void OnClickItem(int i)
    {
        // The item action is called without a null check, so every item needs its OnClick set.
        m_PopUpListSet.m_Item[i].OnClick();

        if (m_PopUpListSet.m_OnClose != null)
        {
            m_PopUpListSet.m_OnClose();
        }
    }

    public void OnClickBackground()
    {
        if (m_PopUpListSet.m_OnClose != null)
        {
            m_PopUpListSet.m_OnClose();
        }
    }

    protected override void _OnEscape()
    {
        m_Comp.ClickBackground();
    }
}
