/*
 * Plays a level's wave schedule. Each wave entry repeats m_Count times, each repeat walks the rows
 * of the entry's template, and each row is spawned Count times, one spawn per step. Init loads the
 * schedule and resets every counter. CMonsterSystem then calls Update each frame: it waits out
 * m_WaitTimeCount, spawns the current row through _SpawnRow, and then advances and sets the next
 * wait through _NextRow. After the last entry the state becomes End, unless that entry's
 * m_GotoWaveNum jumps back.
 */
using UnityEngine;
using System;

public class CSpawnSystem
{
    public bool IsEnd()
    {
        return m_State == eState.End;
    }

    public void Init(GameLevel level, CMonsterSystem mobsystem, float delaytime)
    {
        m_SpawnInfo = level.m_SpawnInfo;
        m_MobSystem = mobsystem;
        m_Query = new CRandomQuery();
        m_Query.Init(m_SpawnInfo.m_RandomMob);

        m_WaitTimeCount = delaytime;
        // Init again for a new level starts it from its first wave.
        m_State = eState.None;
        m_CurrentWave = m_CurrentWaveCount = m_CurrentWaveOrder = 0;
        m_CurrentRow = m_CurrentRowCount = m_CurrentRowOrder = 0;
    }
    /// <summary>
    /// None waits out the initial delay, spawns the first row and moves to BeginWave. BeginWave
    /// repeats the same wait, spawn and advance cycle for every later row, and End does nothing.
    /// </summary>
    public void Update()
    {
        switch (m_State)
        {
            case eState.BeginWave:
                m_WaitTimeCount -= Time.deltaTime;
                if (m_WaitTimeCount <= 0.0f)
                {
                    _SpawnRow();
                    _NextRow();
                }

                break;
            case eState.End:
                break;
            case eState.None:
                m_WaitTimeCount -= Time.deltaTime;
                if (m_WaitTimeCount <= 0.0f)
                {
                    m_State = eState.BeginWave;
                    _SpawnRow();
                    _NextRow();
                }

                break;
        }
    }
    /// <summary>
    /// Sets the next wait to RowDelayTime, then advances the nested counters. For example, a
    /// template with rows of Count 2 and 1 in an entry with m_Count 2 spawns row 0, row 0 and row
    /// 1, waits NextWaveTime, then repeats. The Order and Count fields index the data, while
    /// m_CurrentWave and m_CurrentRow count waves overall and rows within the current wave.
    /// </summary>
    private void _NextRow()
    {
        m_CurrentRowCount++;
        m_CurrentRow++;

        Wave wave = m_SpawnInfo.m_Waves[m_CurrentWaveOrder];
        m_WaitTimeCount = wave.RowDelayTime;

        CSpawnRow row = wave.WaveTemplateData.GetRow(m_CurrentRowOrder);
        int nCount = row.Count;
        if (m_CurrentRowCount >= nCount)
        {
            m_CurrentRowOrder++;
            m_CurrentRowCount = 0;

            if (m_CurrentRowOrder >= wave.WaveTemplateData.RowNum)
            {
                m_CurrentWaveCount++;
                m_CurrentWave++;
                m_CurrentRowOrder = 0;
                m_CurrentRow = 0;

                // Entry finished. Past the last entry with no goto, the schedule ends. A positive
                // m_GotoWaveNum on any entry jumps to that wave instead of moving to the next
                // entry.
                if (m_CurrentWaveCount >= wave.m_Count)
                {
                    m_CurrentWaveOrder++;
                    m_CurrentWaveCount = 0;

                    if (m_CurrentWaveOrder >= m_SpawnInfo.m_Waves.Length && wave.m_GotoWaveNum <= 0)
                    {
                        m_State = eState.End;
                    }
                    else
                    {
                        if (wave.m_GotoWaveNum > 0)
                        {
                            _GotoWave(wave.m_GotoWaveNum);
                        }
                        // After a goto, the wait still uses the finished entry's NextWaveTime.
                        m_WaitTimeCount = wave.NextWaveTime;
                        _OnWaveNumChange(m_CurrentWave + 1);
                    }
                }
                else
                {
                    m_WaitTimeCount = wave.NextWaveTime;
                    _OnWaveNumChange(m_CurrentWave + 1);
                }
            }
        }
    }
    /// <summary>
    /// Spawns one monster per lane of the current row. Fixed units spawn their MobID when it is
    /// above 0, and random units draw an ID from the level's random pool and spawn it when it is
    /// above 0. The row's sound and UI effect then play once for the whole row.
    /// </summary>
    private void _SpawnRow()
    {
        Wave wave = m_SpawnInfo.m_Waves[m_CurrentWaveOrder];
        CSpawnRow spawnrow = wave.WaveTemplateData.GetRow(m_CurrentRowOrder);
        for (int i = 0; i < CGlobal.m_LineAmount; i++)
        {
            CSpawnUnit spawnunit = spawnrow.GetPos(i);
            if (!spawnunit.Random)
            {
                if (spawnunit.MobID > 0)
                {
                    m_MobSystem.Spawn(spawnunit.MobID, i, (CMonsterSystem.eSpawnType)spawnunit.EnterMode, spawnunit.XOffset);
                }
            }
            else
            {
                int nID = m_Query.QueryID();
                if (nID > 0)
                    m_MobSystem.Spawn(nID, i, (CMonsterSystem.eSpawnType)spawnunit.m_EnterMode, spawnunit.m_XOffset);
            }
        }
        if (spawnrow.SoundID > 0)
        {
            _PlaySound(spawnrow.SoundID);
        }
        if (!string.IsNullOrEmpty(spawnrow.UIEffect))
        {
            CGameStage.Inst.PlayUIEffect(spawnrow.UIEffect, spawnrow.UIEffectPeriod, true);
        }
    }
    private void _GotoWave(int wavenum)
    {
        // Maps a 1-based overall wave number onto an entry and its 0-based repeat. With counts
        // {2,3}, wave 4 gives order 1, count 1. A number past the total falls back to wave 0.
        int waveOrder = 0;
        int waveCount = 0;
        if (wavenum > 0)
        {
            int total = 0;
            for (int i = 0; i < m_SpawnInfo.m_Waves.Length; i++)
            {
                int previous = total;
                total += m_SpawnInfo.m_Waves[i].m_Count;
                if (wavenum <= total)
                {
                    waveOrder = i;
                    waveCount = wavenum - previous - 1;
                    break;
                }
            }
        }
        m_CurrentWaveOrder = waveOrder;
        m_CurrentWaveCount = waveCount;
        // The target wave starts from its first row.
        m_CurrentRowOrder = 0;
        m_CurrentRow = 0;
    }
    public void GoNextWave()
    {
    }
    private void _OnWaveNumChange(int wavenum)
    {
    }

