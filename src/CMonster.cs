/*
 * A monster enters on one lane, is beaten down in two stages, and is removed either after it dies
 * or after it walks off the left side. Init builds its fight attributes from the monster table,
 * along with its AI, its hurt animation and a follow board that shows HP. CMonsterSystem then
 * calls Update every frame, calls Update3FPS and Update1FPS at lower rates, and removes the
 * monster through Despawn with the OID it assigned. OnHit drives the stages: the first time HP
 * reaches zero, a Normal monster turns Safe with refilled HP, and the second time it dies. Fleeing
 * and dying both drop m_AI and m_FollowBoard to null once the monster is finished.
 */
using UnityEngine;

public class CMonster : CCharacter
{
    public CMobFightAttr FightAttr { get { return m_Attr; } }
    public CMonsterAI AI { get { return m_AI; } }
    /// <summary>
    /// Setting Scale keeps three things in step: the fight attributes, the visible object (scaled
    /// on x and y, with z kept at 1) and the shadow. The object and the shadow are skipped while
    /// they are absent.
    /// </summary>
    public override float Scale
    {
        get
        {
            return m_Scale;
        }
        set
        {
            m_Scale = value;
            FightAttr.UpdateScale(m_Scale);

            if (m_GameObject)
            {
                m_GameObject.transform.localScale = new Vector3(m_Scale, m_Scale, 1);
            }
            if (m_Shadow != null)
            {
                m_Shadow.Scale = m_Scale;
            }
        }
    }
    /// <summary>
    /// Any positive value sets PauseMove. Update counts the value down through this setter, so
    /// PauseMove clears as soon as it reaches zero or below. OnHit sets it to the hurt stun time.
    /// </summary>
    public float PauseMoveTime
    {
        get { return m_PauseMoveTime; }
        set
        {
            m_PauseMoveTime = value;
            PauseMove = (m_PauseMoveTime > 0);
        }
    }

