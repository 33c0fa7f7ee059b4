/*
 * Component that holds references to the common, other and start UI atlases assigned in the Unity
 * inspector.
 */
using UnityEngine;

public class CResource : MonoBehaviour
{
	public		UIAtlas				m_AtlasCommon; 
	public		UIAtlas				m_AtlasOther; 
	public		UIAtlas				m_AtlasStart;
}
