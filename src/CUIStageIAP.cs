/*
 * Shop stage that lists purchasable items on two pages, diamonds and weapons, and handles buying
 * them. SetupPage rebuilds the item grid from a sorted shop list, and SetupIAPItem fills each
 * card's image, texts, price label and button state. Card clicks come back through OnClick, which
 * sends real-money items to CIAP and weapon items to a diamond purchase. A Loto card shows a
 * countdown refreshed about once a second from _Update. The shown diamond total is the diamonds
 * passed in by the argument plus gameinfo.IAPDiamond, and it is re-summed whenever the game UI
 * sends a Diamond notification.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUIStageIAP : CUIStage
{
	IAPComponent m_Comp;
	List<IAPItemComponent> m_IAPItems = new List<IAPItemComponent>();
	/// <summary>
	/// Card of the Loto item on the current page, or null; its second centre label holds the
	/// free-reward countdown. SetupPage clears it and SetupIAPItem sets it, so if there are several
	/// Loto items the last one built wins.
	/// </summary>
	IAPItemComponent m_NeedUpdateComp;
	/// <summary>
	/// Diamonds carried in from the caller's argument, kept apart from gameinfo.IAPDiamond; the
	/// total shown is their sum.
	/// </summary>
	int m_BaseDiamond;
	/// <summary>
	/// Accumulates frame time so that Update1FPS runs about once a second.
	/// </summary>
	float m_1SecTimeCount = 0.0f;
	// for page transition effect
	private enum ePageType
	{
		Diamond,
		Weapon,
	}
	ePageType m_CurrentPage = ePageType.Diamond;
	/// <summary>
	/// Saved scroll x of the item panel for each page, indexed in ePageType order. Switching pages
	/// stores the leaving page's position and restores the other page's position.
	/// </summary>
	float[] m_PagePosX = new float[] { -274.0f, -274.0f };
	
	static readonly float m_WaitMaxDuration = 60.0f;
	float m_WaitTimeCount = 5.0f;
	float m_LoadingRotate = 0;
	/// <summary>
	/// True while the store is still initialising; OnClick refuses real-money purchases while it is
	/// set.
	/// </summary>
	bool m_bWait = false;
	
	protected override string _GetPrefabName()
	{
		return "UIIAP";
	}
	
	protected override void _OnEnter()
	{
		CGameApp.App.gameui.m_NotifyUpdateUIAttr += new System.Action<eUIAttrComponentType>(UpdateUIValue);
	}
	
	protected override void _OnLeave()
	{
		// Delegate removal matches on target and method, so this fresh delegate removes the one
		// added in _OnEnter.
		CGameApp.App.gameui.m_NotifyUpdateUIAttr -= new System.Action<eUIAttrComponentType>(UpdateUIValue);
	}
	
	protected override void _OnCreate(GameObject hud ,CUIArgument argu)
	{
		m_Comp = hud.GetComponent<IAPComponent>();
		if (m_Comp == null)
		{
			return;
		}
		
		m_Comp.Stage = this;
		CGameUIBase.SetFullScreenSize( m_Comp.m_Black.gameObject );
		SetButtonMessage(m_Comp.m_CloseBt, hud, "OnCloseBt");
		
		CIAP.Inst.Init( CGlobal.ConfigTable.IAPKey_Android );
		// shop page transition effect
		SetupPage( CGlobal.IAPData.DiamondList , m_PagePosX[0] );
		
		// A Loto card was built, so its countdown is filled now rather than left blank until the
		// first one-second tick.
		if ( m_NeedUpdateComp )
		{
			UpdateNeedUpdateComp();
		}
		
		// The cast throws if the argument is not a CUIIAPArgument, so callers must pass one.
		CUIIAPArgument exarg = (CUIIAPArgument) argu;
		m_BaseDiamond = exarg.Diamond;
		m_Comp.m_DiamondNum.text = ( CGameApp.App.gameinfo.IAPDiamond + m_BaseDiamond ).ToString();
		
		SetButtonMessage( m_Comp.m_WeaponBt , hud , "OnWeaponBt" );
		SetButtonMessage( m_Comp.m_DiamondBt , hud , "OnDiamondBt" );
		
		// The restore button is always hidden in this stage.
		m_Comp.m_RestoreBt.gameObject.SetActive( false );

		// On Android, purchases wait until the store reports it is ready through OnFinishIAPInit;
		// on other platforms, or once the store is inited, buying is allowed at once.
		if (!CIAP.Inst.Inited && (Application.platform == RuntimePlatform.Android))
		{
			EnableWaiting(true);
		}
		else
		{
			EnableWaiting(false);
		}
	}
	
	protected override void _Update()
	{
		// The excess over one second is dropped on reset, so ticks come slightly less often than
		// once a second.
		m_1SecTimeCount += Time.deltaTime;
		if ( m_1SecTimeCount > 1.0f )
		{
			m_1SecTimeCount = 0.0f;
			Update1FPS();
		}
		
		// While the loading indicator is shown, it turns 2 degrees per frame about z.
		if ( m_Comp.Loading.activeSelf )
		{
			m_LoadingRotate += 30.0f;
			if ( m_LoadingRotate > 360.0f )
			{
				m_LoadingRotate -= 360.0f;
			}
			m_Comp.Loading.transform.Rotate( 0, 0, -2 );
		}
	}
	
	void Update1FPS()
	{
		if ( m_NeedUpdateComp )
		{
			UpdateNeedUpdateComp();
		}
	}
	
	/// <summary>
	/// Writes the remaining free-reward time as hh:mm:ss; for example, 1 h 5 m 9 s gives 01:05:09.
	/// </summary>
	void UpdateNeedUpdateComp()
	{
		int h, m, s;
		CGameApp.App.FreeReward.GetTime( out h , out m , out s );
		
		m_NeedUpdateComp.m_CenterStr2.text = string.Format("{0:D2}:{1:D2}:{2:D2}", h , m , s );
	}
	
	public override void RestoreStatus()
	{
		CGameApp.App.ShowAD( true , 1 );
	}
	
	/// <summary>
	/// Destroys the old items and rebuilds the grid from list in key order, then scrolls the panel
	/// to x.
	/// </summary>
	void SetupPage( SortedDictionary<int , ShopItem> list , float x)
	{
		// Old cards are destroyed and the Loto reference is cleared before the new list is built,
		// so m_NeedUpdateComp never points at a destroyed card.
		foreach( IAPItemComponent iap in m_IAPItems )
		{
			NGUITools.Destroy(iap.gameObject);
		}
		
		m_NeedUpdateComp = null;
		m_IAPItems.Clear();
		
		
		foreach( KeyValuePair<int, ShopItem> kv in list )
		{
			// Each entry gets a fresh card under the grid. Its store sell unit, looked up by IAP
			// name, may be null, and then the configured price is used.
			GameObject obj = CUIStage.LoadPrefab( m_Comp.m_Grid.gameObject , string.Empty , "IAPItemObj" );
			IAPItemComponent itemcomp = obj.GetComponent<IAPItemComponent>();
			m_IAPItems.Add( itemcomp );
			
			SetupIAPItem( kv.Value , itemcomp , CGlobal.SellList.GetByIAPName( kv.Value.IAPName ) );
		}
		m_Comp.m_Grid.repositionNow = true;

		// Moving the panel by x and the clip centre by -x keeps the visible window in place while
		// the content scrolls; for example, x = -274 gives a clip x of 274.
		m_Comp.m_IAPItemPanel.transform.localPosition = new Vector3(x, m_Comp.m_IAPItemPanel.transform.localPosition.y, m_Comp.m_IAPItemPanel.transform.localPosition.z); // page transition effect
		UIPanel panel = m_Comp.m_IAPItemPanel.GetComponent<UIPanel>(); // page transition effect
		panel.clipRange = new Vector4(-x, panel.clipRange.y, panel.clipRange.z, panel.clipRange.w); // page transition effect
		
	}
	
	/// <summary>
	/// Fills one card from its shop entry. Weapon and WeaponHint cards take their sprite from the
	/// weapon table, keeping the prefab's sprite if the ID is missing, and every other type uses
	/// m_MainImage.
	/// </summary>
	void SetupIAPItem(ShopItem info , IAPItemComponent obj , CIAPSellUnit sellUnit)
	{
		obj.info = info;
		obj.Stage = this;
		SetButtonMessage(obj.m_Bt, obj.gameObject, "OnClickBt");
		
		switch( info.m_Type )
		{
		case eSellUnitType.Loto:
			// Remembered so that the countdown can be written into this card's second label.
			m_NeedUpdateComp = obj;
			break;
			
		case eSellUnitType.Diamond:
			break;
			
		case eSellUnitType.Weapon:
			
			{
				WeaponInfo weaponinfo;
				if ( CGlobal.WeaponTable.TryGetValue( info.m_ItemID , out weaponinfo ) )
				{
					obj.m_MainImg.spriteName = weaponinfo.m_UIName;
					obj.m_MainImg.MakePixelPerfect();
				}
			}
			
			break;
			
		case eSellUnitType.WeaponHint:
			{
				WeaponInfo weaponinfo;
				if ( CGlobal.WeaponTable.TryGetValue( info.m_ItemID , out weaponinfo ) )
				{
					obj.m_MainImg.color = new Color( 0,0,0,1 );
					obj.m_MainImg.spriteName = weaponinfo.m_UIName;
					obj.m_MainImg.MakePixelPerfect();
				}
			}
			break;
			
		default:
			break;
			
		}
		
		if ( info.m_Type != eSellUnitType.Weapon
		    && info.m_Type != eSellUnitType.WeaponHint )
		{
			obj.m_MainImg.spriteName = info.m_MainImage;
			obj.m_MainImg.MakePixelPerfect();
		}
		
		// Shifts the image vertically from the prefab's position by the entry's configured offset.
		obj.m_MainImg.transform.localPosition = new Vector3( obj.m_MainImg.transform.localPosition.x ,
		                                                    obj.m_MainImg.transform.localPosition.y + info.m_MainImageYShift ,
		                                                    obj.m_MainImg.transform.localPosition.z );
		
		if (!string.IsNullOrEmpty( info.m_String1 ) )
		{
			// For Diamond cards, the localised text is a format string whose {0} takes the amount.
			if ( info.m_Type == eSellUnitType.Diamond )
			{
				obj.m_CenterStr1.text = string.Format(CGlobal.GetStringValue(info.m_String1), info.m_Amount);
			}
			else
			{
				obj.m_CenterStr1.text = CGlobal.GetStringValue(info.m_String1);
			}
		}
		else
		{
			obj.m_CenterStr1.text = string.Empty;
		}
		
		// Loto cards leave the second label empty here because the countdown fills it.
		if ( !string.IsNullOrEmpty( info.m_String2 ) && info.m_Type != eSellUnitType.Loto )
		{
			obj.m_CenterStr2.text = CGlobal.GetStringValue(info.m_String2);
		}
		else
		{
			obj.m_CenterStr2.text = string.Empty;
		}
		
		if ( !string.IsNullOrEmpty( info.m_UISFX ) )
		{
			LoadPrefab( obj.m_UISfxRoot , "Effect" , info.m_UISFX );
		}
		
		//實作價格
		if ( info.m_ButtonUseSystemFont )
		{
			// The system-font flag picks which of the two price labels is used. The other label is
			// hidden, and the button's CGameButton moves the chosen one.
			obj.m_BtLabel2.gameObject.SetActive(false);
			
			CGameButton gb = obj.m_Bt.GetComponent<CGameButton>();
			gb.MoveObj = obj.m_BtLabel1.gameObject;
			
			if ( sellUnit != null )
			{
				// A store price and currency from the sell unit take precedence; without a sell
				// unit, the configured value is shown as USD.
				SetPrice( obj.m_BtLabel1 , info.m_PriceType , sellUnit.CurrencyName , sellUnit.Price );
			}
			else
			{
				SetPrice( obj.m_BtLabel1 , info.m_PriceType , "USD" , info.m_PriceValue );
			}
		}
		else
		{
			obj.m_BtLabel1.gameObject.SetActive(false);
			
			CGameButton gb = obj.m_Bt.GetComponent<CGameButton>();
			gb.MoveObj = obj.m_BtLabel2.gameObject;
			
			if ( sellUnit != null )
			{
				SetPrice( obj.m_BtLabel2 , info.m_PriceType , sellUnit.CurrencyName , sellUnit.Price );
			}
			else
			{
				SetPrice( obj.m_BtLabel2 , info.m_PriceType , "USD" , info.m_PriceValue );
			}
		}
		
		// The bottom image shows on owned weapons, on WeaponHint cards and on AdFree once ads are
		// removed; it is hidden for every other case.
		if ( info.m_Type == eSellUnitType.Weapon )
		{
			bool bGets = CGameApp.App.gameinfo.Weapons.Contains( info.m_ItemID );
			
			UpdateWeaponButton( obj , bGets );
		}
		else if ( info.m_Type == eSellUnitType.WeaponHint )
		{
			obj.m_BottomImg.spriteName = "ui_shop_06";
			obj.m_BottomImg.MakePixelPerfect();
			obj.m_Bt.gameObject.SetActive(false);
			obj.m_BtLabel1.gameObject.SetActive(false);
			obj.m_BtLabel2.gameObject.SetActive(false);
		}
		else if ( info.m_Type == eSellUnitType.AdFree )
		{
			// Ads are already removed, so the button and both labels are hidden, leaving the
			// bottom image visible.
			if ( CGameApp.App.gameinfo.AdFree )
			{
				obj.m_Bt.gameObject.SetActive(false);
				obj.m_BtLabel1.gameObject.SetActive(false);
				obj.m_BtLabel2.gameObject.SetActive(false);
			}
			else
			{
				obj.m_BottomImg.gameObject.SetActive(false);
			}
		}
		else
		{
			obj.m_BottomImg.gameObject.SetActive(false);
		}
	}
	
	void UpdateWeaponButton( IAPItemComponent obj , bool geted )
	{
		// Owned weapons hide the buy button and its price label and show the bottom image in its place.
		obj.m_Bt.gameObject.SetActive(!geted);
		(obj.info.m_ButtonUseSystemFont ? obj.m_BtLabel1 : obj.m_BtLabel2).gameObject.SetActive(!geted);
		obj.m_BottomImg.gameObject.SetActive(geted);
	}
	
	/// <summary>
	/// Zero or less shows the localised free text, diamond prices read like dx30, and other prices
	/// give currency then value, as in USD 0.99.
	/// </summary>
	void SetPrice(UILabel label , PriceType priceType ,  string currencyName , float priceValue )
	{
		if ( priceValue <= 0 )
		{
			label.text = CGlobal.GetStringValue("free");
		}
		else
		{
			if ( priceType == PriceType.Diamond )
			{
				label.text = string.Format( "dx{0}" , priceValue );
			}
			else
			{
				label.text = string.Format( "{0} {1}" , currencyName, priceValue );
			}
		}
	}
	
	/// <summary>
	/// Diamond and AdFree purchases reach CIAP only when the entry has an IAP name and the store is
	/// not still initialising. AdFree also needs ads not yet removed, and types without a case,
	/// such as WeaponHint, do nothing.
	/// </summary>
	public void OnClick(ShopItem info , IAPItemComponent comp )
	{
		switch( info.m_Type )
		{
		case eSellUnitType.Loto:
			
			OnClickLotoBt();
			break;
			
		case eSellUnitType.Diamond:
			
			if ( !string.IsNullOrEmpty(info.IAPName) && !IsWaiting() )
			{
				CIAP.Inst.Buy(info.IAPName , info.m_Rebuyable);
			} 
			
			break;
			
		case eSellUnitType.Weapon:
			
			OnClickWeaponBt( info , comp );
			break;
			
		case eSellUnitType.AdFree:
			if ( !CGameApp.App.gameinfo.AdFree && !string.IsNullOrEmpty(info.IAPName) && !IsWaiting() )
			{
				CIAP.Inst.Buy(info.IAPName , info.m_Rebuyable);
			} 
			break;
			
		}
	}
	
	/// <summary>
	/// A Diamond notification re-sums the shown total. An ADFree notification switches AdFree cards
	/// to the bought look, but only while the Diamond page is displayed.
	/// </summary>
	void UpdateUIValue(eUIAttrComponentType type)
	{
		if ( type == eUIAttrComponentType.Diamond )
		{
			m_Comp.m_DiamondNum.text = ( CGameApp.App.gameinfo.IAPDiamond + m_BaseDiamond ).ToString();
		}
		else if ( type == eUIAttrComponentType.ADFree )
		{
			if ( m_CurrentPage == ePageType.Diamond )
			{
				
				foreach( IAPItemComponent iap in m_IAPItems )
				{
					if ( iap.info.m_Type == eSellUnitType.AdFree )
					{
						iap.m_Bt.gameObject.SetActive(false);
						iap.m_BtLabel1.gameObject.SetActive(false);
						iap.m_BtLabel2.gameObject.SetActive(false);
						iap.m_BottomImg.gameObject.SetActive(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing while a time query is still running, and shows the not-ready dialog if the
	/// reward is not yet valid.
	/// </summary>
	void OnClickLotoBt()
	{
		if ( CGameApp.App.TimeQuery.Querying )
		{
			Debug.Log("loto is querying");
			return;
		}
		
		if ( !CGameApp.App.FreeReward.Valid() )
		{
			
			CDialogSet ds = new CDialogSet( CDialogSet.eType.OK );
			ds.Text = CGlobal.GetStringValue("loto_not_ready");
			CGameApp.App.OpenDialog( ds );
			return;
		}
		
		CTimeSetting rewardSetting = CGlobal.GameInfoTable.FreeRewardPeriod;
		// The reward period is passed in seconds; for example, 4 h 30 min gives 4*3600 + 30*60 =
		// 16200.
		CGameApp.App.FreeReward.PeformGet( (rewardSetting.Hour * 3600 + rewardSetting.Min * 60 ) , OnFreeRewardPeformGetResult );
	}
	
	/// <summary>
	/// A negative result shows the not-ready dialog. Otherwise the configured reward is added to
	/// IAPDiamond, the next claim time is stored and saved, the total is refreshed, the claim is
	/// logged and the amount is shown.
	/// </summary>
	void OnFreeRewardPeformGetResult( int result )
	{
		if ( result < 0 )
		{
			CDialogSet ds = new CDialogSet( CDialogSet.eType.OK );
			ds.Text = CGlobal.GetStringValue("loto_not_ready");
			CGameApp.App.OpenDialog( ds );
			return;
		}
		
		int iValue = CGlobal.GameInfoTable.FreeReward.GetRewardValue();

		CGameApp.App.gameinfo.FreeGetNextTime = CGameApp.App.FreeReward.NextTime;
		CGameApp.App.gameinfo.IAPDiamond += iValue;
		CGameApp.App.gameinfo.Save();
		UpdateUIValue(eUIAttrComponentType.Diamond);
		
		CGameApp.App.FlurryShopLog( eSellUnitType.Loto , iValue );

		CDialogSet ds2 = new CDialogSet( CDialogSet.eType.OK );
		ds2.Text = string.Format( CGlobal.GetStringValue("loto_get") , iValue );
		CGameApp.App.OpenDialog( ds2 );
		
	}
	
	/// <summary>
	/// Already-owned weapons are ignored, and the price is checked against the summed total; for
	/// example, 20 carried plus 50 bought covers a price of 30.
	/// </summary>
	void OnClickWeaponBt(  ShopItem info , IAPItemComponent comp )
	{
		if ( CGameApp.App.gameinfo.Weapons.Contains( info.m_ItemID ) )
		{
			return;
		}
		
		if ( m_BaseDiamond + CGameApp.App.gameinfo.IAPDiamond < info.m_PriceValue )
		{
			CDialogSet ds = new CDialogSet( CDialogSet.eType.OK );
			ds.Text = CGlobal.GetStringValue("diamond_not_enough");
			CGameApp.App.OpenDialog( ds );
			return;
		}

		// The carried diamonds are handed to gameinfo as LevelDiamond before UseDiamond and read
		// back after it, so m_BaseDiamond reflects what remains of them.
		CGameApp.App.gameinfo.LevelDiamond = m_BaseDiamond;
		CGameApp.App.gameinfo.UseDiamond( (int)info.m_PriceValue );
		m_BaseDiamond = CGameApp.App.gameinfo.LevelDiamond;
		// Opened from a fight's clear screen, the run's diamonds are the stage's: they keep what is left.
		if ( CGameStage.Inst != null )
			CGameStage.Inst.Info.LevelDiamond = m_BaseDiamond;

		
		// Ownership is recorded and saved before the card turns to owned and the new-weapon stage
		// opens.
		CGameApp.App.gameinfo.Weapons.Add( info.m_ItemID );
		CGameApp.App.gameinfo.Save();
		
		CGameApp.App.FlurryShopLog( eSellUnitType.Weapon , info.m_ItemID );
		UpdateUIValue(eUIAttrComponentType.Diamond);
		UpdateWeaponButton( comp , true );

		//new weapon get
		string MainText = CGlobal.GetStringValue("iap_getnewweapon");
		CUIStageNewWeaponArgu argu = new CUIStageNewWeaponArgu( info.m_ItemID , MainText , _OnCloseGetNewWeaponDialog );
		CGameApp.App.SetStage( CGameApp.Stage.NEWWEAPON , argu );
	}
	
	void _OnCloseGetNewWeaponDialog()
	{
	}
	
	/// <summary>
	/// Saves the current panel x for the leaving page and rebuilds the grid at the other page's
	/// saved x; pressing the current page's button does nothing.
	/// </summary>
	public void OnWeaponBt()
	{
		if ( m_CurrentPage == ePageType.Weapon)
			return;
		
		m_PagePosX[0] = m_Comp.m_IAPItemPanel.gameObject.transform.localPosition.x;
		SetupPage( CGlobal.IAPData.WeaponList , m_PagePosX[1] );

		m_CurrentPage = ePageType.Weapon;
	}
	
	/// <summary>
	/// Mirror of OnWeaponBt for the diamond page.
	/// </summary>
	public void OnDiamondBt()
	{
		if ( m_CurrentPage == ePageType.Diamond )
			return;
		
		m_PagePosX[1] = m_Comp.m_IAPItemPanel.gameObject.transform.localPosition.x;
		SetupPage( CGlobal.IAPData.DiamondList , m_PagePosX[0] );
		
		m_CurrentPage = ePageType.Diamond;
		
	}
	
	/// <summary>
	/// Called when the store finishes initialising; lifts the wait so that purchases are accepted.
	/// </summary>
	public void OnFinishIAPInit()
	{
		EnableWaiting(false);
	}
	
	/// <summary>
	/// Rewrites the price labels of cards that have an IAP name and a known sell unit with the
	/// store's currency and price; other cards keep their text.
	/// </summary>
	void UpdateIAPCard()
	{
		CIAPSellUnit sellUnit;
		UILabel label;
		foreach(IAPItemComponent iap in m_IAPItems)
		{
			if (string.IsNullOrEmpty(iap.info.IAPName))
				continue;
			
			sellUnit = CGlobal.SellList.GetByIAPName(iap.info.IAPName);
			if (sellUnit == null )
				continue;
			            
			if ( iap.info.m_ButtonUseSystemFont )
			{
				label = iap.m_BtLabel1;
			}
			else
			{
				label = iap.m_BtLabel2;
			}
			if (sellUnit != null)
			{
				SetPrice(label , iap.info.m_PriceType , sellUnit.CurrencyName , sellUnit.Price);
			}
		}
	}
	
	/// <summary>
	/// Only touches the spinner when its state would actually change.
	/// </summary>
	void _EnableWaiting(bool bEnable)
	{
		if ( m_Comp.Loading.activeSelf == bEnable )
			return;
		
		m_Comp.Loading.SetActive( bEnable );
	}
	
	/// <summary>
	/// Shows or hides the spinner and sets the flag that IsWaiting reports, which gates purchases
	/// in OnClick.
	/// </summary>
	public void EnableWaiting(bool bValue)
	{
		_EnableWaiting(bValue);
		
		if ( bValue )
			m_WaitTimeCount = m_WaitMaxDuration;
		
		m_bWait = bValue;		
	}
	
	public bool IsWaiting()
	{
		return m_bWait;
	}
	
	public void OnRestoreBt()
	{
		CIAP.Inst.Restore();
	}

	/// <summary>
	/// The back key behaves like the close button.
	/// </summary>
	protected override void _OnEscape()
	{
		m_Comp.OnCloseBt();
	}
}
