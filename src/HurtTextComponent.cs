using UnityEngine;

/// <summary>
/// destoryTime only takes effect when HurtDestory resets the timer and flag.
/// </summary>
public class HurtTextComponent : MonoBehaviour {
	public float destoryTime = 0.1f;
	private float m_TimeCount;
	private bool m_Enabled = true;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void HurtDestory()
	{
		m_TimeCount = destoryTime;
		m_Enabled = true;
	}

}