    /// <summary>
    /// Row data gives sound IDs from 1 upwards, so they are shifted to 0-based here. An ID outside
    /// 1 to m_WaveSound.Length is logged and skipped.
    /// </summary>
    private void _PlaySound(int SoundID)
    {
        SoundID--;
        if (SoundID < 0 || SoundID >= CGlobal.GameInfoTable.m_WaveSound.Length)
        {
            Debug.LogWarning(string.Format("WaveSoundID {0} is out of range when playing sound id", SoundID + 1));
            return;
        }
        CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_WaveSound[SoundID]);
    }

    private CRandomQuery m_Query;
    private enum eState
    {
        None,
        BeginWave,
        End,
    }

    private SpawnInfo m_SpawnInfo;
    private CMonsterSystem m_MobSystem;
    private eState m_State;
    /// <summary>
    /// Seconds left until the next row spawns; set by Init, RowDelayTime or NextWaveTime.
    /// </summary>
    private float m_WaitTimeCount;

    private int m_CurrentWave;
    private int m_CurrentWaveCount;
    private int m_CurrentWaveOrder;

    private int m_CurrentRow;
    private int m_CurrentRowCount;
    private int m_CurrentRowOrder;

    /// <summary>
    /// While running, this returns the counter + 1; at End it returns the raw counter. After three
    /// waves it therefore reads 3 both during the third wave and at End.
    /// </summary>
    public int CurrentWave
    {
        get { return m_State == eState.End ? m_CurrentWave : m_CurrentWave + 1; }
    }

    /// <summary>
    /// Uses the same convention within the current wave. At End it reads 0, because the row counter
    /// is reset when a wave completes.
    /// </summary>
    public int CurrentRow
    {
        get { return m_State == eState.End ? m_CurrentRow : m_CurrentRow + 1; }
    }
}
