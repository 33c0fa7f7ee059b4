/// <summary>
/// 紀錄切換場景
/// </summary>
public class StageData
{
	private CGameApp.Stage m_Stage;
	private CUIArgument m_Argument;

	/// <summary>
	/// Pairs a stage with its argument; nothing changes them after construction, since both
	/// properties only have getters.
	/// </summary>
	public StageData( CGameApp.Stage stage,  CUIArgument argu )
	{
		m_Stage = stage;
		m_Argument = argu;
	}

	public CGameApp.Stage stage
	{
		get {
			return m_Stage;
		}
	}

	public CUIArgument argument
	{
		get {
			return m_Argument;
		}
	}
}
