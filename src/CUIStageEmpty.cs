/*
 * Placeholder stage with no prefab name and empty hooks. CGameUIBase starts with it as the current
 * stage.
 */
using UnityEngine;

public class CUIStageEmpty : CUIStage
{
	protected override void _OnEnter()
	{
	}

	protected override void _OnLeave()
	{
	}

	protected override void _Update()
	{
	}

	protected override void _OnCreate(GameObject prefab, CUIArgument argu)
	{
	}

	protected override string _GetPrefabName()
	{
		return string.Empty;
	}

    public override void RestoreStatus()
    {
    }
}
