/// <summary>
/// One row of a wave template: a cell for each of the CGlobal.m_LineAmount lanes, given as
/// comma-separated CSpawnUnit cells (missing cells are empty), repeated Count times.
/// </summary>
public class CSpawnRow
{
    CSpawnUnit[] m_Units = new CSpawnUnit[CGlobal.m_LineAmount];
    int m_Count;
    string m_UIEffect;
    float m_UIEffectPeriod;
    int m_SoundID;

    public CSpawnRow(string pos, int count, string uiEffect, float uiEffectPeriod, int soundID)
    {
        string[] cells = string.IsNullOrEmpty(pos) ? new string[0] : pos.Split(',');
        for (int i = 0; i < m_Units.Length; i++)
        {
            m_Units[i] = new CSpawnUnit(i < cells.Length ? cells[i] : string.Empty);
        }
        m_Count = count;
        m_UIEffect = uiEffect;
        m_UIEffectPeriod = uiEffectPeriod;
        m_SoundID = soundID;
    }

    public int Count { get { return m_Count; } }
    public int SoundID { get { return m_SoundID; } }
    public string UIEffect { get { return m_UIEffect; } }
    public float UIEffectPeriod { get { return m_UIEffectPeriod; } }

    public CSpawnUnit GetPos(int lane)
    {
        return m_Units[lane];
    }
}
