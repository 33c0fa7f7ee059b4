/*
 * Drives the player character: a weapon sprite that turns toward a target point, timed firing of
 * bullet spreads, temporary weapon swaps that revert after a countdown, and hit resolution against
 * monsters. SetWeaponTarget toggles Attacking, which switches pose, weapon animation, muzzle
 * effect and looping sound. Update then aims the weapon each frame and lets _TriggerFireUpdate
 * call _OnFire, which spawns one fly item per way. InitPlayer must run before ChangeWeapon(int),
 * because it creates the attribute object and the weapon root that later calls rely on.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPlayer:CCharacter
{   
    /// <summary>
    /// Created in InitPlayer under m_RootGameObject; the weapon sprite object is attached to it at
    /// zero local offset, so moving the root moves the weapon.
    /// </summary>
    GameObject m_WeaponRootObj;
    GameObject m_WeaponObj;
    GameObject m_SymbolObj;
    tk2dAnimatedSprite m_WeaponSprite;
    /// <summary>
    /// Backs Attacking; the setter returns on an unchanged value, so pose, animation, effect and
    /// sound switch only on a real change.
    /// </summary>
    bool m_Attacking=false;
    public bool Attacking
    {
        get{ return m_Attacking;}
        set{
            if(m_Attacking==value)return;
            m_Attacking=value;
            if(m_Attacking)
            {
                // While moving, the MOVE pose takes priority; MoveState restores ATTACK or WAIT
                // once movement stops.
                if(!m_bMove)
                    ChangeState(ePoseState.ATTACK,true);
                m_WeaponSprite.Play("attack");
                CSfx fire_sfx=GetSfx(m_FireSfxID);
                if(fire_sfx!=null)
                {
                    fire_sfx.Show(true);
                }
                
                
                // A looping fire sound is started once per attack and shares the weapon
                // channel, so it is skipped if something is already playing there.
                if(Attr.CWeapon.m_FireSoundLoop&&!CGameApp.App.IsSoundPlaying(CBGMList.eSOUNDCHANNEL.WEAPON))
                {
                    CGameApp.App.PlaySound(CBGMList.eSOUNDCHANNEL.WEAPON,Attr.CWeapon.m_FireSound,true);
                }
                
            }
            else{
                if(!m_bMove)
                    ChangeState(ePoseState.WAIT,true);
                m_WeaponSprite.Play("wait");
                CSfx fire_sfx=GetSfx(m_FireSfxID);
                if(fire_sfx!=null)
                {
                    fire_sfx.Show(false);
                }
                
                
                
                // Only a looping fire sound is stopped here; one-shot fire sounds started in
                // _TriggerFireUpdate are left to play.
                if(Attr.CWeapon.m_FireSoundLoop&&CGameApp.App.IsSoundPlaying(CBGMList.eSOUNDCHANNEL.WEAPON))
                {
                    CGameApp.App.StopSound(CBGMList.eSOUNDCHANNEL.WEAPON);
                }
                
                
            }
        }
    }
    bool m_bMove=false;
    public bool MoveState
    {
        get{return m_bMove;}
        set{
            if(m_bMove!=value)
            {
                m_bMove=value;
                Debug.Log(string.Format("MoveState m_bMove={0} Attacking={1}",m_bMove,Attacking));
                if(m_bMove)
                {
                    ChangeState(ePoseState.MOVE,true);
                }
                else{
                    // Leaving the move pose returns to whichever pose matches the current attack
                    // flag.
                    if(Attacking)
                    {
                        ChangeState(ePoseState.ATTACK,true);
                        Debug.Log(string.Format("MoveState attack {0}",PoseState));
                    }
                    else{
                        ChangeState(ePoseState.WAIT,true);                    
                    }
                }
            }
        }
    }
    Vector3 m_WeaponTarget=new Vector3(0,0,0);
    bool m_bEnableTarget=false;
    float m_FireTimeCount=0;
    float m_FireCDCount=0;
    float m_FirePeriod=0.1f;
    float m_AccuracyAngle=5.0f;
    float m_FireLength=0.0f;
    /// <summary>
    /// Offsets advanced once per shot by GoNextAccuracyOrder and multiplied by Attr.AccuracyAngle
    /// in _OnFire. With an angle of 5, shots deviate 0, +5, 0, -5 degrees, then repeat.
    /// </summary>
    float[] m_AccuracyValue={0.0f,1,0,-1.0f};
    int m_AccuracyOrder=0;
    /// <summary>
    /// Starts at -1 and is handed to PlaySfx in ChangeWeapon(int), whose returned id is what GetSfx
    /// looks up afterwards.
    /// </summary>
    int m_FireSfxID=-1;
    float AccuracyValue
    {
        get{return m_AccuracyValue[m_AccuracyOrder];}
    }
    void GoNextAccuracyOrder()
    {
        ++m_AccuracyOrder;
        // Wraps after index 3, the last of the four offsets.
        if(m_AccuracyOrder>3)
        {
            m_AccuracyOrder=0;
        }
    }
    
    public float WeaponWorkingPeriod
    {
        get{return m_WeaponWorkingPeriod;}
    }
    public float WeaponWorkingCount
    {
        get{ return m_WeaponWorkingCount;}
    }
    public CPlayerFightAttr Attr
    {
        get{ return m_Attr;}
    }
    CPlayerFightAttr m_Attr;
    public void InitPlayer(float wx,float wy)
    {
        m_Attr=new CPlayerFightAttr();   
        WeaponInfo winfo;
        // Weapon id 1 is installed first. If it is missing, the method returns before Init, so the
        // weapon root and symbol are never created.
        if(!CGlobal.WeaponTable.TryGetValue(1,out winfo))
        {
            return;
        }
        m_Attr.CWeapon=winfo;
       
        Init("pc_01_1");
        // Translating by the difference from the current position puts the character at the
        // configured start point; z shifts by the gap between the PC and monster depths.
        transform.Translate(CGlobal.GameInfoTable.m_InitPCPosX-transform.position.x,CGlobal.GameInfoTable.m_InitPCPosY-transform.position.y,CGlobal.m_PCZ-CGlobal.m_MonsterZ);   
        
        m_WeaponRootObj=new GameObject("weapon_root");
        m_WeaponRootObj.transform.Translate(wx+transform.position.x,wy+transform.position.y,CGlobal.m_PCWeaponZ);
        m_WeaponRootObj.transform.parent=m_RootGameObject.transform;
        
        
        GameObject symbol_obj=Resources.Load("Common/PCSymbol") as GameObject;
        m_SymbolObj=GameObject.Instantiate(symbol_obj) as GameObject;
        m_SymbolObj.transform.Translate(transform.position.x,transform.position.y,CGlobal.m_PCSymbolZ);
        m_SymbolObj.transform.parent=transform;
    }
    /// <summary>
    /// Starts at 0 and InitPlayer does not set it, so ChangeWeapon(0) does nothing until another id
    /// has been applied.
    /// </summary>
    int m_CurrentWeaponID=0;
    int m_OriginalWeaponID=0;
    float m_WeaponWorkingCount=0;
    float m_WeaponWorkingPeriod=0;
    public void ChangeWeapon(int i,float time)
    {
        // The weapon to revert to is saved only when no timed weapon is running, so chained timed
        // pickups still revert to the weapon held before the first one. The new time replaces any
        // remaining count rather than adding to it.
        if(m_WeaponWorkingCount<=0.0f&&time>0.0f)
        {
            m_OriginalWeaponID=m_CurrentWeaponID;
        }
        float wsy=transform.position.y+CGlobal.GameInfoTable.m_WeaponChangePosY;
        PlaySfx(-1,CGlobal.GameInfoTable.m_WeaponChangeSfx,transform.position.x,wsy);
        CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_WeaponChangeSound);
        ChangeWeapon(i);
        m_WeaponWorkingCount=time;
        CGameStage.Inst.uistage.SetWeaponTime(time);
    }
    public void ChangeWeapon(int i)
    {
        // Same id returns early, so nothing is reloaded; the timed overload still resets the
        // countdown, though.
        if(m_CurrentWeaponID==i)return;
        WeaponInfo winfo;
        if(CGlobal.WeaponTable.TryGetValue(i,out winfo))
        {
            // The old weapon's loop is stopped before swapping; a new loop starts further down if
            // the player is still attacking.
            if(Attr.CWeapon!=null&&Attr.CWeapon.m_FireSoundLoop)
            {   
                if(CGameApp.App.IsSoundPlaying(CBGMList.eSOUNDCHANNEL.WEAPON))
                {
                    CGameApp.App.StopSound(CBGMList.eSOUNDCHANNEL.WEAPON);
                }
            }
            m_Attr.CWeapon=winfo;
            ChangeWeapon(m_Attr.CWeapon.ResName,m_Attr.CWeapon.FireLength);
            ChangePlayer(m_Attr.CWeapon.ResPcName);
            m_FireLength=Attr.CWeapon.FireLength;
            m_AccuracyAngle=Attr.AccuracyAngle;
            m_FirePeriod=Attr.FirePeriod;
            // Clearing the cooldown lets the new weapon fire as soon as the fire timer allows.
            m_FireCDCount=0.0f;
            m_FireSfxID=PlaySfx(m_FireSfxID,Attr.CWeapon.m_FireSfx,m_WeaponObj.transform.position.x,m_WeaponObj.transform.position.y,0,true,false);
            CSfx fire_sfx=GetSfx(m_FireSfxID);
            if(fire_sfx!=null)
            {
                // Parenting to the weapon makes the muzzle effect follow its rotation; it stays
                // hidden until Attacking becomes true.
                fire_sfx.transform.parent=m_WeaponObj.transform;
                fire_sfx.Show(false);
            }
            
            
            m_CurrentWeaponID=i;    
            
            if(Attr.CWeapon.m_FireSoundLoop&&Attacking)
            {
                CGameApp.App.PlaySound(CBGMList.eSOUNDCHANNEL.WEAPON,Attr.CWeapon.m_FireSound,true);
            }
            
        }
    }
    
    void _OnRecoverWeapon()
    {
        ChangeWeapon(m_OriginalWeaponID);
    }
    public void ChangeWeapon(string name,float weapon_len)
    {
        if(m_WeaponObj==null)
        {
            m_WeaponObj=new GameObject();
            m_WeaponSprite=m_WeaponObj.AddComponent<tk2dAnimatedSprite>();
            m_WeaponSprite.transform.parent=m_WeaponRootObj.transform;
            m_WeaponSprite.transform.localPosition=new Vector3(0,0,0);
        }
        string weapon_name=string.Format("SA_{0}",name);
        string load_name="Char/"+weapon_name;
        m_WeaponObj.name=weapon_name;
        m_WeaponSprite.anim=Resources.Load(load_name,typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
        if(m_WeaponSprite.anim!=null)
        {
            // The sprite collection is taken from the first frame of the first clip, so the loaded
            // animation needs at least one clip with one frame.
            m_WeaponSprite.Collection=m_WeaponSprite.anim.clips[0].frames[0].spriteCollection;
            m_WeaponSprite.SetSprite(0);
            m_WeaponSprite.Build();
            m_WeaponSprite.Play("wait");
        }
        else{
            Debug.LogError(string.Format("CPlayer::Init load weapon animation {0} fail",weapon_name));
        }
        
    }
    public void ChangePlayer(string name)
    {
        SetAnimation(name);
    }
    public void SetWeaponTarget(bool bEnable,float x,float y)
    {
        // With auto fire on, requests to disable the target are ignored and firing continues;
        // enable requests still update the target point.
        if(CGameApp.App.gameinfo.AutoFire&&!bEnable)
        {
            return;
        }
        if(m_bEnableTarget!=bEnable)
        {
            m_bEnableTarget=bEnable;
            Attacking=m_bEnableTarget;
            if(m_bEnableTarget)
            {
                // Pre-filling the timer lets the first shot go on the next update, once the
                // cooldown has run out, rather than after a full period.
                m_FireTimeCount=m_FirePeriod;
            }
        }
        m_WeaponTarget.x=x;
        m_WeaponTarget.y=y;
    }
    
    public override void Update()
    {
        base.Update();
        if(m_FireCDCount>0.0f)
        {
            m_FireCDCount-=Time.deltaTime;
        }
        
        if(m_bEnableTarget)
        {
            Vector2 lookat=new Vector2(m_WeaponTarget.x-m_WeaponObj.transform.position.x,m_WeaponTarget.y-m_WeaponObj.transform.position.y);
            // The angle between the +x axis and the direction from the weapon to the target
            // becomes the weapon's z rotation.
            float angle=CMath.SAngle(new Vector2(1.0f,0),lookat);
            m_WeaponObj.transform.eulerAngles=new Vector3(0,0,angle);
            
            _TriggerFireUpdate(angle);
        }
        else{
            m_WeaponObj.transform.eulerAngles=new Vector3(0,0,0);
        }
        

        
        // Countdown for a timed weapon; reaching zero reverts to the weapon saved in
        // ChangeWeapon(int,float).
        if(m_WeaponWorkingCount>0.0f)
        {
            m_WeaponWorkingCount-=Time.deltaTime;
            if(m_WeaponWorkingCount<=0.0f)
            {
                _OnRecoverWeapon();
            }
        }
        
    }
    
    protected override void OnChangeStatePost(ePoseState origin_state, ePoseState target_state)
    {
       
    }
    
    
    void _TriggerFireUpdate(float angle)
    {
        m_FireTimeCount+=Time.deltaTime;
        // Both counters use m_FirePeriod. The time count must exceed it, and the cooldown, set to
        // it after each shot and decremented in Update, must have run down. At a period of 0.1 and
        // 60 frames per second, a shot fires every seventh frame.
        if(m_FireTimeCount>m_FirePeriod&&m_FireCDCount<=0.0f)
        {
            _OnFire();
            m_FireTimeCount=0;
            m_FireCDCount=m_FirePeriod;
            // Looping weapons get their sound from Attacking; others play one sound per shot.
            if(!Attr.CWeapon.m_FireSoundLoop)
            {
                CGameApp.App.PlaySound(CBGMList.eSOUNDCHANNEL.WEAPON,Attr.CWeapon.m_FireSound,false);
            }   
            GoNextAccuracyOrder();
        }
    }
    
    void _OnFire()
    {
        float angle=m_WeaponObj.transform.eulerAngles.z;
        
        WeaponInfo winfo=Attr.CWeapon;
        // The current offset is used before GoNextAccuracyOrder advances it.
        angle+=AccuracyValue*Attr.AccuracyAngle;
        int waynum=winfo.WayNum;
        int halfwaynum=waynum/2;
        
        float addangle=Attr.CWeapon.WayAngle;
        // Ways are spread from angle+WayAngle/2 down to angle-WayAngle/2 in equal steps, with
        // heights from +WayHeight/2 down to -WayHeight/2. With three ways over 30 degrees aimed at
        // 0, they fire at 15, 0 and -15.
        float firstangle=angle+addangle*0.5f;
        
        float wayheight=Attr.CWeapon.WayHeight*0.5f;
        if(waynum>1)
        {
            float waydeltaangle=addangle/(waynum-1);
            float waydeltaheight=Attr.CWeapon.WayHeight/(waynum-1);
            for(int i=0;i<waynum;++i)
            {
                _Fire1Way(firstangle,wayheight,Attr.CWeapon.RotateSpeed,Attr.CWeapon.MoveSpeed);
                firstangle-=waydeltaangle;
                wayheight-=waydeltaheight;
            }
        }
        else{
            // A single way ignores WayAngle and WayHeight and fires straight along the aim.
            _Fire1Way(angle,0,Attr.CWeapon.RotateSpeed,Attr.CWeapon.MoveSpeed);
        }
        
    }
    
    void _Fire1Way(float angle,float height,float rotatespeed,float movespeed)
    {
        CFlyItem fi=new CFlyItem();
        // The spawn point lies m_FireLength ahead of the weapon pivot along the angle. The same
        // rotated vector is passed to Init together with the move speed.
        Vector2 offset_vec=new Vector2(m_FireLength,0);
        offset_vec=Quaternion.Euler(0,0,angle)*offset_vec;
       
        float x=m_WeaponObj.transform.position.x+offset_vec.x;
        float y=m_WeaponObj.transform.position.y+height+offset_vec.y;
        
        fi.Init("Bullet/SA_Bullet",Attr.CWeaponStage.m_BulletName,x,y,offset_vec,movespeed);
        fi.OwnerType=CFight.eFightObjType.PC;
        fi.RotateSpeed=rotatespeed;
        CGameStage.Inst.InsertFlyItem(fi);
        
    }
    
    
    /// <summary>
    /// Returns how many monsters were hit; 0 when no hitable monster's box overlaps. The first loop
    /// stops at the first overlapping monster. Without a hit range, only that monster is damaged;
    /// with a positive m_HitRange, the second loop runs instead.
    /// </summary>
    public int ExecuteAttackCount(CFight.eAttackType type,Vector2 pos,Vector2 ext)
    {
        int attack_count=0;
        CDamageUnit du=null;
        bool center_hit=false;
        foreach(KeyValuePair<int,CMonster> pair in CGameStage.Inst.MonsterSystem.Data)
        {
            if(!pair.Value.IsHitable())continue;
            CMonster m=pair.Value;
            CMobFightAttr mobattr=pair.Value.FightAttr;
            // The monster box is centred HalfHeight above the monster's position, so its position
            // is the bottom edge.
            if(!CMath.IsAABBIntersectAABB(ext,pos,new Vector2(mobattr.HalfWidth,mobattr.HalfHeight),new Vector2(m.transform.position.x,m.transform.position.y+mobattr.HalfHeight)))
                continue;
            if(Attr.CWeapon.m_HitRange>0.0f)
            {
                center_hit=true;
                break;
            }
            
            // Random.Range with integers excludes the upper bound, giving 0 to 99, so a
            // CriticalRate of 25 is a 25 in 100 chance.
            bool iscriticalhit=Random.Range(0,100)<Attr.CriticalRate;
            // One damage unit is created and shared by every hit in the call, so the first hit's
            // critical roll applies to all of them.
            if(du==null)
            {
                du=new CDamageUnit(CFight.eFightObjType.PC);
                du.Damage=Attr.Attack;
                du.CriticalHit=iscriticalhit;
                du.ShakeCamera=Attr.CWeapon.m_CameraShake;
            }
            _PerformHit(m,du,Attr.CWeapon.m_HitSfx);
            ++attack_count;
            break;       
        }
        // Area mode hits every hitable monster whose box meets a circle of m_HitRange around pos.
        // The centre effect and sound play even if that circle catches nobody.
        if(center_hit)
        {
            float range_sqr=Attr.CWeapon.m_HitRange*Attr.CWeapon.m_HitRange;
            foreach(KeyValuePair<int,CMonster> pair in CGameStage.Inst.MonsterSystem.Data)
            {
                if(!pair.Value.IsHitable())continue;
                CMonster m=pair.Value;
                CMobFightAttr mobattr=pair.Value.FightAttr;
                // This box spans from the monster's position up to position plus Height, matching
                // the bottom-edge origin used above.
                if(!CMath.IsAABBIntersectCircle(m.transform.position.x-mobattr.HalfWidth,m.transform.position.x+mobattr.HalfWidth,m.transform.position.y,m.transform.position.y+mobattr.Height,
                    pos.x,pos.y,Attr.CWeapon.m_HitRange))
                    continue;
                
                bool iscriticalhit=Random.Range(0,100)<Attr.CriticalRate;
                if(du==null)
                {
                    du=new CDamageUnit(CFight.eFightObjType.PC);
                    du.Damage=Attr.Attack;
                    du.CriticalHit=iscriticalhit;
                    du.ShakeCamera=Attr.CWeapon.m_CameraShake;
                }
                
                _PerformHit(m,du,Attr.CWeapon.m_HitSfx);
                ++attack_count;
            }
            CGameStage.Inst.PlaySfx(Attr.CWeapon.m_HitCenterSfx,pos.x,pos.y,0,0,0,Attr.CWeapon.m_HitCenterSfxScale);
            CGameApp.App.PlaySound(Attr.CWeapon.m_HitCenterSound);
        }
       
        
        return attack_count;
    }
    
    void _PerformHit(CMonster mob,CDamageUnit damageunit,string hitsfx)
    {
        mob.OnHit(damageunit,hitsfx);
    }
    
    bool _IsInside(float x1,float y1,float x2,float y2,float rangesqure)
    {
        return (x2-x1)*(x2-x1)<=rangesqure;
    }
    public void RestoreStatus()
    {
        
    }
}
