/*
 * Wraps the tk2d camera root for game levels: Init finds the root and camera, sets the camera
 * depth and attaches a CShake, and Update advances the shake each frame. Init must run first,
 * since the other members use the objects it sets up.
 */
using UnityEngine;

// 共通で処理される変数
public class CGameLevelCamera
{
	//カメラの揺れ（なし  or  あり）
	private CShake m_Shake = null;
	private float m_ScreenWidthHalf = 0f;
	
	//カメラの移動オフセット
	private tk2dCamera m_Camera = null;
	private float m_CameraOffsetFollowSpd = 0;

	private GameObject m_RootGameObject = null;

	private float m_CameraOffsetFollowSpdDefault = 3;

	private float m_TargetLastPos = 0;

	public CGameLevelCamera() {
	}

	public tk2dCamera tk2dCamera {
		get { return m_Camera; }
	}

	public Transform transform {
		get { return m_RootGameObject != null ? m_RootGameObject.transform : null; }
	}

	public float CameraOffsetFollowSpdDefault {
		get { return m_CameraOffsetFollowSpdDefault; }
	}
	

	public float CameraOffsetFollowSpd {
		get { return m_CameraOffsetFollowSpd; }
		set { m_CameraOffsetFollowSpd = value; }
	}
	
	//カメラ初期化
	public void Init()
	{
		// If this object is missing, transform returns null and the lines below throw.
		m_RootGameObject = GameObject.Find("GameApp/tk2dCameraRoot");
		m_Camera = tk2dCamera.inst;

		//カメラのZ座標設定
		transform.Translate(0, 0, CGlobal.m_CameraZ - transform.position.z);

		m_Shake = new CShake();
		m_Shake.Init(m_Camera.gameObject);
		
		m_CameraOffsetFollowSpd = m_CameraOffsetFollowSpdDefault;
		
		//カメラ位置初期化
		transform.position = new Vector3(0, 0, CGlobal.m_CameraZ);

		m_ScreenWidthHalf = m_Camera.ScaledResolution.x * 0.5f;
	}

	public void Update()
	{
		m_Shake.Update();
	}

	public float GetLeftBound() {
		return transform.position.x;
	}

	/// <summary>
	/// Adds the full scaled width to the left edge. Example: a scaled width of 960 gives a half of
	/// 480, so a root at x = 100 has a right bound of 1060.
	/// </summary>
	public float GetRightBound() {
		return transform.position.x + m_ScreenWidthHalf + m_ScreenWidthHalf;
	}

	/*
		カメラを揺らす
		seconds	：	揺れる時間
	*/
	public void Shake(float second = 0.5f)
	{
		m_Shake.Shake(second);
	}

	//カメラの揺れを止める
	public void StopShake()
	{
		m_Shake.StopShake();
	}

	public void PlayAnimation() {
		transform.animation.Play();
	}
}
