/*
 * Builds and drives a modal dialog whose buttons, labels and layout depend on the CDialogSet type
 * passed at creation. _OnCreate binds the prefab's DialogComponent and wires its buttons, with
 * SetButtonMessage targeting the hud, to the OnOK, OnCancel and OnCheckBox messages. It then hands
 * the dialog set to the component and lays out one of four variants. Later, _OnEscape uses the
 * same component and dialog set to turn the back key into a button press or into quitting the
 * application.
 */
using UnityEngine;

public class CUIStageDialog : CUIStage
{
    /// <summary>
    /// Copied into the component only at the end of _OnCreate; later changes do not reach it.
    /// </summary>
    bool m_FromStart = false;
    CDialogSet m_DialogSet = null;
    /// <summary>
    /// Stays null when the prefab has no DialogComponent, which makes _OnEscape do nothing.
    /// </summary>
    DialogComponent m_Comp = null;

    public CDialogSet DialogSet
    {
        get { return m_DialogSet; }
        set { m_DialogSet = value; }
    }
    public bool FromStart
    {
        get { return m_FromStart; }
        set { m_FromStart = value; }
    }

    protected override void _OnEscape()
    {
        if (m_Comp != null)
        {
            // Escape before a dialog set is assigned does nothing.
            if (m_DialogSet == null) return;
            // A dialog with no buttons has no close action, so escape quits the application;
            // OK-only dialogs confirm, and both two-button types take the cancel path.
            if (m_DialogSet.Type == CDialogSet.eType.None)
            {
                Debug.Log("Game is Quit");
                Application.Quit();
            }
            else if (m_DialogSet.Type == CDialogSet.eType.OK)
            {
                m_Comp.OnOK();
            }
            else if (m_DialogSet.Type == CDialogSet.eType.OKCancel)
            {
                m_Comp.OnCancel();
            }
            else if (m_DialogSet.Type == CDialogSet.eType.YesNo)
            {
                m_Comp.OnCancel();
            }
        }
    }

    protected override void _OnEnter()
    {
    }

