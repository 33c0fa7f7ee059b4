/*
 * Holds the settings for one modal dialog: its button layout, message text, OK and Cancel
 * callbacks that each receive a CDialogHandler, and an optional checkbox state kept in a
 * CCheckInfo. The button layout is fixed when the object is constructed, and every other setting
 * can be changed afterwards.
 */
using System;

public class CCheckInfo
{
    bool m_bCheck = false;
    string m_Text;
    public bool Check
    {
        get { return m_bCheck;}
        set { m_bCheck = value; }
    }

    public string Text
    {
        get { return m_Text; }
        set { m_Text = value; }
    }

    public CCheckInfo(bool bCheck, string Text)
    {
        m_bCheck = bCheck;
        m_Text = Text;
    }
}

public class CDialogSet : CUIArgument
{
    public enum eType
    {
        YesNo,
        OKCancel,
        OK,
        None,
    }
    eType m_Type = eType.OK;
    string m_Text;
    Action<CDialogHandler> m_OnOK;
    Action<CDialogHandler> m_OnCancel;
    CCheckInfo m_CheckInfo;
    /// <summary>
    /// ShowCheckBox and CheckInfo are separate fields, and setting one neither creates nor clears
    /// the other.
    /// </summary>
    bool m_CheckBox = false;

    public bool ShowCheckBox
    {
        get { return m_CheckBox; }
        set { m_CheckBox = value; }
    }

    public string Text
    {
        get { return m_Text; }
        set { m_Text = value; }
    }

    /// <summary>
    /// This has no setter, so a dialog's button layout cannot change after construction.
    /// </summary>
    public eType Type
    {
        get { return m_Type; }
    }

    public Action<CDialogHandler> OnOK
    {
        get { return m_OnOK; }
        set { m_OnOK = value; }
    }
    public Action<CDialogHandler> OnCancel
    {
        get { return m_OnCancel; }
        set { m_OnCancel = value; }
    }

    public CCheckInfo CheckInfo
    {
        get { return m_CheckInfo ; }
        set { m_CheckInfo = value; }
    }

    public CDialogSet(eType type)
    {
        m_Type = type;
    }

};
