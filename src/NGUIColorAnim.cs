/*
 * Every LateUpdate, and whenever gizmos are drawn in the editor, writes the four public channel
 * values onto the UISprite's color, so animating those fields animates the sprite.
 */
using UnityEngine;

public class NGUIColorAnim : MonoBehaviour {

	protected UISprite m_Sprite;
	public float m_Alpha = 1.0f;
	public float m_Red = 1.0f;
	public float m_Green = 1.0f;
	public float m_Blue = 1.0f;

	
	void LateUpdate()
	{
		SetupColor();
	}
	void OnDrawGizmos()
	{
		SetupColor();
	}
	void SetupColor()
	{
		if ( m_Sprite == null )
		{
			m_Sprite = gameObject.GetComponent<UISprite>();
		}
		m_Sprite.color = new Color( m_Red, m_Green, m_Blue, m_Alpha ); 
	}
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
