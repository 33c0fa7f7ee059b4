using System.Collections.Generic;

/// <summary>
/// The rows of the wave table that share one template id, in file order.
/// </summary>
public class CWaveTemplate
{
    List<CSpawnRow> m_Rows = new List<CSpawnRow>();

    public CWaveTemplate(int tID, CSpawnRow first)
    {
        m_Rows.Add(first);
    }

    public void Add(CSpawnRow row)
    {
        m_Rows.Add(row);
    }

    public CSpawnRow GetRow(int i)
    {
        return m_Rows[i];
    }

    public int RowNum { get { return m_Rows.Count; } }
}
