using System.Globalization;

/// <summary>
/// One lane cell of a spawn row, written "id", "id:mode" or "id:mode:xoffset"; "R" takes the id
/// from the level's random pool, and 0 or an empty cell leaves the lane empty. mode is
/// CMonsterSystem.eSpawnType (0 Right, 1 JumpRight, 2 Hint).
/// </summary>
public class CSpawnUnit
{
    public int m_EnterMode;
    public float m_XOffset;
    int m_MobID;
    bool m_bRandom;

    public CSpawnUnit(string cell)
    {
        string[] parts = cell.Trim().Split(':');
        if (parts[0] == "R")
        {
            m_bRandom = true;
        }
        else if (parts[0].Length > 0)
        {
            m_MobID = int.Parse(parts[0], CultureInfo.InvariantCulture);
        }
        if (parts.Length > 1)
        {
            m_EnterMode = int.Parse(parts[1], CultureInfo.InvariantCulture);
        }
        if (parts.Length > 2)
        {
            m_XOffset = float.Parse(parts[2], CultureInfo.InvariantCulture);
        }
    }

    public bool Random { get { return m_bRandom; } }
    public int MobID { get { return m_MobID; } }
    public int EnterMode { get { return m_EnterMode; } }
    public float XOffset { get { return m_XOffset; } }
}
