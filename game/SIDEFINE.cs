/*
 * Defines fixed game constants, the scene list and a set of nested record classes that copy one
 * server JSON object (LitJson JsonData) each into public fields through a SetData method. One
 * component instance publishes itself through the static Instance in Awake and is kept across
 * scene loads. Every SetData reads keys by name with explicit casts, so a record lacking a key, or
 * holding a different JSON type under it, makes the call throw instead of leaving a default. Some
 * records do more than copy: Meta and AssetBundleData compare incoming versions to raise a dirty
 * flag, UserInfo pushes changes to SIUI and SIINFO, and HumanInfo derives its level from already
 * loaded HumanData.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Scene-independent holder for the nested data types; the component itself only carries the
/// singleton reference and the weather prefab lookup.
/// </summary>
public class SIDEFINE : MonoBehaviour {
	/// <summary>
	/// Compile-time constants, so their values are copied into every call site that uses them.
	/// </summary>
	public const int WIDTH		= 1280;
	public const int HEIGHT		= 800;
	
	/// <summary>
	/// Fixed cap of 30 that is independent of Meta.max_human_level; nothing in this file keeps the
	/// two equal.
	/// </summary>
	public const int MAX_HUMAN_LEVEL		= 30;
	
	/// <summary>
	/// Set only by Awake; stays null until a SIDEFINE component has woken in some scene.
	/// </summary>
	private static SIDEFINE instance;
	
	/// <summary>
	/// Read-only access to the last SIDEFINE that ran Awake; callers such as
	/// GetDomainWeatherPrefabName users need it non-null.
	/// </summary>
	public static SIDEFINE Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// Each SIDEFINE that wakes overwrites the static reference, so the newest instance wins, and
	/// the object is marked to survive scene changes.
	/// </summary>
	void Awake() {
		instance = this;
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Implicit values run from 0 for Logo to 6 for Domination, so inserting a member shifts the
	/// numbers of all later ones.
	/// </summary>
	public enum ESceneType {
		Logo,
		Login,
		Loading,
		StartMenu,
		BattleMap,
		PvpMap,
		Domination
	}

	// Master Data , Uer Data 등을 받기전에 기본 Sever 변수들을 받아 둔다.
	public class Meta {
		/// <summary>
		/// Server-wide limits and switches that SetData copies from one JSON object; none of them
		/// is range-checked here.
		/// </summary>
		public int	server_version;
		public int	max_user_level;
		public int 	max_human_level;
		public int 	max_accessory_level;
		public int 	max_domain_level_per_page;
		public int 	max_accessory_inven_level_0;
		public int 	max_accessory_inven_level_1;
		public int 	max_accessory_inven_level_2;
		public int 	max_human_inven_level_0;
		public int 	max_human_inven_level_1;
		public int 	max_human_inven_level_2;
		public int 	max_action_point;
		public int 	max_social_point;
		public int 	max_daily_quest;
		public int 	maintain;
		public string maintain_end_time;
		
		
		/// <summary>
		/// Raised by SetData when a higher server_version arrives and never lowered inside this
		/// class, so whoever acts on it must clear it.
		/// </summary>
		public bool dirty;
		
		/// <summary>
		/// Starting at -1 makes the first real server version, even 0, count as newer and set
		/// dirty.
		/// </summary>
		public Meta() {
			server_version = -1; // recieve none date from server
			dirty = false;
		}
		
		/// <summary>
		/// The comparison runs before the overwrite so it sees the old value: stored -1 and
		/// incoming 3 sets dirty; stored 3 and incoming 3 leaves dirty as it was; stored 3 and
		/// incoming 2 also leaves dirty unchanged but still stores 2.
		/// </summary>
		public void SetData( JsonData data ) {
			if( server_version < (int)data["server_version"] )
				dirty = true; // check server version updated!

			// Stored unconditionally, so a lower incoming version replaces a higher one without
			// any flag.
			server_version				= (int)data["server_version"];
			max_user_level				= (int)data["max_user_level"];
			max_human_level				= (int)data["max_human_level"];
			max_accessory_level			= (int)data["max_accessory_level"];
			max_domain_level_per_page	= (int)data["max_domain_level_per_page"];
			max_accessory_inven_level_0	= (int)data["max_accessory_inven_level_0"];
			max_accessory_inven_level_1	= (int)data["max_accessory_inven_level_1"];
			max_accessory_inven_level_2	= (int)data["max_accessory_inven_level_2"];
			max_human_inven_level_0		= (int)data["max_human_inven_level_0"];
			max_human_inven_level_1		= (int)data["max_human_inven_level_1"];
			max_human_inven_level_2		= (int)data["max_human_inven_level_2"];
			max_action_point			= (int)data["max_action_point"];
			max_social_point			= (int)data["max_social_point"];
			max_daily_quest				= (int)data["max_daily_quest"];
			maintain					= (int)data["maintain"];
			// Arrives as a string and is kept unparsed; any time conversion happens in the code
			// that reads it.
			maintain_end_time			= (string)data["maintain_end_time"];
		}
	}

	// User Data
	public class UserInfo {		
		/// <summary>
		/// Player account state copied from the user record; SetData also has UI and timer side
		/// effects described below.
		/// </summary>
		public int		id;
		public string 	facebook_id;
		public string 	username;
		public string 	email;
		public int 		gold;
		public int 		cash;
		public int 		sp;
		public int 		ap;
		public int 		ap_by_cash;
		public int 		accessory_slot_0;
		public int 		accessory_slot_1;
		public int 		accessory_slot_2;
		public int 		team_slot_0;
		public int 		team_slot_1;
		public int 		team_slot_2;
		public int 		last_clear_stage;
		public bool		dead_slot_0;
		public bool		dead_slot_1;
		public bool		dead_slot_2;
		
		public bool		checkGoldIconSplash;	// 골드 아이콘을 화면에서 튀어나오도록 한다.
		
		/// <summary>
		/// Reads the record in a fixed order: gold is compared before it is overwritten, the
		/// action-point timer is handed to SIINFO, and the top menu is refreshed last so it sees
		/// the new values.
		/// </summary>
		public void SetData( JsonData data ) {
			id					= (int)data["id"];
			facebook_id			= (string)data["facebook_id"];
			username			= (string)data["username"];
			email				= (string)data["email"];
			// Compares against the value still held from the previous call; gold starts at 0, so
			// the first load with nonzero gold also fires the coin effect, e.g. old 100 and new
			// 150 triggers one call with 0.5f. Skipped when no SIUI instance exists.
			if(gold != (int)data["gold"] && SIUI.Instance != null) {
				SIUI.Instance.TopMenuCoinOneShot(0.5f);
			}
			gold				= (int)data["gold"];
			cash				= (int)data["cash"];
			sp					= (int)data["sp"];
			ap					= (int)data["ap"];
			ap_by_cash			= (int)data["ap_by_cash"];
			accessory_slot_0	= (int)data["accessory_slot_0"];
			accessory_slot_1	= (int)data["accessory_slot_1"];
			accessory_slot_2	= (int)data["accessory_slot_2"];
			team_slot_0			= (int)data["team_slot_0"];
			team_slot_1			= (int)data["team_slot_1"];
			team_slot_2			= (int)data["team_slot_2"];
			last_clear_stage	= (int)data["last_clear_stage"];
			// The remained_time value is not stored on this object but written into SIINFO, which
			// must already exist because it is used without the null check applied to SIUI.
			SIINFO.Instance.APTimeLeft = (int)data["remained_time"];
			// Runs after every field is assigned, so the refreshed top menu reflects the complete
			// new record.
			if(SIUI.Instance != null) {
				SIUI.Instance.TopMenuResetInfo();
			}
		}
	}
	

	/// <summary>
	/// Lightweight friend entry built either from a known id and name or from a server record.
	/// </summary>
	public class FriendInfo : MonoBehaviour {
		public string	facebook_id;
		public string 	username;
		public int 		last_clear_stage;
		
		public FriendInfo() {}
		/// <summary>
		/// Used when only the social id and name are known; last_clear_stage of -1 marks that no
		/// stage data has been loaded yet.
		/// </summary>
		public FriendInfo( string fb_id, string user_name ) {
			facebook_id 	= fb_id;
			username 		= user_name;
			last_clear_stage = -1;		
		}
		
		/// <summary>
		/// Overwrites all three fields, including any -1 set by the two-argument constructor.
		/// </summary>
		public void SetData( JsonData data ) {
			facebook_id			= (string)data["facebook_id"];
			username			= (string)data["username"];
			last_clear_stage	= (int)data["last_clear_stage"];
		}
	}
	
	/// <summary>
	/// One leaderboard row filled either from explicit values or from JSON.
	/// </summary>
	public class RankingInfo {
		public int 		rank;
		public string   facebook_id;
		public string 	name;
		public int 		score;

		public void SetData( int rank, string facebook_id, string name, int score ) {
			this.rank 		 = rank;
			this.facebook_id = facebook_id;
			this.name 		 = name;
			this.score 	 	 = score;
		}
		
		/// <summary>
		/// The JSON form has no rank key, so rank keeps its earlier value; callers needing a rank
		/// must use the four-argument overload or assign it. The JSON key username feeds the name
		/// field.
		/// </summary>
		public void SetData( JsonData data ) {
			facebook_id	= (string)data["facebook_id"];
			name		= (string)data["username"];
			score		= (int)data["score"];
		}
	}
	
	
	/// <summary>
	/// A mailbox entry carrying a reward type, the sender and one message per language suffix.
	/// </summary>
	public class MailItem {
		public int		id;
		public int 		reward_type;
		public string 	sender_facebook_id;
		public string 	sender_name;
		public string 	message;
		public string 	message_en;
		public string 	message_sp;
		public string 	message_gm;
		public string 	message_fr;
		public string 	message_pt;
		public string 	message_rs;
		public string 	message_tk;
		public string 	message_th;
		public string 	message_jp;
		public string 	message_tw;

		/// <summary>
		/// Every language variant is read, so each key must be present in the record even when its
		/// text is empty.
		/// </summary>
		public void SetData( JsonData data )
		{
			id						= (int)data["id"];
            reward_type				= (int)data["reward_type"];
            sender_facebook_id		= (string)data["sender_facebook_id"];
            sender_name				= (string)data["sender_name"];
            message					= (string)data["message"];
            message_en				= (string)data["message_en"];
            message_sp				= (string)data["message_sp"];
            message_gm				= (string)data["message_gm"];
            message_fr				= (string)data["message_fr"];
            message_pt				= (string)data["message_pt"];
            message_rs				= (string)data["message_rs"];
            message_tk				= (string)data["message_tk"];
            message_th				= (string)data["message_th"];
            message_jp				= (string)data["message_jp"];
            message_tw				= (string)data["message_tw"];
		}
	}

	
	// Master Data
	public class DataBase
	{
		/// <summary>
		/// Shared key for the master-data classes; several subclasses fill it from another column
		/// (stage, grade, level, powerup, target_grade, stage_id) and some never assign it.
		/// </summary>
		public int		id;
	}


	// Item Data
	public class ItemData : DataBase
	{
		/// <summary>
		/// Item master row: a type, a name and description per language suffix, a value, a rank and
		/// an icon name, all copied verbatim by SetData.
		/// </summary>
		public int   type;
		public string   name;
		public string   name_en;
		public string   name_sp;
		public string   name_gm;
		public string   name_fr;
		public string   name_pt;
		public string   name_rs;
		public string   name_tk;
		public string   name_th;
		public string   name_jp;
		public string   name_tw;
		public string   desc;
		public string   desc_en;
		public string   desc_sp;
		public string   desc_gm;
		public string   desc_fr;
		public string   desc_pt;
		public string   desc_rs;
		public string   desc_tk;
		public string   desc_th;
		public string   desc_jp;
		public string   desc_tw;
		public int  value;
		public int  rank;
		public string   icon_name;

		public void SetData( JsonData data )
		{
			id    = (int)data["id"];
			type  = (int)data["type"];
			name  = (string)data["name"];
			name_en  = (string)data["name_en"];
			name_sp = (string)data["name_sp"];
			name_gm = (string)data["name_gm"];
			name_fr = (string)data["name_fr"];
			name_pt = (string)data["name_pt"];
			name_rs = (string)data["name_rs"];
			name_tk = (string)data["name_tk"];
			name_th = (string)data["name_th"];
			name_jp = (string)data["name_jp"];
			name_tw = (string)data["name_tw"];
			desc  = (string)data["desc"];
			desc_en  = (string)data["desc_en"];
			desc_sp = (string)data["desc_sp"];
			desc_gm = (string)data["desc_gm"];
			desc_fr = (string)data["desc_fr"];
			desc_pt = (string)data["desc_pt"];
			desc_rs = (string)data["desc_rs"];
			desc_tk = (string)data["desc_tk"];
			desc_th = (string)data["desc_th"];
			desc_jp = (string)data["desc_jp"];
			desc_tw = (string)data["desc_tw"];
			value = (int)data["value"];
			rank = (int)data["rank"];
			icon_name  = (string)data["icon_name"];
		}
	}

	/// <summary>
	/// Per-user item record; id, user_id and item_id come from three separate keys, with stack as a
	/// count read as an int.
	/// </summary>
	public class ItemInfo : DataBase
	{
		public int user_id;
		public int item_id;
		public int stack;
		
		public void SetData( JsonData data )
		{
			id   	= (int)data["id"];
			user_id = (int)data["user_id"];
			item_id = (int)data["item_id"];
			stack 	= (int)data["stack"];
		}
	}

	// AssetBundle Data
	public class AssetBundleData : DataBase
	{
		/// <summary>
		/// A server-listed bundle entry plus the AssetBundle loaded for it, if any.
		/// </summary>
		public  string   name;
		public  int  version;
		
		/// <summary>
		/// Null until some other code loads and assigns a bundle; SetData may unload and clear it
		/// again.
		/// </summary>
		public	AssetBundle	bundle;
		/// <summary>
		/// True means the bundle must be (re)loaded; the constructor starts it true and nothing in
		/// this class sets it back to false.
		/// </summary>
		public  bool	dirty;
		
		/// <summary>
		/// Starting dirty ensures a freshly created entry is treated as needing a load regardless
		/// of the version it receives.
		/// </summary>
		public AssetBundleData() {
			bundle = null;
			dirty  = true;
		}
		
		/// <summary>
		/// The version check runs only for an entry already marked clean; a dirty entry just
		/// records whatever version arrives.
		/// </summary>
		public void SetData( JsonData data )
		{
			id      = (int)data["id"];
			name    = (string)data["name"];
			
			// Example: clean entry at version 4, incoming 5 unloads any held bundle, sets dirty
			// and stores 5; incoming 4 or 3 changes nothing except storing that number.
			if( dirty == false ) {
				if( version < (int)data["version"] ) {
					if( bundle != null ) {
						// Unload(false) frees the bundle itself but leaves assets already loaded
						// from it in memory, so objects currently in use keep working.
						bundle.Unload(false);
						bundle = null;	
					}
					Debug.Log("version updated");
					dirty = true;
				}
				version = (int)data["version"];
			}
			else {
				// A dirty entry is already awaiting a load, so the new version is taken without
				// comparison or unloading.
				version = (int)data["version"];
			}
		}		
	}

	// Added Reward
	public class AddedRewardData : DataBase
	{

		/// <summary>
		/// Reward table row holding integer possibility weights for the reward kinds and sub-kinds
		/// plus a gold range; SetData copies them without checking sums or that gold_min does not
		/// exceed gold_max.
		/// </summary>
		public int   possibility_human;
		public int   possibility_item;
		public int   possibility_gold;
		public int   possibility_human_01;
		public int   possibility_human_02;
		public int   possibility_human_03;
		public int   possibility_human_04;
		public int   possibility_human_05;
		public int   possibility_human_06;
		public int   possibility_item_01;
		public int   possibility_item_02;
		public int   possibility_item_03;
		public int   possibility_item_04;
		public int   gold_min;
		public int   gold_max;


		public void SetData( JsonData data )
		{
			id     				= (int)data["id"];
			possibility_human	= (int)data["possibility_human"];
			possibility_item	= (int)data["possibility_item"];
			possibility_gold	= (int)data["possibility_gold"];
			possibility_human_01= (int)data["possibility_human_01"];
			possibility_human_02= (int)data["possibility_human_02"];
			possibility_human_03= (int)data["possibility_human_03"];
			possibility_human_04= (int)data["possibility_human_04"];
			possibility_human_05= (int)data["possibility_human_05"];
			possibility_human_06= (int)data["possibility_human_06"];
			possibility_item_01	= (int)data["possibility_item_01"];
			possibility_item_02	= (int)data["possibility_item_02"];
			possibility_item_03	= (int)data["possibility_item_03"];
			possibility_item_04	= (int)data["possibility_item_04"];
			gold_min			= (int)data["gold_min"];
			gold_max			= (int)data["gold_max"];
		}

	}

	// Battle Enemy Data
	public class BattleEnemyData : DataBase
	{
		/// <summary>
		/// Has no SetData, so these values stay at 0 until assigned directly by other code.
		/// </summary>
		public int human_id;
		public int human_level;
		public int power_up;

	}

	// Battle Stage Data
	public class BattleStageData : DataBase
	{
		/// <summary>
		/// Parsed from a string column in SetData; the other fields are plain ints.
		/// </summary>
		public float enemy_att_speed;
		/// <summary>
		/// Three slots are allocated with the object and SetData writes into them in place, so
		/// index 0, 1 and 2 hold the _01, _02 and _03 columns.
		/// </summary>
		public int[] enemy_min_grades = new int [3];
		public int[] enemy_max_grades = new int [3];
		public int[] enemy_min_levels = new int [3];
		public int[] enemy_max_levels = new int [3];
		public int reward_gold;
		public int reward_exp;
		public int added_reward_id;
		public int first_added_reward_id;
		public int fixed_human_id_01;
		public int fixed_human_level_01;
		public int fixed_human_id_02;
		public int fixed_human_level_02;
		public int fixed_human_id_03;
		public int fixed_human_level_03;
		public int domain;
		public int enemy_num;
		
		public void SetData( JsonData data )
		{		
			// The stage number, not an id column, becomes the id used for lookups.
			id        			= (int)data["stage"];
			
			// The speed arrives as a JSON string rather than a number.
			string strEnemyAttSpeed = (string)data["enemy_att_speed"];
						
			// Parsing with the invariant culture makes text such as 1.5 read as 1.5 on every
			// device; a comma-decimal locale would otherwise reject or misread it.
			enemy_att_speed    			= (float)System.Convert.ToDouble(strEnemyAttSpeed, System.Globalization.CultureInfo.InvariantCulture);
			// Example of the mapping: enemy_min_grade_02 lands in enemy_min_grades[1],
			// enemy_max_level_03 in enemy_max_levels[2].
			enemy_min_grades[0] 		= (int)data["enemy_min_grade_01"];
			enemy_max_grades[0] 		= (int)data["enemy_max_grade_01"];
			enemy_min_levels[0] 		= (int)data["enemy_min_level_01"];
			enemy_max_levels[0] 		= (int)data["enemy_max_level_01"];
			enemy_min_grades[1] 		= (int)data["enemy_min_grade_02"];
			enemy_max_grades[1] 		= (int)data["enemy_max_grade_02"];
			enemy_min_levels[1] 		= (int)data["enemy_min_level_02"];
			enemy_max_levels[1] 		= (int)data["enemy_max_level_02"];
			enemy_min_grades[2] 		= (int)data["enemy_min_grade_03"];
			enemy_max_grades[2] 		= (int)data["enemy_max_grade_03"];
			enemy_min_levels[2] 		= (int)data["enemy_min_level_03"];
			enemy_max_levels[2] 		= (int)data["enemy_max_level_03"];
			reward_gold    				= (int)data["reward_gold"];
			reward_exp    				= (int)data["reward_exp"];
			added_reward_id    			= (int)data["added_reward_id"];
			first_added_reward_id    	= (int)data["first_added_reward_id"];
			fixed_human_id_01			= (int)data["fixed_human_id_01"];
			fixed_human_level_01		= (int)data["fixed_human_level_01"];
			fixed_human_id_02			= (int)data["fixed_human_id_02"];
			fixed_human_level_02		= (int)data["fixed_human_level_02"];
			fixed_human_id_03			= (int)data["fixed_human_id_03"];
			fixed_human_level_03		= (int)data["fixed_human_level_03"];
			domain        				= (int)data["domain"];
			enemy_num    				= (int)data["enemy_num"];			
		}			
	}

	
	// Daily Quest Info
	public class DailyQuestData : DataBase
	{
		/// <summary>
		/// Daily quest master row: a description, the progress target and the gold and exp rewards.
		/// </summary>
		public string 	desc;
		public int  	max_progress;
		public int  	reward_gold;
		public int  	reward_exp;
		
		public void SetData( JsonData data ) {
			id         	= (int)data["id"];
			desc       	= (string)data["desc"];
			max_progress 	= (int)data["max_progress"];
			reward_gold 	= (int)data["reward_gold"];
			reward_exp	= (int)data["reward_exp"];
		}	
	}
	
	/// <summary>
	/// Numbered 0 to 3 in this order to match the integer status the server sends.
	/// </summary>
	public enum EDailyQuestStatus {
		Wait = 0,
		Start,
		End,
		Done
	}
	
	/// <summary>
	/// Per-user progress on one daily quest, linked to its master row through daily_quest_id.
	/// </summary>
	public class DailyQuestInfo : DataBase
	{
		public int			user_id;
		public int			daily_quest_id;
		public EDailyQuestStatus	status;
		public int 			cur_progress;
		
		public void SetData( JsonData data ) {
			id         		= (int)data["id"];
			user_id			= (int)data["user_id"];
			daily_quest_id	= (int)data["daily_quest_id"];
			// The int is cast straight to the enum; C# does not validate it, so a value such as 7
			// is stored as an unnamed status.
			status			= (EDailyQuestStatus)((int)data["status"]);
			cur_progress	= (int)data["cur_progress"];
		}
	}

	// Domain Data
	public enum EDomainWeatherType : int {
		/// <summary>
		/// Implicit values None 0, Rain 1, Snow 2, matching the integer weather column read by
		/// DomainData.
		/// </summary>
		None,
		Rain  ,
		Snow  ,
	}

	/// <summary>
	/// Domain master row; the weather column is cast to EDomainWeatherType without range checking.
	/// </summary>
	public class DomainData : DataBase
	{
		public string   name;
		public EDomainWeatherType   weather;

		public void SetData( JsonData data ) {
			id         = (int)data["id"];
			name       = (string)data["name"];
			weather    = (EDomainWeatherType)((int)data["weather"]);
		}
	}

	/// <summary>
	/// Instance method, so it is reached through SIDEFINE.Instance; Rain and Snow give prefab names
	/// and None or any other value gives an empty string, which callers can test to skip spawning
	/// an effect.
	/// </summary>
	public string GetDomainWeatherPrefabName( EDomainWeatherType weather ) {
		if( weather == EDomainWeatherType.Rain ) {
			return "Rain";
		} else if( weather == EDomainWeatherType.Snow ) {
			return "Snow";
		}
		return string.Empty;
	}
	
	// 점령지 도메인별 Data
	public class DominationData : DataBase
	{

		/// <summary>
		/// Per-domain domination row: level, stage, an attack speed parsed from text, a target
		/// human with level, and three reward amounts.
		/// </summary>
		public int level;
		public int stage;
		public float  attack_power_speed;
		public int target_human_id;
		public int target_human_level;
		public int reward_gold;
		public int reward_user_exp;
		public int reward_human_exp;


		public void SetData( JsonData data ) {
			id = (int)data["id"];
			level = (int)data["level"];
			stage = (int)data["stage"];

			// Like the battle stage speed, this arrives as text and is parsed with the invariant
			// culture so the decimal point reads the same in every locale.
			string strAttackPowerSpeed 		= (string)data["attack_power_speed"];

			attack_power_speed =(float)System.Convert.ToDouble(strAttackPowerSpeed, System.Globalization.CultureInfo.InvariantCulture);


			target_human_id = (int)data["target_human_id"];
			target_human_level = (int)data["target_human_level"];

			reward_gold = (int)data["reward_gold"];
			reward_user_exp = (int)data["reward_user_exp"];
			reward_human_exp = (int)data["reward_human_exp"];
		}
	}
	
	// 진화 코스트
	public class EvolutionCostData : DataBase
	{
		/// <summary>
		/// The grade column becomes the id, so rows are looked up by grade.
		/// </summary>
		public int   	cost;
		
		public void SetData( JsonData data ) {
			id = (int)data["grade"];
			cost = (int)data["cost"];
		}
	}

	// Horse Data
	public class HorseData : DataBase
	{
		/// <summary>
		/// Horse master row; sound_run and sound_shout are stored as integers from the record.
		/// </summary>
		public string   name;
		public string   asset_name;
		public int	 	sound_run;
		public int		sound_shout;

		public void SetData( JsonData data )
		{
			id    = (int)data["id"];
			name  = (string)data["name"];
			asset_name  = (string)data["asset_name"];
			sound_run  	= (int)data["sound_run"];
			sound_shout = (int)data["sound_shout"];

		}
	}

	// Human Exp
	public class HumanExpData : DataBase
	{
		/// <summary>
		/// Reads the level column and one max-exp value for each of the six numbered columns.
		/// </summary>
		public int   level;
		public int   max_exp_1;
		public int   max_exp_2;
		public int   max_exp_3;
		public int   max_exp_4;
		public int   max_exp_5;
		public int   max_exp_6;

		public void SetData( JsonData data ) {
			level = (int)data["level"];
			max_exp_1 = (int)data["max_exp_1"];
			max_exp_2 = (int)data["max_exp_2"];
			max_exp_3 = (int)data["max_exp_3"];
			max_exp_4 = (int)data["max_exp_4"];
			max_exp_5 = (int)data["max_exp_5"];
			max_exp_6 = (int)data["max_exp_6"];
		}
	}

	// Human Data
	public class HumanData : DataBase
	{
		/// <summary>
		/// Human master row with combat stats, three attack type and power pairs, the linked horse
		/// and skill, and a price.
		/// </summary>
		public string   name;
		public string   name_en;
		public string   name_sp;
		public string   name_gm;
		public string   name_fr;
		public string   name_pt;
		public string   name_rs;
		public string   name_tk;
		public string   name_th;
		public string   name_jp;
		public string   name_tw;
		public string   asset_name;
		public int  grade;
		public int  health;
		public int  attack;
		public int  defense;
		public int  attack_type1;
		public int  attack_type2;
		public int  attack_type3;
		public int  attack_power1;
		public int  attack_power2;
		public int  attack_power3;
		public int  horse_id;
		public int  human_type;
		public int  skill_id;
		public int  max_powerup;
		/// <summary>
		/// Kept as the raw int from the record rather than converted to bool.
		/// </summary>
		public int  is_boss;
		public int  price;

		public void SetData( JsonData data )
		{					
			id    				= (int)data["id"];
			name  				= (string)data["name"];
			asset_name  		= (string)data["asset_name"];
			grade  				= (int)data["grade"];
			health  			= (int)data["health"];
			attack  			= (int)data["attack"];
			defense  			= (int)data["defense"];
			attack_type1		= (int)data["attack_type1"];
			attack_type2		= (int)data["attack_type2"];
			attack_type3		= (int)data["attack_type3"];
			attack_power1		= (int)data["attack_power1"];
			attack_power2		= (int)data["attack_power2"];
			attack_power3		= (int)data["attack_power3"];
			horse_id			= (int)data["horse_id"];
			human_type			= (int)data["human_type"];
			skill_id			= (int)data["skill_id"];
			max_powerup			= (int)data["max_powerup"];
			is_boss				= (int)data["is_boss"];
			price				= (int)data["price"];
		}				
	}

	// Owned Hero
	public class HumanOwned : DataBase
	{
		/// <summary>
		/// Pairs an id with an owned value, both read as ints.
		/// </summary>
		public int owned;

		public void SetData( JsonData data )
		{
			id		= (int)data["id"];
			owned	= (int)data["owned"];
		}
	}
	
	/// <summary>
	/// A player's human; cur_level is not read from JSON but computed from experience, grade and
	/// the current max level.
	/// </summary>
	public class HumanInfo : DataBase
	{
		public int user_id;
		public int human_id;
		public int cur_exp;
		public int cur_level;
		public int domain_keeper;
		public int cur_powerup;
		public int cur_max_level;
		
		/// <summary>
		/// Copies the stored columns first, because the level calculation below needs cur_exp,
		/// human_id and cur_max_level already set.
		/// </summary>
		public void SetData( JsonData data )
		{
			id   			= (int)data["id"];
			user_id 		= (int)data["user_id"];
			human_id		= (int)data["human_id"];
			cur_exp 		= (int)data["cur_exp"];
			domain_keeper	= (int)data["domain_keeper"];
			cur_powerup		= (int)data["cur_powerup"];
			cur_max_level	= (int)data["cur_max_level"];
			
			// cur_level 계산하기 !!
			HumanData hd = (HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, human_id);
			// Derived on every SetData, so a change to cur_exp or cur_max_level on the server
			// updates the level at the next refresh.
			cur_level = SIUTIL.Instance.GetHumanLevel(cur_exp, hd.grade, cur_max_level);
		}
	}
	
		
	/// <summary>
	/// Per-user stage result; the stage_id key fills the inherited id, and score is read as an int.
	/// </summary>
	public class StageInfo : DataBase
	{
		public int stage_id;
		public int score;
		
		public void SetData( JsonData data )
		{
			id   	 = (int)data["stage_id"];
			score 	 = (int)data["score"];

		}
	}
	
	/// <summary>
	/// PvP stage record; as in StageInfo the stage_id key becomes id, alongside score, win and
	/// grade.
	/// </summary>
	public class PvpInfo : DataBase
	{
		public int stage_id;
		public int score;
		public int win;
		public int grade;
		
		public void SetData( JsonData data ) {
			id      = (int)data["stage_id"];
			score   = (int)data["score"];
			win     = (int)data["win"];
			grade   = (int)data["grade"];
		}
	}
	
	/// <summary>
	/// Only enemy_id, facebook_id and user_name are read; the inherited id is left untouched.
	/// </summary>
	public class PvpEnemyInfo : DataBase
	{
		public int enemy_id;
		public string facebook_id;
		public string user_name;
		
		public void SetData( JsonData data ) {
			enemy_id      = (int)data["enemy_id"];
			facebook_id   = (string)data["facebook_id"];
			user_name     = (string)data["user_name"];
		}
	}
	
	/// <summary>
	/// The player's own PvP summary: ranking, two score totals, battle count, wins and losses.
	/// </summary>
	public class PvpMyInfo : DataBase
	{
		public int ranking;
		public int stage_score;
		public int battle_score;
		public int battle_num;
		public int win;
		public int lose;
		
		public void SetData( JsonData data ) {
			ranking		 = (int)data["ranking"];
			stage_score  = (int)data["stage_score"];
			battle_score = (int)data["battle_score"];
			battle_num   = (int)data["battle_num"];
			win 		 = (int)data["win"];
			lose 		 = (int)data["lose"];
		}
	}
	
	/// <summary>
	/// One PvP leaderboard line showing an asset name, a user name and a score.
	/// </summary>
	public class PvpRankingInfo : DataBase
	{
		public string	asset_name;
		public string 	username;
		public int 		score;
		
		public void SetData( JsonData data ) {
			asset_name 	= (string)data["asset_name"];
			username 	= (string)data["username"];
			score    	= (int)data["score"];
		}
	}
	
	/// <summary>
	/// Opponent team of three humans, each given as an id, level and power-up value under _01, _02
	/// and _03 keys.
	/// </summary>
	public class PvpEnemyTeam : DataBase
	{
		public string facebook_id;
		public string user_name;
		public int human_id_01;
		public int human_level_01;
		public int human_powerup_01;
		public int human_id_02;
		public int human_level_02;
		public int human_powerup_02;
		public int human_id_03;
		public int human_level_03;
		public int human_powerup_03;
		
		public void SetData( JsonData data ) {
			facebook_id			= (string)data["facebook_id"];
			user_name			= (string)data["user_name"];
			human_id_01			= (int)data["human_id_01"];
			human_level_01		= (int)data["human_level_01"];
			human_powerup_01	= (int)data["human_powerup_01"];
			human_id_02			= (int)data["human_id_02"];
			human_level_02		= (int)data["human_level_02"];
			human_powerup_02	= (int)data["human_powerup_02"];
			human_id_03			= (int)data["human_id_03"];
			human_level_03		= (int)data["human_level_03"];
			human_powerup_03	= (int)data["human_powerup_03"];
		}
	}

	// Mission Data
	public class MissionData : DataBase
	{
		/// <summary>
		/// Mission master row; chain_mission is read as an int together with the progress target
		/// and rewards.
		/// </summary>
		public string 	desc;
		public int  	max_progress;
		public int  	reward_gold;
		public int  	reward_cash;
		public int  	reward_exp;
		public int  	chain_mission;

		public void SetData( JsonData data ) {
			id         	= (int)data["id"];
			desc       	= (string)data["desc"];
			max_progress = (int)data["max_progress"];
			reward_gold = (int)data["reward_gold"];
			reward_cash = (int)data["reward_cash"];
			reward_exp	= (int)data["reward_exp"];
			chain_mission = (int)data["chain_mission"];
		}
	}

	/// <summary>
	/// Same four states and numbering as EDailyQuestStatus, kept as a separate type for missions.
	/// </summary>
	public enum EMissionStatus {
		Wait = 0,
		Start,
		End,
		Done
	}
	
	/// <summary>
	/// Per-user mission progress, linked to its master row through mission_id.
	/// </summary>
	public class MissionInfo : DataBase
	{
		public int			user_id;
		public int			mission_id;
		public EMissionStatus	status;
		public int 			cur_progress;
		
		public void SetData( JsonData data ) {
			id         		= (int)data["id"];
			user_id			= (int)data["user_id"];
			mission_id		= (int)data["mission_id"];
			// As with daily quests, any integer is accepted into the enum without validation.
			status			= (EMissionStatus)((int)data["status"]);
			cur_progress	= (int)data["cur_progress"];
		}
	}

	// Music Data
	public class MusicData : DataBase
	{
		/// <summary>
		/// Music table row pairing an id and display name with an asset name.
		/// </summary>
		public string 	name;
		public string 	asset_name;
		
		public void SetData( JsonData data )
		{
			id   			= (int)data["id"];
			name  			= (string)data["name"];
			asset_name  	= (string)data["asset_name"];
			
		}
	}
	
	// Powerup AddExp
	public class PowerupAddExpData : DataBase
	{
		/// <summary>
		/// The level column becomes the id, and one value is read for each grade from 1 to 6.
		/// </summary>
		public int   grade_1;
		public int   grade_2;
		public int   grade_3;
		public int   grade_4;
		public int   grade_5;
		public int   grade_6;

		public void SetData( JsonData data ) {
			id    		= (int)data["level"];
			grade_1 	= (int)data["grade_1"];
			grade_2 	= (int)data["grade_2"];
			grade_3 	= (int)data["grade_3"];
			grade_4 	= (int)data["grade_4"];
			grade_5 	= (int)data["grade_5"];
			grade_6 	= (int)data["grade_6"];
		}
	}
	
	/// <summary>
	/// Rows are identified by the powerup column, with one cost per grade from 1 to 6.
	/// </summary>
	public class PowerupCostData : DataBase
	{
		public int   grade_1;
		public int   grade_2;
		public int   grade_3;
		public int   grade_4;
		public int   grade_5;
		public int   grade_6;

		public void SetData( JsonData data ) {
			id = (int)data["powerup"];
			grade_1 = (int)data["grade_1"];
			grade_2 = (int)data["grade_2"];
			grade_3 = (int)data["grade_3"];
			grade_4 = (int)data["grade_4"];
			grade_5 = (int)data["grade_5"];
			grade_6 = (int)data["grade_6"];
		}
	}

	/// <summary>
	/// Identified by target_grade, with one value per source grade from 1 to 6.
	/// </summary>
	public class PowerupPossibilityData : DataBase
	{
		public int   src_grade_1;
		public int   src_grade_2;
		public int   src_grade_3;
		public int   src_grade_4;
		public int   src_grade_5;
		public int   src_grade_6;

		public void SetData( JsonData data ) {
			id = (int)data["target_grade"];
			src_grade_1 = (int)data["src_grade_1"];
			src_grade_2 = (int)data["src_grade_2"];
			src_grade_3 = (int)data["src_grade_3"];
			src_grade_4 = (int)data["src_grade_4"];
			src_grade_5 = (int)data["src_grade_5"];
			src_grade_6 = (int)data["src_grade_6"];
		}
	}

	// Reinforcement Form Data
	public class ReinforcementFormData : DataBase
	{
		/// <summary>
		/// Reads grade and four grade columns; the inherited id is not assigned by SetData.
		/// </summary>
		public int   grade;
		public int   grade_1;
		public int   grade_2;
		public int   grade_3;
		public int   grade_4;
		
		public void SetData( JsonData data ) {
			grade = (int)data["grade"];
			grade_1 = (int)data["grade_1"];
			grade_2 = (int)data["grade_2"];
			grade_3 = (int)data["grade_3"];
			grade_4 = (int)data["grade_4"];
		}
	}
	
	// Shop Data
	public class ShopData : DataBase
	{
		/// <summary>
		/// Shop entry: category, localized names and descriptions, money type, prices, an asset
		/// name, six grade weights, a count and a linked item id.
		/// </summary>
		public int category;
		public string   name;
		public string   name_en;
		public string   name_sp;
		public string   name_gm;
		public string   name_fr;
		public string   name_pt;
		public string   name_rs;
		public string   name_tk;
		public string   name_th;
		public string   name_jp;
		public string   name_tw;
		public string   desc;
		public string   desc_en;
		public string   desc_sp;
		public string   desc_gm;
		public string   desc_fr;
		public string   desc_pt;
		public string   desc_rs;
		public string   desc_tk;
		public string   desc_th;
		public string   desc_jp;
		public string   desc_tw;
		public int  money_type;
		public int  price;
		public float   price_en;
		public int  price_jp;
		public string   asset_name;
		public int  grade_possibility_01;
		public int  grade_possibility_02;
		public int  grade_possibility_03;
		public int  grade_possibility_04;
		public int  grade_possibility_05;
		public int  grade_possibility_06;
		public int  number;
		public int  item_id;

		public void SetData( JsonData data ) {
			id   				= (int)data["id"];
			category			= (int)data["category"];
			name   				= (string)data["name"];
			name_en   				= (string)data["name_en"];
			name_sp   				= (string)data["name_sp"];
			name_gm   				= (string)data["name_gm"];
			name_fr   				= (string)data["name_fr"];
			name_pt   				= (string)data["name_pt"];
			name_rs   				= (string)data["name_rs"];
			name_tk   				= (string)data["name_tk"];
			name_th   				= (string)data["name_th"];
			name_jp   				= (string)data["name_jp"];
			name_tw   				= (string)data["name_tw"];
			desc   				= (string)data["desc"];
			desc_en   				= (string)data["desc_en"];
			desc_sp   				= (string)data["desc_sp"];
			desc_gm   				= (string)data["desc_gm"];
			desc_fr   				= (string)data["desc_fr"];
			desc_pt   				= (string)data["desc_pt"];
			desc_rs   				= (string)data["desc_rs"];
			desc_tk   				= (string)data["desc_tk"];
			desc_th   				= (string)data["desc_th"];
			desc_jp   				= (string)data["desc_jp"];
			desc_tw   				= (string)data["desc_tw"];
			money_type				= (int)data["money_type"];
			price					= (int)data["price"];
			// price_en is the only price sent as text and is parsed to float with the invariant
			// culture; price and price_jp are plain ints.
			string strPriceEn 		= (string)data["price_en"];
			price_en				= (float)System.Convert.ToDouble(strPriceEn, System.Globalization.CultureInfo.InvariantCulture);
			price_jp				= (int)data["price_jp"];
			asset_name				= (string)data["asset_name"];
			grade_possibility_01	= (int)data["grade_possibility_01"];
			grade_possibility_02	= (int)data["grade_possibility_02"];
			grade_possibility_03	= (int)data["grade_possibility_03"];
			grade_possibility_04	= (int)data["grade_possibility_04"];
			grade_possibility_05	= (int)data["grade_possibility_05"];
			grade_possibility_06	= (int)data["grade_possibility_06"];
			number					= (int)data["number"];
			item_id					= (int)data["item_id"];			
		}
	}

	// Skill Data
	public enum ESkillAssetType
	{
		/// <summary>
		/// Implicit values Cloth 0 through Wolf 4, matching the integer type column in SkillData.
		/// </summary>
		Cloth,
		Eagle,
		WingAngel,
		WingBF,
		Wolf
	}
	
	/// <summary>
	/// Skill master row whose type column is cast to ESkillAssetType.
	/// </summary>
	public class SkillData : DataBase
	{
		public string   desc;
		public string   name;
		public string   asset_name;
		public ESkillAssetType   type;
		
		public void SetData( JsonData data ) {
			id         	= (int)data["id"];
			desc       	= (string)data["desc"];
			name       	= (string)data["name"];
			asset_name 	= (string)data["asset_name"];
			// No range check on the cast, so values above 4 are kept as unnamed enum values.
			type       	= (ESkillAssetType)((int)data["type"]);
		}
	}
	
	// Sound Data
	public class SoundData : DataBase
	{
		/// <summary>
		/// Same shape as MusicData: an id, a display name and an asset name.
		/// </summary>
		public string 	name;
		public string 	asset_name;
		
		public void SetData( JsonData data )
		{
			id   			= (int)data["id"];
			name  			= (string)data["name"];
			asset_name  	= (string)data["asset_name"];
			
		}
	}
	
	// Stage Score
	public class StageScoreData : DataBase
	{
		/// <summary>
		/// Four score values per row, read from the _01 to _04 columns.
		/// </summary>
		public int   score_01;
		public int   score_02;
		public int   score_03;
		public int   score_04;

		public void SetData( JsonData data ) {
			id    = (int)data["id"];
			score_01 = (int)data["score_01"];
			score_02 = (int)data["score_02"];
			score_03 = (int)data["score_03"];
			score_04 = (int)data["score_04"];
		}
	}
	
	// User Exp
	public class UserExpData : DataBase
	{
		/// <summary>
		/// Reads the level column and the experience needed for it; the inherited id is not
		/// assigned.
		/// </summary>
		public int   level;
		public int   max_exp;

		public void SetData( JsonData data ) {
			level = (int)data["level"];
			max_exp = (int)data["max_exp"];
		}
	}

	/// <summary>
	/// Hint entry with an image name, a name per language suffix and a grade.
	/// </summary>
	public class TipHeroData : DataBase
	{
		public string   image;
		public string   name;
		public string   name_en;
		public string   name_sp;
		public string   name_gm;
		public string   name_fr;
		public string   name_pt;
		public string   name_rs;
		public string   name_tk;
		public string   name_th;
		public string   name_jp;
		public string   name_tw;
		public int  grade;

		public void SetData( JsonData data ) {
			id   			= (int)data["id"];
			image   		= (string)data["image"];
			name   			= (string)data["name"];
			name_en   			= (string)data["name_en"];
			name_sp   			= (string)data["name_sp"];
			name_gm   			= (string)data["name_gm"];
			name_fr   			= (string)data["name_fr"];
			name_pt   			= (string)data["name_pt"];
			name_rs   			= (string)data["name_rs"];
			name_tk   			= (string)data["name_tk"];
			name_th   			= (string)data["name_th"];
			name_jp   			= (string)data["name_jp"];
			name_tw   			= (string)data["name_tw"];
			grade   		= (int)data["grade"];
		}
	}

	/// <summary>
	/// Hint text with one message per language suffix, all required in the record.
	/// </summary>
	public class TipStringData : DataBase
	{
		public string   message;
		public string   message_en;
		public string   message_sp;
		public string   message_gm;
		public string   message_fr;
		public string   message_pt;
		public string   message_rs;
		public string   message_tk;
		public string   message_th;
		public string   message_jp;
		public string   message_tw;

		public void SetData( JsonData data ) {
			id   			= (int)data["id"];
			message   		= (string)data["message"];
			message_en   		= (string)data["message_en"];
			message_sp   		= (string)data["message_sp"];
			message_gm   		= (string)data["message_gm"];
			message_fr   		= (string)data["message_fr"];
			message_pt   		= (string)data["message_pt"];
			message_rs   		= (string)data["message_rs"];
			message_tk   		= (string)data["message_tk"];
			message_th   		= (string)data["message_th"];
			message_jp   		= (string)data["message_jp"];
			message_tw   		= (string)data["message_tw"];
		}
	}
	
	// PVP Rewards Data
	public class PVPRewardData : DataBase
	{
		/// <summary>
		/// PvP reward row: a reward type and amount plus message, condition and reward text for
		/// every language suffix, each read as a required key.
		/// </summary>
		public int   reward_type;
		public int   reward_num;
		public string   message;
		public string   message_en;
		public string   message_sp;
		public string   message_gm;
		public string   message_fr;
		public string   message_pt;
		public string   message_rs;
		public string   message_tk;
		public string   message_th;
		public string   message_jp;
		public string   message_tw;
		public string   condition;
		public string   condition_en;
		public string   condition_sp;
		public string   condition_gm;
		public string   condition_fr;
		public string   condition_pt;
		public string   condition_rs;
		public string   condition_tk;
		public string   condition_th;
		public string   condition_jp;
		public string   condition_tw;
		public string   reward;
		public string   reward_en;
		public string   reward_sp;
		public string   reward_gm;
		public string   reward_fr;
		public string   reward_pt;
		public string   reward_rs;
		public string   reward_tk;
		public string   reward_th;
		public string   reward_jp;
		public string   reward_tw;

		public void SetData( JsonData data ) {
			id   			= (int)data["id"];
			reward_type		= (int)data["reward_type"];
			reward_num		= (int)data["reward_num"];
			message   		= (string)data["message"];
			message_en   		= (string)data["message_en"];
			message_sp   		= (string)data["message_sp"];
			message_gm   		= (string)data["message_gm"];
			message_fr   		= (string)data["message_fr"];
			message_pt   		= (string)data["message_pt"];
			message_rs   		= (string)data["message_rs"];
			message_tk   		= (string)data["message_tk"];
			message_th   		= (string)data["message_th"];
			message_jp   		= (string)data["message_jp"];
			message_tw   		= (string)data["message_tw"];
			condition   	= (string)data["condition"];
			condition_en   	= (string)data["condition_en"];
			condition_sp   	= (string)data["condition_sp"];
			condition_gm   	= (string)data["condition_gm"];
			condition_fr   	= (string)data["condition_fr"];
			condition_pt   	= (string)data["condition_pt"];
			condition_rs   	= (string)data["condition_rs"];
			condition_tk   	= (string)data["condition_tk"];
			condition_th   	= (string)data["condition_th"];
			condition_jp   	= (string)data["condition_jp"];
			condition_tw   	= (string)data["condition_tw"];
			reward   		= (string)data["reward"];
			reward_en   		= (string)data["reward_en"];
			reward_sp   		= (string)data["reward_sp"];
			reward_gm   		= (string)data["reward_gm"];
			reward_fr   		= (string)data["reward_fr"];
			reward_pt   		= (string)data["reward_pt"];
			reward_rs   		= (string)data["reward_rs"];
			reward_tk   		= (string)data["reward_tk"];
			reward_th   		= (string)data["reward_th"];
			reward_jp   		= (string)data["reward_jp"];
			reward_tw   		= (string)data["reward_tw"];
		}
	}
}
