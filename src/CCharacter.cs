/*
 * Drives one 2D sprite character. Init builds a root GameObject with a child that holds the tk2d
 * animated sprite, plus a shadow. Each frame, Update advances tweens, ages effect sprites and
 * steps point-to-point movement. Every pose change goes through ChangeState, which gates it by a
 * priority table unless forced, plays the matching clip and then calls OnChangeStatePost; when an
 * ATTACK, HURT or EMOTION clip completes, the character returns to WAIT. Move handles
 * held-direction walking with a collision hook for subclasses, while MoveThere sets a target that
 * Update pursues. Tweens act on the root, so they combine with the child's own scale and flip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CCharacter
{
	public enum ePoseState
	{
		NONE,
		WAIT,
		MOVE,
		HURT,
		DEAD,
		ATTACK,
		FREEZE1,
		FREEZE2,
		EMOTION,
		NUM
	}

	/// <summary>
	/// Indexed in ePoseState order from NONE to EMOTION; ChangeState refuses an unforced switch to
	/// a lower value. For example, HURT (2) cannot interrupt MOVE (3) but can interrupt WAIT (1),
	/// and DEAD and both FREEZE states share the top value 6.
	/// </summary>
	private int[] m_PoseStatePriority = {
		0, 1, 3, 2, 6, 4, 6, 6, 4
	};

	protected ePoseState m_PoseState = ePoseState.WAIT;
	/// <summary>
	/// Holds the tweens started by the Tween* methods and is advanced once per Update.
	/// </summary>
	private CTweenManager m_TweenManager = new CTweenManager();
	/// <summary>
	/// Top speed in world units per second, used both by Move and by Update's stepping toward a
	/// MoveThere target.
	/// </summary>
	private float m_fSpeed = 150;
	private bool m_bFaceRight = true;

	/// <summary>
	/// When false, Init creates only the two GameObjects and leaves m_Sprite and m_Shadow null, so
	/// the sprite-dependent methods below take their null-sprite branches.
	/// </summary>
	private bool m_bLoadSprite = true;
	public CCharacter(bool bLoadSprite)
	{
		m_bLoadSprite = bLoadSprite;
	}

	public CCharacter() { }

	public Transform transform
	{
		get
		{
			// Null until Init has created the root object, so anything that moves the character
			// needs Init first.
			if (m_RootGameObject != null)
			{
				return m_RootGameObject.transform;
			}
			return null;
		}
	}

    protected GameObject m_RootGameObject; //用于播放空间动画，如屏幕震动
	protected GameObject m_GameObject;
	protected tk2dAnimatedSprite m_Sprite;
	protected Animation m_Anima;
	private CScene m_Scene;
    protected CShadow m_Shadow;
	private const float m_MoveThereOffsetMin = 1.0f;
	/// <summary>
	/// MoveThere compares the squared distance against this squared minimum, so targets closer than
	/// 1 unit are ignored.
	/// </summary>
	private const float m_MoveThereOffsetMinSquare = 1.0f;
	private int m_LineNum = 0;//-1,0,1
	/// <summary>
	/// While set, Move returns without moving; nothing in this class sets it, but it is protected,
	/// so derived classes can.
	/// </summary>
	protected bool m_bChangingLine = false;
	/// <summary>
	/// When true, a leftward Move clamps x so that it never drops below half the sprite width.
	/// </summary>
	private bool m_bMoveInTheScene = false;
	private int m_OID;//对象的唯一Id
	protected float m_Scale = 1.0f;

	public virtual float Scale
	{
		get { return m_Scale; }
		set
		{
			m_Scale = value;
			if (m_GameObject)
				m_GameObject.transform.localScale = new Vector3(m_Scale, m_Scale, 1.0f);
			if (m_Shadow != null)
			{
				m_Shadow.Scale = m_Scale;
			}
		}
	}

	/// <summary>
	/// Effect sprites keyed by the ids PlaySfx hands out; m_SfxCount holds the last id issued, so
	/// the first id is 0.
	/// </summary>
	Dictionary<int, CSfx> m_Sfx = new Dictionary<int, CSfx>();
	int m_SfxCount = -1;
	/// <summary>
	/// Finished auto-delete effects found during one Update, destroyed at the start of the next,
	/// because entries cannot be removed from m_Sfx while it is being enumerated.
	/// </summary>
	List<KeyValuePair<int, CSfx>> m_SfxDeleteList = new List<KeyValuePair<int, CSfx>>();
	private Vector2 m_TargetPos;
	private bool m_bShow = true;
	private bool m_bShowAll = true;

	/// <summary>
	/// Set by MoveThere and cleared on arrival or by StopMove; the Moving property reports it.
	/// </summary>
	private bool m_bStartMove = false;
	/// <summary>
	/// Seconds needed to accelerate from 0 to Speed; 0 disables acceleration, so CurrentSpeed
	/// equals Speed at once.
	/// </summary>
	private float m_SpeedUpMaxTime = 0.0f;
	private float m_fCurrentSpeed = 0.0f;
    /// <summary>
    /// Acceleration in units per second squared, kept equal to m_fSpeed / m_SpeedUpMaxTime by both
    /// setters; for example Speed 150 and 0.5 s give 300, which reaches 75 after 0.25 s.
    /// </summary>
    private float m_fSpeedAlpha = 0.0f;
    private bool m_PauseMove = false;
	private string m_EmotionPose = string.Empty;
	private string m_AttackPose = string.Empty;
	private string m_WaitPoseName = "wait";
	/// <summary>
	/// Last clip that PlaySprite actually started; SetAnimation replays it on the new library.
	/// </summary>
	private string m_SpriteAnimationName = "wait";
    private float SpeedAlpha
    {
        get
        {
            if (m_SpeedUpMaxTime <= 0)
                return 0;
            return m_fSpeedAlpha;
        }
    }

	public float Speed
	{
		get { return m_fSpeed; }
		set
		{
			// Lowering the top speed also clamps the ramped current speed, so an accelerating
			// character never exceeds the new value.
			if (m_fSpeed != value)
			{
				m_fSpeed = value;
				if (m_fCurrentSpeed > m_fSpeed)
					m_fCurrentSpeed = m_fSpeed;
				if (m_SpeedUpMaxTime > 0)
				{
					m_fSpeedAlpha = m_fSpeed / m_SpeedUpMaxTime;
				}
				else
				{
					m_fSpeedAlpha = 0;
				}
			}
		}
	}

	public float SpeedUpMaxTime
	{
		get { return m_SpeedUpMaxTime; }
		set
		{
			if (m_SpeedUpMaxTime != value)
			{
				m_SpeedUpMaxTime = value;
				if (m_SpeedUpMaxTime > 0)
				{
					m_fSpeedAlpha = m_fSpeed / m_SpeedUpMaxTime;
				}
				else
				{
					m_fSpeedAlpha = 0;
				}
			}
		}
	}

	public float CurrentSpeed
	{
		get
		{
			// Without acceleration the ramp value is ignored and the top speed is used directly.
			if (m_SpeedUpMaxTime == 0.0f)
			{
				return m_fSpeed;
			}
			return m_fCurrentSpeed;
		}
	}

    public void ResetCurrentSpeed()
    {
        // Restarts the ramp from 0 only when acceleration is on; otherwise it has no effect,
        // because CurrentSpeed returns Speed.
        if (m_SpeedUpMaxTime > 0)
        {
            m_fCurrentSpeed = 0;
        }
    }

	public bool PauseMove
	{
		get { return m_PauseMove; }
		set { m_PauseMove = value; }
	}

	public int OID
	{
		get { return m_OID; }
		set { m_OID = value; }
	}

	public bool FaceRight
	{
		get { return m_bFaceRight; }
	}

	public int LineNum
	{
		get { return m_LineNum; }
		set { m_LineNum = value; }
	}

	public bool ChangingLine { get { return m_bChangingLine; } }

	public virtual void Destroy()
	{
		// Destroys the child and root objects, then every effect sprite still held in m_Sfx.
		GameObject.Destroy(m_GameObject);
		GameObject.Destroy(m_RootGameObject);
		ClearAllSfx();
	}

	public bool Moving { get { return m_bStartMove; } }

	public ePoseState PoseState { get { return m_PoseState; } }
	public bool MoveInTheScene
	{
		get { return m_bMoveInTheScene; }
		set { m_bMoveInTheScene = value; }
	}

	public GameObject RootGameObject { get { return m_RootGameObject; } }

	public bool show
	{
		get { return m_bShow; }
		set
		{
			// Toggles only the child sprite object, so effect sprites parented to the root stay
			// visible; showall toggles the root and hides them too.
			if (m_bShow != value)
			{
				m_bShow = value;
				m_GameObject.SetActive(value);
			}
		}
	}

	public bool showall
	{
		get { return m_bShowAll; }
		set
		{
			if (m_bShowAll != value)
			{
				m_bShowAll = value;
                m_RootGameObject.SetActive(value);
			}
		}
	}

	public string AttackPose 
	{
		get { return m_AttackPose; } 
		set { m_AttackPose = value; }
	}

	public string WaitPoseName 
	{
		get { return m_WaitPoseName; } 
		set { m_WaitPoseName = value; }
	}

	public void ShowAll(bool bValue)
	{
		// Sets the root's active state without touching m_bShowAll, so the showall getter does not
		// reflect this call.
		m_RootGameObject.SetActive(bValue);
	}

	protected virtual void OnFaceChange() { }

	/// <summary>
	/// Cleared by every ChangeState that passes its checks; it is protected and available to
	/// subclasses as a per-pose flag.
	/// </summary>
	protected bool AttackCount { get { return m_bAttackCount; } set { m_bAttackCount = value; } }
	private bool m_bAttackCount = false;

	public bool Collidable
	{
		get { return m_Collidable; }
		set { m_Collidable = value; }
	}

	private bool m_Collidable = false;

	public int Init( string sName, int iLineNum = 0 )
	{
		// Returns 0 on success, including when sprite loading is disabled. It returns -1 when the
		// Char/SA_<name> animation cannot be loaded; in that case both GameObjects already exist
		// and m_Sprite is left null.
		m_RootGameObject = new GameObject(sName);
		m_GameObject = new GameObject(sName);
		// The sprite lives on a child so that the root can carry tweens and motion while the child
		// carries flip and scale.
		m_GameObject.transform.parent = m_RootGameObject.transform;
		m_LineNum = iLineNum;

		string sSpriteAnimationName = "SA_" + sName;
		if (m_bLoadSprite)
		{
			m_Sprite = m_GameObject.AddComponent<tk2dAnimatedSprite>();
			m_Sprite.anim = (tk2dSpriteAnimation)Resources.Load("Char/" + sSpriteAnimationName, typeof(tk2dSpriteAnimation));
			if (m_Sprite.anim != null)
			{
				// The sprite collection is taken from the first frame of the first clip, so the
				// library needs at least one clip with one frame.
				m_Sprite.Collection = m_Sprite.anim.clips[0].frames[0].spriteCollection;
				m_Sprite.Build();
				m_Sprite.Play(WaitPoseName, 0);

				//避免随着怪物生成的先后产生Z-Order错乱
				float z = CGlobal.m_MonsterZ + LineNum * CGlobal.m_SecondLineZOffset;
				// Translating by the difference puts the root exactly at z = m_MonsterZ + LineNum
				// × m_SecondLineZOffset, so lines -1, 0 and 1 get three fixed depths.
				transform.Translate(0, 0, z - transform.position.z);

                m_Shadow = new CShadow(m_RootGameObject.transform);
                // The same difference trick pins the shadow at the global shadow depth, whatever
                // the root's z.
                m_Shadow.transform.Translate(0, 0, CGlobal.m_ShadowZ - m_Shadow.transform.position.z);
			}
			else
			{
				m_Sprite = null;
				Debug.LogError(string.Format("CCharacter::Init load character animation {0} fail", sSpriteAnimationName));
				return -1;
			}

			// The callbacks are hooked only after a successful load, so the return to WAIT on clip
			// completion exists only for loaded sprites.
			m_Sprite.animationCompleteDelegate = OnAnimationComplete;
			m_Sprite.animationEventDelegate = OnAnimationEvent;
		}
		return 0;
	}

	public void SetAnimation(string sName)
	{
		// Swaps the animation library in place and restarts the current clip name from time 0. If
		// the new library lacks that clip, PlaySprite starts nothing and the old name stays
		// recorded.
		if (m_GameObject)
		{
			m_GameObject.name = sName;
		}

		if (m_bLoadSprite && m_Sprite != null)
		{
			m_Sprite.anim = (tk2dSpriteAnimation)Resources.Load("Char/SA_" + sName, typeof(tk2dSpriteAnimation));
			if (m_Sprite.anim != null)
			{
				m_Sprite.Collection = m_Sprite.anim.clips[0].frames[0].spriteCollection;
				m_Sprite.SetSprite(0);
				m_Sprite.Build();
			}
			PlaySprite(m_SpriteAnimationName, 0);
		}
	}

	public virtual void Update()
	{
		m_TweenManager.Update();

		//销毁
		foreach (var item in m_SfxDeleteList)
		{
			// Entries queued on the previous frame are destroyed here, before the scan below
			// refills the list.
			item.Value.Destroy();
			if (m_Sfx.Remove(item.Key) == false)
			{
				Debug.LogWarning(string.Format("Fail to remove sfx {0} {1}", item.Key, item.Value.name));
			}
		}
		m_SfxDeleteList.Clear();

		//查找要销毁的，其余的更新
		foreach (var item in m_Sfx)
		{
			// A finished effect without AutoDel stays in m_Sfx and keeps receiving Update calls
			// until DelSfx or ClearAllSfx removes it.
			if (!item.Value.Playing && item.Value.AutoDel)
			{
				m_SfxDeleteList.Add(new KeyValuePair<int, CSfx>(item.Key, item.Value));
			}
			else
			{
				item.Value.Update();
			}
		}

		//移动
		if (m_bStartMove && !PauseMove)
		{
            // Acceleration is applied before the step, so when ramping from 0 the first frame
            // already moves at a nonzero speed.
            IncreaseSpeed();

			// Direction and remaining distance use only x and y; z stays unchanged.
			Vector2 deltavec = new Vector2( m_TargetPos.x - transform.position.x, m_TargetPos.y - transform.position.y );
			var distsqr = deltavec.SqrMagnitude();
            
            deltavec.Normalize();
            float movedist = CurrentSpeed * Time.deltaTime;
			var movevec = new Vector2(movedist * deltavec.x, movedist * deltavec.y);
			// Comparing squared values avoids a square root. When the remaining distance fits
			// within this frame's step, the character snaps onto the target: for example, 3 units
			// left at 150 u/s and 0.033 s gives a step of 4.95.
			if (distsqr > movedist * movedist)
			{
				transform.Translate(movevec.x, movevec.y, 0);
			}
			else
			{
				transform.Translate(m_TargetPos.x - transform.position.x, m_TargetPos.y - transform.position.y, 0);
				m_bStartMove = false;
				// Arrival ends the move and forces WAIT past the priority check, so this also
				// replaces an ATTACK or HURT pose that was playing.
				ChangeState(ePoseState.WAIT, true);
			}
		}
	}

	public void FaceTo(bool bRight)
	{
		// FlipX is called only on an actual change, which keeps the sprite's flip in step with
		// m_bFaceRight; subclasses are then told via OnFaceChange.
		if (m_bFaceRight == bRight)
		{
			return;
		}

		m_bFaceRight = bRight;
		if (m_Sprite != null)
		{
			m_Sprite.FlipX();
		}

		OnFaceChange();
	}

	public void PlaySprite(string name, float clipStartTime)
	{
		if (m_Sprite != null)
		{
			var id = m_Sprite.GetClipIdByName(name);
			// Unknown clip names are ignored silently and leave m_SpriteAnimationName unchanged.
			if (id >= 0)
			{
				m_SpriteAnimationName = name;
				m_Sprite.Play(id, clipStartTime);
			}
		}
	}

	public virtual void ChangeState(ePoseState state, bool bForce, bool bReenter = false)
	{
		// First a same-state check returns unless bReenter is set, then the priority check returns
		// unless bForce is set. Passing both unpauses the sprite and clears AttackCount before the
		// switch.
		if (m_PoseState == state && !bReenter)
		{
			return;
		}
        
        if (m_PoseStatePriority[(int)state] < m_PoseStatePriority[(int)m_PoseState] && !bForce)
            return;

        if (m_Sprite != null)
        {
            m_Sprite.Paused = false;//取消暂停状态，防止是被冻结时状态被切走了，切回来动画是不继续的
        }

        m_bAttackCount = false;

		// Kept so that OnChangeStatePost receives the state from before the switch.
		var origin_poseState = m_PoseState;

		switch (state)
		{
			case ePoseState.WAIT:
				{
					PlaySprite(WaitPoseName, 0);
					m_PoseState = state;
				}
				break;
			case ePoseState.MOVE:
				{
					PlaySprite("move", 0);
					m_PoseState = state;
				}
				break;
			case ePoseState.ATTACK:
				{
					// A null or empty AttackPose falls back to the clip named attack.
					if (string.IsNullOrEmpty(m_AttackPose))
						PlaySprite("attack", 0);
					else
						PlaySprite(m_AttackPose, 0);
					
					m_PoseState = state;
				}
				break;
			case ePoseState.HURT:
				{
					PlaySprite("hurt", 0);
					m_PoseState = state;
				}
				break;
			case ePoseState.DEAD:
				{
					PlaySprite("dead", 0);
					m_PoseState = state;
				}
				break;
			case ePoseState.EMOTION:
				{
					// Plays whatever name PlayEmotionPose stored; an unknown name leaves the old
					// clip running while the state still becomes EMOTION.
					PlaySprite(m_EmotionPose, 0);
					m_PoseState = state;
				}
				break;
			// NONE, FREEZE1 and FREEZE2 play nothing and leave m_PoseState unchanged, yet the
			// unpause, the AttackCount reset and OnChangeStatePost still run.
			default:
				break;
		}

		// Runs on every change that passed the checks; both arguments are equal when the target
		// was not handled by the switch.
		OnChangeStatePost(origin_poseState, m_PoseState);
	}

	protected virtual void OnChangeStatePost(ePoseState origin_state, ePoseState target_state) { }

	public void PlayEmotionPose(string emotion)
	{
		m_EmotionPose = emotion;
		// Unforced, so EMOTION (4) replaces every state except DEAD and the two freeze states.
		// While already in EMOTION, the same-state check returns early, so a new emotion name is
		// stored but not played.
		ChangeState(ePoseState.EMOTION, false);
	}

	public virtual Bounds GetBounds()
	{
		if (m_Sprite != null)
		{
			return m_Sprite.GetBounds();
		}
		else
		{
			// A zero-size box at the origin makes Move's half width 0 when no sprite exists.
			return new Bounds(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
		}
	}

	public virtual Vector2 GetBound1()
	{
		return GetSpriteBound();
	}

	public Vector2 GetSpriteBound()
	{//计算的是x轴上的线段
		// Returns (left, right) of the sprite's x extent, anchored at the root's x. For example, x
		// 100 and width 40 give (100, 140) facing right and (60, 100) facing left; without a
		// sprite the result is (0, 1).
		if (m_Sprite == null)
		{
			return new Vector2(0, 1);
		}
		if (m_bFaceRight)
		{
			return new Vector2(transform.position.x, transform.position.x
				+ Mathf.Abs(m_Sprite.GetBounds().size.x));
		}
		else
		{
			return new Vector2(transform.position.x
				- Mathf.Abs(m_Sprite.GetBounds().size.x), transform.position.x);
		}
	}

	public void TweenScale(float srcscale, float dstscale, float sec)
	{
        CTweenScale tween = new CTweenScale(m_RootGameObject.transform);

		tween.Init(srcscale, dstscale, sec);
		// Each tween is registered under its type name, so all calls of one Tween* kind use the
		// same key in the manager.
		m_TweenManager.Add(typeof(CTweenScale).Name, tween);
	}

	public void TweenDropY(float src, float G, float sec)
	{
		CTweenDropY tween = new CTweenDropY(m_RootGameObject.transform);
		tween.Init(src, G, sec);
		m_TweenManager.Add(typeof(CTweenDropY).Name, tween);
	}

	public void TweenTranslateX(float src, float dst, float sec)
	{
		CTweenTranslateX tween = new CTweenTranslateX(m_RootGameObject.transform);
		tween.Init(src, dst, sec);
		m_TweenManager.Add(typeof(CTweenTranslateX).Name, tween);
	}

	public void TweenTranslateY(float src, float dst, float sec)
	{
		CTweenTranslateY tween = new CTweenTranslateY(m_RootGameObject.transform);
		tween.Init(src, dst, sec);
		m_TweenManager.Add(typeof(CTweenTranslateY).Name, tween);
	}

	public void TweenBlink(float src, float dst, float sec, int count = 1)
	{
		if (m_Sprite == null)
		{
			return;
		}

		var target = new CTweenBlink<tk2dSprite>(m_Sprite);
		// The shadow gets an identical blink under a separate key ending in _Shadow, so both fade
		// together; m_Shadow exists whenever Init loaded the sprite.
		var target_shadow = new CTweenBlink<tk2dSprite>(m_Shadow.Sprite);
		target.Init(src, dst, sec, count);
		target_shadow.Init(src, dst, sec, count);
		m_TweenManager.Add(typeof(CTweenBlink<tk2dSprite>).Name, target);
		m_TweenManager.Add(typeof(CTweenBlink<tk2dSprite>).Name + "_Shadow", target_shadow);
	}

	public void TweenAlpha(float src, float dst, float sec, int count = 1)
	{
		if (m_Sprite == null)
		{
			return;
		}

		var target = new CTweenAlpha<TweenColorTarget_tk2dSprite>(new TweenColorTarget_tk2dSprite(m_Sprite));
		// Mirrors the alpha fade onto the shadow under a _Shadow key, as TweenBlink does.
		var target_shadow = new CTweenAlpha<TweenColorTarget_tk2dSprite>(new TweenColorTarget_tk2dSprite(m_Shadow.Sprite));
		target.Init(src, dst, sec, count);
		target_shadow.Init(src, dst, sec, count);
		m_TweenManager.Add(typeof(CTweenAlpha<TweenColorTarget_tk2dSprite>).Name, target);
		m_TweenManager.Add(typeof(CTweenAlpha<TweenColorTarget_tk2dSprite>).Name + "_Shadow", target_shadow);
	}

	public void TweenColor(Vector3 color1, Vector3 color2, float changeperiod, float sec)
	{
		if (m_Sprite == null)
		{
			return;
		}

		// Tints only the main sprite; unlike blink and alpha, the shadow is not included.
		var target = new CTweenColor(m_Sprite);
		target.Init(color1, color2, changeperiod, sec);
		m_TweenManager.Add(typeof(CTweenColor).Name, target);
	}

	public void FinishTween()
	{
		// Passes the call to the tween manager, which holds every running tween.
		m_TweenManager.Finish();
	}

	protected ePoseState ClipID2PoseState(int clipId)
	{
		// Assumes the clip order follows the enum after NONE: clip 0 maps to WAIT, 1 to MOVE and 2
		// to HURT.
		return (ePoseState)(clipId + 1);
	}

	protected virtual void OnAnimationComplete(tk2dAnimatedSprite sprite, int clipId)
	{
		// One-shot poses return to WAIT with force, so the priority table cannot hold them; MOVE,
		// WAIT and DEAD are left as they are.
		var state = m_PoseState;
		switch (state)
		{
			case ePoseState.ATTACK:
				ChangeState(ePoseState.WAIT, true);
				break;
			case ePoseState.HURT:
				ChangeState(ePoseState.WAIT, true);
				break;
			case ePoseState.EMOTION:
				ChangeState(ePoseState.WAIT, true);
				break;
		}
	}

	protected virtual void OnAnimationEvent(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
	}

	public virtual void Attack1()
	{
	}

	public virtual void Attack2()
	{
	}

    private void IncreaseSpeed()
    {
        // Raises m_fCurrentSpeed by acceleration × frame time and caps it at Speed; Move calls it,
        // and so does Update while walking to a target.
        if (m_SpeedUpMaxTime <= 0)
            return;
        if (CurrentSpeed < Speed)
        {
            m_fCurrentSpeed += SpeedAlpha * Time.deltaTime;
            if (m_fCurrentSpeed > Speed)
                m_fCurrentSpeed = Speed;
        }
    }

	public void Move(bool bForward)
	{
		// Walks one frame along x in the given direction: it faces that way, advances by
		// CurrentSpeed × deltaTime, lets _CountCollision rewrite the target x and switches to
		// MOVE. Unlike FaceTo, a facing change here skips OnFaceChange.
		if (m_bChangingLine)
		{
			return;
		}

		{
			if (m_bFaceRight != bForward)
			{
				m_bFaceRight = bForward;
				if (m_Sprite != null)
				{
					m_Sprite.FlipX();
				}
			}
		}

		// Taken from the sprite bounds before the step (0 without a sprite) and used only for the
		// leftward clamp.
		float halfwidth = Mathf.Abs(GetBounds().size.x) * 0.5F;
        IncreaseSpeed();

        float dx = Time.deltaTime * CurrentSpeed;
        float predict = 0F;
		if (bForward)
		{
			predict = transform.position.x + dx;
            bool collision = _CountCollision(bForward, transform.position.x, ref predict);
			if (collision)
				OnCollision();
		}
		else
		{
            predict = transform.position.x - dx;
            bool collision = _CountCollision(bForward, transform.position.x, ref predict);
			if (collision)
				OnCollision();
			// The clamp comes after collision handling, so it has the last word: for example,
			// halfwidth 50, x 52 and dx 5 give predict 47, which becomes 50.
			if (MoveInTheScene && predict < halfwidth)
			{
				predict = halfwidth;
			}
		}
		// The translate happens even when the MOVE pose below is refused, for example during
		// ATTACK, whose priority 4 outranks 3.
		transform.Translate(predict - transform.position.x, 0, 0);
		if (m_PoseState != ePoseState.MOVE)
		{
            ChangeState(ePoseState.MOVE, false);
		}	
	}

    /// <summary>
    /// 检查碰撞，默认不碰撞
    /// </summary>
    /// <param name="bRight">True 表示往右，    False 往左</param>
    /// <param name="originpos">当前位置</param>
    /// <param name="targetpos">默认策略的位置，如该对象移动到该位置时，将发生碰撞, 这个参数传入时的值为默认值,可能改写</param>
    /// <returns>组合参数决定是否发生碰撞，目标位置如何改写非常关键</returns>
    protected virtual bool _CountCollision(bool bRight, float originpos, ref float targetpos)
    {
        return false;
    }

    protected virtual void OnCollision() { }

	public int Teleport(float x, float y)
	{
		// Moves the root to (x, y) and keeps its z; the return value is always 0.
		transform.Translate(x - transform.position.x, y - transform.position.y, 0);
		return 0;
	}
	
	public virtual void OnHit()
	{
        // Unforced, so a hit shows HURT only from NONE or WAIT; MOVE and higher-priority poses
        // keep playing.
        ChangeState(ePoseState.HURT, false);
	}

	public bool IsMovable()
	{
		// The states in which MoveThere accepts a new target; NONE, ATTACK, DEAD and the freeze
		// states refuse.
		if (m_PoseState == ePoseState.WAIT ||
			m_PoseState == ePoseState.MOVE ||
			m_PoseState == ePoseState.HURT ||
			m_PoseState == ePoseState.EMOTION)
		{
			return true;
		}
		return false;
	}


	public void MoveThere(float x, float y)
	{
		// Sets a target for Update to walk to. The MOVE pose change is unforced, so from EMOTION
		// (4) the pose stays while Update still walks the character.
		if (!IsMovable())
		{
			return;
		}

		Vector2 deltavec = new Vector2(x - transform.position.x, y - transform.position.y);
		var distsqr = deltavec.SqrMagnitude();
		if (distsqr < m_MoveThereOffsetMinSquare)
		{
			return;
		}

		m_bStartMove = true;
		m_TargetPos = new Vector2(x, y);

		ChangeState(ePoseState.MOVE, false);
	}

	public void StopMove(bool bEffectPose)
	{
		// Stops only a MoveThere walk; with bEffectPose false the current pose, such as MOVE,
		// keeps playing.
		if (m_bStartMove)
		{
			m_bStartMove = false;
			if (bEffectPose)
			{
				// Forced, as on arrival: WAIT ranks below MOVE and would be refused.
				ChangeState(ePoseState.WAIT, true);
			}
		}
		else if (IsDashing())
		{
			StopDash();
		}
	}

	protected virtual float _GetZLayerSetting(bool bFirstLine)
	{
		return 0f;
	}

	protected virtual int DebugType { get { return 0; } }

	public int PlaySfx(int ID, string name, float x, float y, float sec = 0, bool bScaleAsRow = true, bool bAutoDel = true)
	{
		// With ID -1, a new effect is created under the next key (0, 1, 2, ...); any other ID
		// reinitialises an existing effect, or returns -1 if none exists. The key used is
		// returned, or -1 for an empty name.
		if (string.IsNullOrEmpty(name))
		{
			return -1;
		}

		int iKey = -1;
		CSfx sfx = null;
		if (ID == -1)
		{
			m_SfxCount++;
			sfx = new CSfx();
			m_Sfx.Add(m_SfxCount, sfx);
			iKey = m_SfxCount;
		}
		else
		{
			if (!m_Sfx.TryGetValue(ID, out sfx))
			{
				return -1;
			}
			iKey = ID;
		}


		if (sec > 0.0f)
		{
			sfx.Init("Sfx/SA_Sfx_", name, 0, 0, sec, LineNum);
		}
		else
		{
			sfx.Init("Sfx/SA_Sfx_", name, 0, 0, LineNum);
		}
		sfx.AutoDel = bAutoDel;
		// Parenting to the root makes the effect follow the character's movement and root tweens.
		sfx.transform.parent = transform;
		float z = CGlobal.m_SfxZ + LineNum * CGlobal.m_SecondLineZOffset;
		// x and y are world coordinates; z is the global effect depth offset by line, like the
		// character's own z in Init.
		sfx.transform.Translate(x - sfx.transform.position.x, y - sfx.transform.position.y, z - sfx.transform.position.z, Space.World);

		if (bScaleAsRow)
		{
			// Copies the current scale once; later Scale changes do not reach existing effects.
			sfx.Scale = Scale;
		}

		return iKey;
	}

	public void ShowSfx(int ID, bool bShow)
	{
		if (ID < 0)
		{
			return;
		}
		CSfx sfx = null;
		if (!m_Sfx.TryGetValue(ID, out sfx))
		{
			return;
		}

        sfx.Show(bShow);
	}

	public CSfx GetSfx(int ID)
	{
		if (ID < 0)
		{
			return null;
        }
		CSfx sfx = null;
		if (!m_Sfx.TryGetValue(ID, out sfx))
		{
			return null;
		}

		return sfx;
	}

	public void DelSfx(int ID)
	{
		// Destroys the effect at once instead of using the deferred list; negative IDs other than
		// -1 simply miss the lookup.
		if (ID == -1)
		{
			return;
		}
		CSfx sfx;
		if (m_Sfx.TryGetValue(ID, out sfx))
		{
			sfx.Destroy();
			m_Sfx.Remove(ID);
		}
	}

	public void ClearAllSfx()
	{
		// Destroys every effect and empties the map; Destroy relies on it.
		foreach (var item in m_Sfx)
		{
			item.Value.Destroy();
		}
		m_Sfx.Clear();
	}

	protected virtual void StopDash()
	{
		if (IsDashing())
		{
			ChangeState(ePoseState.WAIT, true);
		}
	}

	public bool IsDashing()
	{
		return false;
	}
}
