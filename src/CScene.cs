/*
 * Builds and animates a level's scrolling background from three prefab layers. LoadScene removes
 * any previous scene and picks the resource folder from the stage IDs. It places a far sprite that
 * follows the camera, plus two side-by-side copies each of the medium and near layers, which
 * CScroll slides so they loop. Normal stages also get a blinking exit symbol. Update(camera,
 * playerspeed) must be called every frame to move the layers, blink the exit symbol and advance
 * any alpha fade begun by TweenAlpha. show and blackcolor touch every layer object, so they need a
 * loaded scene.
 */
using System;
using System.Collections.Generic;
using tk2dRuntime.TileMap;
using UnityEngine;

public class CScene
{
    #region varaible for map scroll
    /// <summary>
    /// map scroll dynamic objects
    /// </summary>
    private List<CScroll>	m_ScrollList = new List<CScroll>();

    //scene of different Layers
    tk2dSprite		        m_Far;
    /// <summary>
    /// Each scrolling layer has a primary copy and a Next copy instantiated from the same prefab;
    /// CScroll keeps the Next copy one layer width to the right.
    /// </summary>
    tk2dStaticSpriteBatcher m_Medium;
    tk2dStaticSpriteBatcher m_MediumNext;
    tk2dStaticSpriteBatcher m_Near;
    tk2dStaticSpriteBatcher m_NearNext;

    /// <summary>
    /// Instantiated scene objects; Destroy destroys them and clears these fields.
    /// </summary>
    GameObject              m_FarGameObj;
    GameObject              m_MediumGameObj;
    GameObject              m_MediumNextGameObj;
    GameObject              m_NearGameObj;
    GameObject              m_NearNextGameObj;

    // is in black color
    private bool m_BlackColor = false;
    
    // distance the player can walk in the level
    private float m_LevelDistance = 1024;

    // exit symbol
    private GameObject m_ExitSymbol;

    // exit symbol blink impl
    private CBlink m_ExitBlink;
    public CBlink ExitBlink{get{ return m_ExitBlink; }}

    // whether the background layers are shown
    private bool m_bShow = true;

    // whether the player may leave the level
    private bool m_PlayerOutable = true;

    // tween alpha for far
    private CTweenAlpha<TweenColorTarget_tk2dSprite> m_TweenAlphaFar;
	#region BKUpdate
    /// <summary>
    /// State of the manual fade on the near and medium layers, run by BKUpdate: the alpha goes from
    /// m_SrcValue to m_DstValue over m_TotalTime seconds while m_RemainingTime counts down.
    /// </summary>
    private bool m_bStart = false;
    private float m_SrcValue;
    private float m_DstValue;
    private float m_TotalTime;
    private float m_RemainingTime;

    #endregion

    #endregion

    #region scene offsets
    // Line hieght1 , height of the line 1 level
    private static float m_LineHeight1 = 45+CGlobal.m_Offset; // 地面高度
    /// <summary>
    /// Starts at 45 + 30 = 75.
    /// </summary>
    public static float LineHeight1 { get { return m_LineHeight1; } set { m_LineHeight1 = value; } }

    // Line hieght2 , height of the line 2 level
    private static float m_LineHeight2 = 101+CGlobal.m_Offset; // 地面高度
    /// <summary>
    /// Starts at 101 + 30 = 131.
    /// </summary>
    public static float LineHeight2 { get { return m_LineHeight2; } set { m_LineHeight2 = value; } }

    /// <summary>
    /// Layer speed given to the medium layer's CScroll; the near layer gets 0.
    /// </summary>
    private static float m_MediumLayerSpeed = 100;
    /// <summary>
    /// Built once from LineHeight1 when the class is initialized, giving (100, 75); setting
    /// LineHeight1 later does not change it.
    /// </summary>
    private static Vector2 m_InitPoint = new Vector2(100, m_LineHeight1);
    public static Vector2 InitPoint { get { return m_InitPoint; } }
    #endregion

    #region interface region
    // width of the near layer
    public float GetWidth()
    {
        // Returns 0 before a scene is loaded, and otherwise the world width of the primary near
        // copy.
        if (m_Near != null)
        {
            return (m_Near.renderer.bounds.size.x);
        }
        return 0;
    }

    // get or set level distance, far distance in a single level
    public float LevelDistance
    {           
        get
        {
            return m_LevelDistance;
        }
        set
        {
            m_LevelDistance = value;
            // Setting this moves an existing exit symbol to x = LevelDistance - 58, so 2048 puts
            // it at 1990. LoadScene places a new symbol at exactly LevelDistance, so the value set
            // before loading decides where the symbol starts.
            if(m_ExitSymbol != null)
            {
                // 離式調整位置
                m_ExitSymbol.transform.Translate(m_LevelDistance - m_ExitSymbol.transform.position.x - 58, 0, 0);
            }
        }
    }

