/// <summary>
/// A set of small ids, each kept as its own bit, e.g. the reasons a game stage is paused.
/// </summary>
public class CSmallFlag
{
	int m_Bits = 0;

	public void Enable(int id, bool bValue)
	{
		if (bValue)
			m_Bits |= (1 << id);
		else
			m_Bits &= ~(1 << id);
	}

	// True while any id is set.
	public bool IsEnabled()
	{
		return m_Bits != 0;
	}
}
