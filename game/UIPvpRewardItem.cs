/*
 * Fills one PvP reward entry with an icon chosen from the reward type, plus a description and a
 * condition in the current language. Awake finds the icon, description and condition widgets by
 * child name, and SetReward then writes into them. A spawner that calls SetReward right after
 * Instantiate relies on Awake having already run.
 */
using UnityEngine;

public class UIPvpRewardItem : MonoBehaviour 
{	
	private	UISprite	m_icon;	
	private	UILabel		m_desc;
	private	UILabel		m_condition;
			
	public UIPvpRewardItem() : base()
	{
	}

	
	/// <summary>
	/// The icon is set first, whatever the language. Each language reads its own pair of fields
	/// from the data. A language not listed here leaves both labels with whatever text they already
	/// had.
	/// </summary>
	public void SetReward(SIDEFINE.PVPRewardData pvpRewardData)
	{	
		SetIcon(pvpRewardData.reward_type);	
		
		// LANG.KR reads the unsuffixed reward and condition fields; each other branch reads the
		// pair with its own suffix.
		if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.KR)
		{
			m_desc.text = pvpRewardData.reward;			
			m_condition.text = pvpRewardData.condition;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.EN)
		{
			m_desc.text = pvpRewardData.reward_en;			
			m_condition.text = pvpRewardData.condition_en;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.SP)
		{
			m_desc.text = pvpRewardData.reward_sp;			
			m_condition.text = pvpRewardData.condition_sp;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.GM)
		{
			m_desc.text = pvpRewardData.reward_gm;
			m_condition.text = pvpRewardData.condition_gm;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.FR)
		{
			m_desc.text = pvpRewardData.reward_fr;
			m_condition.text = pvpRewardData.condition_fr;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.PT)
		{
			m_desc.text = pvpRewardData.reward_pt;
			m_condition.text = pvpRewardData.condition_pt;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.RS)
		{
			m_desc.text = pvpRewardData.reward_rs;
			m_condition.text = pvpRewardData.condition_rs;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TK)
		{
			m_desc.text = pvpRewardData.reward_tk;
			m_condition.text = pvpRewardData.condition_tk;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TH)
		{
			m_desc.text = pvpRewardData.reward_th;
			m_condition.text = pvpRewardData.condition_th;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.JP)
		{
			m_desc.text = pvpRewardData.reward_jp;
			m_condition.text = pvpRewardData.condition_jp;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TW)
		{
			m_desc.text = pvpRewardData.reward_tw;
			m_condition.text = pvpRewardData.condition_tw;
		}
	}

	/// <summary>
	/// Maps a reward type number to a sprite name by comparing it with the MAIL_REWARD values cast
	/// to int. Types without a case leave the previous sprite in place. HERO_EXCHANGE_1 and
	/// HERO_EXCHANGE_2 share one sprite, while HERO_EXCHANGE_17 has its own.
	/// </summary>
	public void	SetIcon(int rewardType)
	{
		switch(rewardType)
		{
		case (int)SInewConst.MAIL_REWARD.GOLD: m_icon.spriteName = "Letter_Gold"; break;
		case (int)SInewConst.MAIL_REWARD.HERO_EXCHANGE_1: m_icon.spriteName = "Letter_Hero_01"; break;
		case (int)SInewConst.MAIL_REWARD.HERO_EXCHANGE_2: m_icon.spriteName = "Letter_Hero_01"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_ARROW_UP_T1: m_icon.spriteName = "Letter_Item_Action_Arrow_01"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_ARROW_UP_T2: m_icon.spriteName = "Letter_Item_Action_Arrow_02"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_ARROW_UP_T3: m_icon.spriteName = "Letter_Item_Action_Arrow_03"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_COMBO_UP_T1: m_icon.spriteName = "Letter_Item_Action_Combo_01"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_COMBO_UP_T2: m_icon.spriteName = "Letter_Item_Action_Combo_02"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_COMBO_UP_T3: m_icon.spriteName = "Letter_Item_Action_Combo_03"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_DEFENSE_UP_T1: m_icon.spriteName = "Letter_Item_Action_Defense_01"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_DEFENSE_UP_T2: m_icon.spriteName = "Letter_Item_Action_Defense_02"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_DEFENSE_UP_T3: m_icon.spriteName = "Letter_Item_Action_Defense_03"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_POTION_UP_T1: m_icon.spriteName = "Letter_Item_Action_Potion_01"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_POTION_UP_T2: m_icon.spriteName = "Letter_Item_Action_Potion_02"; break;
		case (int)SInewConst.MAIL_REWARD.ITEM_POTION_UP_T3: m_icon.spriteName = "Letter_Item_Action_Potion_03"; break;
		case (int)SInewConst.MAIL_REWARD.DRAGON_JEWEL: m_icon.spriteName = "Letter_Jewel"; break;
		case (int)SInewConst.MAIL_REWARD.POINT: m_icon.spriteName = "Letter_Sword"; break;
		case (int)SInewConst.MAIL_REWARD.HERO_EXCHANGE_17: m_icon.spriteName = "Letter_Hero_02"; break;
		}
	}
		
	/// <summary>
	/// Finds widgets among this object and its active descendants by exact name. If two share a
	/// name, the later one in the hierarchy wins.
	/// </summary>
	private void	OnGetChildObject(GameObject obj)
	{
		Transform[] childs = obj.GetComponentsInChildren<Transform>();
		foreach (Transform c in childs)
		{			
            switch (c.name)
            {			
			case "Icon":	
				m_icon = c.GetComponent<UISprite>();
				break;
			case "RewardDesc":	
				m_desc = c.GetComponent<UILabel>();
				break;	
			case "Condition":	
				m_condition = c.GetComponent<UILabel>();
				break;
            }
        }
    }
    
    /// <summary>
    /// Must run before SetReward, which writes through the fields found here.
    /// </summary>
    void Awake () 
	{
    	OnGetChildObject(gameObject);
    }
	
    // Use this for initialization
    void Start () 
	{	
    }
    
    // Update is called once per frame
    void Update () 
	{	
    }
}