    // get or set if player in out
    public bool PlayerOutable
    {
        get
        {
            return m_PlayerOutable;
        }

        set
        {
            m_PlayerOutable = value;
        }
    }

    // to set active of sprite medium next
// using in cutscene
    public bool MediumNextActive
    {
        get
        {
            // Affects only the Next medium copy, and reads false when no scene is loaded.
            if(m_MediumNext != null)
                return m_MediumNext.gameObject.activeSelf;
            return false;
        }
        set
        {
            if(m_MediumNext != null)
                m_MediumNext.gameObject.SetActive(value);
        }
    }
    #endregion
    #region life cycle
    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Moves every scroll layer first, then the blink and the far tween; the near/medium fade runs
    /// when either of those layers exists.
    /// </summary>
    public void Update(CGameLevelCamera camera, float playerspeed)
    {
        foreach (CScroll item in m_ScrollList)
		{
            item.Update(camera, playerspeed);
		}
        if(m_ExitBlink != null)
        {
            m_ExitBlink.Update();
        }
        
        if (m_TweenAlphaFar != null) m_TweenAlphaFar.Update();
        if (m_Near != null || m_Medium != null) BKUpdate();
    }

	// use MainStageID m_StageID.
	// SubStageID m_SubStageID, at the downside . 0 at right... 
    // if SubStageID == 10, it is boss level image, MainStageID is useless
    public void LoadScene(int MainStageID, int SubStageID)
    {
        // Clears the previous scene so that repeated loads do not leave layers behind.
        Destroy();

        string path = "Scene/";
        // SubStageID 10 reads Scene/boss whatever the main ID; main stage 0 reads Scene/1;
        // otherwise the folder is Scene/ plus the main ID, so stage (3, 2) reads Scene/3/Far,
        // Scene/3/Medium and Scene/3/Near.
        if(SubStageID == 10)
        {
            path += "boss";
        }
        else if(MainStageID == 0)
        {
            path += 1;
        }
        else
        {
            path += MainStageID;
        }
        

		m_FarGameObj = Resources.Load (path + "/Far") as GameObject;
		// 遠景

			m_FarGameObj = UnityEngine.Object.Instantiate(m_FarGameObj) as GameObject;
			m_Far = m_FarGameObj.GetComponent<tk2dSprite> ();

           // 讓底端給對齊
           float offsetY = 320f - m_Far.GetBounds().size.y;
            // Moves the far sprite to x 0, y = 320 minus its height, and Z = CGlobal.m_SceneFarZ
            // (740); a sprite 400 high ends at y -80.
            m_Far.transform.Translate(-m_Far.transform.position.x, offsetY-m_Far.transform.position.y, CGlobal.m_SceneFarZ - m_Far.transform.position.z);

			// The far layer uses follow mode, so it takes the camera's x every frame.
			CScroll scroll = new CScroll (m_FarGameObj);
			if(scroll != null)
			{
				m_ScrollList.Add(scroll);
			}

        // 中間景
	    UnityEngine.Object	pMediumObj = Resources.Load(path + "/Medium");

        // The medium prefab is loaded once and instantiated twice, which gives the two copies at Z
        // 730.
        m_MediumGameObj = UnityEngine.Object.Instantiate(pMediumObj) as GameObject;
			m_Medium = m_MediumGameObj.GetComponent<tk2dStaticSpriteBatcher> ();
			m_Medium.transform.Translate(-m_Medium.transform.position.x, m_Medium.transform.position.y, CGlobal.m_SceneMediumZ - m_Medium.transform.position.z);

            m_MediumNextGameObj = UnityEngine.Object.Instantiate(pMediumObj) as GameObject;
            m_MediumNext = m_MediumNextGameObj.GetComponent<tk2dStaticSpriteBatcher>();
            m_MediumNext.transform.Translate(-m_MediumNext.transform.position.x, m_MediumNext.transform.position.y, CGlobal.m_SceneMediumZ - m_MediumNext.transform.position.z);

			// With layer speed 100 and a player speed of 300, a medium layer 1000 wide cycles
			// every 1500 units of camera travel. During a cycle it moves a third as fast as the
			// camera, so it falls one width behind the view before the pair steps forward.
			scroll = new CScroll (m_MediumGameObj, m_MediumNextGameObj, m_MediumLayerSpeed, m_Medium.renderer.bounds.size.x);
			if(scroll != null)
			{
				m_ScrollList.Add(scroll);
			}

		// 前景   
			m_NearGameObj = Resources.Load (path + "/Near") as GameObject;

			m_NearGameObj = UnityEngine.Object.Instantiate(m_NearGameObj) as GameObject;
			m_Near = m_NearGameObj.GetComponent<tk2dStaticSpriteBatcher> ();
			// Near copies sit at Z 720, below the medium 730 and far 740.
			m_Near.transform.Translate(-m_Near.transform.position.x, -m_Near.transform.position.y, CGlobal.m_SceneNearZ - m_Near.transform.position.z);

			m_NearNextGameObj = Resources.Load (path + "/Near") as GameObject;
			m_NearNextGameObj = UnityEngine.Object.Instantiate(m_NearNextGameObj) as GameObject;
			m_NearNext = m_NearNextGameObj.GetComponent<tk2dStaticSpriteBatcher> ();
			m_NearNext.transform.Translate(-m_NearNext.transform.position.x, -m_NearNext.transform.position.y, CGlobal.m_SceneNearZ - m_NearNext.transform.position.z);

			// Width minus one makes the two near copies overlap by a pixel. Speed 0 keeps the near
			// layer fixed in the world: with width 1023 and the camera at 1500, the copies sit at
			// 1023 and 2046 and only jump by whole widths.
			scroll = new CScroll (m_NearGameObj, m_NearNextGameObj, 0, m_Near.renderer.bounds.size.x - 1 /*1 pixel*/);
			if(scroll != null)
			{
				m_ScrollList.Add(scroll);
			}
// 離式符號
            if(SubStageID < 10 /*boss*/ && MainStageID != 0 /* OPENING*/)
            {
              // Only normal stages get an exit symbol, which excludes the boss (SubStageID 10) and
              // main stage 0.
              m_ExitSymbol = Resources.Load("Item/Symbol_EXIT") as GameObject;
                  // After instantiation the symbol moves to x = LevelDistance and y 153, and its Z
                  // rises by 1 from the prefab's.
                  m_ExitSymbol = UnityEngine.Object.Instantiate(m_ExitSymbol) as GameObject;
                  // 離式調整位置
                  m_ExitSymbol.transform.Translate(LevelDistance - m_ExitSymbol.transform.position.x, 153 - m_ExitSymbol.transform.position.y, 1);
                  m_ExitBlink = new CBlink(m_ExitSymbol);
            }
    }
    /// <summary>
    /// Each object is checked for null, so a call with nothing loaded only clears the scroll list,
    /// tween and blink.
    /// </summary>
    public void Destroy()
    {
		// The scroll list, the far layer's tween and the exit blink are cleared first so Update
		// never drives destroyed objects. Unity destroys objects at the end of the frame.
		m_ScrollList.Clear ();
        m_TweenAlphaFar = null;
        m_ExitBlink = null;
        // 遠景
        if (m_FarGameObj != null)
        {
			UnityEngine.Object.Destroy(m_FarGameObj);
			m_FarGameObj = null;
        }
        // 中間景
        if (m_MediumGameObj != null)
        {
			UnityEngine.Object.Destroy(m_MediumGameObj);
			m_MediumGameObj = null;
        }
        if (m_MediumNextGameObj != null)
        {
			UnityEngine.Object.Destroy(m_MediumNextGameObj);
			m_MediumNextGameObj = null;
        }
        // 近景
        if (m_NearGameObj != null)
        {
			UnityEngine.Object.Destroy(m_NearGameObj);
			m_NearGameObj = null;
        }
        if (m_NearNextGameObj != null)
        {
			UnityEngine.Object.Destroy(m_NearNextGameObj);
			m_NearNextGameObj = null;
        }

        // 離式符號
        if(m_ExitSymbol != null)
        {
            UnityEngine.Object.Destroy(m_ExitSymbol);
            m_ExitSymbol = null;
        }
    }
    #endregion
    #region blackcolor
    public bool show
    {
        get
        {
            return m_bShow;
        }
        set
        {
            // An unchanged value returns early; otherwise all five layer objects are switched,
            // which needs a loaded scene.
            if (m_bShow == value) return;
            m_bShow = value;

            m_FarGameObj.SetActive(value);
            m_MediumGameObj.SetActive(value);
            m_MediumNextGameObj.SetActive(value);
            m_NearGameObj.SetActive(value);
            m_NearNextGameObj.SetActive(value);
        }
    }