    /// <summary>
    /// Returns 0 on success, -1 when the base Init fails with the entry's animation name, and -2
    /// when TypeID is not in the monster table. CMonsterSystem.Spawn turns these codes into warning
    /// text and destroys the monster on failure. The AI walks the entry's waypoint list when there
    /// is one, and gets null otherwise.
    /// </summary>
    public int Init(CMonsterSystem mobsystem, int TypeID, int oid, int LineNum)
    {
        m_MonsterSystem = mobsystem;
        m_Attr = new CMobFightAttr();
        m_Attr.TypeID = TypeID;
        WaitPoseName = "move";

        Mob entry;
        if (CGlobal.MonsterTable.TryGetValue(TypeID, out entry))
        {
            m_Attr.HP = entry.HP;
            m_Attr.DataEntry = entry;

            CMonsterAI_Basic ai = new CMonsterAI_Basic1();
            if (m_Attr.DataEntry.WayPoint == null)
                ai.Init(new CAIMonster(this), null);
            else
                ai.Init(new CAIMonster(this), m_Attr.DataEntry.WayPoint.m_PointList);
            m_AI = ai;

            // When this fails, the attributes and AI already exist, but the method returns -1 and
            // leaves the scale, speed, name and board unset.
            int result = Init(entry.m_AnimationName, LineNum);
            if (result < 0)
                return -1;

            // This is the table scale only; CMonsterSystem.Spawn multiplies it by the lane scale
            // afterwards.
            Scale = m_Attr.DataEntry.m_Scale;
            Speed = m_Attr.DataEntry.m_MoveSpeed;
            RootGameObject.name = m_Attr.DataEntry.m_AnimationName + "_" + oid;
            FaceTo(false);

            // Black is the sprite's resting tint: a hit's TweenColor flashes blue and white and ends
            // on black again.
            m_Sprite.color = new Color(0, 0, 0, 1);

            {
                // The monster is parented under GameApp/Mob only when that object exists;
                // otherwise its parent is left unchanged.
                GameObject goMob = GameObject.Find("GameApp/Mob");
                if (goMob != null)
                {
                    RootGameObject.transform.parent = goMob.transform;
                }
            }

            InitAnimation();

            // The board comes from the stage's follow board manager, with CreateFollowBoard passed
            // as the way to build one. It sits Height + 20 above the monster and starts in the
            // normal HP display at rate 0. OnHit updates the rate, and SetSafeState switches the
            // board to the safe display.
            m_FollowBoard = CGameStage.Inst.FollowBoardManager.TryGet(CreateFollowBoard) as CFollowBoard;
            m_FollowBoard.Follower = transform.gameObject;
            m_FollowBoard.OffsetY = FightAttr.Height + 20;
            m_FollowBoard.Data.boss = FightAttr.DataEntry.m_Boss;
            m_FollowBoard.Data.angry = false;
            m_FollowBoard.Data.hpNormalType = true;
            m_FollowBoard.Data.UpdateHPRate(0, false);

            return 0;
        }
        return -2;
    }
    /// <summary>
    /// Adds an Animation component if there is none and registers the hurt clip, which OnHit plays
    /// on non-critical hits. Turning playAutomatically off means the clip runs only when played.
    /// </summary>
    public void InitAnimation()
    {
        if (m_Anima == null)
        {
            m_Anima = m_GameObject.AddComponent<Animation>();
        }
        AnimationClip clip = (AnimationClip)Resources.Load("Animation/hurt", typeof(AnimationClip));
        m_GameObject.animation.AddClip(clip, "hurt");
        m_GameObject.animation.playAutomatically = false;
    }
    /// <summary>
    /// Used by the JumpRight spawn. Random.Range(0, 100) on ints gives 0 to 99, so values below 50
    /// pick jump and the rest pick jump_roll, giving even odds.
    /// </summary>
    public void InitJumpAnimation()
    {
        if (m_Anima == null)
        {
            m_Anima = m_GameObject.AddComponent<Animation>();
        }

        AnimationClip clip1 = (AnimationClip)Resources.Load("Animation/jump", typeof(AnimationClip));
        AnimationClip clip2 = (AnimationClip)Resources.Load("Animation/jump_roll", typeof(AnimationClip));

        m_Anima.AddClip(clip1, "jump");
        m_Anima.AddClip(clip2, "jump_roll");

        int nRandom = Random.Range(0, 100);
        if (nRandom < 50)
        {
            m_Anima.Play("jump");
        }
        else
        {
            m_Anima.Play("jump_roll");
        }
    }
    /// <summary>
    /// Sets every clip state to speed 0 to freeze or to speed 1 to resume; resuming ignores any
    /// earlier speed. The method does nothing when no Animation component was added.
    /// </summary>
    public void PauseAnimation(bool bValue)
    {
        if (m_Anima == null)
        {
            return;
        }
        if (bValue)
        {
            foreach (AnimationState state in m_Anima)
            {
                state.speed = 0;
            }
        }
        else
        {
            foreach (AnimationState state in m_Anima)
            {
                state.speed = 1;
            }
        }
    }
    /// <summary>
    /// After the base teardown, the follow board is disabled and dropped so it stops tracking this
    /// monster.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        if (m_FollowBoard != null)
        {
            m_FollowBoard.Enabled = false;
            m_FollowBoard = null;
        }
    }
    public override void Update()
    {
        base.Update();

        if (m_AI != null)
        {
            m_AI.Update(Time.deltaTime);
        }

        // SetDead turns this on. Because m_DelayShadowHideTime starts at 1 second, the shadow is
        // hidden about a second after the body.
        if (m_DelayShadowHide)
        {
            if (m_DelayShadowHideTime > 0)
            {
                m_DelayShadowHideTime -= Time.deltaTime;
            }
            else
            {
                showall = false;
                m_DelayShadowHide = false;
            }
        }

        // Counting down through the property keeps PauseMove in step. For example, a 0.3 s stun at
        // 60 fps clears after about 18 frames.
        if (PauseMoveTime > 0)
        {
            PauseMoveTime -= Time.deltaTime;
        }

        // Past x 150 a monster still in its normal state has escaped: the board is dropped first,
        // and below x 120 it fades out. Calm monsters never start fleeing, since State must be
        // Normal.
        if (transform.position.x < 150.0f && m_FleeMode == eFleeMode.None && m_Attr.State == CMobFightAttr.eMobState.Normal)
        {
            m_FleeMode = eFleeMode.Succeed;
            _OnFlee(m_FleeMode);
        }
        else if (transform.position.x < 120.0f && m_FleeMode == eFleeMode.Succeed)
        {
            m_FleeMode = eFleeMode.FadeOut;
            _OnFlee(m_FleeMode);
        }
        else if (transform.position.x < -50.0f)
        {
            // This branch applies in any flee mode once x is below -50. Despawn only queues the
            // monster, so it can be called again on later frames until Update1FPS removes it;
            // repeat calls are harmless.
            m_MonsterSystem.Despawn(OID);
        }
    }
    /// <summary>
    /// Runs at a low rate. A non-boss Normal monster that has angry mode turns angry once it
    /// reaches the scene's angry line, provided that line is enabled. m_Angry makes the switch
    /// happen only once, with one effect and one speed change.
    /// </summary>
    public void Update3FPS()
    {
        if (!m_Angry)
        {
            CSimpleScene scene = CUniverse.Inst.Scene;

            if (scene.EnabledAngryLine && !m_Attr.DataEntry.m_Boss && m_Attr.HaveAngryMode && m_Attr.State == CMobFightAttr.eMobState.Normal)
            {
                if (transform.position.x <= scene.AngryLinePos)
                {
                    string sfx = CGlobal.GameInfoTable.m_MobTurnAngrySfx;
                    CGameStage.Inst.PlaySfx(sfx, transform.position.x, transform.position.y + m_SfxYOffset * Scale, LineNum, 0.0f, 0.0f, Scale);

                    SetAngry();

                    if (m_FollowBoard != null) { m_FollowBoard.Data.angry = true; }
                }
            }
        }
    }
    /// <summary>
    /// IsDead is true both after SetDead and once fading out from a flee. Because the count must
    /// pass 3, the monster is despawned on the fourth call that finds it dead.
    /// </summary>
    public void Update1FPS()
    {
        if (IsDead())
        {
            m_WaitDespawnCount++;
            if (m_WaitDespawnCount > 3)
            {
                m_MonsterSystem.Despawn(OID);
            }
        }
    }
    /// <summary>
    /// Draws the hit box in the editor. The box is Width wide and 2 × HalfHeight tall, and centred
    /// HalfHeight above the position, so its bottom edge lies at the transform's y.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (m_Sprite != null)
        {
            Gizmos.color = new Color(0, 1, 0, 0.5f);
            Vector3 tmpPos = transform.position;
            float fHalfHeight = m_Attr.HalfHeight;
            tmpPos.y += fHalfHeight;
            Gizmos.DrawWireCube(tmpPos, new Vector3(m_Attr.Width, fHalfHeight * 2, 1.0f));
        }
    }

    private CMonsterSystem m_MonsterSystem;
    private CMonsterAI m_AI;
    private CMobFightAttr m_Attr;
    private bool m_DelayShadowHide;
    /// <summary>
    /// Counts the Update1FPS calls made since the monster became dead.
    /// </summary>
    private int m_WaitDespawnCount;
    private float m_PauseMoveTime;

    private float m_DelayShadowHideTime = 1.0f;

    private bool m_Angry = false;

    /// <summary>
    /// Stays -1 until the first non-lethal hit creates the hurt effect; after that it holds that
    /// effect's ID, and the effect is reused.
    /// </summary>
    private int m_HurtSfx = -1;
    /// <summary>
    /// Effects are placed this many units above the position, multiplied by Scale.
    /// </summary>
    private readonly float m_SfxYOffset = 60;

    // Follow Board
    private CFollowBoard m_FollowBoard;

    /// <summary>
    /// Modes advance only forward: None to Succeed below x 150, then to FadeOut below x 120. Any
    /// mode other than None makes the monster unhittable, and FadeOut also counts as dead.
    /// </summary>
    private enum eFleeMode
    {
        None,
        Succeed,
        FadeOut,
    }
    private eFleeMode m_FleeMode = eFleeMode.None;
    /// <summary>
    /// Succeed only releases the follow board. FadeOut starts a 1-to-0 alpha tween, stops the AI,
    /// and plays a rising effect that fades out after 0.5 s. It then reports the flee to the stage
    /// and plays the flee effect and sound.
    /// </summary>
    private void _OnFlee(eFleeMode mode)
    {
        if (mode == eFleeMode.Succeed)
        {
            if (m_FollowBoard != null)
            {
                m_FollowBoard.Enabled = false;
                m_FollowBoard = null;
            }
        }
        else if (mode == eFleeMode.FadeOut)
        {
            this.TweenAlpha(1.0f, 0.0f, 0.1f, 1);
            // FadeOut also makes IsDead true, so Update1FPS despawns the monster a few calls later
            // even if it never reaches x -50.
            m_AI = null;

            string sfx = CGlobal.GameInfoTable.m_MobTurnFleeUpSfx;
            int sfxID = PlaySfx(-1, sfx, transform.position.x, transform.position.y + m_SfxYOffset * Scale, 1.5f, true, true);
            CSfx cSfx = GetSfx(sfxID);
            if (cSfx != null)
            {
                cSfx.FadeOutTime = 0.5f;
                cSfx.TweenTranslateY(0, 200, 1.5f);
            }

            CGameStage.Inst.OnMonsterFlee(this);

            sfx = CGlobal.GameInfoTable.m_MobTurnFleeSfx;
            CGameStage.Inst.PlaySfx(sfx, transform.position.x, transform.position.y + m_SfxYOffset * Scale, LineNum, 0.0f, 1.5f, Scale);

            CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_MobFleeSound);
        }
    }

    /// <summary>
    /// Second stage. Random.Range(1, 3) on ints gives 1 or 2, so safe1 or safe2 plays. HP is
    /// refilled from the entry's SafeHP and the board switches to its safe display at rate 0. The
    /// next time HP reaches zero, OnHit kills the monster.
    /// </summary>
    public void SetSafeState()
    {
        int nAnimationID = Random.Range(1, 3);
        string safeName = string.Format("safe{0}", nAnimationID);
        SetAnimation(safeName);
        ChangeState(CCharacter.ePoseState.MOVE, true, true);
        m_Attr.State = CMobFightAttr.eMobState.Safe;

        FightAttr.HP = FightAttr.DataEntry.SafeHP;
        m_FollowBoard.Data.hpNormalType = false;
        m_FollowBoard.Data.UpdateHPRate(0, true);

        CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_MobSafeSound);
    }
    /// <summary>
    /// A monster in Succeed mode, between x 150 and x 120, is already unhittable even though it is
    /// not dead.
    /// </summary>
    public bool IsHitable()
    {
        if (IsDead()) return false;
        if (m_FleeMode != eFleeMode.None) return false;
        return true;
    }
    /// <summary>
    /// HP drops by the amount CFight.NormalDamageCount returns. At zero or below, a Normal monster
    /// turns Safe and a Safe one dies. Otherwise the board rate is updated, the hurt effect and
    /// sound play, the monster flashes, and it is stunned for m_MonsterHurtStunTime.
    /// </summary>
    public void OnHit(CDamageUnit unit, string hitsfx)
    {
        if (IsDead()) return;

        int nDamage = CFight.NormalDamageCount(0, unit.Damage, 0.1f, unit.CriticalHit);
        FightAttr.HP -= nDamage;

        if (unit.ShakeCamera)
        {
            CUniverse.Inst.Camera.Shake(1.0f);
        }

        if (m_Attr.HP <= 0)
        {
            if (m_Attr.State == CMobFightAttr.eMobState.Normal)
            {
                string sfx = CGlobal.GameInfoTable.m_MobTurnSafeSfx;
                CGameStage.Inst.PlaySfx(sfx, transform.position.x, transform.position.y + m_SfxYOffset * Scale, LineNum, 0.0f, 0.0f, Scale);

                SetSafeState();

            }
            else if (m_Attr.State == CMobFightAttr.eMobState.Safe)
            {
                string sfx = CGlobal.GameInfoTable.m_MobTurnPerfectSfx;
                CGameStage.Inst.PlaySfx(sfx, transform.position.x, transform.position.y + m_SfxYOffset * Scale, LineNum, 0.0f, 0.0f, Scale);
                CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_MobPerfectSound);

                SetDead();
            }
        }
        else
        {
            m_FollowBoard.Data.UpdateHPRate(m_Attr.hprate, true);

            // Later hits replay the existing effect, moved onto the monster, only when it has
            // stopped playing. The hurt sound also plays only then, so rapid hits do not restart
            // either one.
            if (m_HurtSfx >= 0)
            {
                CSfx cSfx = GetSfx(m_HurtSfx);
                if (cSfx != null && !cSfx.Playing)
                {
                    cSfx.Play();
                    cSfx.transform.Translate(transform.position.x - cSfx.transform.position.x,
                        transform.position.y - cSfx.transform.position.y + m_SfxYOffset * Scale, 0);
                    CGameApp.App.PlaySound(FightAttr.DataEntry.m_HurtSound);
                }
            }
            else
            {
                // First non-lethal hit: the effect is created and re-parented under GameApp/Sfx,
                // or to the scene root when that object is missing.
                m_HurtSfx = PlaySfx(m_HurtSfx, hitsfx, transform.position.x, transform.position.y + m_SfxYOffset * Scale, 0, true, false);
                CSfx cSfx = GetSfx(m_HurtSfx);
                GameObject sfxParent = GameObject.Find("GameApp/Sfx");
                if (sfxParent != null) { cSfx.transform.parent = sfxParent.transform; }
                else cSfx.transform.parent = null;

                CGameApp.App.PlaySound(FightAttr.DataEntry.m_HurtSound);
            }

            // A normal hit plays the hurt clip only when no clip is running; a critical hit
            // switches to the HURT pose instead.
            if (!unit.CriticalHit)
            {
                if (!m_GameObject.animation.isPlaying)
                {
                    m_GameObject.animation.Play("hurt");
                }
            }
            else
            {
                ChangeState(CCharacter.ePoseState.HURT, true, false);
            }

            this.TweenColor(new Vector3(0, 0, 1), new Vector3(1, 1, 1), 0.1f, 0.5f);

            PauseMoveTime = CGlobal.GameInfoTable.m_MonsterHurtStunTime;
        }
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so a monster in FadeOut counts as dead at any HP. A Normal
    /// monster at zero HP is not dead, because OnHit has already moved it to Safe.
    /// </summary>
    private bool IsDead()
    {
        return (m_Attr.HP <= 0 && m_Attr.State == CMobFightAttr.eMobState.Safe || m_FleeMode == eFleeMode.FadeOut);
    }
    /// <summary>
    /// Forces HP to 0 so IsDead holds, and stops movement and the AI. The body is hidden at once
    /// while the shadow follows about a second later. The method then clears the monster's effects,
    /// plays the death sound and effect, reports the death to the stage and releases the board.
    /// </summary>
    private void SetDead()
    {
        m_Attr.HP = 0;
        StopMove(false);
        m_AI = null;
        show = false;
        m_DelayShadowHide = true;
        ClearAllSfx();

        AudioClip deadSound = FightAttr.DataEntry.m_DeadSound;
        CGameApp.App.PlaySound(deadSound); // For monster ID sound

        CGameStage.Inst.PlaySfx("safe1", transform.position.x, transform.position.y, LineNum, 2.5f, 1.0f, Scale);
        CGameStage.Inst.OnMonsterDead(this);

        if (m_FollowBoard != null)
        {
            m_FollowBoard.Enabled = false;
            m_FollowBoard = null;
        }
    }
    /// <summary>
    /// AngryMoveSpeed comes from FightAttr.InitSpeed, which CMonsterSystem._Spawn calls with the
    /// entry speed times m_MobAngryMoveSpeedRatio.
    /// </summary>
    private void SetAngry()
    {
        m_Angry = true;
        Speed = m_Attr.AngryMoveSpeed;
    }

    /// <summary>
    /// Builds a board from the stage UI that follows this monster's object; Init hands this method
    /// to the manager's TryGet.
    /// </summary>
    private CFollowBoard CreateFollowBoard()
    {
        CStatusBoard board = CGameStage.Inst.uistage.CreateFollowBoard();
        CFollowBoard result = new CFollowBoard(board, transform.gameObject);
        return result;
    }
}
