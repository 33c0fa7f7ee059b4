namespace Pure.Util
{
    /// <summary>
    /// A row of the wave table. Rows with the same template id m_tID form one wave template, in
    /// file order. m_Pos holds the ten lane cells (see CSpawnRow).
    /// </summary>
    public class CWaveTableEntry<T> : CTableEntry<T>
    {
        public string m_Pos;
        public int m_Count = 1;
        public string m_UIEffect;
        public float m_UIEffectPeriod;
        public int m_SoundID;
    }
}
