/*
 * Loading screen stage that builds the UILoading prefab; besides setting the ad state, it does
 * nothing.
 */
using UnityEngine;

public class CUIStageLoading : CUIStage
{
	protected override string _GetPrefabName()
	{
		return "UILoading";
	}
	
	protected override void _OnEnter()
	{	
	}
	
	protected override void _OnLeave()
	{
	}
	
	protected override void _Update()
	{
	}
	
	public override void RestoreStatus()
	{
		CGameApp.App.ShowAD( true , 0 );
	}
}
