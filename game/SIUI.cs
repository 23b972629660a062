/*
 * Keeps a registry of the game's pop-up UI panels, keyed by EOpenUIType, and finds, creates,
 * reuses and destroys them on request through a static Instance set in Awake. Callers go through
 * OpenUI. For most types it first destroys the other panels with CloseUIOverride. It then runs a
 * plain open method or starts a coroutine that loads a prefab from Resources, parents it under the
 * Panel child of CameraDepth20, waits until it is active and hands it ids. Lookups go through
 * GetUI, whose per-type getters fill the dictionary lazily by searching the scene, so panels
 * created elsewhere are picked up too. The top menu, waiting timer and center text are kept in
 * their own fields under CameraDepth40, and SaveUI records an open panel type for LastListUIType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Used as a single scene component: Awake publishes it through Instance and fills the dictionary,
/// and every getter, open and close method indexes that dictionary, so none of them may run before
/// Awake.
/// </summary>
public class SIUI : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it is null until an SIUI has woken, and the most recently woken SIUI
	/// replaces any earlier one.
	/// </summary>
	private static SIUI instance;
	/// <summary>
	/// Written only by SaveUI and read through LastListUIType; it holds None until SaveUI has run.
	/// </summary>
	private SIUI.EOpenUIType lastListUIType;	
	
	/// <summary>
	/// None and Max bound the range: Awake and CloseUIOverride loop from None+1 to Max-1, so a new
	/// panel type must sit between them to get a dictionary slot and be closed by CloseUIOverride,
	/// and it also needs its own branch in GetUI and OpenUI.
	/// </summary>
	public enum EOpenUIType
	{
		None	= 0,
		AccessoryList,
		AccessoryInfo,
		Team,
		BattleTeam,
		HeroBook,
		ConstructionList,
		ConstructionInfo,
		DominationList,
		Reinforcement,
		ShopList,
		AccessoryReinforcementList,
		AccessoryReinforcementInfo,
		ItemInventory,
		BattleItemInventory,
		CouponUI,
		CouponConfirmUI,
		OptionUI,
		MailBoxUI,
		PvpRankingUI,
		PvpPrepareUI,
		Max,
	};
	
	public static SIUI Instance
	{
		get { return instance; }
	}
	
	/// <summary>
	/// Cache of panel objects per type. A null or destroyed entry means the panel must be searched
	/// for again, because a destroyed Unity object compares equal to null.
	/// </summary>
	private Dictionary<SIUI.EOpenUIType, GameObject> dictUIList = new Dictionary<SIUI.EOpenUIType, GameObject>();
	private GameObject goDominationHexBlockManager;
	private UILabel labelCenterText;
	private UISlider sliderCenter;
	private GameObject goUIWaitingTimer;
	private GameObject goUITopMenu;

	// tmp 컬러  
	public Color colorNormalFont	 	= new Color( 247/255f, 218/255f, 140/255f );
	public Color colorDisableFont		= Color.gray;
	public Color colorNormalImage	 	= Color.white;
	/// <summary>
	/// Channels are given as 0–255 values divided by 255f because Color takes floats from 0 to 1;
	/// for example 58/255f is about 0.227.
	/// </summary>
	public Color colorDisableImage		= new Color( 58/255f, 58/255f, 58/255f );

	/// <summary>
	/// Bracketed hex color tags kept as plain strings for putting in front of label text; nothing
	/// in this class applies them.
	/// </summary>
	public string scolorStrongFont 		= "[ff9900]";
	public string scolorNormalFont	 	= "[ffffff]";

	/// <summary>
	/// Each of the 20 values from AccessoryList to PvpPrepareUI gets a null slot, so the getters
	/// can index the dictionary without a missing-key exception; None and Max get no slot.
	/// </summary>
	void Awake()
	{
		instance = this;
		
		// Keeps this object alive across scene loads so Instance stays valid; a panel cached in
		// the dictionary may still be destroyed by a load, and the getters then search the scene
		// again.
		DontDestroyOnLoad(this);
		
		for(int i=(int)EOpenUIType.None+1; i<(int)EOpenUIType.Max; ++i)
		{
			dictUIList.Add((SIUI.EOpenUIType)i, null);
		}
	}
	
	public EOpenUIType LastListUIType
	{
		get { return this.lastListUIType; }
	}
	
	/// <summary>
	/// Dispatches to the per-type getter, each of which returns the cached panel or searches the
	/// scene for it. A type without a branch here, such as None or Max, gives null. Callers test
	/// the result with if(...) because a Unity object converts to false when it is null or
	/// destroyed.
	/// </summary>
	public GameObject GetUI(SIUI.EOpenUIType type)
	{
		if(type == SIUI.EOpenUIType.AccessoryList) // 악세서리 목록 창
		{
			return GetAccessoryListUI();
		}
		else if(type == SIUI.EOpenUIType.AccessoryInfo) // 악세서리 정보창
		{
			return GetAccessoryInfoUI();
		}
		else if(type == SIUI.EOpenUIType.AccessoryReinforcementInfo)
		{
			return GetAccessoryReinforcementInfoUI();	
		}
		else if(type == SIUI.EOpenUIType.AccessoryReinforcementList)
		{
			return GetAccessoryReinforcementListUI();
		}
		else if(type == SIUI.EOpenUIType.ConstructionInfo)
		{
			return GetConstructionInfoUI();
		}
		else if(type == SIUI.EOpenUIType.ConstructionList) // 건축물 목록
		{
			return GetConstructionListUI();
		}
		else if(type == SIUI.EOpenUIType.DominationList) // 점령지 목록
		{
			return GetDominationListUI();
		}
		else if(type == SIUI.EOpenUIType.Team) // 영웅 편성 창
		{
			return GetTeamUI();
		}
		else if(type == SIUI.EOpenUIType.BattleTeam) // 전투 편성 창
		{
			return GetBattleTeamUI();
		}
		else if(type == SIUI.EOpenUIType.HeroBook) // 영웅 도감
		{
			return GetHeroBookUI();
		}
		else if(type == SIUI.EOpenUIType.Reinforcement)
		{
			return GetReinforcementUI();
		}
		else if(type == SIUI.EOpenUIType.ShopList)
		{
			return GetShopListUI();
		}
		else if(type == SIUI.EOpenUIType.ItemInventory)
		{
			return GetItemInventoryUI();
		}
		else if(type == SIUI.EOpenUIType.BattleItemInventory)
		{
			return GetBattleItemInventoryUI();
		}
		else if(type == SIUI.EOpenUIType.CouponUI)
		{
			return GetCouponUI();
		}
		else if(type == SIUI.EOpenUIType.CouponConfirmUI)
		{
			return GetCouponConfirmUI();
		}
		else if(type == SIUI.EOpenUIType.OptionUI)
		{
			return GetOptionUI();
		}
		else if(type == SIUI.EOpenUIType.MailBoxUI)
		{
			return GetMailBoxUI();
		}
		else if(type == SIUI.EOpenUIType.PvpRankingUI)
		{
			return GetPvpRankingUI();
		}
		else if(type == SIUI.EOpenUIType.PvpPrepareUI)
		{
			return GetPvpPrepareUI();
		}
		return null;
	}
	
	/// <summary>
	/// Returns true as soon as one of the sixteen checked types has a live panel, testing them in
	/// the order listed. AccessoryInfo, ConstructionInfo, Reinforcement and
	/// AccessoryReinforcementInfo are not checked, so a panel of only those types gives false. Each
	/// check may run a scene search through the getters.
	/// </summary>
	public bool IsUIList()
	{
		if(GetUI(SIUI.EOpenUIType.AccessoryList))
		{
			return true;	
		}
		else if(GetUI (SIUI.EOpenUIType.AccessoryReinforcementList))
		{
			return true;
		}
		else if(GetUI(SIUI.EOpenUIType.ConstructionList))
		{
			return true;
		}
		else if(GetUI(SIUI.EOpenUIType.DominationList))
		{
			return true;	
		}
		else if(GetUI(SIUI.EOpenUIType.Team))
		{
			return true;
		}
		else if(GetUI(SIUI.EOpenUIType.BattleTeam))
		{
			return true;
		}
		else if(GetUI(SIUI.EOpenUIType.HeroBook))
		{
			return true;	
		}
		else if(GetUI(SIUI.EOpenUIType.ShopList))
		{
			return true;
		}
		else if(GetUI(SIUI.EOpenUIType.ItemInventory))
		{
			return true;
		}
		else if(GetUI(SIUI.EOpenUIType.BattleItemInventory))
		{
			return true;	
		}
		else if(GetUI(SIUI.EOpenUIType.CouponUI))
		{
			return true;	
		}
		else if(GetUI(SIUI.EOpenUIType.CouponConfirmUI))
		{
			return true;	
		}
		else if(GetUI(SIUI.EOpenUIType.OptionUI))
		{
			return true;
		}
		else if(GetUI(SIUI.EOpenUIType.MailBoxUI))
		{
			return true;
		}
		else if(GetUI(SIUI.EOpenUIType.PvpRankingUI))
		{
			return true;	
		}
		else if(GetUI(SIUI.EOpenUIType.PvpPrepareUI))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Same lazy lookup in every getter below. When the slot is null or its object destroyed, it
	/// searches for an active object with the prefab's name, then for that name plus "(Clone)", the
	/// name Instantiate gives copies. Whatever is found, even null, is stored and returned.
	/// GameObject.Find returns only active objects, so an inactive panel is not found and reads as
	/// closed.
	/// </summary>
	private GameObject GetAccessoryListUI()
	{
		if(dictUIList[SIUI.EOpenUIType.AccessoryList] == null) 
		{
			GameObject go = GameObject.Find("UIAccessoryList");
			if(go == null) // 하이어라키에 없다면 (복제본이라면)
			{
				go = GameObject.Find("UIAccessoryList(Clone)");
			}
			
			// Storing a null result costs nothing: the next call sees null and searches again.
			dictUIList[SIUI.EOpenUIType.AccessoryList] = go;
		}
		return dictUIList[SIUI.EOpenUIType.AccessoryList];
	}
	
	private GameObject GetAccessoryInfoUI()
	{
		if(dictUIList[SIUI.EOpenUIType.AccessoryInfo] == null)
		{
			GameObject go = GameObject.Find("UIAccessoryInfo");
			if(go == null)
			{
				go = GameObject.Find("UIAccessoryInfo(Clone)");	
			}
			
			dictUIList[SIUI.EOpenUIType.AccessoryInfo] = go;
		}
		return dictUIList[SIUI.EOpenUIType.AccessoryInfo];	
	}
	
	/// <summary>
	/// Team panel lookup by the names UITeam and UITeam(Clone), in the same way as
	/// GetAccessoryListUI.
	/// </summary>
	private GameObject GetTeamUI()
	{
		if(dictUIList[SIUI.EOpenUIType.Team] == null)
		{
			GameObject go = GameObject.Find("UITeam");
			if(go == null) // 하이어라키에 없다면 (복제본이라면)
			{
				go = GameObject.Find("UITeam(Clone)");
			}
			
			dictUIList[SIUI.EOpenUIType.Team] = go;
		}
		return dictUIList[SIUI.EOpenUIType.Team];
	}
	
	private GameObject GetBattleTeamUI()
	{
		if(dictUIList[SIUI.EOpenUIType.BattleTeam] == null)
		{
			GameObject go = GameObject.Find("UIBattleTeam");
			if(go == null)
			{
				go = GameObject.Find("UIBattleTeam(Clone)");
			}
			
			dictUIList[SIUI.EOpenUIType.BattleTeam] = go;
		}
		return dictUIList[SIUI.EOpenUIType.BattleTeam];
	}

	private GameObject GetHeroBookUI()
	{
		if(dictUIList[SIUI.EOpenUIType.HeroBook] == null)
		{
			GameObject go = GameObject.Find("UIHeroBook");
			if(go == null) // 하이어라키에 없다면 (복제본이라면)
			{
				go = GameObject.Find("UIHeroBook(Clone)");
			}
			
			dictUIList[SIUI.EOpenUIType.HeroBook] = go;
		}
		return dictUIList[SIUI.EOpenUIType.HeroBook];		
	}
	
	private GameObject GetConstructionListUI()
	{
		if(dictUIList[SIUI.EOpenUIType.ConstructionList] == null)
		{
			GameObject go = GameObject.Find("UIConstructionList");
			if(go == null) // 하이어라키에 없다면 (복제본이라면)
			{
				go = GameObject.Find("UIConstructionList(Clone)");
			}
			
			dictUIList[SIUI.EOpenUIType.ConstructionList] = go;
		}
		return dictUIList[SIUI.EOpenUIType.ConstructionList];			
	}

	private GameObject GetConstructionInfoUI()
	{
		if(dictUIList[SIUI.EOpenUIType.ConstructionInfo] == null)
		{
			GameObject go = GameObject.Find("UIConstructionInfo");
			if(go == null)
			{
				go = GameObject.Find("UIConstructionInfo(Clone)");				
			}
			
			dictUIList[SIUI.EOpenUIType.ConstructionInfo] = go;
		}
		return dictUIList[SIUI.EOpenUIType.ConstructionInfo];					
	}
	
	private GameObject GetDominationListUI()
	{
		if(dictUIList[SIUI.EOpenUIType.DominationList] == null)
		{
			GameObject go = GameObject.Find("UIDominationList");
			if(go == null) // 하이어라키에 없다면 (복제본이라면)
			{
				go = GameObject.Find("UIDominationList(Clone)");
			}
			
			dictUIList[SIUI.EOpenUIType.DominationList] = go;
		}
		return dictUIList[SIUI.EOpenUIType.DominationList];			
	}
	
	/// <summary>
	/// Reinforcement has an entry here and is opened by OpenUI, but IsUIList does not test it.
	/// </summary>
	private GameObject GetReinforcementUI()
	{
		if(dictUIList[SIUI.EOpenUIType.Reinforcement] == null)
		{
			GameObject go = GameObject.Find("UIReinforcement");
			if(go == null)
			{
				go = GameObject.Find("UIReinforcement(Clone)");	
			}
			
			dictUIList[SIUI.EOpenUIType.Reinforcement] = go;
		}
		return dictUIList[SIUI.EOpenUIType.Reinforcement];
	}
	
	private GameObject GetShopListUI()
	{
		if(dictUIList[SIUI.EOpenUIType.ShopList] == null)
		{
			GameObject go = GameObject.Find("UIShopList");
			if(go == null) // 하이어라키에 없다면 (복제본이라면)
			{
				go = GameObject.Find("UIShopList(Clone)");
			}
			
			dictUIList[SIUI.EOpenUIType.ShopList] = go;
		}
		return dictUIList[SIUI.EOpenUIType.ShopList];					
	}
	
	private GameObject GetAccessoryReinforcementListUI()
	{
		if(dictUIList[SIUI.EOpenUIType.AccessoryReinforcementList] == null)
		{
			GameObject go = GameObject.Find("UIAccessoryReinforcementList");
			if(go == null)
			{
				go = GameObject.Find("UIAccessoryReinforcementList(Clone)");	
			}
			
			dictUIList[SIUI.EOpenUIType.AccessoryReinforcementList] = go;			
		}
		return dictUIList[SIUI.EOpenUIType.AccessoryReinforcementList];			
	}
	
	private GameObject GetAccessoryReinforcementInfoUI()
	{
		if(dictUIList[SIUI.EOpenUIType.AccessoryReinforcementInfo] == null)
		{
			GameObject go = GameObject.Find("UIAccessoryReinforcementInfo");
			if(go == null)
			{
				go = GameObject.Find("UIAccessoryReinforcementInfo(Clone)");	
			}
			
			dictUIList[SIUI.EOpenUIType.AccessoryReinforcementInfo] = go;	
		}
		return dictUIList[SIUI.EOpenUIType.AccessoryReinforcementInfo];
	}
	
	private GameObject GetItemInventoryUI()
	{
		if(dictUIList[SIUI.EOpenUIType.ItemInventory] == null)
		{
			GameObject go = GameObject.Find("UIItemInventory");
			if( go == null )
			{
				go = GameObject.Find("UIItemInventory(Clone)");
			}

			dictUIList[SIUI.EOpenUIType.ItemInventory] = go;
		}
		return dictUIList[SIUI.EOpenUIType.ItemInventory];
	}
	
	private GameObject GetBattleItemInventoryUI()
	{
		if(dictUIList[SIUI.EOpenUIType.BattleItemInventory] == null)
		{
			GameObject go = GameObject.Find("UIBattleItemInventory");
			if(go == null)
			{
				go = GameObject.Find("UIBattleItemInventory(Clone)");	
			}
			
			dictUIList[SIUI.EOpenUIType.BattleItemInventory] = go;	
		}
		return dictUIList[SIUI.EOpenUIType.BattleItemInventory];		
	}
	
	/// <summary>
	/// The searched names drop the UI suffix of the enum value: CouponUI is found as UICoupon, and
	/// CouponConfirmUI, OptionUI and MailBoxUI below likewise as UICouponConfirm, UIOption and
	/// UIMailBox. These names match the prefab names their open methods load.
	/// </summary>
	private GameObject GetCouponUI()
	{
		if(dictUIList[SIUI.EOpenUIType.CouponUI] == null)
		{
			GameObject go = GameObject.Find("UICoupon");
			if(go == null)
			{
				go = GameObject.Find("UICoupon(Clone)");	
			}
			
			dictUIList[SIUI.EOpenUIType.CouponUI] = go;	
		}
		return dictUIList[SIUI.EOpenUIType.CouponUI];		
	}

	private GameObject GetCouponConfirmUI()
	{
		if(dictUIList[SIUI.EOpenUIType.CouponConfirmUI] == null)
		{
			GameObject go = GameObject.Find("UICouponConfirm");
			if(go == null)
			{
				go = GameObject.Find("UICouponConfirm(Clone)");	
			}
			
			dictUIList[SIUI.EOpenUIType.CouponConfirmUI] = go;	
		}
		return dictUIList[SIUI.EOpenUIType.CouponConfirmUI];		
	}
	
	private GameObject GetOptionUI()
	{
		if(dictUIList[SIUI.EOpenUIType.OptionUI] == null)
		{
			GameObject go = GameObject.Find("UIOption");
			if(go == null)
			{
				go = GameObject.Find("UIOption(Clone)");
			}
			
			dictUIList[SIUI.EOpenUIType.OptionUI] = go;
		}
		return dictUIList[SIUI.EOpenUIType.OptionUI];
	}
	
	private GameObject GetMailBoxUI()
	{
		if(dictUIList[SIUI.EOpenUIType.MailBoxUI] == null)
		{
			GameObject go = GameObject.Find("UIMailBox");
			if(go == null)
			{
				go = GameObject.Find("UIMailBox(Clone)");
			}
			
			dictUIList[SIUI.EOpenUIType.MailBoxUI] = go;	
		}
		return dictUIList[SIUI.EOpenUIType.MailBoxUI];		
	}
	
	/// <summary>
	/// The PvP getters follow the same rule, searching for UIPvpRanking and UIPvpPrepare.
	/// </summary>
	private GameObject GetPvpRankingUI()
	{
		if(dictUIList[SIUI.EOpenUIType.PvpRankingUI] == null)
		{
			GameObject go = GameObject.Find("UIPvpRanking");
			if(go == null)
			{
				go = GameObject.Find("UIPvpRanking(Clone)");
			}
			
			dictUIList[SIUI.EOpenUIType.PvpRankingUI] = go;
		}
		return dictUIList[SIUI.EOpenUIType.PvpRankingUI];
	}
	
	private GameObject GetPvpPrepareUI()
	{
		if(dictUIList[SIUI.EOpenUIType.PvpPrepareUI] == null)
		{
			GameObject go = GameObject.Find("UIPvpPrepare");
			if(go == null)
			{
				go = GameObject.Find("UIPvpPrepare(Clone)");	
			}
			
			dictUIList[SIUI.EOpenUIType.PvpPrepareUI] = go;
		}
		return dictUIList[SIUI.EOpenUIType.PvpPrepareUI];		
	}
	
	/// <summary>
	/// Starts from None so that with no panel open the result is None; otherwise the first live
	/// panel in the tested order wins. For example, with ShopList and OptionUI both open, ShopList
	/// is recorded because it is tested earlier.
	/// </summary>
	public void SaveUI()
	{
		lastListUIType = SIUI.EOpenUIType.None;
		if(GetUI(SIUI.EOpenUIType.AccessoryReinforcementList))
		{
			lastListUIType = SIUI.EOpenUIType.AccessoryList;	
		}
		else if(GetUI(SIUI.EOpenUIType.ConstructionList))
		{
			lastListUIType = SIUI.EOpenUIType.ConstructionList;
		}
		else if(GetUI(SIUI.EOpenUIType.DominationList))
		{
			lastListUIType = SIUI.EOpenUIType.DominationList;	
		}
		else if(GetUI(SIUI.EOpenUIType.Team))
		{
			lastListUIType = SIUI.EOpenUIType.Team;
		}
		else if(GetUI(SIUI.EOpenUIType.BattleTeam))
		{
			lastListUIType = SIUI.EOpenUIType.BattleTeam;	
		}
		else if(GetUI(SIUI.EOpenUIType.HeroBook))
		{
			lastListUIType = SIUI.EOpenUIType.HeroBook;
		}
		else if(GetUI(SIUI.EOpenUIType.Reinforcement))
		{
			lastListUIType = SIUI.EOpenUIType.Reinforcement;	
		}
		else if(GetUI(SIUI.EOpenUIType.ShopList))
		{
			lastListUIType = SIUI.EOpenUIType.ShopList;	
		}
		else if(GetUI(SIUI.EOpenUIType.ItemInventory))
		{
			lastListUIType = SIUI.EOpenUIType.ItemInventory;
		}
		else if(GetUI (SIUI.EOpenUIType.BattleItemInventory))
		{
			lastListUIType = SIUI.EOpenUIType.BattleItemInventory;
		}
		else if(GetUI(SIUI.EOpenUIType.CouponUI))
		{
			lastListUIType = SIUI.EOpenUIType.CouponUI;
		}
		else if(GetUI(SIUI.EOpenUIType.CouponConfirmUI))
		{
			lastListUIType = SIUI.EOpenUIType.CouponConfirmUI;
		}
		else if(GetUI(SIUI.EOpenUIType.OptionUI))
		{
			lastListUIType = SIUI.EOpenUIType.OptionUI;
		}
		else if(GetUI(SIUI.EOpenUIType.MailBoxUI))
		{
			lastListUIType = SIUI.EOpenUIType.MailBoxUI;
		}
		else if(GetUI(SIUI.EOpenUIType.PvpRankingUI))
		{
			lastListUIType = SIUI.EOpenUIType.PvpRankingUI;	
		}
		else if(GetUI(SIUI.EOpenUIType.PvpPrepareUI))
		{
			lastListUIType = SIUI.EOpenUIType.PvpPrepareUI;
		}
	}
	
	/// <summary>
	/// Calls CloseUI for every type from AccessoryList to PvpPrepareUI. With Override true the
	/// given type is skipped and keeps its panel; with Override false it is closed too. Example:
	/// (Team, true) destroys everything except the Team panel, so the OpenTeam that follows finds
	/// and reuses it rather than loading a new one.
	/// </summary>
	public void CloseUIOverride(SIUI.EOpenUIType type, bool Override)
	{
		for(int i=(int)EOpenUIType.None+1;i<(int)EOpenUIType.Max; ++i)
		{
			if(Override)
			{
				if(type == (EOpenUIType) i)
					continue;
			}
			CloseUI((EOpenUIType)i);
		}
	}
	
	/// <summary>
	/// infoID and dataID default to -1 and go only to the openers that take them. Every branch
	/// except AccessoryInfo and ConstructionInfo runs CloseUIOverride first. Those two info panels
	/// open over what is showing, while the others replace it. A type with no branch does nothing.
	/// Coroutine branches return before the panel is ready and finish on later frames, unless this
	/// object is deactivated or destroyed first.
	/// </summary>
	public void OpenUI(SIUI.EOpenUIType type, int infoID = -1, int dataID = -1, bool Override = false)
	{ 
		if(type == SIUI.EOpenUIType.AccessoryList)
		{
			CloseUIOverride(type, Override);		
			OpenAccessoryList();
		}
		else if(type == SIUI.EOpenUIType.Team)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine( OpenTeam(infoID, dataID) );
		}
		else if(type == SIUI.EOpenUIType.BattleTeam)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine( OpenBattleTeam(infoID, dataID ) );
		}
		else if(type == SIUI.EOpenUIType.HeroBook)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine( OpenHeroBook( infoID , dataID) );
		}
		else if(type == SIUI.EOpenUIType.ConstructionList)
		{
			CloseUIOverride(type, Override);
			
			OpenConstructionList();
		}
		else if(type == SIUI.EOpenUIType.DominationList)
		{
			CloseUIOverride(type, Override);		
			OpenDominationList();
		}
		else if(type == SIUI.EOpenUIType.ShopList)
		{
			CloseUIOverride(type, Override);
			
			OpenShopList();
		}
		else if(type == SIUI.EOpenUIType.Reinforcement)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine (OpenReinforcement(infoID, dataID) );
		}
		else if(type == SIUI.EOpenUIType.AccessoryInfo)
		{
			StartCoroutine(OpenAccessoryInfo(infoID,dataID));			
		}
		else if(type == SIUI.EOpenUIType.ConstructionInfo)
		{
			StartCoroutine(OpenConstructionInfo(infoID,dataID));			
		}
		else if(type == SIUI.EOpenUIType.ItemInventory)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine(OpenItemInventory());
		}
		else if(type == SIUI.EOpenUIType.BattleItemInventory)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine(OpenBattleItemInventory());
		}
		else if(type == SIUI.EOpenUIType.CouponUI)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine( OpenCoupon() );
		}
		else if(type == SIUI.EOpenUIType.CouponConfirmUI)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine( OpenCouponConfirm() );
		}
		else if(type == SIUI.EOpenUIType.OptionUI)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine( OpenOption() );				
		}
		else if(type == SIUI.EOpenUIType.MailBoxUI)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine( OpenMailBox() );
		}
		else if(type == SIUI.EOpenUIType.PvpRankingUI)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine( OpenPvpRankingUI() );
		}
		else if(type == SIUI.EOpenUIType.PvpPrepareUI)
		{
			CloseUIOverride(type, Override);
			
			StartCoroutine( OpenPvpPrepareUI() );
		}
	}
	
	/// <summary>
	/// An existing panel, found in the cache or by name, is left as it is. Only a new copy is
	/// parented under the Panel child of CameraDepth20, given a fixed local offset, unit scale and
	/// zero rotation, and stored. If that Panel is not found, the copy stays at the scene root
	/// unstored, and a later GetUI can still find it by its "(Clone)" name.
	/// </summary>
	private void OpenAccessoryList()
	{
		GameObject go = GetAccessoryListUI();
		if(go == null)
		{
			go = Instantiate(Resources.Load("UI/UIAccessory/UIAccessoryList")) as GameObject;
			// SIUTIL.FindChild gets the CameraDepth20 transform and the name Panel. If no active
			// object is named CameraDepth20, GameObject.Find returns null and the .transform
			// access throws after the copy has already been made.
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				// The offset is set after parenting so it is relative to Panel; it applies only to
				// newly made panels, since reused ones skip this block.
				go.transform.localPosition = new Vector3(-210.1732f,310.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;

				dictUIList[SIUI.EOpenUIType.AccessoryList] = go;
			}
		}
	}
	
	private IEnumerator OpenAccessoryInfo(int accessoryInfoID, int itemDataID)
	{
		yield return null;
	}

	/// <summary>
	/// Makes or reuses the Team panel, then polls once per frame until it is active. If the panel
	/// is already active, the loop breaks at once and the setup runs within the StartCoroutine
	/// call, in the same frame as OpenUI.
	/// </summary>
	private IEnumerator OpenTeam(int humanInfoID, int humanDataID)
	{	
		GameObject go = GetTeamUI();
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIHuman/UITeam") ) as GameObject;
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-410.1732f,310.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;

				dictUIList[SIUI.EOpenUIType.Team] = go;
			}
		}
			
		// Each pass calls GetUI afresh. If the cached panel has been destroyed, this triggers a
		// new search, and the coroutine ends without any setup when nothing is found.
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.Team) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.Team).activeSelf == true)
				break;
			yield return null;
		}
		
		
		// Setup is written to the UITeam component only after activation: list-slot selection mode
		// and both ids, with OpenUI's -1 defaults passed through unchanged.
		GetUI(SIUI.EOpenUIType.Team).GetComponent<UITeam>().SelectHumanType = UITeam.ESelectHumanType.ListSlot;
		GetUI(SIUI.EOpenUIType.Team).GetComponent<UITeam>().HumanInfoID = humanInfoID;
		GetUI(SIUI.EOpenUIType.Team).GetComponent<UITeam>().HumanDataID = humanDataID;
	}		
	
	/// <summary>
	/// Same create, place and wait flow as OpenTeam, for the BattleTeam panel and its UIBattleTeam
	/// component.
	/// </summary>
	private IEnumerator OpenBattleTeam(int humanInfoID, int humanDataID)
	{
		GameObject go = GetBattleTeamUI();
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIHuman/UIBattleTeam") ) as GameObject;
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-410.1732f,310.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;

				dictUIList[SIUI.EOpenUIType.BattleTeam] = go;
			}
		}
			
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.BattleTeam) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.BattleTeam).activeSelf == true)
				break;
			yield return null;
		}
		
		
		GetUI(SIUI.EOpenUIType.BattleTeam).GetComponent<UIBattleTeam>().SelectHumanType = UIBattleTeam.ESelectHumanType.ListSlot;
		GetUI(SIUI.EOpenUIType.BattleTeam).GetComponent<UIBattleTeam>().HumanInfoID = humanInfoID;
		GetUI(SIUI.EOpenUIType.BattleTeam).GetComponent<UIBattleTeam>().HumanDataID = humanDataID;
	}
	
	/// <summary>
	/// Same flow as OpenTeam; once the panel is active, humanDataID is written to the UIHeroBook
	/// component.
	/// </summary>
	private IEnumerator OpenHeroBook(int humanInfoID, int humanDataID)
	{
		GameObject go = GetHeroBookUI();
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIHuman/UIHeroBook") ) as GameObject;
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-410.1732f,310.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;

				dictUIList[SIUI.EOpenUIType.HeroBook] = go;
			}
		}
			
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.HeroBook) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.HeroBook).activeSelf == true)
				break;
			yield return null;
		}
		
		GetUI (SIUI.EOpenUIType.HeroBook).GetComponent<UIHeroBook>().HumanDataID = humanDataID;
	}
	
	/// <summary>
	/// Goes through GetUI, which reaches the same cached lookup as the private getter. It runs
	/// synchronously, with no wait for activation and no ids.
	/// </summary>
	private void OpenConstructionList()
	{
		GameObject go = GetUI (SIUI.EOpenUIType.ConstructionList);
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIConstruction/UIConstructionList") ) as GameObject;
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-210,310.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;

				dictUIList[SIUI.EOpenUIType.ConstructionList] = go;
			}
		}		
	}
	
	/// <summary>
	/// Opened by OpenUI without closing other panels. A new copy gets its own offset under
	/// CameraDepth20's Panel, and the coroutine then only waits for activation or ends if the panel
	/// disappears.
	/// </summary>
	private IEnumerator OpenConstructionInfo(int domainInfoID, int domainDataID)
	{
		GameObject go = GetUI(SIUI.EOpenUIType.ConstructionInfo);
		if(go == null)
		{
			go = GameObject.Find("UIConstructionInfo(Clone)");
		}
		
		if(go == null) // 창이 없으면.
		{
			
			go = Instantiate( Resources.Load("UI/UIConstruction/UIConstructionInfo") ) as GameObject;
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-639.9999f,400.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				dictUIList[SIUI.EOpenUIType.ConstructionInfo] = go;
			}
		}
		
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.ConstructionInfo) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.ConstructionInfo).activeSelf == true)
				break;
			yield return null;
		}
	}

	/// <summary>
	/// Same create-if-missing steps as OpenConstructionList, for the DominationList panel and its
	/// prefab.
	/// </summary>
	private void OpenDominationList()
	{
		GameObject go = GetUI (SIUI.EOpenUIType.DominationList);
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIDomination/UIDominationList") ) as GameObject;
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-210,310.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;

				dictUIList[SIUI.EOpenUIType.DominationList] = go;
			}
		}
	}
	
	/// <summary>
	/// Same create and wait flow as OpenTeam. After activation, humanInfoID is written to
	/// targetHumanID and SetTargetHuman is then called on the same UIReinforcement component.
	/// </summary>
	private IEnumerator OpenReinforcement(int humanInfoID, int humanDataID)
	{
		GameObject go = GetUI(SIUI.EOpenUIType.Reinforcement);
		if(go == null) // 창이 없으면.
		{
			go = Instantiate( Resources.Load("UI/UIReinforcement/UIReinforcement") ) as GameObject;
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-410.1732f,310.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;

				dictUIList[SIUI.EOpenUIType.Reinforcement] = go;
			}
		}
		
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.Reinforcement) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.Reinforcement).activeSelf == true)
				break;
			yield return null;
		}
		
		GetUI(SIUI.EOpenUIType.Reinforcement).GetComponent<UIReinforcement>().targetHumanID = humanInfoID;
		GetUI (SIUI.EOpenUIType.Reinforcement).GetComponent<UIReinforcement>().SetTargetHuman();
	}  
	
	/// <summary>
	/// Synchronous like the other list openers; a new shop panel is placed at its own offset under
	/// CameraDepth20's Panel.
	/// </summary>
	private void OpenShopList()
	{
		GameObject go = GetUI(SIUI.EOpenUIType.ShopList);
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIShop/UIShopList") ) as GameObject;
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-640.1732f,310.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;

				dictUIList[SIUI.EOpenUIType.ShopList] = go;
			}
		}
	}
	
	/// <summary>
	/// Creates or reuses the panel, places a new one, and waits for activation with no data handed
	/// over. OpenBattleItemInventory, OpenCoupon, OpenCouponConfirm, OpenOption, OpenMailBox,
	/// OpenPvpRankingUI and OpenPvpPrepareUI below follow this pattern, each with its own prefab
	/// path and offset.
	/// </summary>
	private IEnumerator OpenItemInventory()
	{
		GameObject go = GetItemInventoryUI();
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIAccessory/UIItemInventory") ) as GameObject;
			
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-410.1732f,310.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				
				dictUIList[SIUI.EOpenUIType.ItemInventory] = go;
			}
		}
		
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.ItemInventory) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.ItemInventory).activeSelf == true)
				break;
			yield return null;
		}
	}	
	
	private IEnumerator OpenBattleItemInventory()
	{
		GameObject go = GetBattleItemInventoryUI();
		if(go == null)
		{
			go = Instantiate(Resources.Load ("UI/UIAccessory/UIBattleItemInventory")) as GameObject;
			
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-410.1732f,310.0f,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				
				dictUIList[SIUI.EOpenUIType.BattleItemInventory] = go;	
			}
		}
		
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.BattleItemInventory) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.BattleItemInventory).activeSelf == true)
				break;
			yield return null;
		}	
	}
	
	/// <summary>
	/// Coupon, coupon confirm and option panels are placed at the Panel origin, not at an offset
	/// like the list panels.
	/// </summary>
	private IEnumerator OpenCoupon()
	{
		GameObject go = GetCouponUI();
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIEtc/UICoupon") ) as GameObject;
			
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(0,0,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				
				dictUIList[SIUI.EOpenUIType.CouponUI] = go;
			}
		}
		
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.CouponUI) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.CouponUI).activeSelf == true)
				break;
			yield return null;
		}
	}
	
	private IEnumerator OpenCouponConfirm()
	{
		GameObject go = GetCouponConfirmUI();
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIEtc/UICouponConfirm") ) as GameObject;
			
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(0,0,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				
				dictUIList[SIUI.EOpenUIType.CouponConfirmUI] = go;
			}
		}
		
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.CouponConfirmUI) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.CouponConfirmUI).activeSelf == true)
				break;
			yield return null;
		}
	}
	
	private IEnumerator OpenOption()
	{
		GameObject go = GetOptionUI();
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIEtc/UIOption") ) as GameObject;
			
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(0,0,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				
				dictUIList[SIUI.EOpenUIType.OptionUI] = go;
			}
		}
		
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.OptionUI) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.OptionUI).activeSelf == true)
				break;
			yield return null;
		}
	}
	
	/// <summary>
	/// The mail box and PvP panels share one offset under CameraDepth20's Panel.
	/// </summary>
	private IEnumerator OpenMailBox()
	{
		GameObject go = GetMailBoxUI();
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIInformation/UIMailBox") ) as GameObject;
			
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-410,310,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				
				dictUIList[SIUI.EOpenUIType.MailBoxUI] = go;
			}
		}
		
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.MailBoxUI) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.MailBoxUI).activeSelf == true)
				break;
			yield return null;
		}
	}
	
	private IEnumerator OpenPvpRankingUI()
	{
		GameObject go = GetPvpRankingUI();
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIPvp/UIPvpRanking") ) as GameObject;
			
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-410,310,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				
				dictUIList[SIUI.EOpenUIType.PvpRankingUI] = go;
			}
		}
		
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.PvpRankingUI) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.PvpRankingUI).activeSelf == true)
				break;
			yield return null;
		}		
	}
	
	private IEnumerator OpenPvpPrepareUI()
	{
		GameObject go = GetPvpPrepareUI();
		if(go == null)
		{
			go = Instantiate( Resources.Load("UI/UIPvp/UIPvpPrepare") ) as GameObject;
			
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(-410,310,0);
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				
				dictUIList[SIUI.EOpenUIType.PvpPrepareUI] = go;
			}
		}
		
		while(true)
		{
			if(GetUI(SIUI.EOpenUIType.PvpPrepareUI) == null)
				yield break;
			
			if(GetUI(SIUI.EOpenUIType.PvpPrepareUI).activeSelf == true)
				break;
			yield return null;
		}		
	}
	
	/// <summary>
	/// Destroys the panel GetUI finds for the type and clears the slot, so the next GetUI searches
	/// the scene instead of returning the closed panel. Unity's Destroy takes effect at the end of
	/// the current frame.
	/// </summary>
	public void CloseUI(SIUI.EOpenUIType type)
	{
		Destroy( GetUI(type) );
		
		dictUIList[type] = null;
	}
	
	/// <summary>
	/// Returns at once while goUITopMenu holds a live object, so at most one menu is made through
	/// this method. The menu sits under CameraDepth40's Panel and in its own field, not the
	/// dictionary, so CloseUIOverride never removes it. If that Panel is not found, the copy is
	/// made but not stored, and a later call makes another.
	/// </summary>
	public void OpenTopMenu()
	{
		if(goUITopMenu)
		{
			return;	
		}
		
		GameObject go = Instantiate( Resources.Load("UI/UITopMenu") ) as GameObject;
		Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth40").transform, "Panel");
		if(tf)
		{
			go.transform.parent = tf;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.transform.localEulerAngles = Vector3.zero;
			
			goUITopMenu = go;
		}
	}
	
	/// <summary>
	/// Clears the field after destroying, so OpenTopMenu can make a new menu; TopMenuCoinOneShot
	/// and TopMenuResetInfo do nothing until then.
	/// </summary>
	public void CloseTopMenu()
	{
		Destroy(goUITopMenu);
		
		goUITopMenu = null;
	}
	
	/// <summary>
	/// Same single-instance guard and CameraDepth40 placement as OpenTopMenu, stored in
	/// goUIWaitingTimer.
	/// </summary>
	public void OpenWaitingTimer()
	{
		if(goUIWaitingTimer)
		{
			return;	
		}
		
		GameObject go = Instantiate( Resources.Load("UI/UIWaitingTimer") ) as GameObject;
		Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth40").transform, "Panel");
		if(tf)
		{
			go.transform.parent = tf;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.transform.localEulerAngles = Vector3.zero;
			
			goUIWaitingTimer = go;
		}		
	}
	
	public void CloseWaitingTimer()
	{
		Destroy(goUIWaitingTimer);	
		
		goUIWaitingTimer = null;
	}
	
	/// <summary>
	/// Writes the value as a percent label on the open timer's SandTimer component. For example,
	/// progress 45 gives "45%", because the leading string.Empty turns the int into part of a
	/// string. Nothing happens when no timer is open or it has no SandTimer. The value is not
	/// limited, so 150 shows "150%".
	/// </summary>
	public void SetWaitingTimerProgress(int progress)
	{
		if(!goUIWaitingTimer)
		{
			return;	
		}
		
		SandTimer sandTimer = goUIWaitingTimer.GetComponent<SandTimer>();
		if(!sandTimer)
		{
			return;	
		}
		
		sandTimer.labelProgress.text = (string.Empty + progress + "%");
	}
	
	/// <summary>
	/// Forwards fTime to SetCoinPlay while a top menu is open; GetComponentInChildren also searches
	/// the menu's root object. If no UITopMenu is found, the call on the null result throws.
	/// </summary>
	public void TopMenuCoinOneShot(float fTime)
	{
		if(goUITopMenu)
		{
			UITopMenu uiTopMenu = goUITopMenu.GetComponentInChildren<UITopMenu>();
			uiTopMenu.SetCoinPlay(fTime);
		}
	}
	
	/// <summary>
	/// Same lookup as TopMenuCoinOneShot, calling ResetInfo instead.
	/// </summary>
	public void TopMenuResetInfo()
	{
		if(goUITopMenu)
		{
			UITopMenu uiTopMenu = goUITopMenu.GetComponentInChildren<UITopMenu>();
			uiTopMenu.ResetInfo();
		}
	}
	
	/// <summary>
	/// Builds the center-text prefab under CameraDepth40's Panel the first time, or again after
	/// CloseCenterText; later calls only replace the text. labelCenterText is assigned only when
	/// that Panel is found, and the final text write needs it.
	/// </summary>
	public void CenterText(string msg)
	{
		if(!labelCenterText)
		{
			GameObject go = Instantiate( Resources.Load("UI/UICenterText") ) as GameObject;
			Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth40").transform, "Panel");
			
			if(tf)
			{
				go.transform.parent = tf;
				go.transform.localPosition = Vector3.zero;
				go.transform.localEulerAngles = Vector3.zero;
				go.transform.localScale = Vector3.one;
				
				// The label and slider are cached from the CenterText component so CenterProgress
				// and CloseCenterText can reach them without searching.
				labelCenterText = go.GetComponentInChildren<CenterText>().label;
				sliderCenter = go.GetComponentInChildren<CenterText>().slider;
				// A slider that starts at 0 has its foreground hidden, matching what
				// CenterProgress does for values of 0 or below.
				if(sliderCenter.value == 0)
				{
					sliderCenter.foregroundWidget.enabled = false;
				}
			}
		}
		
		labelCenterText.text = msg;
	}
	
	/// <summary>
	/// Finds the active object tagged LoadingCount on every call instead of caching it. The label
	/// is enabled again because CloseLoadingCountText disables only the UILabel component. The
	/// object stays active, so the tag search still finds it.
	/// </summary>
	public void LoadingCountText(string msg)
	{
		GameObject go = GameObject.FindGameObjectWithTag("LoadingCount");
		if(go)
		{
			UILabel label = go.GetComponent<UILabel>();
			label.enabled = true;
			label.text = msg;
		}
	}
	
	public void CloseLoadingCountText()
	{
		GameObject go = GameObject.FindGameObjectWithTag("LoadingCount");
		if(go)
		{
			UILabel label = go.GetComponent<UILabel>();
			label.enabled = false;
		}
	}
	
	/// <summary>
	/// Drives two bars from one value. The object tagged LoadingBar is scaled on x only, so 0.25
	/// gives a scale of (0.25, 1, 1). For values of 0 or below, its sprite is hidden and the last
	/// scale is kept. Each bar is skipped if its object is missing.
	/// </summary>
	public void CenterProgress(float fProgress)
	{
		GameObject go = GameObject.FindGameObjectWithTag("LoadingBar");
		if(go)
		{
			go.GetComponentInChildren<UISprite>().enabled = (0 < fProgress);
			if(0 < fProgress)
			{
				go.transform.localScale = new Vector3(fProgress,1,1);	
			}
		}
		
		// The slider made by CenterText takes the value only when it is above 0; at 0 or below it
		// keeps its old value and its foreground is hidden.
		if(sliderCenter != null)
		{
			if(0 < fProgress)
			{
				sliderCenter.value = fProgress;
			}
			sliderCenter.foregroundWidget.enabled = (0 < fProgress);
		}
	}
	
	/// <summary>
	/// Destroys the object carrying the cached label and clears the reference, so the next
	/// CenterText call builds a new one. It reads labelCenterText.gameObject, so it must follow a
	/// CenterText call that created the label.
	/// </summary>
	public void CloseCenterText()
	{
		Destroy(labelCenterText.gameObject);
		
		labelCenterText = null;
	}	
	
	/// <summary>
	/// Makes a new notice window on every call, with no cache or single-instance guard, and returns
	/// it. Nothing in this class stores or destroys it, so the caller owns it. If CameraDepth40's
	/// Panel is not found, it is returned unparented.
	/// </summary>
	public GameObject OpenNoticeWindow()
	{
		GameObject go = Instantiate( Resources.Load("UI/UINoticeWindow") ) as GameObject;
		Transform tf = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth40").transform, "Panel");
		if(tf)
		{
			go.transform.parent = tf;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.transform.localEulerAngles = Vector3.zero;
		}
		
		return go;
	}
}
