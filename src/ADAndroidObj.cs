using UnityEngine;

/// <summary>
/// The bridge to the ad network's banner. No ad network can be reached here, so it keeps the
/// banner's state and logs each change.
/// </summary>
public class ADAndroidObj : MonoBehaviour, ADObjBase
{
    bool m_NeedInitial = true;
    bool m_Shown = false;

    public bool NeedInitial
    {
        get { return m_NeedInitial; }
        set { m_NeedInitial = value; }
    }

    public bool debug { get; set; }

    public string Key { get; set; }

    public void Init()
    {
        m_NeedInitial = false;
        Debug.Log(string.Format("AD init {0}", Key));
    }

    public void Deinit()
    {
        m_Shown = false;
        m_NeedInitial = true;
        Debug.Log("AD removed");
    }

    public void Enable(bool bValue, int displaytype)
    {
        if (m_Shown == bValue)
            return;
        m_Shown = bValue;
        Debug.Log(string.Format("AD {0} type {1}", bValue ? "show" : "hide", displaytype));
    }

    // Screen density of the device: 1 for the 160 dpi baseline.
    public float GetDensity()
    {
        return 1.0f;
    }
}
