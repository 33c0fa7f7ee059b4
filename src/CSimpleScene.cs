/*
 * Builds a stage backdrop from prefabs in Resources/Scene: two sky tiles and two ground tiles
 * placed side by side under the object found at GameApp/Scene, plus a hidden line object and an
 * optional effect prefab. Load compares each ID with the one it last loaded and rebuilds only the
 * parts that changed, so repeated calls with the same IDs keep the existing objects. Each Load
 * hides the line, and EnableAngryLine later shows it at a given x. Destroy removes the objects
 * Load created.
 */
using System;
using UnityEngine;

public class CSimpleScene
{
    string m_ScenePath = "GameApp/Scene";

    /// <summary>
    /// Index 0 and 1 hold the two tiles of the same sky or ground, built from names ending in _1
    /// and _2.
    /// </summary>
    tk2dSprite[] m_Sky = new tk2dSprite[2];
    tk2dSprite[] m_Ground = new tk2dSprite[2];

    GameObject[] m_SkyObj = new GameObject[2];
    GameObject[] m_GroundObj = new GameObject[2];

	GameObject m_SceneLine = null;
	GameObject m_SceneEffectObj = null;

	bool m_EnableAngryLine = false;

	string m_SkyID;
	string m_GroundID;

	string m_SceneEffect;

	float m_AngryLinePos = 0f;


	// ==============================================
	public bool EnabledAngryLine
	{
		get { return m_EnableAngryLine; }
	}

    public float AngryLinePos
    {
        get { return m_AngryLinePos; }
    }

	/// <summary>
	/// Always returns 0. Load failures are only logged, and a tile that fails is skipped.
	/// </summary>
	public int Load(string skyid, string groundid, string sceneeffect)
	{
        GameObject root = GameObject.Find(m_ScenePath);
        if (root == null) Debug.LogError(string.Format("CSimpleScene::Load fail to find {0} object", m_ScenePath));

        // ID文件夹內的SpriteName都一樣，只是有不同數字的trailing
        string strDirName = "Scene";

        // sky
        if (m_SkyID != skyid)
        {
            // The old tiles are destroyed before loading, so a failed load leaves that tile
            // missing.
            GameObject.Destroy(m_SkyObj[0]);
            GameObject.Destroy(m_SkyObj[1]);
            m_SkyID = skyid;
            // Used as a two-entry table: ox[0] = -20 and ox[1] = 940 are the x positions of the
            // first and second tile.
            Vector2 ox = new Vector2(-20, 940);
            for (int i = 0; i < 2; i++)
            {
                // A sky ID of "3" loads "Scene/SceneSky3_1" and "Scene/SceneSky3_2".
                string strName = string.Format("SceneSky{0}_{1}", skyid, (i + 1));
                string strLoadName = string.Format("{0}/{1}", strDirName, strName);
                UnityEngine.Object o = Resources.Load(strLoadName);
                if (o == null)
                {
                    Debug.LogError(string.Format("CSimpleScene::Load sky load file {0} fail", strLoadName));
                    continue;
                }

                m_SkyObj[i] = GameObject.Instantiate(o) as GameObject;
                if (m_SkyObj[i] == null)
                {
                    Debug.LogError(string.Format("CSimpleScene::Load Instantiate sky obj {0} fail", strLoadName));
                    continue;
                }

                m_SkyObj[i].name = strName;
                m_Sky[i] = m_SkyObj[i].GetComponent<tk2dSprite>();

                m_SkyObj[i].transform.parent = root.transform;
                // Translating by the difference from the current position puts tile i at x ox[i],
                // y 660 and the far scene z, as long as the tile is not rotated.
                m_SkyObj[i].transform.Translate(ox[i] - m_SkyObj[i].transform.position.x, 660 - m_SkyObj[i].transform.position.y, CGlobal.m_SceneFarZ - m_SkyObj[i].transform.position.z);
            }
        }

        // ground
        if (m_GroundID != groundid)
        {
            GameObject.Destroy(m_GroundObj[0]);
            GameObject.Destroy(m_GroundObj[1]);
            m_GroundID = groundid;
            Vector2 ox = new Vector2(-20, 940);
            for (int i = 0; i < 2; i++)
            {
                string strName = string.Format("SceneGround{0}_{1}", groundid, (i + 1));
                string strLoadName = string.Format("{0}/{1}", strDirName, strName);
                UnityEngine.Object o = Resources.Load(strLoadName);
                if (o == null)
                {
                    Debug.LogError(string.Format("CSimpleScene::Load load ground file {0} fail", strLoadName));
                    continue;
                }

                m_GroundObj[i] = GameObject.Instantiate(o) as GameObject;
                if (m_GroundObj[i] == null)
                {
                    Debug.LogError(string.Format("CSimpleScene::Load Instantiate ground obj {0} fail", strLoadName));
                    continue;
                }

                m_GroundObj[i].name = strName;
                
                m_Ground[i] = m_GroundObj[i].GetComponent<tk2dSprite>();

                m_GroundObj[i].transform.parent = root.transform;
                // Ground tiles use the same x positions as the sky, at y -20 and the near scene z.
                m_GroundObj[i].transform.Translate(ox[i] - m_GroundObj[i].transform.position.x, -20 - m_GroundObj[i].transform.position.y, CGlobal.m_SceneNearZ - m_GroundObj[i].transform.position.z);
            }
        }

        // 每個場景都會有這個，所以不用load的時候才有。
        if (m_SceneLine == null)
		{
			string strName = "SceneLine";
			string strLoadName = string.Format("{0}/{1}", strDirName, strName);
            UnityEngine.Object o = Resources.Load(strLoadName);
            if (o == null)
            {
                Debug.LogError(string.Format("CSimpleScene::Load load sceneline file {0} fail", strLoadName));
            }
            else
            {
                m_SceneLine = GameObject.Instantiate(o) as GameObject;
            }

			if (m_SceneLine == null)
			{
				Debug.LogError(string.Format("CSimpleScene::Load Instantiate ground obj {0} fail", strLoadName));
			}
			else
			{
				m_SceneLine.name = strName;
                m_SceneLine.SetActive(false);
			}
		}
		else
		{
            m_SceneLine.SetActive(false);
            m_EnableAngryLine = false;
        }

        // scene effect
        if (m_SceneEffect != sceneeffect)
		{
            GameObject.Destroy(m_SceneEffectObj);
            m_SceneEffect = sceneeffect;
            // clean
            if (m_SceneEffectObj != null)
			{
                GameObject.Destroy(m_SceneEffectObj);
            }
            // A null or empty effect name leaves no effect object; otherwise "Scene/Effect/" plus
            // the name is loaded.
            if (!string.IsNullOrEmpty(sceneeffect))
			{
                string path = strDirName + "/Effect/" + sceneeffect;
                UnityEngine.Object o = Resources.Load(path);
				if (o != null)
				{
                    m_SceneEffectObj = GameObject.Instantiate(o) as GameObject;
                    // The effect is centred at x 0 and y 0 at the scene effect z, and is not
                    // parented under the scene root.
                    m_SceneEffectObj.transform.Translate(-m_SceneEffectObj.transform.position.x, -m_SceneEffectObj.transform.position.y,
                        CGlobal.m_SceneEffectZ - m_SceneEffectObj.transform.position.z);
                }
				else
				{
                    Debug.LogError(string.Format("CSimpleScene::Load load scene effect file {0} fail", path));
                }
            }
        }

		return 0;
	}

	

