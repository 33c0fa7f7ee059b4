/// <summary>
/// A build number major.build.sub, compared part by part.
/// </summary>
public class CBuildNo
{
    public int MajorBuildNo { get; set; }
    public int BuildNo { get; set; }
    public int SubBuildNo { get; set; }

    public CBuildNo()
    {
    }

    public CBuildNo(int major, int build, int sub)
    {
        MajorBuildNo = major;
        BuildNo = build;
        SubBuildNo = sub;
    }

    /// <summary>
    /// Compares major first, then build, then sub, and the first part that differs decides. For
    /// example, 1.2.9 against 1.3.0: the majors match and 2 &lt; 3, so the result is negative and
    /// IsOlderThan is true.
    /// </summary>
    int CompareTo(int major, int build, int sub)
    {
        if (MajorBuildNo != major)
            return MajorBuildNo.CompareTo(major);
        if (BuildNo != build)
            return BuildNo.CompareTo(build);
        return SubBuildNo.CompareTo(sub);
    }

    /// <summary>
    /// Equal numbers are neither newer nor older.
    /// </summary>
    public bool IsNewerThan(int major, int build, int sub)
    {
        return CompareTo(major, build, sub) > 0;
    }

    public bool IsOlderThan(int major, int build, int sub)
    {
        return CompareTo(major, build, sub) < 0;
    }
}
