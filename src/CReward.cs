/*
 * Manages one pickup dropped into the world. Init calls _Create to load the "Reward" sprite
 * animation, place and scale it for its line, start a blink tween and set a lifetime countdown,
 * then plays the named clip and stores the type and two arguments. PlayDropAnimation queues a
 * sideways slide and a vertical drop on the same tween manager. Update must run every frame: it
 * spends the lifetime by Time.deltaTime and advances all queued tweens. Live goes false when the
 * countdown reaches zero, and the owner then calls Destroy.
 */
using System;
using UnityEngine;

public class CReward
{
    public enum eReward
    {
        HP = 0,
        Weapon = 1,
        Diamond = 2,
        Num = 3
    }

    /// <summary>
    /// Sprite component on m_GameObject. Destroy sets it to null, and TweenBlink checks for that.
    /// </summary>
    protected tk2dAnimatedSprite m_Data;
    protected GameObject         m_GameObject;
    private eReward              m_Type;
    private int                  m_TypeArgu1;
    private float                m_TypeArgu2;
    private int                  m_Count      = 0;
    private int                  m_LineNum    = 0;
    private CAlphaBlink          m_Blink;
    /// <summary>
    /// Seconds left before Live turns false. It stays 0 until _Create succeeds, so a reward whose
    /// asset failed to load reads as not live.
    /// </summary>
    private float                m_LiveCount  = 0f;

    /// <summary>
    /// Sideways drop distance is multiplied by the direction passed to PlayDropAnimation. Time and
    /// the gravity value go to CTweenDropY.
    /// </summary>
    float m_DropDistance = 50f;
    float m_DropTime     = 0.5f;
    float m_DropG        = -2000;

    CTweenManager                m_TweenManager = new CTweenManager();

    public int LineNum
    {
        get
        {
            return m_LineNum;
        }
    }

    public eReward Type
    {
        get
        {
            return m_Type;
        }
    }

    public int TypeArgu1
    {
        get
        {
            return m_TypeArgu1;
        }
    }

    public float TypeArgu2
    {
        get
        {
            return m_TypeArgu2;
        }
    }

    /// <summary>
    /// True only while positive seconds remain; for example, 0.01 is live and 0 or below is not.
    /// </summary>
    public bool Live
    {
        get
        {
            return m_LiveCount > 0;
        }
    }

    /// <summary>
    /// Builds the object on the first call only and reuses it afterwards. Returns -1 if no
    /// animation exists at "sFullpath/SA_sName", which is "Reward/SA_Reward" for Init, and 0 on
    /// success.
    /// </summary>
    private int _Create(string sFullpath, string sName, int linenum, float x, float y)
    {
        if (m_GameObject == null)
        {
            m_GameObject = new GameObject(sName);
            m_Data       = m_GameObject.AddComponent<tk2dAnimatedSprite>();
            m_GameObject.AddComponent<ItemComponent>();
        }

        string fullPath = sFullpath + "/SA_" + sName;
        m_Data.anim = (tk2dSpriteAnimation)Resources.Load(fullPath, typeof(tk2dSpriteAnimation));
        if( m_Data.anim == null )
        {
            return -1;
        }

        // Takes the sprite collection from the first frame of the first clip, so the animation
        // needs at least one clip with one frame.
        m_Data.Collection = m_Data.anim.clips[0].frames[0].spriteCollection;
        m_Data.Build();

        float z = CGlobal.m_DropItemZ + linenum * CGlobal.m_SecondLineZOffset;
        // Translating by the difference from the current position sets an absolute position of (x,
        // y, z).
        m_Data.transform.Translate(x - m_Data.transform.position.x, y - m_Data.transform.position.y, z - m_Data.transform.position.z);
        float fScale = CGlobal.GetLineScale(linenum);
        m_Data.transform.localScale = new Vector3(fScale, fScale, 1);

        float tweenBlinkHL = 0.6f; 
        // Blinks between 0.1 and 1 over 0.6 s with a count of -1 instead of the default 1.
        TweenBlink(0.1f, 1f, tweenBlinkHL, -1);

        m_LiveCount = CGlobal.GameInfoTable.m_RewardLiveTime;

        return 0;
    }

