/*
 * Base class for one UI screen. Launch loads a prefab from UI/Widget using the subclass's prefab
 * name, adds a fade overlay and passes the new instance to _OnCreate; Shutdown destroys it.
 * Subclasses supply the prefab name and lifecycle hooks. They can also register per-frame binders
 * with SetLabel and similar methods, which Update runs after _Update. The input helpers switch the
 * colliders under the instance on and off. FadeIn and FadeOut play a TweenColor on the overlay's
 * black child. CGameUIBase calls Launch, then RestoreStatus and SetDepth, then Update each frame,
 * and finally Shutdown.
 */
using UnityEngine;

public abstract class CUIStage
{
	protected GameObject _Hud;
    protected GameObject m_BlackBoardAnchor;
	protected CUIArgument m_Argument;
	/// <summary>
	/// This is the overlay's black child. It stays null if Launch returns before finding it, and
	/// then the fade methods do nothing.
	/// </summary>
	GameObject m_Black = null;
	GameObject m_LoadingObj = null;
    bool m_Loading = false;
	/// <summary>
	/// Only set when Launch runs to its end. An early return after a load failure leaves it false.
	/// </summary>
	protected bool m_Initialed = false;
    public bool Initialed
    {
        get { return m_Initialed; }
    }

    public string Name
    {
        get { return _GetPrefabName(); }
    }

	public GameObject gameObject
	{
		get { return _Hud; }
	}

    bool m_bNeedTween = true;
    public bool NeedTween
    {
        get { return m_bNeedTween; }
        set { m_bNeedTween = value; }
    }

    public bool loading
    {
        get { return m_Loading; }
    }

    public void Update()
    {
        _Update();

        // Binders registered through _PushUpdateQueue run every frame, after the subclass's own
        // _Update.
        if (_UIUpdate != null)
            _UIUpdate();
    }

    protected abstract string _GetPrefabName();

    protected virtual void _OnEnter()
    {
    }
    
    protected virtual void _OnCreate(GameObject prefab, CUIArgument argu)
    {
    }
    
    protected virtual void _OnLeave()
    {
    }
    
    protected virtual void _Update()
    {
    }

    protected virtual void _OnEscape()
    {
    }
    
    public void Launch(CUIArgument argument)
    {
        // Drops binders left from an earlier launch of this instance before _OnCreate registers
        // new ones.
        _UIUpdate = null;

        // _OnEnter runs before the prefab is instantiated, so _Hud is not yet set during that
        // call.
        _OnEnter();

        string strPrefabName = _GetPrefabName();
		string layout = "UI/Widget/" + strPrefabName;
        Object obj = Resources.Load(layout);
        if (obj == null)
        {
            Debug.LogError(string.Format("CUIStage::Launch load ui layout fail (0) {0}", layout));
            return;
        }

        _Hud = Object.Instantiate(obj) as GameObject;
		if (!_Hud)
		{
            Debug.LogError(string.Format("CUIStage::Launch load ui layout fail (1) {0}", layout));
			return;
		}
        _Hud.name = strPrefabName;

        m_BlackBoardAnchor = NGUITools.AddChild(_Hud, Resources.Load("UI/Component/FadeInOutObj") as GameObject);
        if (!m_BlackBoardAnchor)
        {
            Debug.LogError(string.Format("CUIStage::Launch load fadeinout object fail"));
            return;
        }

        // Places the overlay at local z -5. ShowLoading places its own object at -2.
        m_BlackBoardAnchor.transform.localPosition = new Vector3(m_BlackBoardAnchor.transform.localPosition.x, m_BlackBoardAnchor.transform.localPosition.y, -5);
        m_BlackBoardAnchor.name = "FadeInOutObj";

        // The black child is found by hierarchy path. This only works because the instance was
        // renamed to the prefab name just above.
        m_Black = GameObject.Find(strPrefabName+"/FadeInOutObj/black");
		if (!NeedTween)
		{
		    NGUITools.SetActive(m_Black, false);
		}

        // When the safe-region option is off, only the first direct child named ReferenceAnchor is
        // deactivated.
        if(!CGlobal.IsUISafeRegionEnabled)
        {
            foreach(Transform t in _Hud.transform)
            {
                if(t.name == "ReferenceAnchor")
                {
                    t.gameObject.SetActive(false);
                    break;
                }
            }
        }

        if (_Hud)
        {
			// Binds every UIAnchor in the instance to the camera on the object named NGUICamera.
			// That object must exist, or the GetComponent call fails.
			GameObject tar = GameObject.Find("NGUICamera");
			Camera cam = tar.GetComponent<Camera>();
			
			UIAnchor[] anchors = _Hud.GetComponentsInChildren<UIAnchor>();
			foreach (UIAnchor anchor in anchors)
				anchor.uiCamera = cam;

            _OnCreate(_Hud, argument);

            // Stretches the black overlay to cover the whole screen, after the subclass has set up
            // its widgets.
            CGameUIBase.SetFullScreenSize(m_Black);
            m_Initialed = true;
        }
    }

