using System.IO;

/// <summary>
/// The plain header of a save file: the build that wrote it, as three Int32.
/// </summary>
public class CGameInfoHeader
{
    public CBuildNo m_BuildNo = new CBuildNo();

    public void Save(BinaryWriter bw)
    {
        bw.Write(m_BuildNo.MajorBuildNo);
        bw.Write(m_BuildNo.BuildNo);
        bw.Write(m_BuildNo.SubBuildNo);
    }

    public void Load(BinaryReader br)
    {
        m_BuildNo.MajorBuildNo = br.ReadInt32();
        m_BuildNo.BuildNo = br.ReadInt32();
        m_BuildNo.SubBuildNo = br.ReadInt32();
    }
}