    public bool blackcolor
    {
        get
        {
            return m_BlackColor;
        }
        set
        {
            // The far sprite is tinted directly and the four batched layers go through
            // _SetSpriteBatcherColor. A later fade in BKUpdate sets the batched layers to white
            // with an alpha, which replaces a black tint on them.
            if (m_BlackColor == value) return;
            m_BlackColor = value;
            if (m_BlackColor)
            {
                m_Far.color = Color.black;
                _SetSpriteBatcherColor(m_Medium, Color.black);
                _SetSpriteBatcherColor(m_MediumNext, Color.black);
                _SetSpriteBatcherColor(m_Near, Color.black);
                _SetSpriteBatcherColor(m_NearNext, Color.black);
            }
            else
            {
                m_Far.color = Color.white;
                _SetSpriteBatcherColor(m_Medium, Color.white);
                _SetSpriteBatcherColor(m_MediumNext, Color.white);
                _SetSpriteBatcherColor(m_Near, Color.white);
                _SetSpriteBatcherColor(m_NearNext, Color.white);
            }
        }
    }
    /// <summary>
    /// Sets every batched sprite's color, then rebuilds the batcher only when it holds at least one
    /// sprite, so the new colors reach its mesh.
    /// </summary>
    private void _SetSpriteBatcherColor(tk2dStaticSpriteBatcher obj, Color color)
    {
        bool bModified = false;
        foreach (tk2dBatchedSprite item in obj.batchedSprites)
        {
            item.color = color;
            bModified = true;
        }
        if (bModified)
            obj.Build();
    }
    #endregion
    #region　UI bk effect
    /// <summary>
    /// Starts an alpha fade from src to dst over sec seconds. The far layer's tween object is
    /// created once and restarted on each call, while BKUpdate fades the near and medium layers and
    /// needs both of them present.
    /// </summary>
    public void TweenAlpha(float src, float dst, float sec)
    {
        // nothing to tween without the far layer
        if (m_Far == null) return;
        if (m_TweenAlphaFar == null)
        {
            m_TweenAlphaFar = new CTweenAlpha<TweenColorTarget_tk2dSprite>(new TweenColorTarget_tk2dSprite(m_Far));
        }
        m_TweenAlphaFar.Init(src, dst, sec, 1);

        if (m_Near == null || m_Medium == null) return;
        m_SrcValue = src;
        m_DstValue = dst;
        m_TotalTime = m_RemainingTime = sec;
        m_bStart = true;
    }