    public void Escape()
    {
        _OnEscape();
    }

	public void Shutdown()
	{
		// _OnLeave runs after _Hud has been cleared, so subclass cleanup cannot reach the instance
		// through _Hud.
		Object.Destroy(_Hud);
		_Hud = null;
		_OnLeave();

		_UIUpdate = null;
	}
    
    protected delegate void UIUpdateHandler();
    protected event UIUpdateHandler _UIUpdate;

    protected void _PushUpdateQueue(UIUpdateHandler handler)
    {
        // Binders accumulate here. They are only cleared by Launch and Shutdown.
        this._UIUpdate += handler;
    }

    public void SetLabel(UILabel text, System.Func<string> provider)
    {
        // The provider is called every frame rather than once, so the label follows values that
        // change.
        this._PushUpdateQueue(delegate()
        {
            text.text = provider();
        });
    }

    public void SetLabel1(UILabel text, System.Func<UILabel, string> provider)
    {
        this._PushUpdateQueue(delegate()
        {
            provider(text);
        });
    }
    
    public void SetProgressbar(UISlider ui, System.Func<float> provider)
    {
        this._PushUpdateQueue(delegate()
        {
            ui.sliderValue = provider();
        });
    }
    
    public void SetSprite(UISprite sprite, System.Func<string> provider)
    {
        this._PushUpdateQueue(delegate()
        {
            sprite.spriteName = provider();
        });
    }
    
    public void SetSpritePos(UISprite sprite, System.Func<float> provider)
    {
        this._PushUpdateQueue(delegate()
           {
			   // Only x is driven; y and z are set back to 0 every frame.
			   sprite.transform.localPosition = new Vector3(provider(), 0, 0);
           });
    }

    public void SetButtonSprite(GameObject button, string normal, string press)
    {
        CGameButton comp = button.GetComponent<CGameButton>();
        comp.NormalSprite = normal;
        comp.PressSprite = press;
    }

    public void SetButtonMessage(UIButtonMessage bm, GameObject go, string functionName)
    {
        if (bm == null)
        {
            Debug.LogWarning(string.Format("CUIStage::SetButtonMessage bm is null, functin name = {0}", functionName));
            return;
        }
        bm.target = go;
        bm.functionName = functionName;
    }

    public void EnableAllInput(bool enable)
    {
        BoxCollider[] bcs = _Hud.GetComponentsInChildren<BoxCollider>();
        CGameButton cg = null;
        foreach (BoxCollider bc in bcs)
        {
            cg = bc.gameObject.GetComponent<CGameButton>();
            // When enabling, buttons flagged disableClick are skipped so they stay off. When
            // disabling, every collider is switched off.
            if (cg != null && cg.disableClick && enable)
            { continue;}
            bc.enabled = enable;
        }
    }

