/*
 * Tracks short-lived effects. Init finds an optional root object; every PlaySfx overload builds a
 * CSfx from the "Sfx/SA_Sfx_" prefix and, on a non-negative result, parents it to the root if one
 * was found and keeps it. Update destroys finished effects and updates the rest. Destroy tears
 * down every tracked effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSfxSystem 
{
    GameObject       m_Root      = null;

    List<CSfx>       m_SfxList   = new List<CSfx>();

    public void Init(string sObjPath)
    {
        m_Root = GameObject.Find(sObjPath);
    }

    public void Destroy()
    {
        for ( int i = 0; i < m_SfxList.Count; ++i )
        {
            m_SfxList[i].Destroy();
        }

        m_SfxList.Clear();
    }

    public void Update()
    {
        for (int i = 0; i < m_SfxList.Count; ++i)
        {
            // Finished effects are destroyed and removed; --i revisits the slot the next one
            // shifted into.
            if (m_SfxList[i].Playing == false)
            {
                m_SfxList[i].Destroy();
                m_SfxList.RemoveAt(i);
                --i;
            }
            else
			{
                m_SfxList[i].Update();
			}
        }
    }

    /// <summary>
    /// A negative return means Init failed. This overload then destroys the effect instead of
    /// tracking it.
    /// </summary>
    public int PlaySfx(string sName, float x, float y, int LineNum, bool bFaceRight = true)
    {
        CSfx sfx  = new CSfx();

        int iRet  = sfx.Init("Sfx/SA_Sfx_", sName, x, y, LineNum);
		sfx.FaceRight = bFaceRight;

        if ( iRet >= 0)
        {
            if (m_Root != null)
            {
                sfx.transform.parent = m_Root.transform;
            }
            m_SfxList.Add(sfx);
        }
        else
        {
             sfx.Destroy();
        }

        return iRet;
    }

    /// <summary>
    /// Passes a duration, sec, to Init as well.
    /// </summary>
    public int PlaySfx(string sName, float x, float y, int LineNum, float sec, bool bFaceRight = true)
    {
        CSfx sfx = new CSfx();

        int iRet = sfx.Init("Sfx/SA_Sfx_", sName, x, y, sec, LineNum);
		sfx.FaceRight = bFaceRight;

        if (iRet >= 0)
        {
            if (m_Root != null)
            {
                sfx.transform.parent = m_Root.transform;
            }
            m_SfxList.Add(sfx);
        }

        return iRet;
    }

    /// <summary>
    /// A null or empty name returns -1 before anything is created. This overload also sets fade-out
    /// time and scale, but leaves facing at its default.
    /// </summary>
    public int PlaySfx(string sName, float x, float y, int LineNum, float sec, float fadeouttime, float scale)
    {
        if (string.IsNullOrEmpty(sName) == true) return -1;

        CSfx sfx = new CSfx();
        int iRet = sfx.Init("Sfx/SA_Sfx_", sName, x, y, sec, LineNum);
        sfx.FadeOutTime = fadeouttime;
        sfx.Scale = scale;

        if (iRet >= 0)
        {
            if (m_Root != null)
            {
                sfx.transform.parent = m_Root.transform;
            }
            m_SfxList.Add(sfx);
        }

        return iRet;
    }


}
