/*
 * Gives colour tweens one color property across NGUI widget types. Each subclass wraps a UISprite,
 * UILabel or UIWidget and forwards get and set to that widget's color.
 */
using UnityEngine;

public abstract class ITweenColorTarget
{
	public abstract Color color { get; set; }
}

public class TweenColorTarget_UISprite : ITweenColorTarget
{
	UISprite m_Data;
	public TweenColorTarget_UISprite( UISprite data)
	{
		m_Data = data;
	}
	public override Color color 
	{ 
		get { return m_Data.color;  } 
		set { m_Data.color = value; }
	}
}

public class TweenColorTarget_UILabel : ITweenColorTarget
{
	UILabel m_Data;
	public TweenColorTarget_UILabel( UILabel data)
	{
		m_Data = data;
	}
	public override Color color 
	{ 
		get { return m_Data.color; }
		set { m_Data.color = value; }
	}
}

/// <summary>
/// Takes any UIWidget, so it also covers widget types that have no adapter of their own.
/// </summary>
public class TweenColorTarget_UIWidget : ITweenColorTarget
{
	UIWidget m_Data;
	public TweenColorTarget_UIWidget( UIWidget data)
	{
		m_Data = data;
	}
	public override Color color 
	{ 
		get { return m_Data.color; }
		set { m_Data.color = value; }
	}
}
