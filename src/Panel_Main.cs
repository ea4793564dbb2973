/*
 * Drives the main in-game HUD. It shows currency totals, income per minute, the dish and upgrade
 * panels and the role level and exp bar for the bar whose id is held in curBarId. It stays current
 * through the game events added in RegisterMsg and removed in UnRegisterMsg, and most of them lead
 * into RefreshAll. RefreshAll splits into money-dependent views (money, speed-up and chest panels)
 * and bar-dependent views. Reward, coin and pickup animations are DOTween tweens that move pooled
 * copies of the "ActionNode" child toward HUD icons and hand them back to a queue when done.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class Panel_Main : BasePanel
{
	[SerializeField]
	private UIPanelType testType;

	/// <summary>
	/// Inspector-assigned markers; GetGuidePos converts their positions into this panel's local
	/// space and GuidePosCount reports how many there are.
	/// </summary>
	[SerializeField]
	private List<Transform> guidePosList;

	/// <summary>
	/// Set only by InitNotchiOS and never reset to false; InitUI reads it to decide whether to
	/// lower the top tab.
	/// </summary>
	public bool HasNotch { get; set; }
	public float NotchSize { get; set; }

	/// <summary>
	/// Id of the bar that every per-bar refresh reads. It is set from OnEnter's first argument,
	/// SetBar, the camera-move event, or OnNewMap when the old id no longer resolves.
	/// </summary>
	private long curBarId;
	public long CurBarId
	{
		get
		{
			return curBarId;
		}
	}

	/// <summary>
	/// Time.time stamp taken in OnSuperEaterCome; Update measures the visible countdown from it.
	/// </summary>
	private float superEaterComeTime;

	/// <summary>
	/// Fill tween started by OnRoleLevelUp. While it exists and is not complete, OnExpUp leaves the
	/// bar alone so the animation is not overwritten; its completion callback sets it back to null.
	/// </summary>
	private Tweener expBarTweener;
	public GameObject SilverFishIcon
	{
		get{
			return GetNode("icon_silverFish");
		}
	}

	/// <summary>
	/// objs[0] must be a boxed long, because unboxing a boxed int as long throws
	/// InvalidCastException. The buttons are wired before InitUI does the first refresh.
	/// </summary>
	protected override void OnEnter(params object[] objs)
	{
		curBarId = (long)objs[0];

		GetNode("btn_test").SetListener_Button(OnTestClick);
		GetNode("btn_fish").SetListener_Button(OnBtnFishClick);
		GetNode("btn_specialty").SetListener_Button(OnButtonSpeicaltyClick);
		GetNode("btn_superEater").SetListener_Button(OnBtnSuperEaterClick);
		GetNode("btn_shop").SetListener_Button(OnShopClick);
		GetNode("btn_head").SetListener_Button(OnHeadClick);
		GetNode("btn_map").SetListener_Button(OnMapClick);
		InitUI(objs);
	}
	
	protected override void OnExit()
	{
	}

	/// <summary>
	/// Each AddListener here is paired with a RemoveListener in UnRegisterMsg with the same type
	/// arguments and handler, so keep the two lists in step when adding an event.
	/// </summary>
	protected override void RegisterMsg()
	{
		EventHelper.AddListener<long>(GameEventType.HotSpeedUpBegin, OnHotSpeedUpBegin);
		EventHelper.AddListener(GameEventType.HotSpeedUpDone, OnHotSpeedUpDone);
		EventHelper.AddListener(GameEventType.HotSpeedUpIcomeToken, OnHotSpeedUpIcomeToken);
		EventHelper.AddListener<DataRt_Drop>(GameEventType.DropItemClick, OnDropItemClick);

		EventHelper.AddListener<string, long, bool>(GameEventType.Income, OnIncome);
		EventHelper.AddListener<string, long>(GameEventType.Expenses, OnExpenses);
		EventHelper.AddListener<long>(GameEventType.ExpUp, OnExpUp);
		EventHelper.AddListener<long, int>(GameEventType.DishLevelUp, OnDishLevelUp);
		EventHelper.AddListener<long, int, int>(GameEventType.WaiterLevelUp, OnWaiterLevelUp);
		EventHelper.AddListener<long, int, int>(GameEventType.ChefLevelUp, OnChefLevelUp);
		EventHelper.AddListener<long>(GameEventType.MarketingLevelUp, OnMarketingLevelUp);
		EventHelper.AddListener<long>(GameEventType.TableUnlock, OnTableUnlock);
		EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishServed, OnDishServed);
		EventHelper.AddListener(GameEventType.RoleLevelUp, OnRoleLevelUp);
		EventHelper.AddListener(GameEventType.ResetData, OnResetData);
		EventHelper.AddListener<long>(GameEventType.CameraTransformToOtherBar, OnCameraTransformToOtherBar);
		EventHelper.AddListener(GameEventType.SuperEaterCome, OnSuperEaterCome);
		EventHelper.AddListener(GameEventType.RecieveSuperEater, OnRecieveSuperEater);
		EventHelper.AddListener(GameEventType.RefuseSuperEater, OnRefuseSuperEater);
		EventHelper.AddListener(GameEventType.NextMap, OnNewMap);
	}

	protected override void UnRegisterMsg()
	{
		EventHelper.RemoveListener<long>(GameEventType.HotSpeedUpBegin, OnHotSpeedUpBegin);
		EventHelper.RemoveListener(GameEventType.HotSpeedUpDone, OnHotSpeedUpDone);
		EventHelper.RemoveListener(GameEventType.HotSpeedUpIcomeToken, OnHotSpeedUpIcomeToken);
		EventHelper.RemoveListener<DataRt_Drop>(GameEventType.DropItemClick, OnDropItemClick);

		EventHelper.RemoveListener<string, long, bool>(GameEventType.Income, OnIncome);
		EventHelper.RemoveListener<string, long>(GameEventType.Expenses, OnExpenses);
		EventHelper.RemoveListener<long>(GameEventType.ExpUp, OnExpUp);
		EventHelper.RemoveListener<long, int>(GameEventType.DishLevelUp, OnDishLevelUp);
		EventHelper.RemoveListener<long, int, int>(GameEventType.WaiterLevelUp, OnWaiterLevelUp);
		EventHelper.RemoveListener<long, int, int>(GameEventType.ChefLevelUp, OnChefLevelUp);
		EventHelper.RemoveListener<long>(GameEventType.MarketingLevelUp, OnMarketingLevelUp);
		EventHelper.RemoveListener<long>(GameEventType.TableUnlock, OnTableUnlock);
		EventHelper.RemoveListener<DataRt_SnackOrder>(GameEventType.DishServed, OnDishServed);
		EventHelper.RemoveListener(GameEventType.RoleLevelUp, OnRoleLevelUp);
		EventHelper.RemoveListener(GameEventType.ResetData, OnResetData);
		EventHelper.RemoveListener<long>(GameEventType.CameraTransformToOtherBar, OnCameraTransformToOtherBar);
		EventHelper.RemoveListener(GameEventType.SuperEaterCome, OnSuperEaterCome);
		EventHelper.RemoveListener(GameEventType.RecieveSuperEater, OnRecieveSuperEater);
		EventHelper.RemoveListener(GameEventType.RefuseSuperEater, OnRefuseSuperEater);
		EventHelper.RemoveListener(GameEventType.NextMap, OnNewMap);
	}
	#region 初始化
	/// <summary>
	/// Notch detection must run before the tab shift that depends on it; the exp bar and the full
	/// refresh follow.
	/// </summary>
	void InitUI(params object[] objs)
	{
		InitNotchiOS();
		if(HasNotch)
		{
			// Lowers panel_upTab by 0.3 in world space relative to where it is, so each call of
			// InitUI lowers it by another 0.3.
			GetNode("panel_upTab").transform.position = new Vector3(GetNode("panel_upTab").transform.position.x,GetNode("panel_upTab").transform.position.y - 0.3f,GetNode("panel_upTab").transform.position.z);
		}
		SetButtonsInteractable();
		SetRoleLevelExp();
		RefreshAll();
	}
	#endregion
	#region MonoBehaviour
	void Awake()
	{
	}
	
	void Update()
	{
		// Runs only while the visitor button is shown. Example: shown at Time.time 100, now 110.4
		// gives 33 + 100 − 110.4 = 22.6, which displays as 22. The int cast truncates toward zero,
		// so values between −1 and 1 all show 0, and the refusal fires only once the result
		// reaches −1, at Time.time 134.
		if(GetNode("btn_superEater").activeSelf)
		{
			int countDown = (int)(33f + superEaterComeTime - Time.time);
			if(countDown < 0)
			{
				GetNode("btn_superEater").SetActive(false);
				// Hides the button here as well, so it disappears in the same frame even before
				// the refuse event reaches OnRefuseSuperEater.
				GameManager.M_Main.GeneralContral.RefuseSuperEater();
			}
			else
			{
				GetNode("txt_seCountDown").SetTextMeshNum(countDown);
			}
		}
		// hotSpeedUpBarId stays 0 until OnHotSpeedUpBegin runs; nothing is added unless the lookup
		// returns a bar whose speed-up is on.
		var rt = MapLevelLib.GetRtById(hotSpeedUpBarId);
		if(rt != null && rt.Bar != null && rt.Bar.IsSpeedUpOn)
		{
			// Adds this frame's share of twice the per-minute income. Example: IncomePerMinu 600
			// and deltaTime 0.02 give 2·600·0.02/60 = 0.4 per frame. The total is reset in
			// OnHotSpeedUpBegin and handed to the award panel in OnHotSpeedUpDone.
			hotIncomeForShow += (2*rt.IncomePerMinu*Time.deltaTime)/60;
			GetNode("panel_hotSpeedUp").transform.Find("number").gameObject.SetText(BigNum.ToLargeNum(hotIncomeForShow));
		}
	}
	#endregion
	#region UI
	public void SetBar(long barId)
	{
		curBarId = barId;
		RefreshAll();
	}

	public void RefreshAll()
	{
		RefreshMoney();
		RefreshAllButMoney();
	}
	
	public void RefreshMoney()
	{
		SetMoney();
		SetSpeedUpPanel();
		SetOpenChestPanel();
	}

	/// <summary>
	/// Reads rt without a null check, so curBarId must resolve to an existing bar; OnNewMap
	/// re-points it when the old map is gone.
	/// </summary>
	public void RefreshAllButMoney()
	{
		var rt = MapLevelLib.GetRtById(curBarId);
		GetNode("txt_name").SetText(StringLib.GetString(rt.ProtoData.Name));
		SetIncomePerMinu();
		SetDishes();
		SetWaiterPanel();
		SetChefPanel();
		SetCustomerPanel();
		rt.Bar.SetTableUnlockState(false);
	}

	public void SetIncomePerMinu()
	{
		GetNode("txt_num_incomePM").SetText(string.Format("{0}/分钟", BigNum.ToLargeNum(MapLevelLib.GetIncomePerMinu())));
	}

	/// <summary>
	/// The child index is passed as the dish slot, so a child without DishPanel is skipped but
	/// still uses up its index.
	/// </summary>
	public void SetDishes()
	{
		for(int i = 0 ; i < GetNode("panel_dishes").transform.childCount ; i++)
		{
			var childgo = GetNode("panel_dishes").transform.GetChild(i).gameObject;
			var dishPanel = childgo.GetComponent<DishPanel>();
			if(dishPanel != null) dishPanel.SetDishPanel(curBarId, i);
		}
	}
	
	public void SetWaiterPanel()
	{		
		GetNode("panel_waiter").GetComponent<UpgradePanel>().SetUpgradePanel(CurBarId, UpgradePanelType.waiter);
	}

	public void SetChefPanel()
	{
		GetNode("panel_chef").GetComponent<UpgradePanel>().SetUpgradePanel(CurBarId, UpgradePanelType.chef);
	}
	
	public void SetCustomerPanel()
	{
		GetNode("panel_customer").GetComponent<UpgradePanel>().SetUpgradePanel(CurBarId, UpgradePanelType.marketing);
	}

	/// <summary>
	/// Prices and amounts come from the newest map, not from curBarId. Example: 3 owned with price
	/// 5 shows "3/5", fills 0.6, uses the bell icon, disables the button and hides the effect; at 5
	/// or more the box icon, button and effect turn on.
	/// </summary>
	public void SetOpenChestPanel()
	{
		var rt = MapLevelLib.GetNewestMapRt();
		var currenciId = rt.ProtoData.OpenChestCost.CurrentID;
		var currentNum = GameManager.M_DataRt.PlayerData.GetMoneyAmount(currenciId);
		var chestPrice = rt.ProtoData.OpenChestCost.Price;
		var sp = currentNum >= chestPrice ? GameManager.M_SpriteAtlas.GetSprite("ui", "icon_box") : GameManager.M_SpriteAtlas.GetSprite("ui", "icon_bell");
		GetNode("panel_hairball").transform.Find("icon").gameObject.SetSprite_Image(sp);
		
		GetNode("panel_hairball").transform.Find("Text").gameObject.SetText(string.Format("{0}/{1}", currentNum, chestPrice));
		GetNode("panel_hairball").transform.Find("Progress").gameObject.SetProcess_Image((float)currentNum/chestPrice);
		GetNode("panel_hairball").transform.Find("Button").gameObject.SetListener_Button(()=>{
			OnOpenChestClick();});
		GetNode("panel_hairball").transform.Find("Button").gameObject.SetInteractable_Button(currentNum >= chestPrice);
		GetNode("eff_openChest").SetActive(currentNum >= chestPrice);
	}

	/// <summary>
	/// The full icon shows when the player can pay or the newest bar's speed-up is already running,
	/// but the button is enabled only when the player can pay.
	/// </summary>
	public void SetSpeedUpPanel()
	{
		var rt = MapLevelLib.GetNewestMapRt();
		var currenciId = rt.ProtoData.SpeedUpCost.CurrentID;
		var currentNum = GameManager.M_DataRt.PlayerData.GetMoneyAmount(currenciId);
		var speedupPrice = rt.ProtoData.SpeedUpCost.Price;
		string spriteName = "icon_catmint_normal";
		if(currentNum >= speedupPrice || MapLevelLib.GetNewestMapRt().Bar.IsSpeedUpOn){
			spriteName = "icon_catmint_full";
		}
		var sp = GameManager.M_SpriteAtlas.GetSprite("ui", spriteName);
		GetNode("panel_catmint").transform.Find("icon").gameObject.SetSprite_Image(sp);
		GetNode("panel_catmint").transform.Find("Text").gameObject.SetText(string.Format("{0}/{1}", currentNum, speedupPrice));
		GetNode("panel_catmint").transform.Find("Progress").gameObject.SetProcess_Image((float)currentNum/speedupPrice);
		GetNode("panel_catmint").transform.Find("Button").gameObject.SetListener_Button(()=>{
			OnHotSpeedUpClick();});
		GetNode("panel_catmint").transform.Find("Button").gameObject.SetInteractable_Button(currentNum >= speedupPrice);
		GetNode("eff_hotButton").SetActive(currentNum >= speedupPrice);
	}

	public void SetMoney()
	{
		GetNode("txt_num_silverFish").SetText(BigNum.ToLargeNum(GameManager.M_DataRt.PlayerData.GetMoneyAmount("silver_fish")));
		GetNode("txt_num_goldFish").SetText(BigNum.ToLargeNum(GameManager.M_DataRt.PlayerData.GetMoneyAmount("gold_fish")));
	}

	/// <summary>
	/// OnExpUp(0) draws the current fill; the argument value plays no part there.
	/// </summary>
	public void SetRoleLevelExp()
	{
		GetNode("btn_roleLvUp").SetListener_Button(OnUpgradeExpLevelClick);
		
		GetNode("txt_roleLv").SetText(string.Format("lv. {0}", GameManager.M_DataRt.PlayerData.Level));
		GetNode("process_panel").SetActive(GameManager.M_DataRt.PlayerData.Level != RoleLib.MaxLevel);
		
		OnExpUp(0);
	}

	/// <summary>
	/// Changes only the look (gray material and text colors). The button stays clickable, and
	/// OnBtnFishClick checks the level again and shows a message below the unlock level.
	/// </summary>
	public void SetButtonsInteractable()
	{
		int playerLevel = GameManager.M_DataRt.PlayerData.Level;
		Material gray = Resources.Load<Material>("Materials/ImageGray");
		if(playerLevel >= GameConfig.Level_UnlockFishing){
			GetNode("btn_fish").GetComponent<Image>().material = null;
			GetNode("btn_fish").transform.Find("Text").gameObject.SetColor_Text(Util_Normal.ColorButtonText1);
			GetNode("btn_fish").transform.Find("Text").gameObject.SetColor_TextOutline(Util_Normal.ColorButtonTextOutline1);
		}else{
			GetNode("btn_fish").GetComponent<Image>().material = gray;
			GetNode("btn_fish").transform.Find("Text").gameObject.SetColor_Text(Util_Normal.ColorGray_Text);
			GetNode("btn_fish").transform.Find("Text").gameObject.SetColor_TextOutline(Util_Normal.ColorGray_TextOutLine_Deep);
		}
	}

	/// <summary>
	/// The fill is recomputed from the stored totals rather than from dExp. Example: exp 150 toward
	/// 200 gives 0.75. Once exp reaches the next level's need, the bar is set to 1 and the level-up
	/// button appears. Does nothing at max level or while the level-up tween is running.
	/// </summary>
	void OnExpUp(long dExp)
	{
		if(GameManager.M_DataRt.PlayerData.Level == RoleLib.MaxLevel) return;
		
		if(expBarTweener == null || expBarTweener.IsComplete())
		{
			var nextLevel = GameManager.M_DataRt.PlayerData.Level + 1;
			var currentExp = GameManager.M_DataRt.PlayerData.Exp;
			var nextExp = RoleLib.getExp(nextLevel);
			if(currentExp >= nextExp)
			{
				GetNode("btn_roleLvUp").SetActive(true);
				GetNode("process_exp").SetProcess_Image(1);
			}
			else
			{
				GetNode("process_exp").SetProcess_Image((float)currentExp/nextExp);
			}
		}
	}

	/// <summary>
	/// After a level change, resets the bar to 0 and then animates it up to the exp already carried
	/// toward the next level, unless the player has reached max level.
	/// </summary>
	void OnRoleLevelUp()
	{
		SetButtonsInteractable();
		GetNode("txt_roleLv").SetText(string.Format("lv. {0}", GameManager.M_DataRt.PlayerData.Level));
		if(GameManager.M_DataRt.PlayerData.Level == RoleLib.MaxLevel)
		{
			GetNode("btn_roleLvUp").SetActive(false);
			GetNode("process_panel").SetActive(false);			
		}
		else 
		{
			GetNode("process_exp").SetProcess_Image(0);
			GetNode("btn_roleLvUp").SetActive(false);
			float ori = 0;
			float aimFill = 0;
			var nextLevel = GameManager.M_DataRt.PlayerData.Level + 1;
			var currentExp = GameManager.M_DataRt.PlayerData.Exp;
			var nextExp = RoleLib.getExp(nextLevel);
			if(currentExp >= nextExp)
			{
				aimFill = 1;
			}
			else
			{
				aimFill = (float)currentExp/nextExp;
			}
			// Fills under 0.05 are set directly with no tween, so expBarTweener stays as it was.
			if(aimFill < 0.05f)
			{
				GetNode("process_exp").SetProcess_Image(aimFill);
				GetNode("btn_roleLvUp").SetActive(false);
			}
			else
			{
				// ori is 0, so the duration is aimFill/1.5; for example, 0.6 takes 0.4 s and a
				// full bar about 0.67 s.
				float fillTime = (aimFill - ori)/1.5f;
				expBarTweener = GetNode("process_exp").GetComponent<Image>().DOFillAmount(aimFill, fillTime).OnComplete(()=>
				{
					// 1 is assigned literally in the full branch, so this exact comparison matches
					// that case.
					if(aimFill == 1)
					{
						GetNode("txt_roleLv").SetText(string.Format("lv. {0}", GameManager.M_DataRt.PlayerData.Level));
						GetNode("btn_roleLvUp").SetActive(true);
					}
					
					expBarTweener = null;
				});				
			}
		}			
	}

	/// <summary>
	/// objs[0] must be a List&lt;AwardMotionData&gt;; a list of specialty ids is read from objs[1]
	/// only when exactly two arguments are passed.
	/// </summary>
	protected override void OnResume(params object[] objs)
	{
		if(objs.Length == 0) return;
		if(objs.Length >= 1)
		{

			List<string> levelUpSpecialties = null;
			if(objs.Length == 2) levelUpSpecialties = (List<string>)objs[1];

			List<AwardMotionData> awards = (List<AwardMotionData>) objs[0];
			foreach(var award in awards)
			{
				if(award.awardData.awardType == AwardType.current)
				{
					PlayAwardAction_Current(award.posStart, award.awardData.itemId);
				}
				else
				{
					PlayAwardAction_Specialty(award.posStart, award.awardData.itemId, levelUpSpecialties);
					// Only the first specialty award carries the level-up list, so the specialty
					// level-up panel is pushed at most once per resume, when that award's
					// animation ends.
					levelUpSpecialties = null;
				}
			}
		}
	}
	#endregion
	#region 其他功能	
	public void OnHotSpeedUpBegin(long barId)
	{
		hotSpeedUpBarId = barId;
		hotIncomeForShow = 0;
		GetNode("eff_hotSpeedUp").SetActive(true);
		GetNode("panel_hotSpeedUp").SetActive(true);
	}

	public void OnHotSpeedUpDone()
	{
		GetNode("eff_hotSpeedUp").SetActive(false);
		// The amount shown on screen is truncated to long and passed to the award panel.
		GameManager.M_UI.PushPanel(UIPanelType.award, AwardType_UI.hotSpeedUp, DishesLib.BillingCurrency, (long)hotIncomeForShow);	
	}

	public void OnHotSpeedUpIcomeToken()
	{
		GetNode("panel_hotSpeedUp").SetActive(false);
	}

	/// <summary>
	/// The money is added only in the callback, after the pickup icon has reached its target.
	/// </summary>
	public void OnDropItemClick(DataRt_Drop drop)
	{
		PlayPickCoinAction(drop.Drop.transform.position, drop.CurrentID, ()=>{
			GameManager.M_Main.GeneralContral.AddMoney(drop.CurrentID, drop.Amount, true);
			});			
	}
	private long hotSpeedUpBarId;
	private double hotIncomeForShow;
	#endregion
	#region 外部事件

	/// <summary>
	/// When refreshMoneyAtonce is false, the money text and the speed-up and chest panels keep
	/// their old values; SetMoney is also called at the end of PlayChargeAction.
	/// </summary>
	public void OnIncome(string currentId, long amount, bool refreshMoneyAtonce)
	{
		if(refreshMoneyAtonce)	RefreshAll();
		else RefreshAllButMoney();
	}

	public void OnExpenses(string currentId, long amount)
	{
		RefreshAll();
	}

	public void OnDishLevelUp(long barId, int index)
	{
		if(barId == curBarId) RefreshAll();
	}

	/// <summary>
	/// Besides refreshing, plays the add-waiter effect only when the new level has more waiters
	/// than the old one.
	/// </summary>
	public void OnWaiterLevelUp(long barId, int prelevel, int curlevel)
	{
		if(barId == curBarId) 
		{
			RefreshAll();
			var rt = MapLevelLib.GetRtById(curBarId);
			var preWaiterCount = rt.ProtoData.WaiterCount(prelevel);
			var curWaiterCount = rt.ProtoData.WaiterCount(curlevel);
			if(preWaiterCount < curWaiterCount)
			{
				GetNode("eff_addWaiter").GetComponent<ParticleSystem>().Play();
			}
		}
	}

	public void OnChefLevelUp(long barId, int prelevel, int curlevel)
	{
		if(barId == curBarId) 
		{
			RefreshAll();
			var rt = MapLevelLib.GetRtById(curBarId);
			var preChefCount = rt.ProtoData.ChefCount(prelevel);
			var curChefCount = rt.ProtoData.ChefCount(curlevel);
			if(preChefCount < curChefCount)
			{
				GetNode("eff_addChef").GetComponent<ParticleSystem>().Play();
			}
		}
	}

	public void OnMarketingLevelUp(long barId)
	{
		if(barId == curBarId) RefreshAll();
	}

	public void OnTableUnlock(long barId)
	{
		if(barId == CurBarId) RefreshAll();
	}

	public void OnDishServed(DataRt_SnackOrder order)
	{
		// Only normal orders at the bar on screen start the coin animation.
		if(order.BarID == CurBarId && order.Type == DataRt_SnackOrder.OrderType.normal)
		{
			PlayChargeAction(order.OrderHelp.transform.position);
		}
	}

	public void OnResetData()
	{
		RefreshAll();
	}

	public void OnCameraTransformToOtherBar(long barId)
	{
		curBarId = barId;
		RefreshAll();
	}

	void OnSuperEaterCome()
	{
		superEaterComeTime = Time.time;
		GetNode("btn_superEater").SetActive(true);
	}

	void OnRefuseSuperEater()
	{
		GetNode("btn_superEater").SetActive(false);
	}

	void OnRecieveSuperEater()
	{
		GetNode("btn_superEater").SetActive(false);
	}

	void OnNewMap()
	{
		if(MapLevelLib.GetRtById(curBarId) == null) SetBar(MapLevelLib.GetNewestMapRt().ID); // 同场景：旧地图已删除，店铺改跑新地图
	}
	#endregion
	#region 点击事件

	/// <summary>
	/// Disables the button and effect right away, so repeated taps before the next refresh do not
	/// call OpenChest again; the guard checks curBarId while the panel's numbers come from the
	/// newest map.
	/// </summary>
	public void OnOpenChestClick()
	{
		var rt = MapLevelLib.GetRtById(curBarId);
		if(rt != null)
		{
			GetNode("panel_hairball").transform.Find("Button").gameObject.SetInteractable_Button(false);
			GetNode("eff_openChest").SetActive(false);
			GameManager.M_Main.GeneralContral.OpenChest();
		}
	}

	public void OnHotSpeedUpClick()
	{
		var rt = MapLevelLib.GetRtById(curBarId);
		if(rt != null)
		{
			GetNode("panel_catmint").transform.Find("Button").gameObject.SetInteractable_Button(false);
			GetNode("eff_hotButton").SetActive(false);
			GameManager.M_Main.GeneralContral.HotSpeedUp();
		}
	}

	public void OnUpgradeExpLevelClick()
	{
		GameManager.M_Main.GeneralContral.UpgradeRole();
	}

	
	/// <summary>
	/// Repeats the level check from SetButtonsInteractable, because the grayed button still
	/// receives clicks.
	/// </summary>
	void OnBtnFishClick()
	{
		int playerLevel = GameManager.M_DataRt.PlayerData.Level;
		if(playerLevel >= GameConfig.Level_UnlockFishing){
			GameManager.M_Main.GoFishing();
		}else{
			
			var msg = new Confirm_Cancel_Msg();
			msg.content = string.Format("解锁钓鱼功能，需要达到第{0}级", GameConfig.Level_UnlockFishing);
			msg.showConfirmBtn = true;
			GameManager.M_UI.PushPanel(UIPanelType.msg, msg);
		}
	}

	public void OnBtnSuperEaterClick()
	{
		GameManager.M_UI.PushPanel(UIPanelType.recieveSuperEater);
	}
	
	public void OnButtonSpeicaltyClick()
	{
		GameManager.M_UI.PushPanel(UIPanelType.specialty);
	}
	
	public void OnShopClick()
	{
		GameManager.M_UI.PushPanel(UIPanelType.shop);
	}

	public void OnHeadClick()
	{
		GameManager.M_UI.PushPanel(UIPanelType.roleInfo);
	}

	public void OnMapClick()
	{
		GameManager.M_UI.PushPanel(UIPanelType.map, MapUIMode.normal, MapLevelLib.GetNewestMapRt().ProtoID);			
	}

	/// <summary>
	/// Creates the next map and moves the camera straight to its bar.
	/// </summary>
	public void OnTestClick()
	{
		var barId = GameManager.M_Main.MakeNextMap();
		GameManager.M_Main.SetCameraToBarImmediately(barId);
	}
	#endregion
	#region 动作
	/// <summary>
	/// Goes from world to screen through the main camera, then from screen to the canvas
	/// RectTransform's local space; the Vector2 result is returned as a Vector3 with z 0.
	/// </summary>
	public Vector3 WorldPosToLocal(Vector3 worldPos)
	{
		Vector3 screenPos = RectTransformUtility.WorldToScreenPoint(GameManager.MainCamera, worldPos);
		Vector2 localPos;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(GameManager.UICanvas.GetComponent<RectTransform>(), screenPos, GameManager.MainCamera, out localPos);
		return localPos;
	}

	/// <summary>
	/// Recycled copies of the "ActionNode" child, shared by every animation method below.
	/// </summary>
	Queue<GameObject> actionNodePool = new Queue<GameObject>();
	int maxSizePool = 100;

	/// <summary>
	/// Only "silver_fish" and "gold_fish" have target icons; any other id returns without
	/// animating. speed is a duration: a distance of 500 gives 500·0.8/200 = 2 s. Three icons start
	/// 0.07 s apart, and each is recycled as its own move ends.
	/// </summary>
	public void PlayAwardAction_Current(Vector3 posStart, string currentId)
	{
		Transform target = null;
		if(currentId == "silver_fish") target = GetNode("icon_silverFish").transform;
		else if(currentId == "gold_fish") target = GetNode("icon_goldFish").transform;
		if(target == null) return;

		Vector3 targetPos = transform.InverseTransformPoint(target.TransformPoint(Vector3.zero));
		var protoData = CurrentLib.GetProtoById(currentId);
		float distance = (posStart - targetPos).magnitude;
		//速度
		float speed = distance*0.8f/200f;

		//依次发射银鱼
		var seq = DOTween.Sequence();
		float time = 0.07f;
		for(int i = 0 ; i < 3 ; i++)
		{
			GameObject go = NewActionNode(posStart);
			go.GetComponent<Image>().sprite = GameManager.M_SpriteAtlas.GetSprite("ui", protoData.Sprite);
			float t = time*i;
			seq.Insert(t, go.transform.DOLocalMove(targetPos, speed));
			seq.InsertCallback(t+speed, ()=>
			{
				DestroyActionNode(go);
			});
		}
	}

	/// <summary>
	/// Falls back to a fixed food sprite when the specialty id has no proto data. The icon starts
	/// at scale 7 and shrinks to 1 over the same duration as the move, for example 1.4 s for a
	/// distance of 400.
	/// </summary>
	public void PlayAwardAction_Specialty(Vector3 posStart, string specialtyId, List<string> levelUpSpecialties = null)
	{
		var protoData = SpeDishesLib.GetProtoById(specialtyId);
		Sprite sp = GameManager.M_SpriteAtlas.GetSprite("food", "sp_crab");
		if(protoData != null)
		{
			sp = GameManager.M_SpriteAtlas.GetSprite("food", protoData.GetShowSprite());
		}

		Vector3 targetPos = transform.InverseTransformPoint(GetNode("btn_specialty").transform.TransformPoint(Vector3.zero));
		float distance = (posStart - targetPos).magnitude;
		//速度
		float speed = distance*0.7f/200f;

		GameObject go = NewActionNode(posStart);
		go.GetComponent<Image>().sprite = sp;
		go.transform.localScale = new Vector3(7, 7, 7);
		var seq = DOTween.Sequence();
		seq.Append(go.transform.DOLocalMove(targetPos, speed));
		seq.Insert(0, go.transform.DOScale(Vector3.one, speed));
		seq.onComplete += ()=>
		{
			DestroyActionNode(go);
			if(levelUpSpecialties != null && levelUpSpecialties.Count > 0)
			{
				GameManager.M_UI.PushPanel(UIPanelType.specialtyLevelUp, levelUpSpecialties);
			}
		};
	}

	/// <summary>
	/// Throws five coins. Each drifts to a random x from −150 to 149 (the int overload of
	/// Random.Range excludes the maximum) and rises 30 to 199 units. Example: a rise of 100 gives
	/// upTime 0.4, 0.2 s up and 0.2 s back to the start height, then a 0.8 s flight to the silver
	/// fish icon.
	/// </summary>
	public void PlayChargeAction(Vector3 worldPos)
	{
		Vector3 localPos = WorldPosToLocal(worldPos);
		Sprite sp = GameManager.M_SpriteAtlas.GetSprite("ui", "icon_coins_1_tab");
		for(int i = 0 ; i < 5 ; i++)
		{
			int index = i;
			GameObject go = NewActionNode(localPos);
			go.GetComponent<Image>().sprite = sp;
			//加个随机数x
			float addX = Random.Range(-150, 150)+localPos.x;
			//加个随机数y
			float addY = Random.Range(30, 200);
			//向上抛的速度
			float upTime = addY*0.8f/200f;
			float moveUpTime = upTime*0.5f;
			addY += localPos.y;
			//银鱼位置		
			Vector3 targetPos = GetNode("icon_silverFish").transform.TransformPoint(Vector3.zero);
			Vector3 target = transform.InverseTransformPoint(targetPos);
			var seq = DOTween.Sequence();
			seq.Append(go.transform.DOLocalMoveX(addX, upTime).SetEase(Ease.Linear));
			seq.Insert(0, go.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 180, 0), upTime));
			seq.Insert(0, go.transform.DOLocalMoveY(addY, moveUpTime).SetEase(Ease.OutCirc));
			seq.Insert(moveUpTime, go.transform.DOLocalMoveY(localPos.y, moveUpTime).SetEase(Ease.InCirc));
			// Appended after the first upTime, since the earlier tweens all end by then; the
			// rotation inserted at upTime runs alongside this flight.
			seq.Append(go.transform.DOLocalMove(target, 0.8f));
			seq.Insert(upTime, go.transform.DOLocalRotateQuaternion(Quaternion.identity, moveUpTime));
			// SetMoney runs when the coin with index 4 finishes; the coins have equal flight
			// times, so this is at about the same moment as the others.
			seq.onComplete = ()=>
			{
				DestroyActionNode(go);
				if(index == 4)
				{
					SetMoney();
				}
			};
		}
	}

	/// <summary>
	/// Targets the speed-up icon unless the currency is "hairball", which targets the chest icon;
	/// the callback runs after arrival and recycling.
	/// </summary>
	public void PlayPickCoinAction(Vector3 worldPos, string currentId, UnityAction callback)
	{
		var protoData = CurrentLib.GetProtoById(currentId);
		Sprite sp = GameManager.M_SpriteAtlas.GetSprite("ui", protoData.Sprite);
		Vector3 localPos = WorldPosToLocal(worldPos);
		GameObject go = NewActionNode(localPos);
		go.GetComponent<Image>().sprite = sp;
		Vector3 targetPos = GetNode("panel_catmint").transform.Find("icon").TransformPoint(Vector3.zero);
		if(currentId == "hairball") targetPos = GetNode("panel_hairball").transform.Find("icon").TransformPoint(Vector3.zero);
		Vector3 target = transform.InverseTransformPoint(targetPos);
		var tweener = go.transform.DOLocalMove(target, 0.8f);
		tweener.onComplete = ()=>
		{
			DestroyActionNode(go);
			if(callback != null) callback();
		};
	}

	/// <summary>
	/// Duration grows with distance: 1000 units gives 1000/500·2.5 = 5 s.
	/// </summary>
	public void PlayHotSpeedUpAction(Vector3 worldPos)
	{
		Vector3 targetPos = GetNode("panel_hotSpeedUp").transform.Find("icon").TransformPoint(Vector3.zero);
		Vector3 target = transform.InverseTransformPoint(targetPos);
		Vector3 localPos = WorldPosToLocal(worldPos);
		GameObject go = NewActionNode(localPos);
		var seq = DOTween.Sequence();
		Vector3 distance = localPos - target;
		float time = distance.magnitude/500f*2.5f;
		var tweener = go.transform.DOLocalMove(target, time);
		tweener.onComplete = ()=>
		{
			DestroyActionNode(go);
		};
	}

	#endregion
	#region 资源管理
	/// <summary>
	/// Reuses a pooled node, or clones "ActionNode" under the same parent. Position and rotation
	/// are reset, but scale is not, so callers that change scale must set it themselves.
	/// </summary>
	public GameObject NewActionNode(Vector3 posBorn)
	{
		GameObject newNode = null;
		if(actionNodePool.Count > 0)
			newNode = actionNodePool.Dequeue();
		else
			newNode = Instantiate(transform.Find("ActionNode").gameObject, transform.Find("ActionNode").parent);
		newNode.transform.localPosition = posBorn;
		newNode.transform.localRotation = Quaternion.identity;
		newNode.SetActive(true);
		return newNode;
	}

	/// <summary>
	/// Pools while the queue holds 100 or fewer nodes. At 100 the node is queued and the count
	/// becomes 101; at 101 the next node is destroyed instead.
	/// </summary>
	public void DestroyActionNode(GameObject theNode)
	{
		theNode.SetActive(false);
		if(actionNodePool.Count > maxSizePool)
		{
			Destroy(theNode);
		}
		else
		{
			actionNodePool.Enqueue(theNode);			
		}
	}
	#endregion

	/// <summary>
	/// Returns the current bar's own rate, unlike SetIncomePerMinu, which shows
	/// MapLevelLib.GetIncomePerMinu() without a bar id.
	/// </summary>
	public long getIncomePerMinu()
	{
		var rt = MapLevelLib.GetRtById(curBarId);		
		return rt.IncomePerMinu;
	}

	/// <summary>
	/// Screen.safeArea.y is the bottom inset in pixels; any positive value is treated as a notch
	/// and stored as NotchSize.
	/// </summary>
	private void InitNotchiOS()
	{
		float yBottomScreen = Screen.safeArea.y;
		if(yBottomScreen > 0.0f)
		{
			HasNotch = true;
			NotchSize = yBottomScreen;
		}
	}

	public int GuidePosCount
	{
		get{
			return guidePosList.Count;
		}
	}
	/// <summary>
	/// An index past the end returns Vector3.zero, while a negative index reaches the List indexer,
	/// which throws ArgumentOutOfRangeException.
	/// </summary>
	public Vector3 GetGuidePos(int guideIndex)
	{
		if(guidePosList.Count > guideIndex)
		{
			Vector3 tgPos = guidePosList[guideIndex].transform.TransformPoint(Vector3.zero);
			return transform.InverseTransformPoint(tgPos);
		}
		else return Vector3.zero;
	}
}
