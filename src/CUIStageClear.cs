/*
 * Runs the end-of-run results screen as a timed state machine. Creation pauses the game stage,
 * records the run's level, score and max combo, grants any earned weapon, updates the top score
 * and saves before anything is shown. Each frame, _Update counts down a shared timer and asks
 * _StateUpdate what the current step wants. It then applies either a step queued by a dialog
 * callback in m_NextDisplayState or the step that was returned. ReturnNextState picks the
 * following step by skipping steps whose conditions fail. Dialog steps wait for their callbacks,
 * and reaching NONE snaps every number roll to its end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Results stage shown over the paused game; button presses reach it through its ClearComponent.
/// </summary>
public class CUIStageClear : CUIStage
{
	/// <summary>
	/// Steps in the order ReturnNextState walks them. It compares values with &lt;, so the declared
	/// order matters. NONE ends the sequence and NOCHANGE means no transition is requested.
	/// </summary>
	public enum eDisplayState
	{
		NONE,
		START,
		LEVEL,
		SCORE,
		NEXT_REWARD,
		BEST_SCORE,
		SEND_REWARD,
		SAVE_DIALOG,
		GO_WEBSITE,
		SHARE_FB,
		NOCHANGE
	}
	
	private ClearComponent m_Comp;
	
	/// <summary>
	/// Roller slots filled by _StateUpdate: 0 holds the level, 1 the combo and 2 the score. Every
	/// loop skips null slots.
	/// </summary>
	private CUINumberRolling[] m_ScoreRolling = new CUINumberRolling[4];
	/// <summary>
	/// Transition queued by dialog callbacks outside _Update. It wins over the step _StateUpdate
	/// returns and is reset to NOCHANGE once applied.
	/// </summary>
	private eDisplayState m_NextDisplayState = eDisplayState.NOCHANGE;
	
	/// <summary>
	/// Seconds left before a timed step may advance. It is reset to 0.8, or to 0.1 in fast mode,
	/// whenever a timed step advances.
	/// </summary>
	private float m_NextDisplayCount;
	private readonly float m_NextDisplayPeriod = 0.8f;
	private readonly float m_NextDisplayPeriodFast = 0.1f;
	
	private eDisplayState m_DisplayState;
	/// <summary>
	/// Set on every transition so the next _StateUpdate call runs that step's one-time setup; each
	/// step clears it after its setup.
	/// </summary>
	private bool m_FirstEnterState;
	
	private bool m_bNeedFastMode;
	
	private int m_Level;
	private int m_MaxCombo;
	private int m_Score;
	
	private LevelRewardUnit m_NextReward;
	
	private int m_Reward;

	/// <summary>
	/// Top score from before this run, kept because _OnCreate overwrites gameinfo.TopScore.
	/// Comparing it with m_Score decides the best-score and share steps.
	/// </summary>
	private int m_TopScore;
	/// <summary>
	/// Set after a successful save; OnIAP then reads diamonds from gameinfo instead of the stage
	/// info.
	/// </summary>
	private bool m_Saved;

	/// <summary>
	/// Set once a feed succeeds on this screen; it blocks further shares and their rewards.
	/// </summary>
	private bool m_ShareFB;

	public CUIStageClear () : base()
	{
	}
	
	public eDisplayState DisplayState
	{
		get { return m_DisplayState; }
	}

	protected override string _GetPrefabName()	{   return "UIClear";	}
	
	protected	override	void	_OnEnter()
	{
		// Pauses under the SHOW_CLEAR_UI type; _OnLeave lifts that same pause type.
		CGameStage.Inst.Pause ((int)CGameStage.ePauseType.SHOW_CLEAR_UI, true);
	}
	
	protected	override	void	_OnLeave()
	{
		// The game stage may already be gone when this screen leaves, so the unpause is guarded.
		// Stopping the UI channel ends any rolling-number loop.
		if (CGameStage.Inst)
		{
			CGameStage.Inst.Pause((int)CGameStage.ePauseType.SHOW_CLEAR_UI, false);
		}
		CGameApp.App.StopSound(CBGMList.eSOUNDCHANNEL.UI);
	}
	
	protected	override	void	_OnCreate(GameObject hud, CUIArgument argu)
	{
		m_Comp = hud.GetComponent<ClearComponent>();

		// Without the component nothing is set up, and m_DisplayState keeps its default NONE,
		// which _StateUpdate treats as nothing to do.
		if (m_Comp == null) return;

		m_Comp.Stage = this;
		m_Comp.ShowNextReward(false);
		m_Comp.ShowBestScore(false);

		CGameUIBase.SetFullScreenSize(m_Comp.m_Black);

		// Routes each button to a handler on hud by method name.
		SetButtonMessage(m_Comp.m_MainMenu, hud, "OnMainMenu");
		SetButtonMessage(m_Comp.m_Share, hud, "OnFacebookShare");
		SetButtonMessage (m_Comp.m_Restart, hud, "OnRestartGame");
		SetButtonMessage (m_Comp.m_Save, hud, "OnSave");
		SetButtonMessage (m_Comp.m_IAP, hud, "OnIAP");

		m_Level = CGameStage.Inst.Info.LevelCount;
		m_Score = CGameStage.Inst.Info.Score;
		m_MaxCombo = CGameStage.Inst.Info.MaxCombo;

		// The score label, score number and save button stay hidden until the SCORE and save steps
		// reveal them.
		m_Comp.m_Score.gameObject.SetActive(false);
		m_Comp.m_ScoreNum.gameObject.SetActive(false);
		m_Comp.m_Save.gameObject.SetActive (false);

		// START waits one full normal period of 0.8 s before its first transition.
		m_NextDisplayCount = m_NextDisplayPeriod;
		m_DisplayState = eDisplayState.START;

		// The next reward is looked up before the earned weapon joins the owned list, and both
		// lookups skip owned weapons.
		m_NextReward = _GetNextReward (m_Level);
		m_Reward = _GetReward (m_Level);

		if (m_Reward > 0) 
		{
			CGameApp.App.gameinfo.Weapons.Add (m_Reward);
		}

		// The label first shows the previous top score. A higher run score goes into gameinfo at
		// once, but only BEST_SCORE shows it.
		m_TopScore = CGameApp.App.gameinfo.TopScore;
		if (m_Score > m_TopScore) 
		{
			CGameApp.App.gameinfo.TopScore = m_Score;
		}
		m_Comp.m_HisotryScoreNum.text = m_TopScore.ToString();

		// Persists the weapon and top-score changes before any animation plays.
		CGameApp.App.gameinfo.Save ();

		CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_GameFinishSound);

		CGameStageInfo stageInfo = CGameStage.Inst.Info;
		// Analytics payload: diamond adds level and purchased diamonds, and allweapon joins the
		// owned IDs.
		Dictionary<string, string> d = new Dictionary<string, string>();
		d["level"] = stageInfo.Level.ToString();
		d["levelcount"] = stageInfo.LevelCount.ToString();
		d["score"] = stageInfo.Score.ToString();
		d["diamond"] = (stageInfo.LevelDiamond + CGameApp.App.gameinfo.IAPDiamond).ToString();
		d["beginweapon"] = CGameApp.App.gameinfo.DefaultWeapon.ToString();
		d["allweapon"] = _GetAllWeaponList();

		CFlurry.logEvent("Clear", d, false);
	}

	/// <summary>
	/// Joins owned weapon IDs in list order with "_" between them, e.g. 3, 7, 12 gives "3_7_12". An
	/// empty list gives an empty string.
	/// </summary>
	private string _GetAllWeaponList()
	{
		CGameInfo gameInfo = CGameApp.App.gameinfo;
		string weaponString = string.Empty;
		bool firstWeapon = true;
		foreach (int weaponID in gameInfo.Weapons)
		{
			if (!firstWeapon)
				weaponString += "_";
			weaponString += weaponID.ToString();
			firstWeapon = false;
		}
		return weaponString;
	}
	
	protected	override	void	_Update()
	{
		// Counting stops at or below zero, so an expired timer stays expired until a timed step
		// resets it.
		if (m_NextDisplayCount > 0)
		{
			m_NextDisplayCount -= Time.deltaTime;
		}

		eDisplayState newState = _StateUpdate(m_DisplayState);

		// A callback's queued step is applied even if _StateUpdate also asked to move this frame,
		// and the returned step is then dropped.
		if (m_NextDisplayState != eDisplayState.NOCHANGE)
		{
			m_FirstEnterState = true;
			m_DisplayState = m_NextDisplayState;
			m_NextDisplayState = eDisplayState.NOCHANGE;
		}
		else if (newState != m_DisplayState && 
		         newState != eDisplayState.NOCHANGE)
		{
			m_FirstEnterState = true;
			m_DisplayState = newState;

			// NONE ends the sequence: rollers jump to their final numbers and the rolling sound
			// stops.
			if (m_DisplayState == eDisplayState.NONE)
			{
				UpdateToFinish();				
			}
		}
		
		for (int i = 0; i < m_ScoreRolling.Length; i++)
		{
			if (m_ScoreRolling[i] == null)
				continue;
			m_ScoreRolling[i].Update();
		}
		
		// The loop sound is started or stopped only when the wanted state differs from what is
		// playing, so it isn't restarted every frame.
		bool playSound = _IsNeedPlayRollingSound();
		if (playSound != CGameApp.App.IsSoundPlaying(CBGMList.eSOUNDCHANNEL.UI))
		{
			if (playSound)
			{
				CGameApp.App.PlaySound(CBGMList.eSOUNDCHANNEL.UI, CGlobal.GameInfoTable.m_UIClearNumRollingSound, true);
			}
			else
			{
				CGameApp.App.StopSound(CBGMList.eSOUNDCHANNEL.UI);
			}
		}
	}
	
	/// <summary>
	/// Forces each existing roller to its end value and silences the UI channel.
	/// </summary>
	private void UpdateToFinish()
	{
		for (int i = 0; i < m_ScoreRolling.Length; i++)
		{
			if (m_ScoreRolling[i] == null)
				continue;
			m_ScoreRolling[i].Finish();
		}
		CGameApp.App.StopSound(CBGMList.eSOUNDCHANNEL.UI);
	}
	
	/// <summary>
	/// True if at least one non-null roller reports Playing.
	/// </summary>
	private bool _IsNeedPlayRollingSound()
	{
		bool playSound = false;
		for (int i = 0; i < m_ScoreRolling.Length; i++)
		{
			if (m_ScoreRolling[i] == null)
				continue;
			if (m_ScoreRolling[i].Playing)
			{
				playSound = true;
			}
		}
		return playSound;
	}
	
	/// <summary>
	/// Runs one frame of the given step. Timed steps (START to BEST_SCORE) return the next step
	/// once the countdown has expired. Dialog steps return NOCHANGE and wait for a callback to
	/// queue the next step. NOCHANGE means stay.
	/// </summary>
	private eDisplayState _StateUpdate(eDisplayState i)
	{
		if (i == eDisplayState.START)
		{
			if (m_FirstEnterState)
			{
				m_FirstEnterState = false;
			}
			
			if (m_NextDisplayCount <= 0)
			{
				m_NextDisplayCount = _GetNextDisplayPeriod();
				return ReturnNextState(i);
			}
		}
		else if (i == eDisplayState.LEVEL)
		{
			// A first-level run with no combo skips the level and combo rollers and moves to SCORE
			// without waiting for the timer.
			if (m_Level == 1 && m_MaxCombo == 0)
			{
				return eDisplayState.SCORE;
			}
			if (m_FirstEnterState)
			{
				float time = 1.0f;
				m_ScoreRolling[0] = new CUINumberRolling(m_Comp.m_LevelNum);
				// Level rolls from 1 to m_Level and combo from 0 to m_MaxCombo, both with the same
				// time value of 1.0.
				m_ScoreRolling[0].Init(1, m_Level, 3, time);

				m_ScoreRolling[1] = new CUINumberRolling(m_Comp.m_ComboNum);
				m_ScoreRolling[1].Init(0, m_MaxCombo, 0, time);

				m_FirstEnterState = false;
			}
			
			if (m_NextDisplayCount <= 0)
			{
				m_NextDisplayCount = _GetNextDisplayPeriod();
				return ReturnNextState(i);
			}
		}
		else if (i == eDisplayState.SCORE)
		{
			if (m_FirstEnterState)
			{
				m_Comp.m_Score.gameObject.SetActive(true);
				m_Comp.m_ScoreNum.gameObject.SetActive(true);

				// A zero score shows "0" directly and returns NONE, so no reward, save, website or
				// share step follows.
				if (m_Score == 0)
				{
					m_Comp.m_ScoreNum.text = "0";
					return eDisplayState.NONE;
				}

				m_ScoreRolling[2] = new CUINumberRolling(m_Comp.m_ScoreNum);
				// The score roll gets a time value of 2, longer than the level and combo rolls.
				m_ScoreRolling[2].Init(0, m_Score, 0, 2);
				
				m_FirstEnterState = false;
			}
			
			if (m_NextDisplayCount <= 0)
			{
				m_NextDisplayCount = _GetNextDisplayPeriod();
				return ReturnNextState(i);
			}
		}
		else if (i == eDisplayState.NEXT_REWARD)
		{
			if (m_FirstEnterState)
			{
				m_Comp.ShowNextReward(true);
				// Converts screen width into UI units, e.g. 1920x1080 with a UIMaxHeight of 720
				// gives 1280. The panel then slides in from one such width to the right of its
				// laid-out position.
				float gameWidth = Screen.width * CGameUIBase.UIMaxHeight / Screen.height;
				TweenPosition t = m_Comp.m_NextRewardPanel.GetComponent<TweenPosition>();
				float endPosition = m_Comp.m_NextRewardPanel.transform.localPosition.x + gameWidth;
				t.from = new Vector3(endPosition, m_Comp.m_NextRewardPanel.transform.localPosition.y, m_Comp.m_NextRewardPanel.transform.localPosition.z);
				t.to = new Vector3(m_Comp.m_NextRewardPanel.transform.localPosition.x, m_Comp.m_NextRewardPanel.transform.localPosition.y, m_Comp.m_NextRewardPanel.transform.localPosition.z);
				t.Play(true);
				WeaponInfo weaponInfo;
				// An ID missing from the weapon table clears the icon's sprite name.
				if (CGlobal.WeaponTable.TryGetValue (m_NextReward.m_WeaponID, out weaponInfo)) 
				{
						m_Comp.m_NextRewadrWeapon.spriteName = weaponInfo.m_UIName;
						m_Comp.m_NextRewadrWeapon.MakePixelPerfect();//icon縮放不能太大
				} 
				else
				{
					m_Comp.m_NextRewadrWeapon.spriteName = string.Empty;
				}
				// Levels left until the reward, e.g. a reward at level 10 and level 7 reached
				// gives 3.
				int dist = m_NextReward.m_Level - m_Level;
				m_Comp.m_NextRewardText.text = string.Format(CGlobal.GetStringValue("get_next_reward"), dist);
				m_FirstEnterState = false;
			}
			
			if (m_NextDisplayCount <= 0)
			{
				m_NextDisplayCount = _GetNextDisplayPeriod();
				return ReturnNextState(i);
			}
		}
		else if (i == eDisplayState.BEST_SCORE)
		{
			if (m_FirstEnterState)
			{
				m_Comp.ShowBestScore(true);

				// The label switches from the previous top score to this run's score, with a sound
				// and an effect.
				m_Comp.m_HisotryScoreNum.text = m_Score.ToString();
				CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_TopScoreUpdateSound);
				LoadPrefab(m_Comp.m_BestScoreSFX, "Effect", "Tip_Best_Score"); 
				m_FirstEnterState = false;
			}

			if (m_NextDisplayCount <= 0)
			{
				m_NextDisplayCount = _GetNextDisplayPeriod();
				return ReturnNextState(i);
			}
		}
		else if (i == eDisplayState.SEND_REWARD)
		{
			if (m_FirstEnterState)
			{
				// Hands off to the new-weapon screen. No timer applies here; its close callback
				// queues the step after SEND_REWARD.
				string text = string.Format(CGlobal.GetStringValue("getnewweapon"), m_Level);
				CUIStageNewWeaponArgu argu = new CUIStageNewWeaponArgu(m_Reward, text, _OnCloseGetNewWeaponDialog);
				CGameApp.App.SetStage(CGameApp.Stage.NEWWEAPON, argu);	

				m_FirstEnterState = false;
			}
		}
		else if (i == eDisplayState.GO_WEBSITE)
		{
			if (m_FirstEnterState)
			{
				_AskGoWebsite();
				m_FirstEnterState = false;
			}
		}
		else if (i == eDisplayState.SAVE_DIALOG)
		{
			if (m_FirstEnterState)
			{
				HandleSaveMechanism();
				m_FirstEnterState = false;
			}
		}
		else if (i == eDisplayState.SHARE_FB)
		{
			if (m_FirstEnterState)
			{
				ShowShareFBDialog();
				m_FirstEnterState = false;
			}
		}

		return eDisplayState.NOCHANGE;
	}
	
	/// <summary>
	/// Returns the first later step whose condition holds, with the &lt; checks skipping steps
	/// already passed. From SCORE, with no next reward, no new best, no earned weapon and a level
	/// count above 1, it returns SAVE_DIALOG. Conditions are re-read on every call, and it returns
	/// NONE when nothing is left.
	/// </summary>
	private eDisplayState ReturnNextState(eDisplayState CurrentState)
	{
		if (CurrentState == eDisplayState.START)
		{
			return eDisplayState.LEVEL;
		}
		else if (CurrentState == eDisplayState.LEVEL)
		{
			return eDisplayState.SCORE;
		}
		
		if (CurrentState < eDisplayState.NEXT_REWARD && m_NextReward != null)
		{
			return eDisplayState.NEXT_REWARD;
		}
		
		if (CurrentState < eDisplayState.BEST_SCORE)
		{
			if (m_Score > m_TopScore)
			{
				return eDisplayState.BEST_SCORE;
			}
		}
		
		if (CurrentState < eDisplayState.SEND_REWARD)
		{
			if (m_Reward > 0)
			{
				return eDisplayState.SEND_REWARD;
			}
		}
		
		if (CurrentState < eDisplayState.SAVE_DIALOG)
		{
			if (IsNeedSave ())
			{
				return eDisplayState.SAVE_DIALOG;
			}
		}

		if (CurrentState < eDisplayState.GO_WEBSITE)
		{
			if (IsNeedGoWebsite ())
			{
				return eDisplayState.GO_WEBSITE;
			}
		}
		
		if (CurrentState < eDisplayState.SHARE_FB)
		{
			if (IsNeedShareFB ())
			{
				return eDisplayState.SHARE_FB;
			}
		}

		return eDisplayState.NONE;
	}
	
	public override void RestoreStatus()
	{
		CGameApp.App.ShowAD (true, 1);
	}
	
	/// <summary>
	/// Wait before the next timed step: 0.1 s in fast mode, otherwise 0.8 s.
	/// </summary>
	private float _GetNextDisplayPeriod()
	{
		if (m_bNeedFastMode)
			return m_NextDisplayPeriodFast;
		return m_NextDisplayPeriod;
	}
	
	/// <summary>
	/// Shortens every later wait; a countdown already running keeps its value.
	/// </summary>
	public void EnterFastMode()
	{
		m_bNeedFastMode = true;
	}

	/// <summary>
	/// Returns the first table entry above the given level whose weapon isn't owned, or null. E.g.
	/// entries at levels 5, 10 and 15 with level 7 give the level-10 entry, or the level-15 one if
	/// that weapon is owned.
	/// </summary>
	private LevelRewardUnit _GetNextReward(int level)
	{
		LevelRewardUnit[] rewards = CGlobal.GameInfoTable.m_LevelReward;
		for (int i = 0; i < rewards.Length; i++)
		{
			if (rewards[i].m_Level > level)
			{
				if (CGameApp.App.gameinfo.Weapons.Contains(rewards[i].m_WeaponID))
				{
					// Weapon already exist
					continue;
				}
				return rewards[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Scans from the end and returns the weapon ID of the last unowned entry at or below the
	/// level, excluding levels 0 or less. It returns 0 when there is none. E.g. entries at 5 and 10
	/// with level 12 give the level-10 weapon, else the level-5 one.
	/// </summary>
	private int _GetReward(int level)
	{
		LevelRewardUnit[] rewards = CGlobal.GameInfoTable.m_LevelReward;
		for (int i = rewards.Length - 1; i >= 0; i--)
		{
			if (rewards[i].m_Level <= level && rewards[i].m_Level > 0)
			{
				if (CGameApp.App.gameinfo.Weapons.Contains(rewards[i].m_WeaponID))
				{
					// Weapon already exist
					continue;
				}
				return rewards[i].m_WeaponID;
			}
		}
		return 0;
	}

	/// <summary>
	/// After one success on this screen, a second share only shows the already-shared dialog.
	/// Otherwise it builds localized texts with "%u" as the first format argument and posts a feed
	/// whose result goes to FacebookFeedCallback.
	/// </summary>
	public void OnFacebookShare()
	{
		if (m_ShareFB)
		{
			CDialogSet dialogSet = new CDialogSet(CDialogSet.eType.OK);
			dialogSet.Text = CGlobal.GetStringValue("share_fb_already");
			CGameApp.App.OpenDialog(dialogSet);
			return;
		}
		/*{0}可用來顯示挑戰者的名稱，格式如下：%u
		{1}可用來顯示挑戰者的到達關卡*/
		string message = string.Format (CGlobal.GetStringValue ("fbpublish_score_message"), "%u", m_Level);
		string caption = CGlobal.GetStringValue ("fbpublish_score_caption");
		/*{0}可用來顯示挑戰者的名稱，格式如下：%u
		{1}可用來顯示挑戰者的到達關卡
		{2}可用來顯示挑戰者的破關分數*/
		string description = string.Format (CGlobal.GetStringValue ("fbpublish_score_description"), "%u", m_Level, m_Score);
		string link = CGlobal.ConfigTable.URL_FB_Link_Android;
		CGameApp.App.Facebook.Feed (message, 
		                           caption, 
		                           description, 
		                           CGlobal.ConfigTable.URL_FB_BestScore_Pic, 
		                           link, 
		                           this.FacebookFeedCallback);
	}

	/// <summary>
	/// A share earns a reward unless one already succeeded here, or unless the stored share date is
	/// today (UTC) and today's count has reached the maximum. Any other stored date counts as a
	/// fresh day.
	/// </summary>
	private bool IsFBShareHaveReward()
	{
		if (m_ShareFB)
		{
			return false;
		}
		DateTime ShareDate = new DateTime(CGameApp.App.gameinfo.FBShareDate);
		if (ShareDate.Date == DateTime.UtcNow.Date)
		{
			if (CGameApp.App.gameinfo.FBShareCount < CGlobal.GameInfoTable.m_MaxFBShareCount)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Rewarded shares left today: the maximum minus today's count, or the full maximum on a new
	/// day. E.g. a maximum of 3 and a count of 1 gives 2. Unlike IsFBShareHaveReward, it ignores
	/// m_ShareFB.
	/// </summary>
	private int GetFBShareRewardValidCount()
	{
		DateTime ShareDate = new DateTime(CGameApp.App.gameinfo.FBShareDate);
		if (ShareDate.Date == DateTime.UtcNow.Date)
		{
			if (CGameApp.App.gameinfo.FBShareCount < CGlobal.GameInfoTable.m_MaxFBShareCount)
			{
				return CGlobal.GameInfoTable.m_MaxFBShareCount - CGameApp.App.gameinfo.FBShareCount;
			}
			else
			{
				return 0;
			}
		}
		else
		{
			return CGlobal.GameInfoTable.m_MaxFBShareCount;
		}
	}

	/// <summary>
	/// A rewarded success bumps today's count, or starts a new day at 1 with today's ticks. It then
	/// pays m_FBShareReward[count-1] (the second share today pays entry 1), saves and logs result
	/// 3. An unrewarded success logs 1, a failure logs 0 with the error text, and any success sets
	/// m_ShareFB.
	/// </summary>
	private void FacebookFeedCallback(bool succeed, string msg)
	{
		CDialogSet dialogSet = new CDialogSet(CDialogSet.eType.OK);
		if (succeed)
		{
			if (IsFBShareHaveReward())
			{
				DateTime ShareDate = new DateTime(CGameApp.App.gameinfo.FBShareDate);
				int count = 0;
				if (ShareDate.Date == DateTime.UtcNow.Date)
				{
					CGameApp.App.gameinfo.FBShareCount += 1;
					count = CGameApp.App.gameinfo.FBShareCount;
				}
				else
				{
					CGameApp.App.gameinfo.FBShareDate = DateTime.UtcNow.Ticks;
					CGameApp.App.gameinfo.FBShareCount = 1;
					count = 1;
				}
				int diamond = CGlobal.GameInfoTable.m_FBShareReward[count-1];
				CGameApp.App.gameinfo.IAPDiamond += diamond;
				CGameApp.App.gameinfo.Save();
				dialogSet.Text = string.Format(CGlobal.GetStringValue("fbpublish_score_success_reward"), diamond);

				Dictionary<string, string> d = new Dictionary<string, string>();
				d["result"] = "3";
				d["count"] = count.ToString();
				d["diamond"] = diamond.ToString();
				CFlurry.logEvent("FacebookFeed", d, false);
			}
			else
			{
				dialogSet.Text = CGlobal.GetStringValue("fbpublish_score_success");

				Dictionary<string, string> d = new Dictionary<string, string>();
				d["result"] = "1";
				CFlurry.logEvent("FacebookFeed", d, false);
			}
			m_ShareFB = true;
		}
		else
		{
			dialogSet.Text = CGlobal.GetStringValue("fbpublish_login_error") + " 1:" + msg;

			Dictionary<string, string> d = new Dictionary<string, string>();
			d["result"] = "0";
			CFlurry.logEvent("FacebookFeed", d, false);
		}
		CGameApp.App.OpenDialog(dialogSet);
	}

	/// <summary>
	/// True when the comment hint level is reached without a comment, or the Facebook hint level
	/// without a visit. _AskGoWebsite checks the same pair in the same order, so the comment prompt
	/// wins when both apply.
	/// </summary>
	private bool IsNeedGoWebsite()
	{
		if (m_Level >= CGlobal.GameInfoTable.m_CommentHintLevel && !CGameApp.App.gameinfo.GiveComment)
		{
			return true;
		}
		if (m_Level >= CGlobal.GameInfoTable.m_FacebookHintLevel && !CGameApp.App.gameinfo.GoFacebook)
		{
			return true;
		}
		return false;
	}

	private void _AskGoWebsite()
	{
		if (m_Level >= CGlobal.GameInfoTable.m_CommentHintLevel && !CGameApp.App.gameinfo.GiveComment)
		{
			CGameUI.GoComment(_OnAskGoWebSiteFinish);
		}
		else if (m_Level >= CGlobal.GameInfoTable.m_FacebookHintLevel && !CGameApp.App.gameinfo.GoFacebook)
		{
			CGameUI.GoFacebook(_OnAskGoWebSiteFinish);
		}
	}

	/// <summary>
	/// Callback for either website prompt; it queues the step after GO_WEBSITE.
	/// </summary>
	void _OnAskGoWebSiteFinish()
	{
		m_NextDisplayState = ReturnNextState(eDisplayState.GO_WEBSITE);
	}

	void _OnCloseGetNewWeaponDialog()
	{
		m_NextDisplayState = ReturnNextState(eDisplayState.SEND_REWARD);
	}

	/// <summary>
	/// The save step applies only when the stage's level count is above 1.
	/// </summary>
	bool IsNeedSave()
	{
		if (CGameStage.Inst.Info.LevelCount <= 1)
		{
			return false;
		}
		return true;
	}

	bool IsNeedShareFB()
	{
		if (m_Score > m_TopScore && IsFBShareHaveReward())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// If a stored continue point is at or beyond this run's level count, no dialog opens: the save
	/// button appears and the sequence moves on at once. Otherwise the step's save dialog opens.
	/// </summary>
	void HandleSaveMechanism()
	{
		if (CGameApp.App.gameinfo.Continue)
		{
				if (m_Level > CGameApp.App.gameinfo.ContinueLevelCount)
				{
					_ShowSaveDialog();
				}
				else
				{
					m_Comp.m_Save.gameObject.SetActive(true);
					m_NextDisplayState = ReturnNextState(eDisplayState.SAVE_DIALOG);
				}
		}
		else
		{
			_ShowSaveDialog();
		}
	}

	/// <summary>
	/// Offers the save for the level plus purchased diamonds, with the cost in the text; its
	/// callbacks move the sequence on.
	/// </summary>
	private void _ShowSaveDialog()
	{
		int totalDiamond = CGameStage.Inst.Info.LevelDiamond + CGameApp.App.gameinfo.IAPDiamond;
		string detail = string.Format(CGlobal.GetStringValue("save_dialog_text"), CGlobal.GameInfoTable.ContinueDiamondCost);
		CUIStageSaveDialogArgu argu = new CUIStageSaveDialogArgu(totalDiamond, detail, _OnSave, _OnCancelSave);
		CGameApp.App.SetStage(CGameApp.Stage.SAVEDIALOG, argu);
	}

	/// <summary>
	/// Returns 0 after storing the continue point, spending ContinueDiamondCost and saving, or 1 if
	/// UseDiamond fails after the total check. It returns -1 when the total is short, after opening
	/// a dialog whose OK queues the step after SAVE_DIALOG.
	/// </summary>
	private int _ExecuteSave()
	{
		int totalDiamond = CGameStage.Inst.Info.LevelDiamond + CGameApp.App.gameinfo.IAPDiamond;
		if (totalDiamond >= CGlobal.GameInfoTable.ContinueDiamondCost)
		{
			CGameInfo gameInfo = CGameApp.App.gameinfo;
			gameInfo.ContinueScore = CGameStage.Inst.Info.BeginLevelScore;
			gameInfo.ContinueLevel = CGameStage.Inst.Info.Level;
			gameInfo.ContinueLevelCount = CGameStage.Inst.Info.LevelCount;
			gameInfo.LevelDiamond = CGameStage.Inst.Info.LevelDiamond;
			if (gameInfo.UseDiamond(CGlobal.GameInfoTable.ContinueDiamondCost))
			{
				gameInfo.Save();
				m_Saved = true;
				return 0;
			}
			else
			{
				// Error handle here!
				Debug.LogError("it should not happen! diamond is enough but UseDiamond fail, " + totalDiamond + "!=" + gameInfo.Diamond);
				return 1;
			}
		}
		else
		{
			CDialogSet dialogSet = new CDialogSet(CDialogSet.eType.OK);
			dialogSet.Text = CGlobal.GetStringValue("diamond_not_enough");
			dialogSet.OnOK = _OnDiamondNotEnoughOK;
			CGameApp.App.OpenDialog(dialogSet);

			return -1;
		}
	}

	/// <summary>
	/// Callbacks for the save dialog opened by the state machine; they move the sequence on.
	/// _OnButtonSave and _OnButtonCancelSave below belong to the dialog opened from the button and
	/// do not touch the state sequence.
	/// </summary>
	private void _OnSave()
	{
		CGameStageInfo stageInfo = CGameStage.Inst.Info;

		// Only -1 counts as failure here; in that case the not-enough dialog's OK moves the
		// sequence on.
		if (_ExecuteSave() >= 0)
		{
			m_Comp.m_Save.gameObject.SetActive(true);
			_SaveDialogLog(1, stageInfo.Level, stageInfo.LevelCount);

			m_NextDisplayState = ReturnNextState(eDisplayState.SAVE_DIALOG);
		}
		else
		{
			_SaveDialogLog(2, 0, 0);
		}
	}

	private void _OnDiamondNotEnoughOK(CDialogHandler handler)
	{
		m_NextDisplayState = ReturnNextState(eDisplayState.SAVE_DIALOG);
	}
	
	/// <summary>
	/// Cancel still moves the sequence on and reveals the save button.
	/// </summary>
	private void _OnCancelSave()
	{
		m_NextDisplayState = ReturnNextState(eDisplayState.SAVE_DIALOG);
		m_Comp.m_Save.gameObject.SetActive(true);
		
		_SaveDialogLog(0, 0, 0);
	}

	/// <summary>
	/// Same dialog as _ShowSaveDialog, but its callbacks leave the display step alone.
	/// </summary>
	public void ShowSaveDialog()
	{
		int totalDiamond = CGameStage.Inst.Info.LevelDiamond + CGameApp.App.gameinfo.IAPDiamond;
		string detail = string.Format(CGlobal.GetStringValue("save_dialog_text"), CGlobal.GameInfoTable.ContinueDiamondCost);
		CUIStageSaveDialogArgu argu = new CUIStageSaveDialogArgu(totalDiamond, detail, _OnButtonSave, _OnButtonCancelSave);
		CGameApp.App.SetStage(CGameApp.Stage.SAVEDIALOG, argu);
	}

	private void _OnButtonSave()
	{
		CGameStageInfo stageInfo = CGameStage.Inst.Info;
		
		if (_ExecuteSave() >= 0)
		{
			// A save from this dialog hides the save button again, while the step's dialog shows
			// it.
			m_Comp.m_Save.gameObject.SetActive(false);
			_SaveDialogLog(1, stageInfo.Level, stageInfo.LevelCount);
		}
		else
		{
			_SaveDialogLog(2, 0, 0);
		}
	}
	
	private void _OnButtonCancelSave()
	{
		_SaveDialogLog(0, 0, 0);
	}

	/// <summary>
	/// Callers pass 0 for cancel, 1 for saved and 2 for failed; level fields are logged only for 1.
	/// </summary>
	private void _SaveDialogLog(int type, int level, int levelCount)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		d["result"] = type.ToString();
		if (type == 1)
		{
			d["level"] = level.ToString();
			d["level_count"] = levelCount.ToString();
		}
		CFlurry.logEvent("SaveDialog", d, false);
	}
	
	/// <summary>
	/// After a save, the amount comes from gameinfo.LevelDiamond as set by _ExecuteSave; otherwise
	/// it comes from the stage info.
	/// </summary>
	public void OnIAP ()
	{
		CUIIAPArgument argu = new CUIIAPArgument();
		if (m_Saved)
			argu.Diamond = CGameApp.App.gameinfo.LevelDiamond;
		else
			argu.Diamond = CGameStage.Inst.Info.LevelDiamond;
		CGameApp.App.SetStage(CGameApp.Stage.IAP, argu);
	}

	/// <summary>
	/// The reward index is the count of shares already used today, e.g. a maximum of 3 with 2 left
	/// gives index 1. With none left the index equals the maximum, and the method returns without
	/// opening a dialog.
	/// </summary>
	void ShowShareFBDialog()
	{
		int validCount = GetFBShareRewardValidCount();
		int index = CGlobal.GameInfoTable.m_MaxFBShareCount - validCount;
		if (index < 0 || index >= CGlobal.GameInfoTable.m_MaxFBShareCount)
		{
			return;
		}
		int diamond = CGlobal.GameInfoTable.m_FBShareReward[index];
		string detail = string.Format(CGlobal.GetStringValue("share_fb_dialog"), diamond, validCount);
		CUIStageFBShareDialogArgu argu = new CUIStageFBShareDialogArgu(detail, _OnShowShareFBDialogOK, _ShowShareFBDialogCancel);
		CGameApp.App.SetStage(CGameApp.Stage.FBSHAREDIALOG, argu);
	}
	
	/// <summary>
	/// The next step is queued before sharing, so the sequence does not depend on the feed result.
	/// </summary>
	void _OnShowShareFBDialogOK()
	{
		m_NextDisplayState = ReturnNextState(eDisplayState.SHARE_FB);
		OnFacebookShare();
	}
	
	void _ShowShareFBDialogCancel()
	{
		m_NextDisplayState = ReturnNextState(eDisplayState.SHARE_FB);
	}
	
	/// <summary>
	/// The back key acts like the main menu button through the component.
	/// </summary>
	protected	override	void	_OnEscape()
	{
		m_Comp.OnMainMenu();
	}
}