    /// <summary>
    /// Jumps both fades to their end values at once.
    /// </summary>
    public void FinishTween()
    {
        if (m_TweenAlphaFar != null) m_TweenAlphaFar.Finish();
        if (m_Near != null && m_Medium != null) BKFinish();
    }

    /// <summary>
    /// Linear fade: with src 0, dst 1 and 2 seconds, after 0.5 seconds the remaining time is 1.5
    /// and the alpha is 0 + 0.5 × 1 / 2 = 0.25. When time runs out the exact dst is written and the
    /// fade stops. A duration of 0 reaches that branch on the first update, so the division never
    /// sees a zero total.
    /// </summary>
    private void BKUpdate()
    {
        if(m_bStart)
        {
            m_RemainingTime -= Time.deltaTime;
            if(m_RemainingTime <= 0)
            {
                Color color = new Color(1, 1, 1, m_DstValue);
                // Near and medium are faded with their next copies, so both halves of a scrolling
                // layer match.
                _SetSpriteBatcherColor(m_Near, color);
                _SetSpriteBatcherColor(m_Medium, color);
                _SetSpriteBatcherColor(m_NearNext, color);
                _SetSpriteBatcherColor(m_MediumNext, color);
                m_bStart =  false;
            }
            else
            {
                float v = m_SrcValue + (m_TotalTime - m_RemainingTime) * (m_DstValue - m_SrcValue) / m_TotalTime;
                Color color = new Color(1, 1, 1, v);
                _SetSpriteBatcherColor(m_Near, color);
                _SetSpriteBatcherColor(m_Medium, color);
                _SetSpriteBatcherColor(m_NearNext, color);
                _SetSpriteBatcherColor(m_MediumNext, color);
            }
        }
    }
    /// <summary>
    /// Writes the end alpha only while a fade is running; otherwise colors are left alone.
    /// </summary>
    public void BKFinish()
    {
        if(m_bStart)
        {
            Color color = new Color(1, 1, 1, m_DstValue);
            _SetSpriteBatcherColor(m_Near, color);
            _SetSpriteBatcherColor(m_Medium, color);
            _SetSpriteBatcherColor(m_NearNext, color);
            _SetSpriteBatcherColor(m_MediumNext, color);
            m_bStart =  false;
        }
    }
    #endregion
}