    public void HideInput(string obj)
    {
        // Only the first collider object with the given name is hidden; other objects with the
        // same name are left as they are.
        BoxCollider[] bcs = _Hud.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider bc in bcs)
        {
            if(bc.gameObject.name == obj)
            {
                bc.gameObject.SetActive(false);
                break;
            }
        }
    }

    public void ShowInput(string obj)
    {
        BoxCollider[] bcs = _Hud.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider bc in bcs)
        {
            if(bc.gameObject.name == obj)
            {
                bc.gameObject.SetActive(true);
                break;
            }
        }
    }

    public void HideAllInput()
    {
        BoxCollider[] bcs = _Hud.GetComponentsInChildren<BoxCollider>();
        // Deactivates the whole object that holds each collider, not just the collider, so its
        // visuals disappear too.
        foreach (BoxCollider bc in bcs)
        {
            bc.gameObject.SetActive(false);
        }
    }

    public void ShowAllInput()
    {
        BoxCollider[] bcs = _Hud.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider bc in bcs)
        {
            bc.gameObject.SetActive(true);
        }
    }

    public void SetDepth(int depth)
    {
        if (_Hud != null)
        {
            UIAnchor[] anchors = _Hud.GetComponentsInChildren<UIAnchor>();
            foreach (UIAnchor anchor in anchors)
                    anchor.transform.localPosition = new Vector3(anchor.transform.localPosition.x, anchor.transform.localPosition.y, anchor.transform.localPosition.z + depth);
        }
    }

	public void FadeIn()
	{
        if (m_Black != null)
        {
        NGUITools.SetActive(m_Black, true);
		TweenColor tw = m_Black.GetComponent<TweenColor>();
		// Resetting before Play restarts the fade from its beginning each time.
		tw.Reset();
		tw.Play(true);
		}
	}

    public void FadeIn(float second)
    {
        if (m_Black != null)
        {
            NGUITools.SetActive(m_Black, true);
            TweenColor tw = m_Black.GetComponent<TweenColor>();
            // The new duration stays on the tween. A later parameterless FadeIn reuses it, and
            // FadeOut overwrites it with 0.5 seconds.
            tw.duration = second;
            tw.Reset();
            tw.Play(true);
        }
    }

	public void FadeOut()
	{
        if (m_Black != null)
        {
        NGUITools.SetActive(m_Black, true);
		TweenColor tw = m_Black.GetComponent<TweenColor>();

		tw.duration = 0.5f;
		// The tween plays in reverse without a reset, so it runs back from wherever it currently
		// stands.
		tw.Play(false);
		}
	}
	
	/// <summary>
	/// Hiding only deactivates the loading object; showing again replaces it with a new one.
	/// </summary>
	public void ShowLoading(bool bValue)
	{
        m_Loading = bValue;
        if (m_Loading)
		{
            // Any earlier loading object, including a hidden one, is destroyed before a new one is
            // added.
            if (m_LoadingObj != null)
                Object.Destroy(m_LoadingObj);
            m_LoadingObj = NGUITools.AddChild(_Hud, Resources.Load("UI/Component/LoadingObj") as GameObject);

			if (!m_LoadingObj)
			{
            	Debug.LogError(string.Format("CUIStage::ShowLoading load LoadingObj object fail"));
            	return;
			}
			
			m_LoadingObj.transform.localPosition = new Vector3(m_LoadingObj.transform.localPosition.x, m_LoadingObj.transform.localPosition.y, -2);
		}
        else
        {
		    if (m_LoadingObj != null)
		    {
                m_LoadingObj.SetActive(false);
		    }
        }
	}


    // Static Util function
	public static GameObject LoadPrefab(GameObject parent, string Subfolder, string fn)
	{
        string name;
        // With subfolder A and file B, the path is UI/Component/A/B; with an empty subfolder, it
        // is UI/Component/B.
        if (!string.IsNullOrEmpty(Subfolder))
        {
            name = string.Format("UI/Component/{0}/{1}", Subfolder, fn);
        }
        else
        {
            name = string.Format("UI/Component/{0}", fn);
        }
		Object obj = Resources.Load(name);
		GameObject go = null;
		if (obj != null)
		{
			go = Object.Instantiate(obj) as GameObject;
		}
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			// Divides the prefab's local scale by 320 once it is parented, so a prefab scaled 320
			// ends up at scale 1.
			t.localScale /= 320.0f;
			go.layer = parent.layer;
		}

		// A failed load and a failed cast both log this error and return null. A null parent only
		// leaves the object unparented.
		if (go == null)
        {
			Debug.LogError(string.Format("CUIStage::LoadPrefab load object {0} fail", name));
        }

		return go;
	}

	public abstract void RestoreStatus();
}