	public void Destroy()
	{
		GameObject.Destroy(m_SkyObj[0]);
        GameObject.Destroy(m_SkyObj[1]); 
		GameObject.Destroy(m_GroundObj[0]);
        GameObject.Destroy(m_GroundObj[1]);
        GameObject.Destroy(m_SceneLine);
        GameObject.Destroy(m_SceneEffectObj);
	}

	/// <summary>
	/// Because of the early return, calling with true while the line is shown does not move it;
	/// hide it first to place it at a new x.
	/// </summary>
	public void EnableAngryLine(bool bEnable, float x)
	{
		// if a trial to enable it when it is already enabled then return
		if (m_EnableAngryLine == bEnable) return;

		if (bEnable)
		{
			if (m_SceneLine != null)
			{
                GameObject root = GameObject.Find(m_ScenePath);
                if (root == null) Debug.LogError(string.Format("CSimpleScene::Load fail to find {0} object", m_ScenePath));
				else m_SceneLine.transform.parent = root.transform;
                // Placed at the given x, at y 310 and the angry line z.
                m_SceneLine.transform.Translate(x - m_SceneLine.transform.position.x, 310 - m_SceneLine.transform.position.y, CGlobal.m_AngryLineZ - m_SceneLine.transform.position.z);
                // AngryLinePos keeps the last shown x and is not cleared when the line is hidden.
                m_AngryLinePos = x;
            }
		}

        m_EnableAngryLine = bEnable;
        if (m_SceneLine != null)
        {
            m_SceneLine.SetActive(m_EnableAngryLine);
        }
	}

    public void SetSceneEffect(string effectname)
    {
 

    }
}
