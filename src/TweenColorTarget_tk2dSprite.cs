using UnityEngine;

/// <summary>
/// Forwards colour to a tk2d sprite, animated or not.
/// </summary>
public class TweenColorTarget_tk2dSprite : ITweenColorTarget
{
	tk2dSprite m_Data;
	public TweenColorTarget_tk2dSprite( tk2dSprite data)
	{
		m_Data = data;
	}
	public override Color color 
	{ 
		get { return m_Data.color; }
		set { m_Data.color = value; }
	}
}
