/*
 * Yes/no dialog stage whose argument supplies a diamond count, the message and OK and cancel
 * callbacks. _OnCreate fills the texts; OK runs its callback and closes the dialog, while either
 * cancel button or the back key runs the cancel callback and closes it.
 */
using UnityEngine;

public class CUIStageSaveDialogArgu : CUIArgument
{
	public int m_Diamond;
	public string m_MainText;
	public System.Action m_OnOK;
	public System.Action m_onCancel;
	
	public CUIStageSaveDialogArgu( int diamond , string MainText, System.Action onOK , System.Action onCancel )
	{
		m_Diamond = diamond;
		m_MainText = MainText;
		m_OnOK = onOK;
		m_onCancel = onCancel;
	}
}

public class CUIStageSaveDialog : CUIStage
{
	SaveDialogComponent m_Comp;
	CUIStageSaveDialogArgu m_Argu;
	
	
	protected override string _GetPrefabName()
	{
		return "UISaveDialog";
	}
	
	protected override void _OnEnter()
	{
	}
	
	protected override void _OnCreate(GameObject hud,CUIArgument argu)
	{
		m_Comp = hud.GetComponent<SaveDialogComponent>();
		if (m_Comp == null)
		{
			return;
		}
		
		m_Comp.stage = this;
		
		m_Argu = argu as CUIStageSaveDialogArgu;
		
		SetButtonMessage(m_Comp.m_OK , hud , "OnOK");
		SetButtonMessage(m_Comp.m_Cancel1 , hud , "OnCancel");
		// Both cancel buttons share the same handler.
		SetButtonMessage(m_Comp.m_Cancel2 , hud , "OnCancel");
		
		m_Comp.m_MainText.text = m_Argu.m_MainText;
		m_Comp.m_OKText.text = CGlobal.GetStringValue("yesbt");
		m_Comp.m_CancelText1.text = CGlobal.GetStringValue("nobt");
		
		// Shows the diamond count passed in by the caller.
		m_Comp.m_DiamondNum.text = m_Argu.m_Diamond.ToString();
	}
	
	protected override void _OnLeave()
	{
	}
	
	protected override void _Update()
	{
	}
	
	public override void RestoreStatus()
	{
		CGameApp.App.ShowAD( true , 1);
	}
	
	public void OnOK()
	{
		// Callbacks are optional and run before CloseDialog.
		if ( m_Argu.m_OnOK != null )
		{
			m_Argu.m_OnOK();
		}
		
		CGameApp.App.CloseDialog();
	}
	
	public void OnCancel()
	{
		if ( m_Argu.m_onCancel != null )
		{
			m_Argu.m_onCancel();
		}
		
		CGameApp.App.CloseDialog();
	}

	protected override void _OnEscape()
	{
		OnCancel();
	}
}
