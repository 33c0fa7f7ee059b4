using System.IO;

/// <summary>
/// A save file under persistentDataPath: a plain header, then the content encrypted. The derived
/// class writes and reads the content and the file.
/// </summary>
public abstract class CSaveFile
{
    public abstract CBuildNo BuildNo { get; }

    protected abstract bool _SaveContent(BinaryWriter bw);

    protected abstract bool _LoadContent(BinaryReader br, CGameInfoHeader header);

    protected abstract bool _Save(string filename);

    protected abstract bool _Load(string filename);

    public bool Save(string filename)
    {
        return _Save(filename);
    }

    public bool Load(string filename)
    {
        return _Load(filename);
    }
}
