using UnityEngine;

/// <summary>
/// The banner ad, through the ad object that CGameApp creates (ADAndroidObj). Show type 0 is the
/// loading screens' placement, 1 the banner of every other screen.
/// </summary>
public class CAD
{
	ADObjBase m_Obj;

	public CAD()
	{
		m_Obj = GameObject.Find("ADAndroidObj").GetComponent<ADAndroidObj>();
	}

	public void Init(string adKey)
	{
		m_Obj.Key = adKey;
		if (m_Obj.NeedInitial)
		{
			m_Obj.Init();
		}
	}

	public void Show(bool bShow, int type)
	{
		m_Obj.Enable(bShow, type);
	}

	public void Destroy()
	{
		m_Obj.Deinit();
	}

	public bool debug
	{
		get { return m_Obj.debug; }
		set { m_Obj.debug = value; }
	}

	public float GetDensity()
	{
		return m_Obj.GetDensity();
	}
}
