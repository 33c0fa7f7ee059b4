/*
 * Shows a one-off or looping animated effect built from a tk2d sprite animation loaded from
 * Resources. Init creates a root GameObject and a child that holds the tk2dAnimatedSprite, loads
 * the animation, plays the "sfx" or "sfxloop" clip and moves the sprite to the given point.
 * Facing, flip and loop settings made before Init are stored and applied at that point. The owner
 * must call Update every frame: it counts down the lifetime, starts an alpha fade near the end,
 * spins the child and ticks the tweens. Playing shows or hides the child, and a completed
 * animation clears it.
 */
using UnityEngine;

public class CSfx
{
    protected tk2dAnimatedSprite m_Sprite;
    /// <summary>
    /// The root carries position and facing rotation; the child carries the sprite, scale, spin and
    /// active state.
    /// </summary>
    protected GameObject m_RootGameObject;
    protected GameObject m_GameObject;

    float m_Scale = 1;
    bool m_bPlaying = false;
    bool m_bLoop = false;
    /// <summary>
    /// Lifetime in seconds, one hour by default. The six-argument Init replaces it, and a value of
    /// 0 or less turns off the countdown, fade and spin in Update.
    /// </summary>
    float m_Duration = 60 * 60;
    bool m_bAutoDel = false;

    Vector2 m_FaceDir = new Vector2(1, 0);
    float m_RotateSpeed = 0;

    /// <summary>
    /// Seconds before the end of the lifetime at which the fade starts; 0 disables fading.
    /// </summary>
    float m_FadeOutTime = 0;
    /// <summary>
    /// Stops the fade tween from being added again on later frames.
    /// </summary>
    bool m_bBeginFade = false;

    // Tween
    CTweenManager m_TweenManager;

    bool m_bFaceRight = true;

    public float Scale
    {
        get { return m_Scale; }
        set
        {
            m_Scale = value;

            if (m_GameObject)
            {
                m_GameObject.transform.localScale = new Vector3(m_Scale, m_Scale, 1);
            }
        }
    }

    public bool Playing
    {
        get { return m_bPlaying; }
        set
        {
            m_bPlaying = value;
            // Dereferences m_GameObject, so Playing can only be set after Init has created the
            // child.
            m_GameObject.SetActive(m_bPlaying);
        }
    }

    public bool Loop
    {
        get { return m_bLoop; }
        set
        {
            if (m_bLoop == value)
                return;

            m_bLoop = value;
            // Before Init only the flag is kept; Init plays the matching clip.
            if (m_Sprite == null)
                return;
            // After Init, changing Loop switches the sprite to the other clip at once.
            if (m_bLoop)
            {
                m_Sprite.Play("sfxloop");
            }
            else
            {
                m_Sprite.Play("sfx");
            }
        }
    }


    public Vector2 FaceDir
    {
        get { return m_FaceDir; }
        set
        {
            if (m_FaceDir == value)
                return;

            m_FaceDir = value;

            if (m_Sprite != null)
            {
                // Rotates the root, so the child and its sprite turn with it.
                float angle = CMath.SAngle(new Vector2(1, 0), m_FaceDir);
                m_RootGameObject.transform.eulerAngles = new Vector3(0, 0, angle);
            }
        }
    }

    public bool AutoDel
    {
        get { return m_bAutoDel; }
        set { m_bAutoDel = value; }
    }

    public float RotateSpeed
    {
        get { return m_RotateSpeed; }
        set { m_RotateSpeed = value; }
    }

    public float FadeOutTime
    {
        get { return m_FadeOutTime; }
        set { m_FadeOutTime = value; }
    }

    public void Destroy()
    {
        GameObject.Destroy(m_RootGameObject);
    }

    public Transform transform
    {
        get
        {
            if (m_RootGameObject != null)
                return m_RootGameObject.transform;
            return null;
        }
    }

    public GameObject gameobject
    {
        get { return m_RootGameObject; }
    }

    public tk2dAnimatedSprite sprite
    {
        get { return m_Sprite; }
    }

    /// <summary>
    /// Reads the root's name, so it needs Init first.
    /// </summary>
    public string name
    {
        get { return m_RootGameObject.name;}
    }

    private CTweenManager TweenManager
    {
        get
        {
            if (m_TweenManager == null)
            {
                m_TweenManager = new CTweenManager();
            }
            return m_TweenManager;
        }
    }

	//============================================================

