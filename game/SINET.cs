/*
 * Sends the game's server requests from one long-lived MonoBehaviour and hands each raw reply back
 * through a callback. Every named request method builds an optional WWWForm of fields, starts the
 * shared Query coroutine on a MonoBehaviour the caller supplies, waits for it, then passes the
 * text Query produced to its own result callback. Query builds the URL from a base address, the
 * command name and ".php", and polls the WWW until it is done or its timeout runs out. On failure
 * it shows a one-button notice window; on success it strips anything before the first '{' of the
 * reply. Instance stays null until Awake has run, so callers must not use it before then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class SINET : MonoBehaviour
{
	/// <summary>
	/// Status values a caller can compare with a parsed reply's code; Query itself hands back
	/// unparsed text and never reads them.
	/// </summary>
	public const int CODE_MSG_OK = 200;
	public const int CODE_MSG_NO_DATA = 201;

	/// <summary>
	/// Default timeout in seconds for Query, and the fixed one for LoadImage. It is counted by
	/// adding Time.deltaTime each frame, so it runs on scaled game time: at Time.timeScale 0 it
	/// never advances, and at 0.5 a 10-second limit takes about 20 real seconds.
	/// </summary>
	private const float TIME_OUT = 10.0f;

	/// <summary>
	/// Holds a status code, a message and a LitJson payload for one reply; Query in this class
	/// never fills it and only hands on the raw text.
	/// </summary>
	public struct Response
	{
		public int code;
		public string msg;
		public LitJson.JsonData data;
	}

	/// <summary>
	/// Default host for SERVER_URL, used only when the SI_SERVER_URL environment variable is not
	/// set.
	/// </summary>
	public const string SERVER_IP = "https://203.0.113.10";
	
	/// <summary>
	/// Its trailing slash is what separates the path from the command name, because Query
	/// concatenates the two with nothing in between.
	/// </summary>
	private const string SERVER_LIVE_PATH = "/vs/";
	
	private const string SERVER_LAB_PATH = "/vs/lab";
	/// <summary>
	/// Read again on every access, so a change to SI_SERVER_URL takes effect on the next Query. The
	/// override is used exactly as given and the command is appended straight onto it, so it must
	/// end with a slash: an override of "X/" makes show_meta request "X/show_meta.php", while "X"
	/// would give "Xshow_meta.php".
	/// </summary>
	private static string SERVER_URL { get { return System.Environment.GetEnvironmentVariable("SI_SERVER_URL") ?? SERVER_IP + SERVER_LIVE_PATH; } }
	/// <summary>
	/// Suffix Query adds after the command name to form the requested script name.
	/// </summary>
	private const string POST_FIX = ".php";
	
	public const string SERVER_CDN = "https://cdn.example/android/";

//	Key value is query url
	public const string cmd_login = "login_facebook";
	/// <summary>
	/// Guest login takes only user_id, unlike the Facebook login command above, which also sends an
	/// id, a name and an email.
	/// </summary>
	public const string cmd_login_guest = "login_guest";
	public const string cmd_list_itemdata = "list_itemdata";
	public const string cmd_list_iteminfo = "list_iteminfo";
	public const string cmd_list_asset_bundles = "list_asset_bundles";
	public const string cmd_list_added_rewarddata = "list_added_rewarddata";
	public const string cmd_list_battle_stagedata = "list_battle_stagedata";
	public const string cmd_list_daily_questdata = "list_daily_questdata";
	public const string cmd_list_daily_questinfo = "list_daily_questinfo";
	public const string cmd_list_domaindata = "list_domaindata";
	public const string cmd_list_domaininfo = "list_domaininfo";
	public const string cmd_list_dominationdata = "list_dominationdata";
	public const string cmd_list_evolution_costdata = "list_evolution_costdata";
	public const string cmd_list_horsedata = "list_horsedata";
	public const string cmd_list_human_expdata = "list_human_expdata";
	public const string cmd_list_humandata = "list_humandata";
	public const string cmd_list_human_owned = "list_human_owned";
	public const string cmd_list_humaninfo = "list_humaninfo";
	public const string cmd_list_missiondata = "list_missiondata";
	public const string cmd_list_missioninfo = "list_missioninfo";
	public const string cmd_list_musicdata = "list_musicdata";
	public const string cmd_list_powerup_add_expdata = "list_powerup_add_expdata";
	public const string cmd_list_powerup_costdata = "list_powerup_costdata";
	public const string cmd_list_powerup_possibilitydata = "list_powerup_possibilitydata";
	public const string cmd_list_reinforcement_formdata = "list_reinforcement_formdata";
	public const string cmd_list_shopdata = "list_shopdata";
	public const string cmd_list_skilldata = "list_skilldata";
	public const string cmd_list_sounddata = "list_sounddata";
	public const string cmd_list_stage_scoredata = "list_stage_scoredata";
	public const string cmd_list_user_expdata = "list_user_expdata";
	public const string cmd_list_tip_hero = "list_tip_hero";
	public const string cmd_list_tip_string = "list_tip_string";
	public const string cmd_list_pvp_reward = "list_pvp_reward";
	
	/// <summary>
	/// Each show_ and do_ command below has a wrapper method of the same name further down;
	/// changing a value changes which script on the server is requested.
	/// </summary>
	public const string cmd_show_meta = "show_meta";
	public const string cmd_show_asset_bundle = "show_asset_bundle";
	public const string cmd_show_userinfo = "show_userinfo";
	public const string cmd_show_stageinfo = "show_stageinfo";
	public const string cmd_show_pvp_stage_info = "show_pvp_stage_info";
	public const string cmd_show_pvp_enemy_info = "show_pvp_enemy_info";
	public const string cmd_show_pvp_my_info = "show_pvp_my_info";
	public const string cmd_show_pvp_enemy_team = "show_pvp_enemy_team";
	public const string cmd_show_pvp_ranking_info = "show_pvp_ranking_info";
	public const string cmd_show_friend_goal = "show_friend_goal";
	public const string cmd_show_ranking_list = "show_ranking_list";
	public const string cmd_show_mail_list = "show_mail_list";
	public const string cmd_show_announcement = "show_announcement";
	
	public const string cmd_do_set_accessory_slot = "do_set_accessory_slot";
	public const string cmd_do_unset_accessory_slot = "do_unset_accessory_slot";
	public const string cmd_do_update_ap = "do_update_ap";
	public const string cmd_do_begin_pvp = "do_begin_pvp";
	public const string cmd_do_update_domination_clear = "do_update_domination_clear";
	public const string cmd_do_update_domination_fail = "do_update_domination_fail";
	public const string cmd_do_update_pvp_clear = "do_update_pvp_clear";
	public const string cmd_do_update_pvp_fail = "do_update_pvp_fail";
	public const string cmd_do_domain_construction_activate = "do_domain_construction_activate";
	public const string cmd_do_domain_construction_take = "do_domain_construction_take";
	public const string cmd_do_domain_construction_resell = "do_domain_construction_resell";
	public const string cmd_do_set_team_slot = "do_set_team_slot";
	public const string cmd_do_purchase_item = "do_purchase_item";
	public const string cmd_do_purchase_cash = "do_purchase_cash";
	public const string cmd_do_consume_product = "do_consume_product";
	public const string cmd_do_revive = "do_revive";
	public const string cmd_do_check_coupon = "do_check_coupon";
	public const string cmd_do_human_powerup = "do_human_powerup";
	public const string cmd_do_human_evolve = "do_human_evolve";
	public const string cmd_do_sell_human = "do_sell_human";
	public const string cmd_do_get_mail_reward = "do_get_mail_reward";
	
	/// <summary>
	/// Set by Awake to the most recently woken SINET; static, so it is shared by every caller.
	/// </summary>
	private static SINET instance;
	
	/// <summary>
	/// Returns null until some SINET's Awake has run; if a second SINET wakes, it replaces the
	/// first one here.
	/// </summary>
	public static SINET Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		
		// Passing the component keeps its GameObject alive across scene loads, so Instance and any
		// coroutines running on it survive scene changes.
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Downloads url and, on success, writes the image into img, a texture the caller must already
	/// own. Nothing is reported back: on timeout or error the only trace is a log line, no notice
	/// window appears, and img keeps its previous contents.
	/// </summary>
	public IEnumerator LoadImage(string url, Texture2D img)
	{
		WWW www = new WWW(url);
		float elapsedTime = 0.0f;
		// Polls once per frame; the coroutine resumes on the next frame after each yield.
		while (!www.isDone)
		{
			elapsedTime += Time.deltaTime;
			// Ends the wait once TIME_OUT seconds of game time have passed, leaving isDone false.
			if(elapsedTime >= TIME_OUT)
			{
				break;
			}
			yield return null;
		}
		// Treats the load as failed when the wait timed out or the WWW reported an error; an empty
		// error string counts as success.
		if(www.isDone == false || string.IsNullOrEmpty(www.error) == false)
		{
			// A null error here means the wait ended on the timeout rather than on a reported
			// error.
			if(www.error != null)
			{
				Debug.LogError("ERROR(" + url + "): " + www.error);
			}
			else
			{
				Debug.LogError("Load Failed");
			}
			// The WWW is released on both the failure and the success path, so no handle outlives
			// the coroutine.
			www.Dispose();
			yield break;
		}
				
		// Full Data(Many System Messages)
		string text = www.text;
		// Extract Only Result Data
		for(int i=0; i<text.Length; i++)
		{
			if(text[i] == '{')
			{
				text = text.Substring(i);
				break;
			}
		}

		// Copies the downloaded image into the caller's texture before the WWW is disposed on the
		// next line.
		www.LoadImageIntoTexture(img);
		www.Dispose();
	}
	
	/// <summary>
	/// Core request routine shared by every wrapper. The URL is SERVER_URL + cmd + ".php"; with no
	/// override, show_meta goes to SERVER_IP + "/vs/show_meta.php". The reply reaches the caller
	/// only through result, never as a return value, and fTimeOut sets how many seconds of game
	/// time it waits.
	/// </summary>
	public IEnumerator Query(string cmd, Action<string> result, WWWForm form = null, float fTimeOut = TIME_OUT)
	{
		string url = SERVER_URL + cmd + POST_FIX;
		
		WWW www = null;
		// With a form the WWW sends a POST carrying the fields; without one it sends a plain GET,
		// which is how the parameterless list_ and show_ commands are requested.
		if(form != null)
		{
			www = new WWW(url, form);
		}
		else
		{
			www = new WWW(url);
		}

		float elapsedTime = 0.0f;
		// Checks completion once per frame, adding each frame's deltaTime to the elapsed total.
		while(www.isDone == false)
		{

			elapsedTime += Time.deltaTime;
			if(elapsedTime >= fTimeOut)
			{
				// Tells the caller about the timeout with the literal string "TIMEOUT" before
				// leaving the loop with the download still unfinished.
				result.Invoke("TIMEOUT");
				break;
			}
			
			yield return null;	
		}
		
		// Reached after a timeout, when isDone is still false, or when the WWW reports a non-empty
		// error.
		if(www.isDone == false || string.IsNullOrEmpty(www.error) == false)
		{
			if(www.error != null)
			{
				// Logs the command name and the WWW error text so the failing request can be found
				// in the log.
				Debug.LogError("ERROR: [" + cmd + "] " + www.error);
				// Opens the shared notice window and fills in its title, description and single
				// button from fixed entries of SILANGUAGE.Instance.langList. This needs SIUI and
				// SILANGUAGE to be initialised before any failing request.
				GameObject goUI = SIUI.Instance.OpenNoticeWindow();
				UINoticeWindow noti = goUI.GetComponent<UINoticeWindow>();
				noti.SetTitle(SILANGUAGE.Instance.langList[0]);
				noti.SetDesc(SILANGUAGE.Instance.langList[101]);
				noti.SetStyle(UINoticeWindow.EStyle.One);
				noti.SetYes(SILANGUAGE.Instance.langList[20]);
			}
			else
			{
				// A null error with isDone false means the timeout ended the wait; the window
				// shown is the same as in the error branch, and only the log line differs.
				Debug.LogError("Load Failed");
				GameObject goUI = SIUI.Instance.OpenNoticeWindow();
				UINoticeWindow noti = goUI.GetComponent<UINoticeWindow>();
				noti.SetTitle(SILANGUAGE.Instance.langList[0]);
				noti.SetDesc(SILANGUAGE.Instance.langList[101]);
				noti.SetStyle(UINoticeWindow.EStyle.One);
				noti.SetYes(SILANGUAGE.Instance.langList[20]);
			}
			
			www.Dispose();
			// An empty string is the failure signal callers receive here, as distinct from a
			// successful reply.
			result.Invoke(string.Empty);
			yield break;
		}
		
		// Full Data(Many System Messages)
		string text = www.text;
		www.Dispose();
		// Extract Only Result Data
		for(int i=0; i<text.Length; i++)
		{
			if(text[i] == '{')
			{
				text = text.Substring(i);
				break;
			}
		}
		
		// On success the callback fires once, with the trimmed text.
		result.Invoke(text);
	}
	
	/// <summary>
	/// Callback for a notice window: it quits only on Yes and does nothing for any other answer.
	/// Application.Quit has no effect inside the editor.
	/// </summary>
	void ConfirmExit(UINoticeWindow.EType type)
	{
		if(type == UINoticeWindow.EType.Yes)
		{
			Application.Quit();
		}
	}
	
#region
#region login
	/// <summary>
	/// Sends user_id, facebook_id, user_name and email as form fields to the Facebook login script,
	/// and passes the reply text to result.
	/// </summary>
	public IEnumerator login(MonoBehaviour handler, System.Action<string> result, int user_id, string facebook_id, string user_name, string email)
	{
		// The lambda below writes into this local, so it holds the last value Query delivered when
		// the yield returns.
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("facebook_id", facebook_id);
		form.AddField("user_name", user_name);
		form.AddField("email", email);		
		// Starting Query through handler ties the request to handler's life: if handler is
		// disabled or destroyed, the coroutine stops and result is never called. Yielding on the
		// returned Coroutine suspends this method until Query finishes.
		yield return handler.StartCoroutine(Query(cmd_login, (value) => text = value, form, TIME_OUT));
		
		// result is always called once Query completes, including on failure, when text is the
		// empty string.
		result(text);
	}
	
	/// <summary>
	/// Same flow as login but sends only user_id, to the guest login script.
	/// </summary>
	public IEnumerator login_guest(MonoBehaviour handler, System.Action<string> result, int user_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		// AddField with an int sends the number as its decimal text.
		form.AddField("user_id", user_id);		
		yield return handler.StartCoroutine(Query(cmd_login_guest, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
#endregion
#region get_datas
	/// <summary>
	/// Parameterless list_ wrappers like this one pass a null form, so Query issues a GET with no
	/// fields.
	/// </summary>
	public IEnumerator list_itemdata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_itemdata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Per-user list: sends user_id by POST, unlike the table downloads around it that take no
	/// arguments.
	/// </summary>
	public IEnumerator list_iteminfo(MonoBehaviour handler, System.Action<string> result, int user_id)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		yield return handler.StartCoroutine(Query(cmd_list_iteminfo, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_asset_bundles(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_asset_bundles, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_added_rewarddata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_added_rewarddata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_battle_stagedata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_battle_stagedata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_daily_questdata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_daily_questdata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends user_id so the reply concerns that user.
	/// </summary>
	public IEnumerator list_daily_questinfo(MonoBehaviour handler, System.Action<string> result, int user_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);	
		yield return handler.StartCoroutine(Query(cmd_list_daily_questinfo, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_domaindata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_domaindata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends both page and user_id; the order of AddField calls does not matter to a form post, but
	/// the field names must match what the server script reads.
	/// </summary>
	public IEnumerator list_domaininfo(MonoBehaviour handler, System.Action<string> result, int page, int user_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("page", page);
		form.AddField("user_id", user_id);	
		yield return handler.StartCoroutine(Query(cmd_list_domaininfo, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends only page, without a user id.
	/// </summary>
	public IEnumerator list_dominationdata(MonoBehaviour handler, System.Action<string> result, int page)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("page", page);		
		yield return handler.StartCoroutine(Query(cmd_list_dominationdata, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_evolution_costdata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_evolution_costdata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_horsedata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_horsedata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_human_expdata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_human_expdata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends an integer lang field; the value is passed through as given, with no check here.
	/// </summary>
	public IEnumerator list_humandata(MonoBehaviour handler, System.Action<string> result, int lang)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("lang", lang);	
		yield return handler.StartCoroutine(Query(cmd_list_humandata, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends user_id; same shape as list_humaninfo but to a different script.
	/// </summary>
	public IEnumerator list_human_owned(MonoBehaviour handler, System.Action<string> result, int user_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		yield return handler.StartCoroutine(Query(cmd_list_human_owned, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_humaninfo(MonoBehaviour handler, System.Action<string> result, int user_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);	
		yield return handler.StartCoroutine(Query(cmd_list_humaninfo, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_missiondata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_missiondata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_missioninfo(MonoBehaviour handler, System.Action<string> result, int user_id)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		yield return handler.StartCoroutine(Query(cmd_list_missioninfo, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_musicdata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_musicdata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_powerup_add_expdata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_powerup_add_expdata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_powerup_costdata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_powerup_costdata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_powerup_possibilitydata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_powerup_possibilitydata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_reinforcement_formdata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_reinforcement_formdata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_shopdata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_shopdata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_skilldata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_skilldata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_sounddata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_sounddata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_stage_scoredata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_stage_scoredata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_user_expdata(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_user_expdata, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_tip_hero(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_tip_hero, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator list_tip_string(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_tip_string, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Last of the parameterless table downloads; like the others it returns the raw text unparsed.
	/// </summary>
	public IEnumerator list_pvp_reward(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_list_pvp_reward, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
#endregion
#region get_shows
	/// <summary>
	/// Sends the bundle name as a string field, so the request is a POST even though it only reads
	/// data.
	/// </summary>
	public IEnumerator show_asset_bundle(MonoBehaviour handler, System.Action<string> result, string name)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("name", name);
		yield return handler.StartCoroutine(Query(cmd_show_asset_bundle, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
		
	/// <summary>
	/// Parameterless GET; the reply text is returned as Query trimmed it.
	/// </summary>
	public IEnumerator show_meta(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_show_meta, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// The method parameter and the form field are both named id here, unlike the pvp wrappers
	/// below.
	/// </summary>
	public IEnumerator show_userinfo(MonoBehaviour handler, System.Action<string> result, int id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("id", id);	
		yield return handler.StartCoroutine(Query(cmd_show_userinfo, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}

	
	public IEnumerator show_announcement(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_show_announcement, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends id as the "id" field.
	/// </summary>
	public IEnumerator show_stageinfo(MonoBehaviour handler, System.Action<string> result, int id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("id", id);	
		yield return handler.StartCoroutine(Query(cmd_show_stageinfo, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// The id parameter is sent under the field name "user_id", not "id"; the server script reads
	/// it by that name.
	/// </summary>
	public IEnumerator show_pvp_stage_info(MonoBehaviour handler, System.Action<string> result, int id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", id);	
		yield return handler.StartCoroutine(Query(cmd_show_pvp_stage_info, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Also sends id as "user_id".
	/// </summary>
	public IEnumerator show_pvp_enemy_info(MonoBehaviour handler, System.Action<string> result, int id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", id);	
		yield return handler.StartCoroutine(Query(cmd_show_pvp_enemy_info, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends id as "user_id" together with stage_index.
	/// </summary>
	public IEnumerator show_pvp_my_info(MonoBehaviour handler, System.Action<string> result, int id, int stage_index)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", id);
		form.AddField("stage_index", stage_index);
		yield return handler.StartCoroutine(Query(cmd_show_pvp_my_info, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Here the same id parameter is sent as "enemy_id", so the field name depends on the wrapper,
	/// not on the parameter.
	/// </summary>
	public IEnumerator show_pvp_enemy_team(MonoBehaviour handler, System.Action<string> result, int id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("enemy_id", id);	
		yield return handler.StartCoroutine(Query(cmd_show_pvp_enemy_team, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator show_pvp_ranking_info(MonoBehaviour handler, System.Action<string> result)
	{
		string text = string.Empty;
		yield return handler.StartCoroutine(Query(cmd_show_pvp_ranking_info, (value) => text = value, null, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// data is a caller-built string sent as is; nothing here encodes or checks it.
	/// </summary>
	public IEnumerator show_friend_goal(MonoBehaviour handler, System.Action<string> result, string data)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("data", data);	
		yield return handler.StartCoroutine(Query(cmd_show_friend_goal, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}

	/// <summary>
	/// Sends stage_num together with the caller-built data string.
	/// </summary>
	public IEnumerator show_ranking_list(MonoBehaviour handler, System.Action<string> result, int stage_num, string data)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("stage_num", stage_num);	
		form.AddField("data", data);	
		yield return handler.StartCoroutine(Query(cmd_show_ranking_list, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends user_id to fetch that user's mail list.
	/// </summary>
	public IEnumerator show_mail_list(MonoBehaviour handler, System.Action<string> result,
	int user_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		yield return handler.StartCoroutine(Query(cmd_show_mail_list, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
#endregion
#region do_sets
	/// <summary>
	/// Sends user_id, slot_id and item_list_id; do_unset_accessory_slot sends the same three fields
	/// to a different script.
	/// </summary>
	public IEnumerator do_set_accessory_slot(MonoBehaviour handler, System.Action<string> result,
	int user_id, int slot_id, int item_list_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("slot_id", slot_id);
		form.AddField("item_list_id", item_list_id);
		yield return handler.StartCoroutine(Query(cmd_do_set_accessory_slot, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator do_unset_accessory_slot(MonoBehaviour handler, System.Action<string> result,
	int user_id, int slot_id, int item_list_id)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("slot_id", slot_id);
		form.AddField("item_list_id", item_list_id);
		yield return handler.StartCoroutine(Query(cmd_do_unset_accessory_slot, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// is_increment is an int sent as given; this method does not restrict its value.
	/// </summary>
	public IEnumerator do_update_ap(MonoBehaviour handler, System.Action<string> result,
	int user_id, int is_increment)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("is_increment", is_increment);
		yield return handler.StartCoroutine(Query(cmd_do_update_ap, (value) => text = value, form, TIME_OUT));

		result(text);
	}
	
	/// <summary>
	/// Sends user_id only.
	/// </summary>
	public IEnumerator do_begin_pvp(MonoBehaviour handler, System.Action<string> result,
	int user_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		yield return handler.StartCoroutine(Query(cmd_do_begin_pvp, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends eleven integer fields describing one cleared run; each parameter becomes a form field
	/// of the same name, so adding a field means adding both a parameter and an AddField call.
	/// </summary>
	public IEnumerator do_update_domination_clear(MonoBehaviour handler, System.Action<string> result,
	int user_id, int stage_num, int remained_human_num, int total_hero_hp, int remained_hero_hp,
	int perfect_num, int combo_num, int item_slot_0, int item_slot_1, int item_slot_2, int is_ap_by_cash)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("stage_num", stage_num);
		form.AddField("remained_human_num", remained_human_num);
		form.AddField("total_hero_hp", total_hero_hp);
		form.AddField("remained_hero_hp", remained_hero_hp);
		form.AddField("perfect_num", perfect_num);
		form.AddField("combo_num", combo_num);
		form.AddField("item_slot_0", item_slot_0);
		form.AddField("item_slot_1", item_slot_1);
		form.AddField("item_slot_2", item_slot_2);
		form.AddField("is_ap_by_cash", is_ap_by_cash);
		yield return handler.StartCoroutine(Query(cmd_do_update_domination_clear, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Failure report sends user_id, stage_num, enemy_hp_ratio and the three item slots.
	/// </summary>
	public IEnumerator do_update_domination_fail(MonoBehaviour handler, System.Action<string> result,
	int user_id, int stage_num, int enemy_hp_ratio, int item_slot_0, int item_slot_1, int item_slot_2)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("stage_num", stage_num);
		form.AddField("enemy_hp_ratio", enemy_hp_ratio);
		form.AddField("item_slot_0", item_slot_0);
		form.AddField("item_slot_1", item_slot_1);
		form.AddField("item_slot_2", item_slot_2);
		yield return handler.StartCoroutine(Query(cmd_do_update_domination_fail, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends both the player's and the opponent's user ids along with hp and item slot values.
	/// </summary>
	public IEnumerator do_update_pvp_clear(MonoBehaviour handler, System.Action<string> result,
	int user_id, int enemy_user_id, int stage_num, int total_hero_hp, int remained_hero_hp,
	int item_slot_0, int item_slot_1, int item_slot_2)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("enemy_user_id", enemy_user_id);
		form.AddField("stage_num", stage_num);
		form.AddField("total_hero_hp", total_hero_hp);
		form.AddField("remained_hero_hp", remained_hero_hp);
		form.AddField("item_slot_0", item_slot_0);
		form.AddField("item_slot_1", item_slot_1);
		form.AddField("item_slot_2", item_slot_2);
		yield return handler.StartCoroutine(Query(cmd_do_update_pvp_clear, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends user_id and the three item slot values.
	/// </summary>
	public IEnumerator do_update_pvp_fail(MonoBehaviour handler, System.Action<string> result,
	int user_id, int item_slot_0, int item_slot_1, int item_slot_2)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("item_slot_0", item_slot_0);
		form.AddField("item_slot_1", item_slot_1);
		form.AddField("item_slot_2", item_slot_2);
		yield return handler.StartCoroutine(Query(cmd_do_update_pvp_fail, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends page, user_id, domain_id, construction_id and pay_type.
	/// </summary>
	public IEnumerator do_domain_construction_activate(MonoBehaviour handler, System.Action<string> result,
	int page, int user_id, int domain_id, int construction_id, int pay_type)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("page", page);
		form.AddField("user_id", user_id);
		form.AddField("domain_id", domain_id);
		form.AddField("construction_id", construction_id);
		form.AddField("pay_type", pay_type);
		yield return handler.StartCoroutine(Query(cmd_do_domain_construction_activate, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends page, user_id and domain_id; do_domain_construction_resell sends the same three fields
	/// to another script.
	/// </summary>
	public IEnumerator do_domain_construction_take(MonoBehaviour handler, System.Action<string> result,
	int page, int user_id, int domain_id)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("page", page);
		form.AddField("user_id", user_id);
		form.AddField("domain_id", domain_id);
		yield return handler.StartCoroutine(Query(cmd_do_domain_construction_take, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator do_domain_construction_resell(MonoBehaviour handler, System.Action<string> result,
	int page, int user_id, int domain_id)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("page", page);
		form.AddField("user_id", user_id);
		form.AddField("domain_id", domain_id);
		yield return handler.StartCoroutine(Query(cmd_do_domain_construction_resell, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends user_id, slot_type and human_info_id.
	/// </summary>
	public IEnumerator do_set_team_slot(MonoBehaviour handler, System.Action<string> result,
	int user_id, int slot_type, int human_info_id)
	{
		string text = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("slot_type", slot_type);
		form.AddField("human_info_id", human_info_id);
		yield return handler.StartCoroutine(Query(cmd_do_set_team_slot, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// The isOnceAgain parameter is sent under the field name "is_once_again".
	/// </summary>
	public IEnumerator do_purchase_item(MonoBehaviour handler, System.Action<string> result,
	int user_id, int shop_id, int isOnceAgain)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("shop_id", shop_id);
		form.AddField("is_once_again", isOnceAgain);
		yield return handler.StartCoroutine(Query(cmd_do_purchase_item, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Forwards product_id, signed_data and signature as strings exactly as received;
	/// do_consume_product sends the same four fields to a different script.
	/// </summary>
	public IEnumerator do_purchase_cash(MonoBehaviour handler, System.Action<string> result,
	int user_id, string product_id, string signed_data, string signature)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("product_id", product_id);
		form.AddField("signed_data", signed_data);
		form.AddField("signature", signature);
		yield return handler.StartCoroutine(Query(cmd_do_purchase_cash, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	public IEnumerator do_consume_product(MonoBehaviour handler, System.Action<string> result,
	int user_id, string product_id, string signed_data, string signature)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("product_id", product_id);
		form.AddField("signed_data", signed_data);
		form.AddField("signature", signature);
		yield return handler.StartCoroutine(Query(cmd_do_consume_product, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends user_id only.
	/// </summary>
	public IEnumerator do_revive(MonoBehaviour handler, System.Action<string> result,
	int user_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		yield return handler.StartCoroutine(Query(cmd_do_revive, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends user_id and the entered code string as given.
	/// </summary>
	public IEnumerator do_check_coupon(MonoBehaviour handler, System.Action<string> result,
	int user_id, string code)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("code", code);
		yield return handler.StartCoroutine(Query(cmd_do_check_coupon, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends user_id with target and source list ids; do_human_evolve sends the same fields to its
	/// own script.
	/// </summary>
	public IEnumerator do_human_powerup(MonoBehaviour handler, System.Action<string> result,
	int user_id, int target_human_list_id, int src_human_list_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("target_human_list_id", target_human_list_id);
		form.AddField("src_human_list_id", src_human_list_id);
		yield return handler.StartCoroutine(Query(cmd_do_human_powerup, (value) => text = value, form, TIME_OUT));

		result(text);
	}
	
	public IEnumerator do_human_evolve(MonoBehaviour handler, System.Action<string> result,
	int user_id, int target_human_list_id, int src_human_list_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("target_human_list_id", target_human_list_id);
		form.AddField("src_human_list_id", src_human_list_id);
		yield return handler.StartCoroutine(Query(cmd_do_human_evolve, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends user_id and the list id of the entry to sell.
	/// </summary>
	public IEnumerator do_sell_human(MonoBehaviour handler, System.Action<string> result,
	int user_id, int human_list_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id);
		form.AddField("human_list_id", human_list_id);
		yield return handler.StartCoroutine(Query(cmd_do_sell_human, (value) => text = value, form, TIME_OUT));
		
		result(text);
	}
	
	/// <summary>
	/// Sends only mail_id, with no user_id field, unlike the other do_ requests.
	/// </summary>
	public IEnumerator do_get_mail_reward(MonoBehaviour handler, System.Action<string> result,
	int mail_id)
	{
		string text = string.Empty;
	
		WWWForm form = new WWWForm();
		form.AddField("mail_id", mail_id);
		yield return handler.StartCoroutine(Query(cmd_do_get_mail_reward, (value) => text = value, form, TIME_OUT));
		
		// As in every wrapper, result gets the text from Query, which is empty when the request
		// failed.
		result(text);
	}
#endregion
#endregion
}