    public int Init(eReward rewardtype, string rewardName, int typeargu1, float typeargu2, int linenum, float x, float y)
    {
        string sName     = "Reward";
        string sFullpath = "Reward";
        float  offsetY   = 9f;
        // Spawns 9 units below the requested y.
        y -= offsetY;
        
        int iRet = _Create(sFullpath, sName, linenum, x, y);
        // A failing Play is logged and swallowed, so the type, arguments and line below are still
        // stored.
        try
        {
            m_Data.Play(rewardName, 0);
        }
        catch (Exception)
        {
            Debug.LogError("CReward " + rewardtype.ToString() + ", " + rewardName + " IndexOutofRangeException tk2dAnimatedSprite.Play(Int32 clipId, Single clipStartTime)");
        }

        m_Type       = rewardtype;
        m_TypeArgu1  = typeargu1;
        m_TypeArgu2  = typeargu2;
        m_LineNum   = linenum;

        return iRet;
    }

    /// <summary>
    /// After this, TweenBlink returns early because m_Data is null.
    /// </summary>
    public void Destroy()
    {
        UnityEngine.Object.Destroy(m_GameObject);
        m_GameObject = null;
        m_Data = null;
    }

    public GameObject gameobject
    {
        get
        {
            return m_GameObject;
        }
    }

    public void TweenTranslateX(float src, float dst, float sec)
    {
        CTweenTranslateX tweenTranslateX = new CTweenTranslateX(m_Data.transform);
        tweenTranslateX.Init(src, dst, sec);

        // Each tween is registered with the manager under its class name as key.
        m_TweenManager.Add(typeof(CTweenTranslateX).Name, tweenTranslateX);
    }

    /// <summary>
    /// If the target x (x + 50 * direction) falls off screen, a 1 s slide inside the edge replaces
    /// the drop slide. Example: x = 30 and direction -1 gives -20, so the slide goes from 0 to 20.
    /// Past the right bound it slides from the bound to bound - 20; otherwise it moves 50 *
    /// direction over 0.5 s. A drop tween from the current y always runs alongside.
    /// </summary>
    public void PlayDropAnimation(float direction)
    {
        CTweenTranslateX tweenTranslateX = new CTweenTranslateX(m_Data.transform);
        float rightBound = CUniverse.Inst.Camera.GetRightBound();
        if (m_Data.transform.position.x + m_DropDistance * direction < 0)
        {
            tweenTranslateX.Init(0, 20, 1);
        }
        else if (m_Data.transform.position.x + m_DropDistance * direction > rightBound)
        {
            tweenTranslateX.Init(rightBound, rightBound - 20, 1);
        }
        else
        {
            tweenTranslateX.Init(m_Data.transform.position.x, m_Data.transform.position.x + m_DropDistance * direction, m_DropTime);
        }

        CTweenDropY tweenDropY = new CTweenDropY(m_Data.transform);
        tweenDropY.Init(m_Data.transform.position.y, m_DropG, m_DropTime);

        m_TweenManager.Add(typeof(CTweenTranslateX).Name, tweenTranslateX);
        m_TweenManager.Add(typeof(CTweenDropY).Name, tweenDropY);
    }

    public void Update()
    {
        m_LiveCount -= Time.deltaTime;

        m_Count++;

        m_TweenManager.Update();
    }

    public void TweenBlink(float src, float dst, float sec, int count = 1)
    {
        // Returns early if nothing was created or the reward was destroyed, so no tween is added.
        if (m_Data == null) return;

        CTweenBlink<tk2dSprite> tweenBlink = new CTweenBlink<tk2dSprite>(m_Data);
        tweenBlink.Init(src, dst, sec, count);

        m_TweenManager.Add(typeof(CTweenBlink<tk2dSprite>).Name, tweenBlink);
    }
}
