/*
 * Owns every live monster of a level, keyed by an increasing OID, and passes per-frame, 3 FPS and
 * 1 FPS updates, gizmo drawing and animation pauses on to each one. Init clears the monsters and
 * restarts CSpawnSystem, which then calls Spawn for each row. Spawn builds and registers a
 * monster, and _Spawn moves it to its entry point and sets its speeds. Despawn only hides and
 * queues a monster; Update1FPS removes and destroys queued ones after the monsters' own updates.
 * When the spawn schedule has ended and no monsters are left, Update reports the wave finished
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CMonsterSystem
{
    /// <summary>
    /// Length of the JumpRight slide-in; the AI is paused for the same time.
    /// </summary>
    public readonly float MobEnterAnimationTime = 0.5f;
    private int m_iCount;
    private Dictionary<int, CMonster> m_Data = new Dictionary<int, CMonster>();

    /// <summary>
    /// Queue filled by Despawn and drained at the end of Update1FPS.
    /// </summary>
    private List<KeyValuePair<int, CMonster>> m_DeleteList = new List<KeyValuePair<int, CMonster>>();

    private float m_fSpawnPeriod = 1.0f;
    private System.Random m_RandomNumber = new System.Random();

    private int m_AutoSpawnExceptCount;
    private float m_SpawnPeriodCount;

    /// <summary>
    /// CSpawnSystem casts its spawn units' enter modes to this type, so the values are 0 for Right,
    /// 1 for JumpRight and 2 for Hint.
    /// </summary>
    public enum eSpawnType
    {
        Right,
        JumpRight,
        Hint,
    }

    CSpawnSystem m_SpawnSystem = new CSpawnSystem();

    private GameLevel m_GameLevel;

    private bool m_bAutoSpawnDisabled = true;
    public bool AutoSpawnDisabled
    {
        get { return m_bAutoSpawnDisabled; }
        set
        {
            if (m_bAutoSpawnDisabled != value)
            {
                m_bAutoSpawnDisabled = value;
            }
        }
    }

    /// <summary>
    /// Hint spawns are handed to the stage's SpawnMonster coroutine, with the four arguments boxed
    /// in one array. Other types spawn at once, at a random y in the row's band.
    /// </summary>
    public void Spawn(int TypeID, int RowNum, eSpawnType SpawnType, float XOffset)
    {
        if (SpawnType == eSpawnType.Hint)
        {
            object[] parms = new object[] { TypeID, RowNum, SpawnType, XOffset };
            CGameStage.Inst.StartCoroutine("SpawnMonster", parms);
        }
        else
        {
            _Spawn(TypeID, RowNum, SpawnType, XOffset, _GetRandomYPos(RowNum));
        }
    }
    /// <summary>
    /// Returns the row centre plus a uniform offset of up to half of m_MobSpawnRangeY either way,
    /// clamped to the move band. For example, a range of 40 gives an offset between -20 and 20.
    /// </summary>
    public float _GetRandomYPos(int RowNum)
    {
        float YOffset = (UnityEngine.Random.value - 0.5f) * CGlobal.GameInfoTable.m_MobSpawnRangeY;
        float YPos = _GetYFromRowNum(RowNum) + YOffset;
        YPos = CMath.Clamp(YPos, CGlobal.m_MobMoveYMin, CGlobal.m_MobMoveYMax);
        return YPos;
    }
    /// <summary>
    /// Spawn has already teleported the monster; this moves it to its entry point by the difference
    /// from its current position. _angryDistance is how far inside the right edge the monster
    /// starts, and is negative when it starts beyond the edge. InitSpeed receives it together with
    /// the normal and angry speeds.
    /// </summary>
    public void _Spawn(int TypeID, int RowNum, eSpawnType SpawnType, float XOffset, float YPos)
    {
        int oid = Spawn(TypeID, RowNum, true);
        // Spawn returns -1 on failure and OIDs start at 1, so any value of 0 or less means nothing
        // was added.
        if (oid <= 0)
        {
            return;
        }

        CMonster mob = m_Data[oid];

        float fPosY = YPos - mob.transform.position.y;
        float _angryDistance = 0;
        switch (SpawnType)
        {
            case eSpawnType.Right:
                tk2dCamera tkcamera = CUniverse.Inst.Camera.tk2dCamera;
                float xUpperBound = tkcamera.ScaledResolution.x;
                // An XOffset of 0 puts the monster two half-widths past the right edge; for
                // example, width 960 and half-width 40 give x 1040. A non-zero offset places it
                // that far inside the edge, plays an effect, starts a blink tween and pauses the
                // AI for 3 × 0.33 = 0.99 s.
                if (XOffset == 0)
                {
                    mob.transform.Translate(xUpperBound + mob.FightAttr.DataEntry.m_HalfWidth * 2.0f - mob.transform.position.x, fPosY, 0);
                    _angryDistance = -mob.FightAttr.DataEntry.m_HalfWidth * 2;
                }
                else
                {
                    xUpperBound -= XOffset;
                    mob.transform.Translate(xUpperBound - mob.transform.position.x, fPosY, 0);
                    CGameStage.Inst.PlaySfx("e_002", xUpperBound, mob.transform.position.y, RowNum, 0.0f, 0.0f, mob.Scale);
                    {
                        float fDelayTime = 0.33f;
                        mob.TweenBlink(0.1f, 1.0f, fDelayTime, 3);
                        mob.AI.PauseTime = fDelayTime * 3;
                    }
                    _angryDistance = XOffset;
                }
                break;
            case eSpawnType.JumpRight:
                mob.InitJumpAnimation();

                tk2dCamera tkcamera1 = CUniverse.Inst.Camera.tk2dCamera;
                float xUpperBound1 = tkcamera1.ScaledResolution.x;
                mob.transform.Translate(xUpperBound1 + mob.FightAttr.DataEntry.m_HalfWidth * 2.0f - mob.transform.position.x, fPosY, 0);

                // The monster starts off-screen, then slides over MobEnterAnimationTime to a
                // random distance inside the edge, between m_MobJumpMin and m_MobJumpMax.
                float fOffset = UnityEngine.Random.Range(CGlobal.GameInfoTable.m_MobJumpMin, CGlobal.GameInfoTable.m_MobJumpMax);
                mob.TweenTranslateX(mob.transform.position.x, xUpperBound1 - fOffset, MobEnterAnimationTime);
                mob.AI.PauseTime = MobEnterAnimationTime;

                _angryDistance = fOffset;
                break;
            case eSpawnType.Hint:
                tk2dCamera tkcamera3 = CUniverse.Inst.Camera.tk2dCamera;
                float xUpperBound3 = tkcamera3.ScaledResolution.x;
                mob.transform.Translate(xUpperBound3 + mob.FightAttr.DataEntry.m_HalfWidth * 2.0f - mob.transform.position.x, fPosY, 0);
                _angryDistance = -mob.FightAttr.DataEntry.m_HalfWidth * 2;

                // Hint monsters never turn angry, because CMonster.Update3FPS requires
                // HaveAngryMode.
                mob.FightAttr.HaveAngryMode = false;
                break;
        }

        float moveSpd = mob.FightAttr.DataEntry.m_MoveSpeed;
        // Runs after the switch so InitSpeed sees the final _angryDistance; the monster then
        // starts at FightAttr.MoveSpeed.
        mob.FightAttr.InitSpeed(_angryDistance, moveSpd, CGlobal.GameInfoTable.m_MobAngryMoveSpeedRatio * moveSpd);
        mob.Speed = mob.FightAttr.MoveSpeed;
    }

    public Dictionary<int, CMonster> Data
    {
        get { return m_Data; }
    }

    /// <summary>
    /// Clears all monsters, re-arms the single finish report and restarts the spawn schedule for
    /// the level with no initial delay.
    /// </summary>
    public void Init(GameLevel level)
    {
        DespawnAll();
        m_bFinished = false;

        m_SpawnSystem.Init(level, this, 0.0f);

        m_GameLevel = level;
    }

    /// <summary>
    /// Row 0 is at m_FirstLinePosY, and each further row is m_LineOffset away from the one before.
    /// </summary>
    private float _GetYFromRowNum(int LineNum)
    {
        return CGlobal.m_FirstLinePosY + LineNum * CGlobal.m_LineOffset;
    }

    /// <summary>
    /// Rows outside 0 to m_LineAmount - 1 return -1. Init is given m_iCount + 1, but the counter
    /// only advances on success, so a failed spawn uses no OID. The monster's scale is multiplied
    /// by the row's scale, and it is teleported 100 units inside the right edge at the row's y. Its
    /// type's watch counter is created or incremented, and the new OID is returned. On failure the
    /// monster is destroyed, the reason is logged and -1 is returned.
    /// </summary>
    public int Spawn(int Type, int LineNum, bool bAutoDespawn)
    {
        if (LineNum < 0 || LineNum >= CGlobal.m_LineAmount)
        {
            return -1;
        }

        // Position.
        float xUpperBound = CUniverse.Inst.Camera.tk2dCamera.ScaledResolution.x - 100.0f;
        float yOffset = _GetYFromRowNum(LineNum);
        CMonster mob = new CMonster();
        int result = mob.Init(this, Type, m_iCount + 1, LineNum);
        if (result >= 0)
        {
            m_iCount++;
            mob.Scale *= CGlobal.GetLineScale(LineNum);
            mob.FightAttr.UpdateScale(mob.Scale);
            mob.Teleport(xUpperBound, yOffset);
            mob.OID = m_iCount;
            if (!bAutoDespawn)
            {
                m_AutoSpawnExceptCount++;
            }
            m_Data.Add(m_iCount, mob);

            WatchVar<int> spawnCount;
            if (m_MobSpawnCount.TryGetValue(Type, out spawnCount))
            {
                spawnCount.Value++;
            }
            else
            {
                spawnCount = new WatchVar<int>(string.Format("mobtype {0}", Type));
                spawnCount.Value = 1;
                m_MobSpawnCount[Type] = spawnCount;
            }

            return m_iCount;
        }
        else
        {
            mob.Destroy();
            string sReason = string.Empty;
            if (result == -1)
                sReason = "load animation file";
            else if (result == -2)
                sReason = "TypeID is invalid";
            Debug.LogWarning(string.Format("Monster {0} spawn fail, reason: {1}", Type, sReason));
        }
        return -1;
    }

    /// <summary>
    /// The monster stays in m_Data, keeps receiving updates and can still be found through Get
    /// until Update1FPS runs. Returns -1 for an unknown OID.
    /// </summary>
    public int Despawn(int OID)
    {
        CMonster monster;
        if (m_Data.TryGetValue(OID, out monster))
        {
            monster.ShowAll(false);
            m_DeleteList.Add(new KeyValuePair<int, CMonster>(OID, monster));
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// Destroys each monster directly rather than through the queue, then empties both the map and
    /// the queue.
    /// </summary>
    public void DespawnAll()
    {
        foreach (KeyValuePair<int, CMonster> item in m_Data)
        {
            item.Value.Destroy();
        }
        m_AutoSpawnExceptCount = 0;
        m_DeleteList.Clear();
        m_Data.Clear();
    }

    public CMonster Get(int OID)
    {
        CMonster monster;
        if (m_Data.TryGetValue(OID, out monster))
        {
            return monster;
        }
        else
        {
            return null;
        }
    }

    public void Update()
    {
        foreach (KeyValuePair<int, CMonster> item in m_Data)
        {
            item.Value.Update();
        }

        // Spawning runs after the loop because Spawn adds to m_Data, which must not change while
        // it is being enumerated. New monsters are first updated on the next call.
        m_SpawnSystem.Update();

        // m_bFinished limits OnFinish to one call per Init.
        if (!m_bFinished && m_SpawnSystem.IsEnd() && m_Data.Count == 0)
        {
            OnFinish();
            m_bFinished = true;
        }
    }

    public void Update3FPS()
    {
        foreach (KeyValuePair<int, CMonster> item in m_Data)
        {
            item.Value.Update3FPS();
        }
    }

    public void Update1FPS()
    {
        foreach (KeyValuePair<int, CMonster> item in m_Data)
        {
            item.Value.Update1FPS();
        }

        // Removal waits until after the loop because a monster's Update1FPS can call Despawn.
        // Destroy runs only for entries still in m_Data, so an OID queued twice is destroyed once.
        foreach (KeyValuePair<int, CMonster> item in m_DeleteList)
        {
            if (m_Data.Remove(item.Key))
            {
                item.Value.Destroy();
            }
        }
        m_DeleteList.Clear();
    }

    public void OnDrawGizmos()
    {
        foreach (KeyValuePair<int, CMonster> item in m_Data)
        {
            item.Value.OnDrawGizmos();
        }

    }

    bool m_bFinished;
    /// <summary>
    /// Also unregisters the per-type spawn watch variables from the debug console.
    /// </summary>
    public void Destroy()
    {
        DespawnAll();

        foreach (var kv in m_MobSpawnCount)
        {
            DebugConsole.UnRegisterWatchVar(kv.Value.Name);
        }
    }
    private void OnFinish()
    {
        CGameStage.Inst.OnFinishMonsterWave();
    }

    public void PauseAnimation(bool bValue)
    {
        foreach (KeyValuePair<int, CMonster> item in m_Data)
        {
            item.Value.PauseAnimation(bValue);
        }
    }

    /// <summary>
    /// One debug watch variable per monster type, named "mobtype" plus the type ID. It counts
    /// spawns and is not cleared by Init or DespawnAll.
    /// </summary>
    private Dictionary<int, WatchVar<int>> m_MobSpawnCount = new Dictionary<int, WatchVar<int>>();
}
