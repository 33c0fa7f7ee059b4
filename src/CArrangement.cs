/*
 * Lays out a row leftward from m_Data[0]: SyncPos puts each later object at the previous x minus
 * the previous width, its own gap and half its own width, keeping y and z.
 */
using UnityEngine;

public class CArrangement : MonoBehaviour 
{
	public enum eType
	{
		Right = 0,
		Left = 1,
		Top = 2,
		Bottom = 3
	}
	
	public GameObject[] m_Data;
	public UIWidget[] m_WidthData;
	public float[] m_DataOffset;
	
	public eType m_Type;
	public void SyncPos()
	{
		// m_WidthData and m_DataOffset need as many entries as m_Data. Example: previous x 0,
		// previous width 40, gap 5, own width 20 gives 0-40-5-10 = -55.
		for ( int i = 1; i < m_Data.Length; i++ )
		{
			m_Data[i].transform.localPosition = new Vector3( m_Data[i-1].transform.localPosition.x - getWidth(m_WidthData[i-1])- m_DataOffset[i]- getWidth(m_WidthData[i])* 0.5f,
			                                                 m_Data[i].transform.localPosition.y, m_Data[i].transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// A label's width is its character count times its x scale; any other widget uses its x scale
	/// alone.
	/// </summary>
	float getWidth(UIWidget obj)
	{
		float width = 0.0f;
		if ( obj.GetType() == typeof( UILabel ) )
		{
			UILabel lb = (UILabel)obj;
			width = lb.text.Length * obj.transform.localScale.x;
		}
		else
		{
			width = obj.transform.localScale.x;
		}
		return width; 
	}
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
