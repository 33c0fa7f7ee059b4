namespace Pure.Util
{
    /// <summary>
    /// A row of the string table: the key m_tID and its text.
    /// </summary>
    public class CStringTableEntry<T> : CTableEntry<T>
    {
        public string m_sValue;
    }
}
