/*
 * Manages UI stages. One current stage has focus, and earlier stages wait on a back stack with
 * their input disabled. A switch requested through SetStage waits until the next Update. PushStage
 * layers a new stage over the current one at once, at a deeper depth. PopStage shuts the top stage
 * down and restores the one beneath it. Update drives the current stage and then every stacked
 * stage each frame, so covered stages keep running.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

// UI Define
/////////////////////////////////
//  1. NGUI
//  2. iPhone Resolution 960x640
/////////////////////////////////
public class CGameUIBase
{
    /// <summary>
    /// This is the fixed UI height in virtual pixels. SetFullScreenSize derives the width from it.
    /// </summary>
    public static float UIMaxHeight
    {
        get { return 640; }
    }

    CUIArgument m_CurrentStageArgument;
    CUIStage m_NextStage;
	CUIArgument m_NextStageArgument;
	/// <summary>
	/// Holds the stages beneath the current one. They are still updated every frame, but PushStage
	/// has switched off their input.
	/// </summary>
	Stack m_BackStages = new Stack();
    CUIStage m_CurrentStage = new CUIStageEmpty();
    CUIStage m_BaseStage;
	CDialogSet m_NextDialogSet;
	CPopUpListSet m_NextPopUpListSet;

    public Stack BackStages
    {
        get { return m_BackStages; }
    }

    public CUIStage currentstage
    {
        get { return m_CurrentStage; }
    }

    public CUIStage basestage
    {
        get { return m_BaseStage; }
    }

	public CPopUpListSet NextPopUpListSet
	{
		get { return m_NextPopUpListSet; }
		set { m_NextPopUpListSet = value; }
	}

    public void Update()
    {
        // A stage queued by SetStage is launched here. It also becomes the base stage, which is
        // the bottom of any stack that later pushes build.
        if (m_NextStage != null)
        {
            m_CurrentStage = m_NextStage;
            m_CurrentStageArgument = m_NextStageArgument;
            m_BaseStage = m_NextStage;
            m_CurrentStage.Launch(m_CurrentStageArgument);
            m_CurrentStage.RestoreStatus();
            m_CurrentStage.SetDepth(0);
            m_NextStage = null;
            m_NextStageArgument = null;
        }

        if (m_CurrentStage != null)
        {
            m_CurrentStage.Update();
        }

        // Stacked stages update after the current stage. A non-generic Stack enumerates from its
        // top, so the most recently pushed stage goes first.
        foreach(object backstage in m_BackStages)
        {
            CUIStage stage = backstage as CUIStage;
            stage.Update();
        }
    }
    
    /// <summary>
    /// Shuts down every stacked stage and the current one; current stays null until the next
    /// Update, so calls that need a current stage must not run in between. A second call before
    /// that Update replaces the pending stage, which was never launched.
    /// </summary>
    public void SetStage(CUIStage currentStage, CUIArgument argu)
    {
        foreach(object backstage in m_BackStages)
        {
            CUIStage stage = backstage as CUIStage;
            stage.Shutdown();
        }
        m_BackStages.Clear();
        if (m_CurrentStage != null)
            m_CurrentStage.Shutdown();
        m_CurrentStage = null;
        m_BaseStage = null;
        m_NextStage = currentStage;
        m_NextStageArgument = argu;
    }

    public void PushStage(CUIStage currentStage, CUIArgument argu)
    {
        m_CurrentStage.EnableAllInput(false);
        m_BackStages.Push(m_CurrentStage);
        m_CurrentStage = currentStage;
        m_CurrentStage.Launch(argu);
        m_CurrentStage.RestoreStatus();
        // Each pushed level is offset a further 20 in z. The first push gets -20, and a second
        // push on top of it gets -40.
        m_CurrentStage.SetDepth(0-(m_BackStages.Count)*20);
    }

	public void PopStage()
	{
		if (m_BackStages.Count == 0)
		{
            string msg = string.Format("_BackStages is empty, CGameUIBase.PopStage is not allowed to call ({0})", m_CurrentStage.Name);
			Debug.LogWarning(msg);
			return;
		}

        // The closing stage decides whether the revealed stage fades in. If there is no current
        // stage, the revealed stage fades in by default.
        bool bNeedTweenAlpha = true;
		if (m_CurrentStage != null)
		{
            bNeedTweenAlpha = m_CurrentStage.NeedTween;
			m_CurrentStage.Shutdown();
		}

		CUIStage stage = m_BackStages.Pop() as CUIStage;
		m_CurrentStage = stage;
        if (bNeedTweenAlpha)
        {
		    stage.FadeIn();
        }
		// Turns back on the input that PushStage switched off. Buttons flagged disableClick stay
		// off.
		m_CurrentStage.EnableAllInput(true);
		m_CurrentStage.RestoreStatus();
	}

    public static void SetFullScreenSize(GameObject obj)
    {
        // The width follows the screen's aspect ratio at a height of 640, and each axis gets 10
        // extra units. For example, a 1136x640 screen gives a scale of 1146 by 650.
        Vector3 scale = new Vector3(Screen.width*CGameUIBase.UIMaxHeight/Screen.height+10, CGameUIBase.UIMaxHeight+10, 1);
        obj.transform.localScale = scale;
    }
}
