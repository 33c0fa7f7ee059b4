/*
 * Runs as the single app object. Awake registers the static instance, loads language data and adds
 * five audio sources. Start sets quality, loads tables and save data, and builds the UI, sound
 * list, analytics, time query and ad object. Requests made through SetStage are held as one
 * pending stage plus a FIFO queue, and Update applies at most one per frame through
 * _ProcessNextStage, which replaces the UI stage, pushes an overlay or pops one. Update also
 * drives 1, 3 and 10 per second ticks of the game stage, while FixedUpdate updates the UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CGameApp : MonoBehaviour
{
	/// <summary>
	/// Stage request to apply on the next Update; null when nothing is pending. Further requests
	/// wait in m_NextStageQueue until this one is taken.
	/// </summary>
	private StageData m_NextStage;

	private Camera m_NGUICamera;

	private CGameUI m_GameUI;

	private int m_HelpUpgradeCount = 0;
	public int HelpUpgradeCount
	{
		get { return m_HelpUpgradeCount; }
		set { m_HelpUpgradeCount = value; }
	}

	public enum Stage
	{
		NONE = 0,
		START,
		OPENING,
		FIGHT,
		PREVIOUS,
		PAUSE,
		CLEAR,
		RESTARTFIGHT,
		OPTION,
		LOGO,
		HELP,
		GAMEOVER,
		DIALOG,
		POPUPLIST,
		IAP,
		IAPPOPUP,
		RANK,
		CREDITS,
		QUEST,
		LOADING,
		TUTORIAL,
		NEWWEAPON,
		SAVEDIALOG,
		FBSHAREDIALOG,
	};

	private static CGameApp m_pApp;
	public static CGameApp App { get { return m_pApp;}} //生成App

	private bool m_bBuildNoClicked = false;
	private bool m_bOptionControlTextBtClicked = false;
	private bool m_bOptionSoundTextBtClicked = false;

	/// <summary>
	/// First step of a three-click sequence that opens the debug console. Setting it true clears
	/// the two later steps, so the sequence always restarts from here.
	/// </summary>
	public bool BuildNoClicked {
		get { return m_bBuildNoClicked; }
		set {
			if (value) {
				m_bOptionControlTextBtClicked = false;
				m_bOptionSoundTextBtClicked = false;
			}
			m_bBuildNoClicked = value;
		}
	}

	/// <summary>
	/// Second step of the sequence; setting it true clears the third step, so the third must come
	/// after it.
	/// </summary>
	public bool OptionControlTextBtClicked {
		get { return m_bOptionControlTextBtClicked; }
		set {
			if (value) {
				m_bOptionSoundTextBtClicked = false;
			}
			m_bOptionControlTextBtClicked = value;
		}
	}

	/// <summary>
	/// Final step: the console opens only if the build number and control text steps are both still
	/// set when this is assigned. The build and sound flags are then cleared whatever the outcome,
	/// so another open needs the build number clicked again.
	/// </summary>
	public bool OptionSoundTextBtClicked {
		get { return m_bOptionSoundTextBtClicked; }
		set {
			m_bOptionSoundTextBtClicked = value;
			if (BuildNoClicked && OptionControlTextBtClicked && m_bOptionSoundTextBtClicked) {
				DebugConsole.IsOpen = true;
			}
			m_bBuildNoClicked = false;
			m_bOptionSoundTextBtClicked = false;
			m_bOptionSoundTextBtClicked = false;
		}
	}

	/// <summary>
	/// Registers the singleton before any Start runs. A second instance logs an error but still
	/// overwrites the reference.
	/// </summary>
	void Awake()
	{
		//Set Singleton instance
		if (m_pApp != null) {
			//多重に生成された場合はエラー
			Debug.LogError("m_pApp is not null");
		}
		m_pApp = this;

		// Without a LanguageInfo asset, English is used and m_LangInfo stays null, which Start
		// then hands to CGlobal.LangInfo.
		var langInfo = Resources.Load("UI/Atlas/LanguageInfo", typeof(LanguageInfo)) as LanguageInfo;
		if (langInfo == null) {
			_InfoLanguage(LanguageInfo.LanguageType.Eng);
		}
		else {
			m_LangInfo = langInfo;
			_InfoLanguage(langInfo.Type);
		}

		// These sources are created here so Start can fetch them with GetComponents and pass them
		// to CBGMList; index 0 is the looping BGM source.
		AudioSource[] sources = new AudioSource[5];
		for (int i = 0; i < sources.Length; ++i) {
			sources[i] = gameObject.AddComponent<AudioSource>();
			if (i == 0) {
				//BGM
				sources[i].loop = true;
			}
		}

		m_Resource = Resources.Load("Resource", typeof(CResource)) as CResource;
	}

	private CGameStage m_GameStage = null;

	/// <summary>
	/// Seconds accumulated toward the 1, 3 and 10 per second ticks in Update.
	/// </summary>
	private float m_1SecTimeCount = 0f;
	private float m_3FPSTimeCount = 0f;
	private float m_10FPSTimeCount = 0f;

	private static float FPS3Period = 1f / 3f;
	private static float FPS10Period = 1f / 10f;

	public Camera nguicamera
	{
		get { return m_NGUICamera; }
	}

	public CGameUI gameui
	{
		get { return m_GameUI; }
	}

	private CGameInfo m_Info;
	public CGameInfo gameinfo
	{
		get { return m_Info;}
	}

	private bool m_bFirstInited = false;

	private CBGMList m_BGMList;
	public bool musicmute
	{
		get { return m_BGMList.bgmmute; }
		set { m_BGMList.bgmmute = value; }
	}
	public bool soundmute
	{
		get { return m_BGMList.soundmute; }
		set { m_BGMList.soundmute = value; }
	}

	/// <summary>
	/// Order matters: tables must load before m_Info.Init and before Flurry, which reads its key
	/// from ConfigTable, and the BGM list needs the tables and the sources added in Awake.
	/// </summary>
	void Start()
	{
		CTimeCount timeCount = new CTimeCount();
		// Screens 480 pixels wide or less get quality level 0, and a masterTextureLimit of 1,
		// which drops the top mip level so textures are used at half resolution.
		if (Screen.width <= 480) {
			QualitySettings.masterTextureLimit = 1;
			QualitySettings.SetQualityLevel(0);	// fastest
		}
		else {
			QualitySettings.SetQualityLevel (1);
		}
		timeCount.Show("CGameApp.Start SetQualityLevel");
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Application.RegisterLogCallback(LogCallback);
		
		//FPSのロックを外す
		Application.targetFrameRate = 60;

		CAndroidIAP.m_OnBuySucceed += _OnBuy;
		CAndroidIAP.m_OnBuyCanceled += _OnBuyCancel;

		GameObject ngCameraObject = GameObject.Find ("NGUICamera");
		if (ngCameraObject != null) {
			m_NGUICamera = ngCameraObject.GetComponent<Camera>();
		}
		else {
			Debug.LogError("CGameApp::Start NGUICamera initial fail");
		}

		timeCount.Show("CUniverse.Init");

		CUniverse.Init();
		m_GameUI = new CGameUI();
		
		// Only records the request; the logo screen is built on the first Update once m_GameUI
		// exists.
		SetStage(Stage.LOGO);
		
		timeCount.Show("SetStage");
		
		CGlobal.LangInfo = m_LangInfo;
		CGlobal.LoadTable();

		timeCount.Show("load table");

		m_PlayTime = new CPlayTime();
		
		m_Info = new CGameInfo();
		m_Info.OnFirstTimeEnterGameInit = FirstTimeEnterGameInit;
		m_Info.OnRemoveWeapon3AndGiveReward += OnRemoveWeapon3AndGiveReward;
		int newGame = m_Info.Init();

		timeCount.Show("m_Info.Init");

		// flurry init
		CFlurry.init(CGlobal.ConfigTable.FlurryKey, gameObject);
		// A return of 0 from Init marks a fresh game and is logged once to analytics as
		// FirstEnter.
		if (newGame == 0) {
			CFlurry.logEvent("FirstEnter");
		}

		FreeReward = new CFreeReward(m_Info.FreeGetNextTime);
		
		m_TimeQuery = gameObject.AddComponent<CTimeQuery>();
		m_TimeQuery.QueryType = (CTimeQuery.eQueryType)CGlobal.ConfigTable.TimeQueryType;

		m_FPS = GameObject.Find("FPS");
		// A scene without an object named FPS simply has no frame counter.
		if (m_FPS != null) {
			GUIText fpsText = m_FPS.GetComponent<GUIText>();
			fpsText.pixelOffset = new Vector2(Screen.width, Screen.height*0.5f);
			HUDFPS fps = m_FPS.AddComponent<HUDFPS>();
			fps.updateInterval = 2;
			m_FPS.SetActive(false);
		}

		Debug.Log("CGMCommand.Init begin");
		CGMCommand.Init();
		Debug.Log("CGMCommand.Init end");
		timeCount.Show("CGMCommand.Init");

		CGameButton.ClickSound = CGlobal.GameInfoTable.m_UIClickSound;

		AudioSource[] sources = GetComponents<AudioSource>();
		m_BGMList = new CBGMList();
		m_BGMList.Start(sources);
		m_BGMList.SetupBGMList(CGlobal.GameInfoTable.m_BGMList);

		timeCount.Show("BGM setup");
		
		Debug.Log("CGameApp::Start ad init start");
		// create ad instance
		GameObject _gameObject = new GameObject("ADAndroidObj");
		_gameObject.AddComponent<ADAndroidObj>();

		m_Facebook = new CFacebookFeed();
		Debug.Log("CGameApp::Start facebook init end");
		timeCount.Show("CGameApp.Start end");
	}

	private void OnPeformTimeAdjust(string time) {
		FreeReward.PeformTimeAdjust(time);
	}

	void OnDestroy()
	{
		m_GameUI = null;
	}

	/// <summary>
	/// Runs from the first Update, after Start has built m_Info and m_BGMList, and applies the
	/// saved mute settings. Ads are created only on Android or iPhone builds when the player has
	/// not bought ad removal and the config does not force them off.
	/// </summary>
	private void _OnFirstInit() {
		if (m_Info == null) {
			return;
		}
		
		musicmute = !m_Info.MusicOn;
		soundmute = !m_Info.SoundOn;

		// ad create
		if (Application.platform == RuntimePlatform.Android || 
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (!m_Info.AdFree && !CGlobal.ConfigTable.ForceNoAD) {
				CreateAD();
			}
		}
	}
	
	/// <summary>
	/// m_ClickInterval counts Update calls, not seconds. It starts at 30, so the back key is
	/// ignored for the first 30 frames, and each press sets a new 30 frame cooldown. The Z toggle
	/// is in the same else chain, so it works only while no cooldown is running.
	/// </summary>
	void HandleKey()
	{
		//戻るキー
		if (m_ClickInterval > 0f) {
			m_ClickInterval--;
		}
		//ESCキーが押された
		else if (Input.GetKey(KeyCode.Escape))
		{
			m_ClickInterval = 30;
			if (m_GameUI != null)
				m_GameUI.currentstage.Escape();
		}
		else if (Input.GetKeyUp(KeyCode.Z)) {
			DebugConsole.IsOpen = !DebugConsole.IsOpen;
		}
	}
	
	private float m_ClickInterval = 30f;
	/// <summary>
	/// Work runs in this order each frame: first-time init, a deferred dialog close, at most one
	/// stage change, the timed ticks, keys, then play time. Nothing past first-time init runs until
	/// m_Info exists.
	/// </summary>
	void Update()
	{
		if (!m_bFirstInited) {
			_OnFirstInit();
			m_bFirstInited = true;
		}
				
		if (m_Info == null)
			return;
		
		if (m_NeedCloseDialog)
		{
			m_GameUI.PopStage();
			m_NeedCloseDialog = false;
		}
		
		//いいタイミングでステージ遷移
		if (m_NextStage != null) {
			_ProcessNextStage(m_NextStage);

			if (m_NextStageQueue.Count > 0) {
				m_NextStage = m_NextStageQueue[0];
				m_NextStageQueue.RemoveAt(0);
			}
		}
		
		//時間計測タイマー
		m_1SecTimeCount += Time.deltaTime;
		m_3FPSTimeCount += Time.deltaTime;
		m_10FPSTimeCount += Time.deltaTime;

		// Each timer is reset to zero rather than reduced by its period, so the leftover time is
		// dropped. At a steady 60 fps the 0.1 s timer fires about every 6 or 7 frames, a little
		// under 10 times a second.
		if(m_1SecTimeCount > 1)
		{
			m_1SecTimeCount = 0;
			if(m_GameStage != null)
				m_GameStage.Update1FPS();
		}
		
		if(m_3FPSTimeCount > FPS3Period)
		{
			m_3FPSTimeCount = 0;
			if(m_GameStage != null)
				m_GameStage.Update3FPS();
		}
		
		if(m_10FPSTimeCount > FPS10Period)
		{
			m_10FPSTimeCount = 0;
			if(m_GameStage != null)
				m_GameStage.Update10FPS();
		}
		
		HandleKey();

		m_PlayTime.Update ();
	}
	
	void FixedUpdate() {
		if (m_GameUI != null) {
			m_GameUI.Update();
		}
	}
	
	/// <summary>
	/// Adds the game stage component to this object and starts its Init coroutine; LeaveGameStage
	/// destroys it again.
	/// </summary>
	private void EnterGameStageCo()
	{
		m_GameStage = gameObject.AddComponent<CGameStage>();
		m_GameStage.StartCoroutine("Init");

	}
	
	private void EnterGameStage()
	{
		StartCoroutine("EnterGameStageCo");
	}
	
	private void EnterOpeningStage()
	{
	}
	
	void OnGUI()
	{
	}
	
	private void LeaveGameStage()
	{
		if ( m_GameStage != null )
		{
			m_GameStage.Destroy();
			m_GameStage = null;
		}
	}

	/// <summary>
	/// Requests are never dropped: the first goes straight to m_NextStage and the rest queue in
	/// call order, so quick repeated taps become stages applied one per frame.
	/// </summary>
	public void SetStage(CGameApp.Stage stage, CUIArgument argu = null) {
		//チャタリングする可能性があるので、次のステージがなかった場合のみセットする
		if (m_NextStage == null && m_NextStageQueue.Count == 0) {
			m_NextStage = new StageData(stage, argu);
		}
		else {
			m_NextStageQueue.Add(new StageData(stage, argu));
		}
	}

	/// <summary>
	/// PlayBGM takes these values as plain ints; _ProcessNextStage passes 0 for the UI track and -1
	/// for the logo and clear screens.
	/// </summary>
	public enum eBGM {
		BGM_UI = 0,
		BGM_GAME1,
		BGM_GAME2,
		BGM_NUM,
	}

	/// <summary>
	/// Each sound wrapper checks m_BGMList because it is created only in Start; until then calls do
	/// nothing and IsSoundPlaying returns false.
	/// </summary>
	public void PlayBGM(int i) {
		if (m_BGMList != null) {
			m_BGMList.PlayBGM(i);
		}
	}

	public void PlaySound(AudioClip clip) {
		if (m_BGMList != null) {
			m_BGMList.PlaySound(clip);
		}
	}
	
	public void PlaySound(CBGMList.eSOUNDCHANNEL channel, AudioClip clip, bool bLoop) {
		if (m_BGMList != null) {
			m_BGMList.PlaySound(channel, clip, bLoop);
		}
	}
	
	public void StopSound(CBGMList.eSOUNDCHANNEL channel) {
		if (m_BGMList != null) {
			m_BGMList.StopSound(channel);	
		}
	}
	
	public void StopAllSound() {
		if (m_BGMList != null) {
			m_BGMList.StopAllSound();
		}
	}
	
	public bool IsSoundPlaying(CBGMList.eSOUNDCHANNEL channel) {
		if (m_BGMList != null) {
			return m_BGMList.IsSoundPlaying(channel);	
		}
		return false;
	}

	void OnDrawGizmos()
	{
		CGameStage stage = CGameStage.Inst;
		if( stage != null )
			stage.OnDrawGizmos();
	}
	
	/// <summary>
	/// LOGO, START, OPENING and FIGHT replace the whole UI stage, the overlay stages are pushed on
	/// top of the current one, and PREVIOUS pops one. Most handled cases clear m_NextStage. PAUSE
	/// and any stage not listed leave it set, so it is handled again next frame unless a queued
	/// request replaces it.
	/// </summary>
	private void _ProcessNextStage(StageData NextStage)
	{
		switch(NextStage.stage)
		{
		case Stage.LOGO :
			m_GameUI.SetStage( new CUIStageLogo() , NextStage.argument);
			m_NextStage = null;
			PlayBGM(-1);
			break;
		case Stage.START :
			// Going back to the start screen destroys any running game stage and saves the game.
			LeaveGameStage();
			PlayBGM(0);
			m_GameUI.SetStage( new CUIStageStart() , NextStage.argument);
			m_NextStage = null;
			m_Info.Save();
			break;
		case Stage.OPENING:
			PlayBGM(0);
			CUIStageOpening opening = new CUIStageOpening();
			m_GameUI.SetStage(opening, NextStage.argument);
			m_NextStage = null;
			break;
		case Stage.FIGHT :
			EnterGameStage();
			CUIStageFight fight = new CUIStageFight();
			m_GameUI.SetStage( fight, NextStage.argument);
			// Links the new game stage to the fight UI so the two can reach each other; play time
			// counting starts here.
			CGameStage.Inst.uistage = fight;
			m_NextStage = null;
			m_PlayTime.Enable = true;
			break;
		case Stage.PAUSE:
			break;
		case Stage.TUTORIAL :
			CUIStageTutorial tutorial = new CUIStageTutorial();
			m_GameUI.PushStage( tutorial, NextStage.argument);
			tutorial.NeedTween = false;
			m_NextStage = null;
			break;
		case Stage.IAP :
			CUIStageIAP iap = new CUIStageIAP();
			m_GameUI.PushStage( iap, NextStage.argument);
			iap.NeedTween = false;
			m_NextStage = null;
			break;
		case Stage.CLEAR:
			CUIStageClear clear = new CUIStageClear();
			clear.NeedTween = false;
			m_GameUI.PushStage( clear, NextStage.argument);
			PlayBGM(-1);
			m_NextStage = null;
			break;
		case Stage.OPTION :
			CUIStageOption option = new CUIStageOption();
			option.NeedTween = false;
			m_GameUI.PushStage( option, NextStage.argument);
			m_NextStage = null;
			break;
		case Stage.NEWWEAPON:
			CUIStageNewWeapon newWeapon = new CUIStageNewWeapon();
			newWeapon.NeedTween = false;
			m_GameUI.PushStage( newWeapon, NextStage.argument );
			PlaySound( CGlobal.GameInfoTable.m_UIDialogSound );
			m_NextStage = null;
			break;
		case Stage.SAVEDIALOG:
			CUIStageSaveDialog saveDialog = new CUIStageSaveDialog();
			saveDialog.NeedTween = false;
			m_GameUI.PushStage( saveDialog, NextStage.argument );
			PlaySound( CGlobal.GameInfoTable.m_UIDialogSound );
			m_NextStage = null;
			break;
		case Stage.FBSHAREDIALOG:
			CUIStageFBShareDialog fbShareDialog = new CUIStageFBShareDialog();
			fbShareDialog.NeedTween = false;
			m_GameUI.PushStage( fbShareDialog, NextStage.argument );
			PlaySound( CGlobal.GameInfoTable.m_UIDialogSound );
			m_NextStage = null;
			break;
		case Stage.DIALOG:
			CUIStageDialog dialog = new CUIStageDialog();
			dialog.NeedTween = false;
			m_GameUI.PushStage( dialog, NextStage.argument );
			PlaySound( CGlobal.GameInfoTable.m_UIDialogSound );
			m_NextStage = null;
			break;

		case Stage.POPUPLIST:
			CUIStagePopUpList list = new CUIStagePopUpList();
			list.NeedTween = false;
			// The list content comes from m_GameUI.NextPopUpListSet, which must be filled before
			// SetStage(POPUPLIST) is called.
			list.PopUpListSet = m_GameUI.NextPopUpListSet;
			m_GameUI.PushStage( list, NextStage.argument );
			m_NextStage = null;
			break;
		case Stage.PREVIOUS:
			m_GameUI.PopStage();
			m_NextStage = null;
			break;
		}
	}
	
	public void GoNextStage()
	{
	}

	//カレントのステージにダイアログを積む
	public void OpenDialog(CDialogSet set) {
		SetStage(CGameApp.Stage.DIALOG, set);
	}
	private bool m_NeedCloseDialog = false;
	/// <summary>
	/// Only marks the close; Update pops the top stage on the next frame, before any new stage
	/// request is applied.
	/// </summary>
	public void CloseDialog() {
		m_NeedCloseDialog = true;
	}

	//////////////////////////////////////////////////////////
	//広告

	private CAD m_AD = null;

	public CAD AD {
		get { return m_AD; }
	}
	
	/// <summary>
	/// Does nothing if an ad already exists, so calling it again cannot create a second instance.
	/// </summary>
	public void CreateAD() {
		if (m_AD != null) {
			return;
		}
		m_AD = new CAD();
		m_AD.Init(CGlobal.ConfigTable.ADKey_Android);
		m_AD.Show(true, 1);
	}
	
	public void RemoveAD() {
		if (m_AD != null) {
			m_AD.Destroy();
			m_AD = null;
		}
	}
	
	public void ShowAD(bool bShow, int type) {
		if (m_AD != null) {
			m_AD.Show(bShow, type);
		}
	}
	
	public bool IsADEnabled() {
		return m_AD != null;
	}

	/// <summary>
	/// Reads false and ignores writes while no ad exists.
	/// </summary>
	public bool ADDebug {
		get {
			if (m_AD != null) {
				return m_AD.debug;
			}
			return false;
		}
		set {
			if (m_AD != null) {
				m_AD.debug = value;
			}
		}
	}

	//////////////////////////////////////
	
	private CFacebookFeed m_Facebook = null;

	public CFacebookFeed Facebook {
		get { return m_Facebook; }
	}

	private GameObject m_FPS = null;
	public bool FPSEnabled {
		get {
			if (m_FPS != null) {
				return m_FPS.activeSelf;
			}
			return false;
		}
		set {
			if (m_FPS != null) {
				m_FPS.SetActive(value);
			}
		}
	}

	//////////////////////////////////////

	public void FlurryShopLog(eSellUnitType type, int argu) {
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["type"] = type.ToString();
		switch (type) {
		case eSellUnitType.Diamond:
			param["diamond_num"] = argu.ToString();
			break;
		case eSellUnitType.Weapon:
			//不使用
			param["weapon_id"] = argu.ToString();
			break;
		case eSellUnitType.AdFree:
			//不使用
			break;
		case eSellUnitType.Loto:
			param["diamond_num"] = argu.ToString();
			break;
		}
		CFlurry.logEvent("Shop", param, false);
	}

	private int m_DiamondNum = 0;
	/// <summary>
	/// Diamond buys add unit.Amount to IAPDiamond and refresh the diamond display; an ad-free buy
	/// sets the flag, destroys the current ad and refreshes. Restored purchases skip the thank-you
	/// dialog, and ad-free restores also skip the analytics log. The game is saved in every case.
	/// </summary>
	public void _OnBuy(CIAPSellUnit unit, bool isRestore) {
		string text = CGlobal.GetStringValue("thank_purchase");
		if (unit.Type == eSellUnitType.Diamond) {
			gameinfo.IAPDiamond += unit.Amount;
			text = text + " " + string.Format(CGlobal.GetStringValue("receive_diamond"), unit.Amount);
			m_DiamondNum = unit.Amount;
			string log = string.Format("_OnBuy {0} diamond", unit.Amount);
			DebugConsole.Log(log);

			gameui.NotifyUpdateUIAttr(eUIAttrComponentType.Diamond);

			FlurryShopLog(unit.Type, m_DiamondNum);
		}
		else if (unit.Type == eSellUnitType.AdFree) {
			gameinfo.AdFree = true;
			if (m_AD != null) {
				m_AD.Destroy();
				m_AD = null;
			}

			gameui.NotifyUpdateUIAttr(eUIAttrComponentType.ADFree);
			text = text + string.Empty + CGlobal.GetStringValue("receive_adfree");
			string log = "_OnBuy get adfree";
			DebugConsole.Log(log);
			if (!isRestore) {
				FlurryShopLog(unit.Type, 0);
			}
		}
		if (!isRestore) {
			CDialogSet set = new CDialogSet( CDialogSet.eType.OK );
			set.Text = text;
			App.OpenDialog( set );
			App.PlaySound(CGameButton.ClickSound);
		}

		gameinfo.Save();
	}

	private void _OnBuyFBYes(CDialogHandler handler) {

	}

	private void _OnBuyFBNo(CDialogHandler handler) {

	}

	/// <summary>
	/// The cancel text is formatted with the unit's name and shown as an OK dialog.
	/// </summary>
	private void _OnBuyCancel(CIAPSellUnit unit) {
		string text =  string.Format(CGlobal.GetStringValue("cancel_purchase"), unit.Name);
		
		CDialogSet set = new CDialogSet(CDialogSet.eType.OK);
		set.Text = text;
		App.OpenDialog(set);
		App.PlaySound(CGameButton.ClickSound);
	}

	public void ResetPlayerControl()
	{
	}

	/// <summary>
	/// Replaces the save data with a new CGameInfo, runs its first-time setup and saves it.
	/// </summary>
	public void ResetGameInfo() {
		m_Info = new CGameInfo();
		m_Info.FirstTimeEnterGameInit();
		m_Info.Save();
	}

	/// <summary>
	/// Expects a LanguageHandle on this same object.
	/// </summary>
	private void _InfoLanguage(LanguageInfo.LanguageType type) {
		LanguageHandle lang = GetComponent<LanguageHandle>();
		lang.Init(type);
	}

	/// <summary>
	/// Plain logs and warnings go to the console at their own level, and every other type goes as
	/// an error. Errors, asserts and exceptions also write their stack trace as a second error
	/// line.
	/// </summary>
	void LogCallback(string logString, string stackTrace, LogType type) {
		if (type == LogType.Log) {
			DebugConsole.Log(logString);
		}
		else if (type == LogType.Warning) {
			DebugConsole.LogWarning(logString);
	
		}
		else {
			DebugConsole.LogError(logString);
		}
		if (type == LogType.Assert || type == LogType.Error || type == LogType.Exception) {
			DebugConsole.LogError(stackTrace);
		}
	}

	/// <summary>
	/// A failed post shows the login error text followed by " 1:" and the returned message.
	/// </summary>
	public void FacebookFeedCallback(bool succeed, string msg) {
		CDialogSet set = new CDialogSet(CDialogSet.eType.OK);
		if (succeed) {
			set.Text = CGlobal.GetStringValue("fbpublish_score_success");
		}
		else {
			set.Text = string.Format("{0} 1:{1}", CGlobal.GetStringValue("fbpublish_login_error"), msg);
		}
		App.OpenDialog(set);
	}

	/// <summary>
	/// parms must hold an int, a string and an Action in that order, or the casts throw. After a 2
	/// second wait it opens the new weapon screen for the configured comment reward weapon.
	/// </summary>
	private System.Collections.IEnumerator ShowCommentRewardMsg(object[] parms) {
		int weaponID = (int) parms[0];
		string mainText = (string) parms[1];
		Action CloseWindow = (Action) parms[2];
		yield return new WaitForSeconds(2f);
		CUIStageNewWeaponArgu argu = new CUIStageNewWeaponArgu(CGlobal.GameInfoTable.m_CommentRewardWeapon, mainText, CloseWindow);
		CGameApp.App.SetStage( CGameApp.Stage.NEWWEAPON, argu );
	}

	public CFreeReward FreeReward {
		set;
		get;
	}

	/// <summary>
	/// Set as m_Info.OnFirstTimeEnterGameInit in Start: gives the table's initial weapon as default
	/// and adds weapon id 1 to the owned list.
	/// </summary>
	private void FirstTimeEnterGameInit(CGameInfo info) {
		info.DefaultWeapon = CGlobal.GameInfoTable.InitialWeapon;
		info.Weapons.Add(1);
	}

	public CResource Resource {
		get { return m_Resource; }
	}

	private void LoadTableCoroutine() {
		CGlobal.LoadWaveTable();
	}

	private bool m_RemoveWeapon3AndGiveRewardDone = false;
	public bool RemoveWeapon3AndGiveRewardDone {
		get { return m_RemoveWeapon3AndGiveRewardDone; }
		set { m_RemoveWeapon3AndGiveRewardDone = value; }
	}
	/// <summary>
	/// Subscribed in Start to m_Info's event; only sets the flag that others read.
	/// </summary>
	private void OnRemoveWeapon3AndGiveReward() {
		RemoveWeapon3AndGiveRewardDone = true;
	}

	private CPlayTime m_PlayTime = null;
	public CPlayTime PlayTime {
		get { return m_PlayTime; }
	}

	private CResource m_Resource = null;

	private CTimeQuery m_TimeQuery = null;
	public CTimeQuery TimeQuery {
		get { return m_TimeQuery; }
	}

	private LanguageInfo m_LangInfo = null;

	private List<StageData> m_NextStageQueue = new List<StageData>();
}
