/// <summary>
/// Constants shared with the server.
/// </summary>
public class SInewConst
{
	/// <summary>
	/// The reward_type of a mail and of a PvP reward.
	/// </summary>
	public enum MAIL_REWARD
	{
		GOLD = 0,
		HERO_EXCHANGE_1 = 1,
		HERO_EXCHANGE_2 = 2,
		ITEM_ARROW_UP_T1 = 3,
		ITEM_ARROW_UP_T2 = 4,
		ITEM_ARROW_UP_T3 = 5,
		ITEM_COMBO_UP_T1 = 6,
		ITEM_COMBO_UP_T2 = 7,
		ITEM_COMBO_UP_T3 = 8,
		ITEM_DEFENSE_UP_T1 = 9,
		ITEM_DEFENSE_UP_T2 = 10,
		ITEM_DEFENSE_UP_T3 = 11,
		ITEM_POTION_UP_T1 = 12,
		ITEM_POTION_UP_T2 = 13,
		ITEM_POTION_UP_T3 = 14,
		DRAGON_JEWEL = 15,
		POINT = 16,
		HERO_EXCHANGE_17 = 17,
	}
}
