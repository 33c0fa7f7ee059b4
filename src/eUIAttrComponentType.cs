/// <summary>
/// What changed when CGameUI.NotifyUpdateUIAttr tells the open screens: the diamond total or the
/// ad-free state.
/// </summary>
public enum eUIAttrComponentType
{
	Diamond,
	ADFree,
}