    protected override void _OnCreate(GameObject hud, CUIArgument argu)
    {
        DialogComponent comp = hud.GetComponent<DialogComponent>();
        m_Comp = comp;

        // Without the component the buttons stay unwired and DialogSet stays unassigned.
        if (comp == null)
            return;
        SetButtonMessage(comp.m_OK, hud, "OnOK");
        SetButtonMessage(comp.m_Cancel1, hud, "OnCancel");
        SetButtonMessage(comp.m_Cancel2, hud, "OnCancel");
        SetButtonMessage(comp.m_CheckBox, hud, "OnCheckBox");

        // The direct cast throws if argu is another CUIArgument type; a null argu passes the cast
        // but fails on the Text read below.
        DialogSet = (CDialogSet)argu;
        comp.DialogSet = DialogSet;
        comp.SetText(DialogSet.Text);
        
        if (DialogSet.Type == CDialogSet.eType.OK)
        {
            comp.m_OKText.text = CGlobal.GetStringValue("okbt");
            // Translates in the transform's own space by minus its world x; with no rotation this
            // moves the label and button to world x = 0, centring the lone OK button once cancel
            // is hidden.
            comp.m_OKText.gameObject.transform.Translate(-comp.m_OKText.gameObject.transform.position.x, 0, 0);
            comp.m_OK.gameObject.transform.Translate(-comp.m_OK.gameObject.transform.position.x, 0, 0);

            NGUITools.SetActive(comp.m_Cancel1.gameObject, false);
            NGUITools.SetActive(comp.m_CancelText.gameObject, false);
            NGUITools.SetActive(comp.m_Cancel2.gameObject, false);

            if(m_DialogSet.ShowCheckBox)
            {
                comp.m_CheckText.text = CGlobal.GetStringValue("fbpublish_tip_checktext");


                // Unity's object test: the pressed sprite is shown whenever m_CheckBox refers to a
                // live object, the normal sprite otherwise.
                if (comp.m_CheckBox)
                {
                    comp.m_CheckBoxSprite.spriteName = comp.m_CheckBoxSprite.GetComponent<CGameButton>().PressSprite;
                }
                else
                {
                    comp.m_CheckBoxSprite.spriteName = comp.m_CheckBoxSprite.GetComponent<CGameButton>().NormalSprite;
                }
            }
            else
            {
                // With no checkbox the main text moves a third of the way toward its parent's
                // origin on y; for example, a local y of 90 gives an offset of about 30 and ends
                // near 60.
                Vector3 off = new Vector3(0, comp.MainText.transform.localPosition.y * 0.333f, 0);
                comp.MainText.transform.localPosition -= off;
                NGUITools.SetActive(comp.m_CheckBox.gameObject, false);
                NGUITools.SetActive(comp.m_CheckText.gameObject, false);
            }
        }
        else if (DialogSet.Type == CDialogSet.eType.OKCancel)
        {
            comp.m_OKText.text = CGlobal.GetStringValue("okbt");
            comp.m_CancelText.text = CGlobal.GetStringValue("cancelbt");

            if(m_DialogSet.ShowCheckBox)
            {
                comp.m_CheckText.text = CGlobal.GetStringValue("fbpublish_tip_checktext");

                if (comp.m_CheckBox)
                {
                    comp.m_CheckBoxSprite.spriteName = comp.m_CheckBoxSprite.GetComponent<CGameButton>().PressSprite;
                }
                else
                {
                    comp.m_CheckBoxSprite.spriteName = comp.m_CheckBoxSprite.GetComponent<CGameButton>().NormalSprite;
                }
            }
            else
            {
                // Same checkbox-less repositioning as the OK-only case.
                Vector3 off = new Vector3(0, comp.MainText.transform.localPosition.y * 0.333f, 0);
                comp.MainText.transform.localPosition -= off;
                NGUITools.SetActive(comp.m_CheckBox.gameObject, false);
                NGUITools.SetActive(comp.m_CheckText.gameObject, false);
            }
        }
        else if (DialogSet.Type == CDialogSet.eType.YesNo)
        {
            // Yes/No reuses the OK and cancel buttons with different captions; the checkbox
            // caption is left as the prefab has it.
            comp.m_OKText.text = CGlobal.GetStringValue("yesbt");
            comp.m_CancelText.text = CGlobal.GetStringValue("nobt");

            if (m_DialogSet.ShowCheckBox)
            {
                if (comp.m_CheckBox)
                {
                    comp.m_CheckBoxSprite.spriteName = comp.m_CheckBoxSprite.GetComponent<CGameButton>().PressSprite;
                }
                else
                {
                    comp.m_CheckBoxSprite.spriteName = comp.m_CheckBoxSprite.GetComponent<CGameButton>().NormalSprite;
                }
            }
            else
            {
                Vector3 off = new Vector3(0, comp.MainText.transform.localPosition.y * 0.333f, 0);
                comp.MainText.transform.localPosition -= off;
                NGUITools.SetActive(comp.m_CheckBox.gameObject, false);
                NGUITools.SetActive(comp.m_CheckText.gameObject, false);
            }
        }
        else if (DialogSet.Type == CDialogSet.eType.None)
        {
            // No button remains visible, so for this type the escape handler quits the
            // application.
            NGUITools.SetActive(comp.m_Cancel1.gameObject, false);
            NGUITools.SetActive(comp.m_CancelText.gameObject, false);
            NGUITools.SetActive(comp.m_Cancel2.gameObject, false);
            NGUITools.SetActive(comp.m_CheckBox.gameObject, false);
            NGUITools.SetActive(comp.m_CheckText.gameObject, false);
            comp.m_OK.transform.gameObject.SetActive(false);
            comp.m_OKText.enabled = false;
        }

        comp.FromStart = FromStart;
    }

    protected override void _OnLeave()
    {
    }

    protected override string _GetPrefabName()
    {
        return "UIDialog";
    }

    protected override void _Update()
    {
    }

    public override void RestoreStatus()
    {
    }   
}