    // Common Init.
    public int Init(string sPathTag, string sName, float x, float y, int LineNum = 0)
    {
		// Existing objects are reused on a repeated Init, which reloads the animation into the
		// same sprite.
		if (m_RootGameObject == null)
		{
	        m_RootGameObject = new GameObject(sName);
		}

        if (m_GameObject == null)
        {
            m_GameObject = new GameObject(sName);
            m_GameObject.transform.parent = m_RootGameObject.transform;

            m_Sprite = m_GameObject.AddComponent<tk2dAnimatedSprite>();

            // FaceDir and FaceRight may be set before Init; they are applied once the sprite exists.
            m_RootGameObject.transform.eulerAngles = new Vector3(0, 0, CMath.SAngle(new Vector2(1, 0), m_FaceDir));
            if (!m_bFaceRight)
                m_Sprite.FlipX();
        }

        string sPath = sPathTag + sName;
        // The path is the plain concatenation, so a tag of "Sfx/" and a name of "Hit" load
        // "Sfx/Hit".
        m_Sprite.anim = Resources.Load(sPath, typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
        if (m_Sprite.anim == null)
        {
            Debug.LogWarning(string.Format("CSfx::Init load sfx {0} fail", sPath));
            // On failure it returns -1 before anything is played, positioned or shown.
            return -1;
        }
        // The sprite collection comes from the first frame of the first clip, so the animation
        // needs at least one clip with one frame.
        m_Sprite.Collection = m_Sprite.anim.clips[0].frames[0].spriteCollection;
        m_Sprite.Build();

        if (m_bLoop)
        {
            m_Sprite.Play("sfxloop");
        }
        else
        {
            m_Sprite.Play("sfx");
        }
        // When the clip completes, OnAnimationComplete sets Playing to false, which hides the
        // child.
        m_Sprite.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.OnAnimationComplete);

        // Each line number moves the effect by m_LineOffset in z from m_SfxZ, so effects on
        // different lines sit at different depths.
        float z = CGlobal.m_SfxZ + CGlobal.m_LineOffset * LineNum;
        // Translate by the difference in world space moves the root so the sprite lands at (x, y, z)
        // whatever its current position and facing.
        transform.Translate(x - m_Sprite.transform.position.x, y - m_Sprite.transform.position.y, z - m_Sprite.transform.position.z, Space.World);

		Playing = true;

		return 0;
    }

    public int Init(string sPathTag, string sName, float x, float y, float sec, int LineNum)
    {
        // The lifetime is set only when the common Init succeeds.
        int ret = Init(sPathTag, sName, x, y, LineNum);
        if (ret < 0)
		{
            return ret;
		}

        m_Duration = sec;
        return 0;
    }

    /// <summary>
    /// Restarts the clip that matches Loop and shows the child; it depends on Init, because the
    /// Playing setter needs the child object.
    /// </summary>
    public void Play()
    {
        if (m_bLoop)
        {
            if (m_Sprite != null)
            {
			    m_Sprite.Play("sfxloop");
            }
        }
        else
        {
            if (m_Sprite != null)
            {
                m_Sprite.Play("sfx");
            }
        }

		this.Playing = true;
    }

    public bool FaceRight
    {
        get { return m_bFaceRight; }
        set
        {
            // FlipX toggles the sprite, so each real change flips once; the early return stops
            // repeated sets from flipping it back.
            if (m_bFaceRight == value) return;

            m_bFaceRight = value;

            if (m_Sprite != null)
            {
                m_Sprite.FlipX();
            }
        }
    }
    
    public void OnAnimationComplete(tk2dAnimatedSprite sprite, int clipId)
    {
        this.Playing = false;
    }

	public bool IsShow()
	{
		if (m_GameObject == null)
			return false;
		return m_GameObject.activeSelf;
	}

	public void Show(bool bEnable)
	{
		if (m_GameObject != null)
		{
			m_GameObject.SetActive(bEnable);
		}
	}

    public bool IsInsideScreen()
    {
        if (m_Sprite == null)
            return false;

        // The screen's left edge comes from the camera's parent x and its width from the camera's
        // scaled resolution; only the horizontal direction is checked.
        tk2dCamera c = CUniverse.Inst.Camera.tk2dCamera;
        float width = c.ScaledResolution.x;
        float screenLeft = c.transform.parent.position.x;
        float screenRight = screenLeft + width;

        // Abs keeps the half width positive even when the sprite is flipped or negatively scaled.
        float halfwidth = Mathf.Abs(m_Sprite.GetBounds().size.x * 0.5f);
        float left = m_Sprite.transform.position.x - halfwidth;
        float right = m_Sprite.transform.position.x + halfwidth;
        return CMath.IsInside(left, right, screenLeft, screenRight);
    }

	//================================================
    public void Update()
    {
        // duration
        if (m_Duration > 0 && m_bPlaying)
        {
            m_Duration -= Time.deltaTime;
            if (m_Duration <= 0.0f)
            {
                // Only the flag is cleared here; the child's active state is left as it is.
                m_bPlaying = false;
            }
            else
            {
                // fadeout
                if (m_FadeOutTime > 0 && m_Duration <= m_FadeOutTime && !m_bBeginFade)
                {
                    m_bBeginFade = true;
                    var action = new CTweenAlpha<TweenColorTarget_tk2dSprite>(new TweenColorTarget_tk2dSprite(m_Sprite));
                    action.Init(1.0f, 0f, m_FadeOutTime, 1);
                    TweenManager.Add("CTweenAlpha", action);
                }
            }

            // Spin runs only while the countdown is active, at RotateSpeed degrees per second on
            // the child.
            if (m_RotateSpeed > 0)
            {
                m_GameObject.transform.Rotate(new Vector3(0, 0, m_RotateSpeed * Time.deltaTime));
            }
        }

        // update tween
        if (m_TweenManager != null)
        {
            // Tweens keep being ticked after playing stops.
            m_TweenManager.Update();
        }
    }

    public void TweenTranslateY(float src, float dst, float sec)
    {
        var action = new CTweenTranslateY(this.m_RootGameObject.transform);
        action.Init(src, dst, sec);
        // Keyed by the tween's type name.
        TweenManager.Add(typeof(CTweenTranslateY).Name, action);
    }
}
