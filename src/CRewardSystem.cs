/*
 * Keeps the list of rewards on the field. CreateReward, or RandCreateReward from a monster's
 * reward table, builds a reward, adds it and starts its drop to the right. Update ticks each
 * reward and destroys those whose lifetime has run out. TryHitReward casts a ray from a screen
 * point against each reward's collider and applies the effect of each one hit. Clear destroys
 * everything.
 */
using System.Collections.Generic;
using UnityEngine;

public class CRewardSystem
{
    private List<CReward> m_Data = new List<CReward>();

    public void Update()
    {
        // After RemoveAt, i-- keeps the element that shifted into slot i from being skipped.
        for (int i = 0; i < m_Data.Count; ++i)
        {
            m_Data[i].Update();

            if( m_Data[i].Live == false )
            {
                m_Data[i].Destroy();
                m_Data.RemoveAt(i);
                i--;
            }
        }
    }

    public void Clear()
    {
        foreach( CReward reward in m_Data )
        {
            reward.Destroy();
        }
        m_Data.Clear();
    }

    /// <summary>
    /// The drop direction is always 1, so the slide goes toward positive x unless clamped at a
    /// screen edge.
    /// </summary>
    public void CreateReward(CReward.eReward rewardtype, string rewardname, int typeargu1, float typeargu2, int lineNum, float x, float y)
    {
        CReward reward = new CReward();
        reward.Init(rewardtype, rewardname, typeargu1, typeargu2, lineNum, x, y);
        m_Data.Add(reward);
        reward.PlayDropAnimation(1);
    }

    /// <summary>
    /// Plays the pickup sound for any type. Then HP and Diamond each add exactly 1, and Weapon
    /// passes both arguments to ChangeWeapon. Other values, including Num, only play the sound.
    /// </summary>
    private void _OnPickReward(int i, CReward reward)
    {
        CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_GetRewardSound);

        switch (reward.Type)
        {
            case CReward.eReward.HP:
                CGameStage.Inst.Info.HP++;
                break;
            case CReward.eReward.Weapon:
                CGameStage.Inst.MainPlayer.ChangeWeapon(reward.TypeArgu1, reward.TypeArgu2);
                break;
            case CReward.eReward.Diamond:
                CGameStage.Inst.Info.LevelDiamond++;
                break;
        }
    }

    /// <summary>
    /// x and y are screen coordinates, and the ray reaches 1000 units. Every overlapping reward hit
    /// is picked in one call. A picked reward leaves the list without CReward.Destroy, and its
    /// object is handed to the ItemComponent's OnTriggerEnter.
    /// </summary>
    public bool TryHitReward(float x, float y)
    {
        bool bHit       = false;
        Camera camera   = CUniverse.Inst.Camera.tk2dCamera.camera;
        Vector3 xy      = new Vector3(x, y, 0);
        Ray ray         = camera.ScreenPointToRay(xy);
        RaycastHit hitInfo;
        for (int i = 0; i < m_Data.Count; ++i)
        {
            if (m_Data[i].gameobject.collider.Raycast(ray, out hitInfo, 1000))
            {
                _OnPickReward(i, m_Data[i]);
                m_Data[i].gameobject.GetComponent<ItemComponent>().OnTriggerEnter();
                m_Data.RemoveAt(i);
                i--;
                bHit = true;
            }
        }

        return bHit;
    }

    /// <summary>
    /// Creates nothing if the monster yields no rate, if the weapon id is not in WeaponTable, or if
    /// the type is not 0 to 2. Num (3) falls to the default case.
    /// </summary>
    public void RandCreateReward(CMonster mob)
    {
        RewardRate rewardRate = mob.FightAttr.DataEntry.GetReward();
        if( rewardRate == null ) return;

        string rewardName = string.Empty;
        switch(rewardRate.m_Type)
        {
            case((int)CReward.eReward.HP):
                rewardName = CGlobal.GameInfoTable.m_HPRewardName;
                break;

            case((int)CReward.eReward.Weapon):
                int iWeaponID = rewardRate.m_Argu1;
            
                WeaponInfo weaponInfo;
                if (CGlobal.WeaponTable.TryGetValue(iWeaponID, out weaponInfo) == false)
                {
                    Debug.LogWarning("random reward, can't find weapon " + iWeaponID);
                    return;
                }
                rewardName = weaponInfo.m_RewardName;
                break;

            case((int)CReward.eReward.Diamond):
                rewardName = CGlobal.GameInfoTable.m_DiamondRewardName;
                break;

            default:
                Debug.LogWarning("CRewardSystem::RandCreateReward Try to create a illegal reward type " + rewardRate.m_Type + " by the mob " + mob.FightAttr.DataEntry.m_ID);
                return;
        }

        // Spawns at the monster's position on its line; Init then shifts it 9 units down.
        CreateReward((CReward.eReward)rewardRate.m_Type, rewardName, rewardRate.m_Argu1, rewardRate.m_Argu2, mob.LineNum, mob.transform.position.x, mob.transform.position.y);
    }
}
