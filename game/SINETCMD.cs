/*
 * Wraps each server command in a Unity coroutine that sits between SINET, which performs the
 * request and hands back raw text through a callback, and callers that need a typed
 * INetworkResponse. Every coroutine takes the same path: build a Response, start SINET's matching
 * coroutine on this component and wait for it, log the raw text, parse it with LitJson into
 * SINET.Response, classify the code, and on code 200 push the data into the SIINFO singleton. That
 * push goes either through SetData with an EDataType key or through a dedicated setter. The
 * purchase commands also drive SIUI notice windows and ZZIABManager before the listener runs, and
 * a few commands raise netsync flags on SIINFO after it. Nothing happens until the returned
 * IEnumerator is run as a coroutine, and the nested request is started with base.StartCoroutine,
 * so this component must sit on an active GameObject.
 */
using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// Each public coroutine sends one server command through SINET and hands a single Response to the
/// listener. A reply with code 200 ends as SUCCESS, 201 as NO_DATA, any other code as FAILED, and
/// an empty reply as ERROR. Shared state in SIINFO is written before the listener is called, so a
/// listener can read it straight away.
/// </summary>
public class SINETCMD : MonoBehaviour
{
	/// <summary>
	/// Unity creates the component itself when it is added to a GameObject. All setup lives in
	/// Awake, and an object built here with new is not attached to any GameObject and never gets
	/// Awake.
	/// </summary>
	public SINETCMD()
	{
	}

	/// <summary>
	/// Null until the first Awake runs. If more than one instance wakes, the last one wins.
	/// </summary>
	public static SINETCMD Instance
	{
		get
		{
			// Callers write StartCoroutine(SINETCMD.Instance.some_command(...)) and dereference
			// this value directly. Used before any Awake, that expression throws
			// NullReferenceException before any request is made.
			return SINETCMD.instance;
		}
	}

	/// <summary>
	/// Unity calls this once per instance as the component loads, and within one scene every Awake
	/// runs before any Start. Code in other objects' Start can therefore already use Instance.
	/// </summary>
	private void Awake()
	{
		SINETCMD.instance = this;
		// Keeps this object alive across scene loads, so the coroutines started on it are not cut
		// off by a scene change.
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	/// <summary>
	/// On success the reply is stored into UserInfo. Every other command in this class repeats this
	/// flow; only the SINET call and what is stored on success differ.
	/// </summary>
	public IEnumerator login(INetworkResponseListener listener, int user_id, string facebook_id, string user_name, string email)
	{
		// The command name passed here is login_facebook, not the method name. It is what appears
		// in the log line and what GetCMD returns, so a listener that switches on GetCMD must
		// compare against this exact string.
		SINETCMD.Response r = new SINETCMD.Response("login_facebook");
		// PROCCESSING holds only while the request is in flight. Every path below replaces it
		// before the listener sees the result.
		r.valid = ENetworkResponseType.PROCCESSING;
		// Starts empty, so if SINET never invokes the callback, the command ends as ERROR.
		string text = string.Empty;
		// Waits for the request coroutine to finish. The callback writes the raw reply text into
		// this captured local.
		yield return base.StartCoroutine(SINET.Instance.login(this, delegate(string value)
		{
			// Runs inside SINET's coroutine. The lambda captures the local text itself rather than
			// a copy of its value, so the assignment is visible here once the yield resumes. If
			// SINET invoked the callback more than once, the last value written would be the one
			// parsed.
			text = value;
		}, user_id, facebook_id, user_name, email));
		// Every raw reply is logged under the command name, whatever the outcome.
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		// Worked example: the reply {"code":201,"msg":"none"} parses, copies 201 and "none" into
		// r, skips the 200 branch, sets FAILED and then narrows it to NO_DATA. r.data stays null
		// and UserInfo is not touched.
		if (text != string.Empty)
		{
			// Text that is not valid JSON throws here, which ends the coroutine before the
			// listener is called.
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			// code and msg are copied for every parsed reply, so a listener can show msg on
			// failure as well.
			r.code = response.code;
			r.msg = response.msg;
			// Only code 200 carries data into r.data. For every other code, r.data stays null.
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Stored before valid is set and before the listener runs, so the listener always
				// sees the new user data.
				SIINFO.Instance.UserInfo.SetData(r.data);
				// SUCCESS is assigned only after SetData returns. If SetData throws, the exception
				// stops this coroutine at that point, and the listener is never called.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				// Any code other than 200 lands here first. For example, 500 stays FAILED, while
				// 201 is narrowed to NO_DATA by the check that follows.
				r.valid = ENetworkResponseType.FAILED;
				// 201 is split from other failures so callers can tell an empty result apart from
				// a rejected request.
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			// Reached when the reply text is empty.
			r.valid = ENetworkResponseType.ERROR;
		}
		// A null listener is allowed. Shared state is still updated on success.
		if (listener != null)
		{
			// Called synchronously inside this coroutine step, so r.valid already holds its final
			// outcome. The listener may start the next command from inside this call.
			listener.HandleResponse(r);
		}
		// A caller that did yield return on this coroutine continues only after this point, so it
		// always runs after the listener has returned.
		yield break;
	}

	/// <summary>
	/// Same flow as login but with only a user id. Success also overwrites UserInfo.
	/// </summary>
	public IEnumerator login_guest(INetworkResponseListener listener, int user_id)
	{
		// Only user_id is forwarded to SINET.login_guest. Everything written into UserInfo comes
		// from the reply data, not from the arguments of this method.
		SINETCMD.Response r = new SINETCMD.Response("login_guest");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.login_guest(this, delegate(string value)
		{
			text = value;
		}, user_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// login, login_guest and show_userinfo all write through UserInfo.SetData.
				// Whichever of them succeeds most recently is the last to write into UserInfo.
				SIINFO.Instance.UserInfo.SetData(r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			// The listener receives cmd login_guest, which lets one listener that handles both
			// login paths tell a guest login from a Facebook login.
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Only the listener is passed, and no user id is sent, so the request is the same whoever is
	/// logged in. A code-200 reply is filed under EDataType.ItemData.
	/// </summary>
	public IEnumerator list_itemdata(INetworkResponseListener listener)
	{
		SINETCMD.Response r = new SINETCMD.Response("list_itemdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_itemdata(this, delegate(string value)
		{
			text = value;
		}));
		// The full reply text is logged, so large tables appear in the Unity console in full on
		// every call.
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// The EDataType key chooses the SIINFO slot. Readers of ItemData find the new
				// table only after this call returns, which happens before the listener is told of
				// success.
				SIINFO.Instance.SetData(SIINFO.EDataType.ItemData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// After the listener returns, this also raises netsyncItemInfo.
	/// </summary>
	public IEnumerator list_iteminfo(INetworkResponseListener listener, int user_id)
	{
		// Sends user_id, unlike list_itemdata. The per-user reply goes to the ItemInfo slot, which
		// is separate from the ItemData table.
		SINETCMD.Response r = new SINETCMD.Response("list_iteminfo");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_iteminfo(this, delegate(string value)
		{
			text = value;
		}, user_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Stored before the listener runs and before netsyncItemInfo is raised. Code
				// waiting on the flag therefore finds ItemInfo already updated whenever the
				// command succeeded.
				SIINFO.Instance.SetData(SIINFO.EDataType.ItemInfo, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			// If the listener throws, the coroutine stops inside this call and the flag below is
			// never raised, so anything waiting on netsyncItemInfo keeps waiting.
			listener.HandleResponse(r);
		}
		// Set on every outcome, including FAILED and ERROR, and only after the listener returns.
		// Code that waits on this flag resumes even when nothing was stored.
		SIINFO.Instance.netsyncItemInfo = true;
		yield break;
	}

	public IEnumerator list_asset_bundles(INetworkResponseListener listener)
	{
		// Fills AssetBundleData with the list. show_asset_bundle fetches one bundle by name but
		// stores nothing in SIINFO, so this list is the only bundle data this class keeps.
		SINETCMD.Response r = new SINETCMD.Response("list_asset_bundles");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_asset_bundles(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// On 201 or any other non-200 code this line is skipped, so AssetBundleData keeps
				// whatever an earlier successful call stored.
				SIINFO.Instance.SetData(SIINFO.EDataType.AssetBundleData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_added_rewarddata(INetworkResponseListener listener)
	{
		// Sends no arguments and stores a code-200 reply under AddedReward. No netsync flag is
		// raised, so callers learn of completion only through the listener or by yielding on this
		// coroutine.
		SINETCMD.Response r = new SINETCMD.Response("list_added_rewarddata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_added_rewarddata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// The same JsonData is passed to SetData and kept in r.data, so the listener and
				// the AddedReward slot get the reply at the same moment.
				SIINFO.Instance.SetData(SIINFO.EDataType.AddedReward, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_battle_stagedata(INetworkResponseListener listener)
	{
		// Fills BattleStage. It can be run again at any time: each success calls SetData with the
		// newer reply, and each failure leaves the slot as it was.
		SINETCMD.Response r = new SINETCMD.Response("list_battle_stagedata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_battle_stagedata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Worked example: a code-200 reply whose data is a JSON array reaches here. r.data
				// and the BattleStage slot both receive that array as JsonData.
				SIINFO.Instance.SetData(SIINFO.EDataType.BattleStage, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_daily_questdata(INetworkResponseListener listener)
	{
		// Sends no user id and stores into DailyQuestData. list_daily_questinfo sends user_id and
		// stores into DailyQuestInfo, and only that one raises a netsync flag.
		SINETCMD.Response r = new SINETCMD.Response("list_daily_questdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_daily_questdata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// A malformed reply never reaches this line, because the JSON parse above throws
				// first and ends the coroutine.
				SIINFO.Instance.SetData(SIINFO.EDataType.DailyQuestData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_daily_questinfo(INetworkResponseListener listener, int user_id)
	{
		// Per-user companion of list_daily_questdata. It ends by raising netsyncDailyQuestInfo
		// whether or not the request worked.
		SINETCMD.Response r = new SINETCMD.Response("list_daily_questinfo");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_daily_questinfo(this, delegate(string value)
		{
			text = value;
		}, user_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Written before netsyncDailyQuestInfo is raised below, so a reader polling that
				// flag sees the stored data whenever the command succeeded.
				SIINFO.Instance.SetData(SIINFO.EDataType.DailyQuestInfo, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			// If the listener throws, execution never reaches the flag assignment, and
			// netsyncDailyQuestInfo stays as it was.
			listener.HandleResponse(r);
		}
		// Raised on every outcome after the listener, just like netsyncItemInfo.
		SIINFO.Instance.netsyncDailyQuestInfo = true;
		yield break;
	}

	public IEnumerator list_domaindata(INetworkResponseListener listener)
	{
		// Stores into DomainData. It takes no page argument, unlike list_dominationdata.
		SINETCMD.Response r = new SINETCMD.Response("list_domaindata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_domaindata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Skipped on any non-200 code, so a failed refresh leaves the previous DomainData
				// in place.
				SIINFO.Instance.SetData(SIINFO.EDataType.DomainData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// page is only sent to the server. The reply goes into DominationData, and no page number is
	/// kept on this side.
	/// </summary>
	public IEnumerator list_dominationdata(INetworkResponseListener listener, int page)
	{
		SINETCMD.Response r = new SINETCMD.Response("list_dominationdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		// page is passed through unchecked. Negative or out-of-range values go to the server as
		// they are.
		yield return base.StartCoroutine(SINET.Instance.list_dominationdata(this, delegate(string value)
		{
			text = value;
		}, page));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Two requests for different pages both write DominationData, and the reply that
				// arrives last is what remains stored.
				SIINFO.Instance.SetData(SIINFO.EDataType.DominationData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_evolution_costdata(INetworkResponseListener listener)
	{
		// Requests a table with no arguments and stores it under EvolutionCostData. The listener
		// also receives the table through r.data.
		SINETCMD.Response r = new SINETCMD.Response("list_evolution_costdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_evolution_costdata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// r.valid is still PROCCESSING while SetData runs. Code called from inside SetData
				// cannot yet see the final outcome of this command.
				SIINFO.Instance.SetData(SIINFO.EDataType.EvolutionCostData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_horsedata(INetworkResponseListener listener)
	{
		// Sends no arguments. A code-200 reply goes to HorseData, and no netsync flag is raised.
		SINETCMD.Response r = new SINETCMD.Response("list_horsedata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_horsedata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			// CODE_MSG_OK is the same constant the Response constructor uses as its default code.
			// A reply that omits code is therefore not read as 200 by this test unless parsing
			// fills code with that value.
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				SIINFO.Instance.SetData(SIINFO.EDataType.HorseData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_human_expdata(INetworkResponseListener listener)
	{
		// Requests a table into HumanExpData with no arguments. Completion is signalled only
		// through the listener.
		SINETCMD.Response r = new SINETCMD.Response("list_human_expdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_human_expdata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Written only when the reply code is exactly 200. Codes such as 201 leave
				// HumanExpData untouched.
				SIINFO.Instance.SetData(SIINFO.EDataType.HumanExpData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// lang is only sent to the server. The reply is stored as HumanData with no language tag kept
	/// here.
	/// </summary>
	public IEnumerator list_humandata(INetworkResponseListener listener, int lang)
	{
		// lang is forwarded as an int, and no mapping from SILANGUAGE happens here. The caller
		// decides which value to send.
		SINETCMD.Response r = new SINETCMD.Response("list_humandata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_humandata(this, delegate(string value)
		{
			text = value;
		}, lang));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Calling again with another lang replaces the content through the same HumanData
				// slot. The slot holds whichever language's reply succeeded last.
				SIINFO.Instance.SetData(SIINFO.EDataType.HumanData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_human_owned(INetworkResponseListener listener, int user_id)
	{
		// Sends user_id and stores into HumanOwned. It also raises the netsyncHumanInfo flag at
		// the end.
		SINETCMD.Response r = new SINETCMD.Response("list_human_owned");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_human_owned(this, delegate(string value)
		{
			text = value;
		}, user_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Stored before the listener and before the shared flag, so on success HumanOwned
				// is filled by the time netsyncHumanInfo reads true.
				SIINFO.Instance.SetData(SIINFO.EDataType.HumanOwned, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		// list_humaninfo raises this same netsyncHumanInfo flag, so whichever of the two finishes
		// first raises it, on any outcome.
		SIINFO.Instance.netsyncHumanInfo = true;
		yield break;
	}

	public IEnumerator list_humaninfo(INetworkResponseListener listener, int user_id)
	{
		// Sends user_id and stores into HumanInfo. It raises the same netsyncHumanInfo flag as
		// list_human_owned.
		SINETCMD.Response r = new SINETCMD.Response("list_humaninfo");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_humaninfo(this, delegate(string value)
		{
			text = value;
		}, user_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// If list_human_owned finished first and already raised the flag, HumanInfo may
				// still be empty when a waiter resumes. Only this line fills it.
				SIINFO.Instance.SetData(SIINFO.EDataType.HumanInfo, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		// Shared with list_human_owned. Raised on any outcome after the listener returns.
		SIINFO.Instance.netsyncHumanInfo = true;
		yield break;
	}

	public IEnumerator list_missiondata(INetworkResponseListener listener)
	{
		// Sends no arguments and stores MissionData. Per-user data comes from list_missioninfo,
		// which also raises netsyncMissionInfo.
		SINETCMD.Response r = new SINETCMD.Response("list_missiondata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_missiondata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Skipped on any non-200 reply. MissionData then keeps the table from the last
				// successful call, or nothing if there was none.
				SIINFO.Instance.SetData(SIINFO.EDataType.MissionData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_missioninfo(INetworkResponseListener listener, int user_id)
	{
		// Sends user_id and stores into MissionInfo, and then raises netsyncMissionInfo after the
		// listener.
		SINETCMD.Response r = new SINETCMD.Response("list_missioninfo");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_missioninfo(this, delegate(string value)
		{
			text = value;
		}, user_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// On success this runs before the flag is raised, so waiters on netsyncMissionInfo
				// find MissionInfo current.
				SIINFO.Instance.SetData(SIINFO.EDataType.MissionInfo, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		// Raised on every outcome after the listener, including failure.
		SIINFO.Instance.netsyncMissionInfo = true;
		yield break;
	}

	public IEnumerator list_musicdata(INetworkResponseListener listener)
	{
		// Sends no arguments and stores MusicData. No flag is raised, so the listener is the
		// completion signal.
		SINETCMD.Response r = new SINETCMD.Response("list_musicdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_musicdata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// r.data is left null on any failure, so a listener must check r.valid before
				// reading GetData.
				SIINFO.Instance.SetData(SIINFO.EDataType.MusicData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_powerup_add_expdata(INetworkResponseListener listener)
	{
		// Requests the table stored under PowerupAddExpData. It sends no arguments.
		SINETCMD.Response r = new SINETCMD.Response("list_powerup_add_expdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_powerup_add_expdata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Written before SUCCESS is set. A listener that reads PowerupAddExpData on
				// SUCCESS sees this reply.
				SIINFO.Instance.SetData(SIINFO.EDataType.PowerupAddExpData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_powerup_costdata(INetworkResponseListener listener)
	{
		// Sends no arguments and stores a code-200 reply under PowerupCostData.
		SINETCMD.Response r = new SINETCMD.Response("list_powerup_costdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_powerup_costdata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// On code 201 the outcome is NO_DATA and this write is skipped. An empty table on
				// the server does not clear the slot here.
				SIINFO.Instance.SetData(SIINFO.EDataType.PowerupCostData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_powerup_possibilitydata(INetworkResponseListener listener)
	{
		// Requests the table kept under PowerupPossibilityData. It sends no arguments.
		SINETCMD.Response r = new SINETCMD.Response("list_powerup_possibilitydata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_powerup_possibilitydata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// A parse failure above would throw before this write, leaving any earlier
				// PowerupPossibilityData in place.
				SIINFO.Instance.SetData(SIINFO.EDataType.PowerupPossibilityData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_reinforcement_formdata(INetworkResponseListener listener)
	{
		// Sends no arguments and stores ReinforcementFormData on success.
		SINETCMD.Response r = new SINETCMD.Response("list_reinforcement_formdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_reinforcement_formdata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Same flow as the other table loaders: store first, then mark SUCCESS, then call
				// the listener.
				SIINFO.Instance.SetData(SIINFO.EDataType.ReinforcementFormData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_shopdata(INetworkResponseListener listener)
	{
		// Requests the shop table into ShopData. do_purchase_item, which acts on one shop entry,
		// leaves this table unchanged.
		SINETCMD.Response r = new SINETCMD.Response("list_shopdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_shopdata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Only this command writes ShopData within this class. Any refresh of the table
				// has to come from running it again.
				SIINFO.Instance.SetData(SIINFO.EDataType.ShopData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_skilldata(INetworkResponseListener listener)
	{
		// Sends no arguments and stores SkillData. Completion is signalled only through the
		// listener.
		SINETCMD.Response r = new SINETCMD.Response("list_skilldata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_skilldata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Skipped for every non-200 code, so SkillData keeps its previous content when the
				// server reports 201.
				SIINFO.Instance.SetData(SIINFO.EDataType.SkillData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_sounddata(INetworkResponseListener listener)
	{
		// Requests the table stored as SoundData. It sends no arguments.
		SINETCMD.Response r = new SINETCMD.Response("list_sounddata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_sounddata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// SetData runs inside this coroutine step, before the listener. A slow SetData
				// delays the listener by the same amount.
				SIINFO.Instance.SetData(SIINFO.EDataType.SoundData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_stage_scoredata(INetworkResponseListener listener)
	{
		// Sends no arguments and stores StageScoreData on success.
		SINETCMD.Response r = new SINETCMD.Response("list_stage_scoredata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_stage_scoredata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Worked example: with reply code 200 the table lands here; with 201 the outcome
				// becomes NO_DATA and StageScoreData is not written.
				SIINFO.Instance.SetData(SIINFO.EDataType.StageScoreData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_user_expdata(INetworkResponseListener listener)
	{
		// Requests the table kept under UserExpData. It is separate from UserInfo, which only
		// login, login_guest, show_userinfo and the accessory and cash paths write.
		SINETCMD.Response r = new SINETCMD.Response("list_user_expdata");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_user_expdata(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Stored under an EDataType key rather than through UserInfo.SetData, so this
				// reply never changes the user record.
				SIINFO.Instance.SetData(SIINFO.EDataType.UserExpData, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_tip_hero(INetworkResponseListener listener)
	{
		// Sends no arguments and stores a code-200 reply as TipHero.
		SINETCMD.Response r = new SINETCMD.Response("list_tip_hero");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_tip_hero(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Reached only on code 200. r.data and the TipHero slot both hold the parsed data
				// afterwards.
				SIINFO.Instance.SetData(SIINFO.EDataType.TipHero, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_tip_string(INetworkResponseListener listener)
	{
		// Requests the table stored as TipString. It sends no arguments.
		SINETCMD.Response r = new SINETCMD.Response("list_tip_string");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_tip_string(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Separate slot from TipHero. The two tip commands can run in either order without
				// overwriting each other.
				SIINFO.Instance.SetData(SIINFO.EDataType.TipString, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator list_pvp_reward(INetworkResponseListener listener)
	{
		// Sends no arguments and stores a code-200 reply under PVPReward.
		SINETCMD.Response r = new SINETCMD.Response("list_pvp_reward");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.list_pvp_reward(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Nothing in do_update_pvp_clear or do_update_pvp_fail writes this slot. It
				// changes only when this command succeeds again.
				SIINFO.Instance.SetData(SIINFO.EDataType.PVPReward, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Nothing is stored in SIINFO. The asset bundle data reaches only the listener, through
	/// r.data.
	/// </summary>
	public IEnumerator show_asset_bundle(INetworkResponseListener listener, string name)
	{
		// name is forwarded as given, and no empty or null check happens here.
		SINETCMD.Response r = new SINETCMD.Response("show_asset_bundle");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_asset_bundle(this, delegate(string value)
		{
			text = value;
		}, name));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				// r.data is the only copy this class keeps. A listener that needs the bundle
				// details later must hold on to it itself.
				r.data = response.data;
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator show_meta(INetworkResponseListener listener)
	{
		// Requests meta data. It is stored through SIINFO.Instance.Meta.SetData rather than
		// through an EDataType slot.
		SINETCMD.Response r = new SINETCMD.Response("show_meta");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_meta(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Written before SUCCESS is set, so a listener reacting to SUCCESS can read the
				// new Meta straight away.
				SIINFO.Instance.Meta.SetData(r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Whatever id is asked for, the reply is written into the same UserInfo that login fills.
	/// </summary>
	public IEnumerator show_userinfo(INetworkResponseListener listener, int id)
	{
		// id is forwarded as given. No check is made that it belongs to the logged-in user.
		SINETCMD.Response r = new SINETCMD.Response("show_userinfo");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_userinfo(this, delegate(string value)
		{
			text = value;
		}, id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Because this writes the shared UserInfo, asking for another user's id puts that
				// user's data into the record the login commands fill.
				SIINFO.Instance.UserInfo.SetData(r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// On success, sets Announcement from the field for the current language and may update
	/// isAnnouncementShown.
	/// </summary>
	public IEnumerator show_announcement(INetworkResponseListener listener)
	{
		SINETCMD.Response r = new SINETCMD.Response("show_announcement");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_announcement(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				// r.data is set before the language branches, so even if a cast below throws,
				// r.data holds the reply. The listener never receives it in that case.
				r.data = response.data;
				// Picks the message field matching the current language. If the language matches
				// none of these branches, Announcement keeps its previous value.
				if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.KR)
				{
					// The reply must carry the chosen key as a string. A missing key or a
					// non-string value throws, and the listener is never called.
					SIINFO.Instance.Announcement = (string)r.data["message"];
				}
				else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.EN)
				{
					// Each branch reads a key built from a fixed suffix. Adding a language needs a
					// new branch here and a matching key in the reply.
					SIINFO.Instance.Announcement = (string)r.data["message_en"];
				}
				else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.SP)
				{
					SIINFO.Instance.Announcement = (string)r.data["message_sp"];
				}
				else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.GM)
				{
					SIINFO.Instance.Announcement = (string)r.data["message_gm"];
				}
				else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.FR)
				{
					SIINFO.Instance.Announcement = (string)r.data["message_fr"];
				}
				else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.PT)
				{
					SIINFO.Instance.Announcement = (string)r.data["message_pt"];
				}
				else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.RS)
				{
					SIINFO.Instance.Announcement = (string)r.data["message_rs"];
				}
				else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TK)
				{
					SIINFO.Instance.Announcement = (string)r.data["message_tk"];
				}
				else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TH)
				{
					SIINFO.Instance.Announcement = (string)r.data["message_th"];
				}
				else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.JP)
				{
					SIINFO.Instance.Announcement = (string)r.data["message_jp"];
				}
				else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TW)
				{
					SIINFO.Instance.Announcement = (string)r.data["message_tw"];
				}
				// Only type 0 touches isAnnouncementShown; any other type leaves the flag as it
				// was. type must be an integer in the reply, or the cast throws.
				if ((int)r.data["type"] == 0)
				{
					// An isNewbee of exactly 1 clears the flag; any other value sets it.
					if (SIINFO.Instance.isNewbee == 1)
					{
						SIINFO.Instance.isAnnouncementShown = false;
					}
					else
					{
						SIINFO.Instance.isAnnouncementShown = true;
					}
				}
				// Reached only if every cast above worked. Worked example: lang EN, message_en
				// "Hi", type 0 and isNewbee 1 set Announcement to "Hi", set isAnnouncementShown to
				// false, then mark SUCCESS.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator show_stageinfo(INetworkResponseListener listener, int id)
	{
		// id is forwarded as given, and a code-200 reply goes to StageInfo.
		SINETCMD.Response r = new SINETCMD.Response("show_stageinfo");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_stageinfo(this, delegate(string value)
		{
			text = value;
		}, id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Each call overwrites StageInfo, so the slot describes only the stage of the
				// latest successful request.
				SIINFO.Instance.SetData(SIINFO.EDataType.StageInfo, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator show_pvp_stage_info(INetworkResponseListener listener, int id)
	{
		// id is forwarded as given, and a code-200 reply goes to PvpInfo.
		SINETCMD.Response r = new SINETCMD.Response("show_pvp_stage_info");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_pvp_stage_info(this, delegate(string value)
		{
			text = value;
		}, id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// PvpInfo is a different slot from PvpEnemyInfo and PvpRankingInfo. The PvP
				// commands do not overwrite each other's data.
				SIINFO.Instance.SetData(SIINFO.EDataType.PvpInfo, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator show_pvp_enemy_info(INetworkResponseListener listener, int id)
	{
		// id is forwarded as given, and a code-200 reply is stored under PvpEnemyInfo.
		SINETCMD.Response r = new SINETCMD.Response("show_pvp_enemy_info");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_pvp_enemy_info(this, delegate(string value)
		{
			text = value;
		}, id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Only one enemy is held at a time. A second request with another id replaces the
				// first on success.
				SIINFO.Instance.SetData(SIINFO.EDataType.PvpEnemyInfo, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// id and stage_index are only sent to the server. The reply is handed to SetMyPvpInfo as a
	/// whole.
	/// </summary>
	public IEnumerator show_pvp_my_info(INetworkResponseListener listener, int id, int stage_index)
	{
		SINETCMD.Response r = new SINETCMD.Response("show_pvp_my_info");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_pvp_my_info(this, delegate(string value)
		{
			text = value;
		}, id, stage_index));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Within this class, only this command calls SetMyPvpInfo. The other PvP commands
				// leave that data alone.
				SIINFO.Instance.SetMyPvpInfo(r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator show_pvp_enemy_team(INetworkResponseListener listener, int id)
	{
		// id is forwarded as given. The reply goes to the dedicated SetPvpEnemyTeam setter instead
		// of an EDataType slot.
		SINETCMD.Response r = new SINETCMD.Response("show_pvp_enemy_team");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_pvp_enemy_team(this, delegate(string value)
		{
			text = value;
		}, id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Written before SUCCESS is set, so a listener can read the enemy team from SIINFO
				// straight away.
				SIINFO.Instance.SetPvpEnemyTeam(r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator show_pvp_ranking_info(INetworkResponseListener listener)
	{
		// Sends no arguments and stores a code-200 reply under PvpRankingInfo.
		SINETCMD.Response r = new SINETCMD.Response("show_pvp_ranking_info");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_pvp_ranking_info(this, delegate(string value)
		{
			text = value;
		}));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Separate from SetRankingData, which show_ranking_list uses, so the two ranking
				// sources do not overwrite each other.
				SIINFO.Instance.SetData(SIINFO.EDataType.PvpRankingInfo, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// data is passed through to the server unchanged. The reply is stored as FriendInfo.
	/// </summary>
	public IEnumerator show_friend_goal(INetworkResponseListener listener, string data)
	{
		SINETCMD.Response r = new SINETCMD.Response("show_friend_goal");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_friend_goal(this, delegate(string value)
		{
			// data arrives as a string and is forwarded without change. Any format it needs is
			// built by the caller.
			text = value;
		}, data));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Only this command writes FriendInfo within this class, and only on code 200.
				SIINFO.Instance.SetData(SIINFO.EDataType.FriendInfo, r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// stage_num and data are only sent to the server. The reply goes to SetRankingData.
	/// </summary>
	public IEnumerator show_ranking_list(INetworkResponseListener listener, int stage_num, string data)
	{
		SINETCMD.Response r = new SINETCMD.Response("show_ranking_list");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_ranking_list(this, delegate(string value)
		{
			text = value;
		}, stage_num, data));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Two requests with different stage_num values both go through this setter, and
				// the reply that arrives last is what remains.
				SIINFO.Instance.SetRankingData(r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	public IEnumerator show_mail_list(INetworkResponseListener listener, int user_id)
	{
		// user_id is forwarded as given. A code-200 reply goes to SetMailItemListData.
		SINETCMD.Response r = new SINETCMD.Response("show_mail_list");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.show_mail_list(this, delegate(string value)
		{
			text = value;
		}, user_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Within this class, only this command calls SetMailItemListData. After
				// do_get_mail_reward the stored list changes only when this command runs again.
				SIINFO.Instance.SetMailItemListData(r.data);
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Only slots 0, 1 and 2 have local fields. Any other slot_id can still succeed on the server
	/// while leaving UserInfo untouched.
	/// </summary>
	public IEnumerator do_set_accessory_slot(INetworkResponseListener listener, int user_id, int slot_id, int item_list_id)
	{
		SINETCMD.Response r = new SINETCMD.Response("do_set_accessory_slot");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_set_accessory_slot(this, delegate(string value)
		{
			text = value;
		}, user_id, slot_id, item_list_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Worked example: slot_id 1 with a reply item_list_id of 57 sets accessory_slot_1
				// to 57, while slots 0 and 2 stay as they were.
				if (slot_id == 0)
				{
					// The slot takes item_list_id from the reply, not from the argument, so the
					// local value follows what the server recorded. The reply must hold it as an
					// integer.
					SIINFO.Instance.UserInfo.accessory_slot_0 = (int)r.data["item_list_id"];
				}
				else if (slot_id == 1)
				{
					SIINFO.Instance.UserInfo.accessory_slot_1 = (int)r.data["item_list_id"];
				}
				else if (slot_id == 2)
				{
					SIINFO.Instance.UserInfo.accessory_slot_2 = (int)r.data["item_list_id"];
				}
				// SUCCESS is set even for a slot_id outside 0 to 2, because the code check above
				// is the only test.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Mirrors do_set_accessory_slot for slots 0 to 2. Other slot ids leave UserInfo unchanged.
	/// </summary>
	public IEnumerator do_unset_accessory_slot(INetworkResponseListener listener, int user_id, int slot_id, int item_list_id)
	{
		SINETCMD.Response r = new SINETCMD.Response("do_unset_accessory_slot");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_unset_accessory_slot(this, delegate(string value)
		{
			text = value;
		}, user_id, slot_id, item_list_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Worked example: slot_id 2 with item_list_id 57 sets accessory_slot_2 to 0. The
				// other two slots are untouched.
				if (slot_id == 0)
				{
					// Reset to 0 whatever item_list_id was passed. The reply data is not read.
					SIINFO.Instance.UserInfo.accessory_slot_0 = 0;
				}
				else if (slot_id == 1)
				{
					SIINFO.Instance.UserInfo.accessory_slot_1 = 0;
				}
				else if (slot_id == 2)
				{
					SIINFO.Instance.UserInfo.accessory_slot_2 = 0;
				}
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Stores nothing locally. Any change the reply describes must be applied by the listener from
	/// r.data.
	/// </summary>
	public IEnumerator do_update_ap(INetworkResponseListener listener, int user_id, int is_increment)
	{
		// is_increment is forwarded as a plain int. This class reads neither it nor any AP value
		// from the reply.
		SINETCMD.Response r = new SINETCMD.Response("do_update_ap");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_update_ap(this, delegate(string value)
		{
			text = value;
		}, user_id, is_increment));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// SUCCESS means only that the server answered 200. Any new AP figure must be read
				// from r.data by the listener.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Stores nothing locally. The reply reaches only the listener.
	/// </summary>
	public IEnumerator do_begin_pvp(INetworkResponseListener listener, int user_id)
	{
		// Only user_id is sent. The listener receives whatever the server returns to start a
		// match.
		SINETCMD.Response r = new SINETCMD.Response("do_begin_pvp");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_begin_pvp(this, delegate(string value)
		{
			text = value;
		}, user_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// All arguments go to the server as passed. Nothing is stored locally, so the listener must
	/// apply r.data.
	/// </summary>
	public IEnumerator do_update_domination_clear(INetworkResponseListener listener, int user_id, int stage_num, int remained_human_num, int totalHeroHP, int remainedHeroHP, int perfectNum, int comboNum, int item_slot_0, int item_slot_1, int item_slot_2, int is_ap_by_cash)
	{
		SINETCMD.Response r = new SINETCMD.Response("do_update_domination_clear");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_update_domination_clear(this, delegate(string value)
		{
			text = value;
		}, user_id, stage_num, remained_human_num, totalHeroHP, remainedHeroHP, perfectNum, comboNum, item_slot_0, item_slot_1, item_slot_2, is_ap_by_cash));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// SUCCESS here does not update stages, rewards or AP in SIINFO. The listener has
				// to apply them from r.data.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Sends the failed run with the three item slots. Nothing is stored locally.
	/// </summary>
	public IEnumerator do_update_domination_fail(INetworkResponseListener listener, int user_id, int stage_num, int enemy_hp_ratio, int item_slot_0, int item_slot_1, int item_slot_2)
	{
		SINETCMD.Response r = new SINETCMD.Response("do_update_domination_fail");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_update_domination_fail(this, delegate(string value)
		{
			// enemy_hp_ratio is forwarded as an int with no scaling done here. Whatever range it
			// uses is set by the caller.
			text = value;
		}, user_id, stage_num, enemy_hp_ratio, item_slot_0, item_slot_1, item_slot_2));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Sends the PvP clear result. Nothing is stored locally, so the listener must apply r.data.
	/// </summary>
	public IEnumerator do_update_pvp_clear(INetworkResponseListener listener, int user_id, int enemy_user_id, int stage_num, int total_hero_hp, int remained_hero_hp, int item_slot_0, int item_slot_1, int item_slot_2)
	{
		SINETCMD.Response r = new SINETCMD.Response("do_update_pvp_clear");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_update_pvp_clear(this, delegate(string value)
		{
			// Eight values are sent in parameter order, including the enemy's user id and both
			// hero HP figures, with no local checks on their range.
			text = value;
		}, user_id, enemy_user_id, stage_num, total_hero_hp, remained_hero_hp, item_slot_0, item_slot_1, item_slot_2));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// No PvP data in SIINFO is refreshed. show_pvp_my_info must run again for
				// SetMyPvpInfo to see the result.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Sends the PvP loss with the three item slots. Nothing is stored locally.
	/// </summary>
	public IEnumerator do_update_pvp_fail(INetworkResponseListener listener, int user_id, int item_slot_0, int item_slot_1, int item_slot_2)
	{
		SINETCMD.Response r = new SINETCMD.Response("do_update_pvp_fail");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_update_pvp_fail(this, delegate(string value)
		{
			// Only user_id and the three item slots are sent. No stage number is passed for a PvP
			// loss.
			text = value;
		}, user_id, item_slot_0, item_slot_1, item_slot_2));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// The team slot in SIINFO is not updated here. Only the listener receives the reply.
	/// </summary>
	public IEnumerator do_set_team_slot(INetworkResponseListener listener, int user_id, int slot_type, int human_info_id)
	{
		SINETCMD.Response r = new SINETCMD.Response("do_set_team_slot");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_set_team_slot(this, delegate(string value)
		{
			// slot_type and human_info_id are forwarded as given, and the local team data is not
			// changed here.
			text = value;
		}, user_id, slot_type, human_info_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// A listener that shows the team must update its own copy from r.data or refetch.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// isOnceAgain is passed through to the server. User cash and items in SIINFO are not updated
	/// here.
	/// </summary>
	public IEnumerator do_purchase_item(INetworkResponseListener listener, int user_id, int shop_id, int isOnceAgain)
	{
		SINETCMD.Response r = new SINETCMD.Response("do_purchase_item");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_purchase_item(this, delegate(string value)
		{
			// isOnceAgain is an int forwarded as given. This class never reads it.
			text = value;
		}, user_id, shop_id, isOnceAgain));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Neither cash nor items change locally on SUCCESS, and ShopData is not refreshed
				// either.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// A code-200 reply always ends as SUCCESS, even when is_success is not 1. Listeners must read
	/// r.data["is_success"] to know whether the purchase went through.
	/// </summary>
	public IEnumerator do_purchase_cash(INetworkResponseListener listener, int user_id, string product_id, string signed_data, string signature)
	{
		SINETCMD.Response r = new SINETCMD.Response("do_purchase_cash");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_purchase_cash(this, delegate(string value)
		{
			text = value;
		}, user_id, product_id, signed_data, signature));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Both fields must be present with these types. Otherwise the cast throws before
				// the listener is reached.
				int isSuccess = (int)r.data["is_success"];
				// The product id is read from the reply, not from the product_id argument, so the
				// consume request names what the server confirmed.
				string productID = (string)r.data["product_id"];
				// Only an is_success of exactly 1 counts as success. A value of 0, 2 or anything
				// else takes the notice branch.
				if (isSuccess == 1)
				{
					// The waiting timer is closed on both branches before anything else is shown.
					SIUI.Instance.CloseWaitingTimer();
					// Any product id other than the four listed keeps this cash_01 value.
					ZZIABManager.ITEM_TYPE itemType = ZZIABManager.ITEM_TYPE.cash_01;
					// Worked example: a reply product_id of cash_03 maps to ITEM_TYPE.cash_03 and
					// consumes that product.
					switch (productID)
					{
					case "cash_01":
						itemType = ZZIABManager.ITEM_TYPE.cash_01;
						break;
					case "cash_02":
						itemType = ZZIABManager.ITEM_TYPE.cash_02;
						break;
					case "cash_03":
						itemType = ZZIABManager.ITEM_TYPE.cash_03;
						break;
					case "cash_04":
						itemType = ZZIABManager.ITEM_TYPE.cash_04;
						break;
					}
					// Cash is not changed in this method. The only cash update here is in
					// do_consume_product.
					ZZIABManager.Instance.ConsumeProduct(itemType);
				}
				else
				{
					// No ConsumeProduct call is made on this path, so ZZIABManager is not told
					// about the product.
					SIUI.Instance.CloseWaitingTimer();
					// OpenNoticeWindow returns a GameObject. The UINoticeWindow component on it is
					// set up only after it is open.
					GameObject goUI = SIUI.Instance.OpenNoticeWindow();
					UINoticeWindow noti = goUI.GetComponent<UINoticeWindow>();
					// The notice text comes from fixed langList indices shared with
					// do_consume_product. These indices must stay in step with the language table.
					noti.SetTitle(SILANGUAGE.Instance.langList[0]);
					noti.SetDesc(SILANGUAGE.Instance.langList[102]);
					// Style One gives the window a single button, whose label comes from SetYes.
					noti.SetStyle(UINoticeWindow.EStyle.One);
					noti.SetYes(SILANGUAGE.Instance.langList[20]);
				}
				// SUCCESS here only means the server answered with 200.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Like do_purchase_cash, but on is_success 1 it also updates the local cash and refreshes the
	/// top menu.
	/// </summary>
	public IEnumerator do_consume_product(INetworkResponseListener listener, int user_id, string product_id, string signed_data, string signature)
	{
		SINETCMD.Response r = new SINETCMD.Response("do_consume_product");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_consume_product(this, delegate(string value)
		{
			text = value;
		}, user_id, product_id, signed_data, signature));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// All three fields are read before is_success is checked. Even a failed consume
				// must carry an integer cash value and a string product_id, or a cast throws.
				int isSuccess = (int)r.data["is_success"];
				// The server's cash value replaces the local one. Nothing is added on this side.
				int cash = (int)r.data["cash"];
				// productID is read but never used in this method.
				string productID = (string)r.data["product_id"];
				// Worked example: is_success 1 and cash 300 show the success notice, set
				// UserInfo.cash to 300 whatever it held, then redraw the top menu.
				if (isSuccess == 1)
				{
					SIUI.Instance.CloseWaitingTimer();
					GameObject goUI = SIUI.Instance.OpenNoticeWindow();
					UINoticeWindow noti = goUI.GetComponent<UINoticeWindow>();
					// The success notice uses langList entry 103, and the failure branch uses
					// entry 102, the same entry as do_purchase_cash's failure.
					noti.SetTitle(SILANGUAGE.Instance.langList[0]);
					noti.SetDesc(SILANGUAGE.Instance.langList[103]);
					noti.SetStyle(UINoticeWindow.EStyle.One);
					noti.SetYes(SILANGUAGE.Instance.langList[20]);
					// Assigned after the notice opens but before the menu reset.
					SIINFO.Instance.UserInfo.cash = cash;
					// Runs after cash is assigned, so the top menu redraws with the new amount.
					SIUI.Instance.TopMenuResetInfo();
				}
				else
				{
					// Failure path: the timer closes and a notice opens, but UserInfo.cash and the
					// top menu are left unchanged.
					SIUI.Instance.CloseWaitingTimer();
					GameObject goUI2 = SIUI.Instance.OpenNoticeWindow();
					UINoticeWindow noti2 = goUI2.GetComponent<UINoticeWindow>();
					noti2.SetTitle(SILANGUAGE.Instance.langList[0]);
					noti2.SetDesc(SILANGUAGE.Instance.langList[102]);
					noti2.SetStyle(UINoticeWindow.EStyle.One);
					noti2.SetYes(SILANGUAGE.Instance.langList[20]);
				}
				// As in do_purchase_cash, SUCCESS reflects code 200 only. The purchase outcome is
				// in r.data["is_success"].
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Stores nothing locally. The reply reaches only the listener.
	/// </summary>
	public IEnumerator do_revive(INetworkResponseListener listener, int user_id)
	{
		// Only user_id is sent, and no hero or AP state in SIINFO changes here.
		SINETCMD.Response r = new SINETCMD.Response("do_revive");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_revive(this, delegate(string value)
		{
			text = value;
		}, user_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// The listener must apply any cost or revived state from r.data itself.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// code is sent as given. The coupon result is available only to the listener, through r.data.
	/// </summary>
	public IEnumerator do_check_coupon(INetworkResponseListener listener, int user_id, string code)
	{
		// code is forwarded as typed, and no trimming or case change happens here.
		SINETCMD.Response r = new SINETCMD.Response("do_check_coupon");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_check_coupon(this, delegate(string value)
		{
			text = value;
		}, user_id, code));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// A coupon the server rejects comes back as FAILED or NO_DATA with the server's
				// msg, which the listener can show.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// HumanOwned and HumanInfo in SIINFO are not updated here. Only the listener sees the result.
	/// </summary>
	public IEnumerator do_human_powerup(INetworkResponseListener listener, int user_id, int target_human_list_id, int src_human_list_id)
	{
		// The target and source ids are forwarded in that order. Swapping them would power up the
		// wrong human, and nothing here checks them.
		SINETCMD.Response r = new SINETCMD.Response("do_human_powerup");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_human_powerup(this, delegate(string value)
		{
			text = value;
		}, user_id, target_human_list_id, src_human_list_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// SUCCESS leaves HumanOwned stale until list_human_owned runs again.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// Same as do_human_powerup: the listener receives the result, and SIINFO is left unchanged.
	/// </summary>
	public IEnumerator do_human_evolve(INetworkResponseListener listener, int user_id, int target_human_list_id, int src_human_list_id)
	{
		// Same argument order as do_human_powerup: target first, then source.
		SINETCMD.Response r = new SINETCMD.Response("do_human_evolve");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_human_evolve(this, delegate(string value)
		{
			text = value;
		}, user_id, target_human_list_id, src_human_list_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// HumanOwned and HumanInfo keep their old content until the list commands run
				// again.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// The sold human is not removed from SIINFO here. The reply reaches only the listener.
	/// </summary>
	public IEnumerator do_sell_human(INetworkResponseListener listener, int user_id, int human_list_id)
	{
		// human_list_id is forwarded as given, and no local ownership check is made.
		SINETCMD.Response r = new SINETCMD.Response("do_sell_human");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_sell_human(this, delegate(string value)
		{
			text = value;
		}, user_id, human_list_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// Any money gained from the sale reaches only r.data. UserInfo is not touched.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// The mail list in SIINFO is not updated here. The listener receives the reward data.
	/// </summary>
	public IEnumerator do_get_mail_reward(INetworkResponseListener listener, int mail_id)
	{
		// Only mail_id is sent, with no user_id, unlike show_mail_list.
		SINETCMD.Response r = new SINETCMD.Response("do_get_mail_reward");
		r.valid = ENetworkResponseType.PROCCESSING;
		string text = string.Empty;
		yield return base.StartCoroutine(SINET.Instance.do_get_mail_reward(this, delegate(string value)
		{
			text = value;
		}, mail_id));
		UnityEngine.Debug.Log(r.cmd + ": " + text);
		if (text != string.Empty)
		{
			SINET.Response response = JsonMapper.ToObject<SINET.Response>(text);
			r.code = response.code;
			r.msg = response.msg;
			if (response.code == SINET.CODE_MSG_OK)
			{
				r.data = response.data;
				// The claimed reward is applied nowhere in SIINFO by this class. The listener must
				// act on r.data.
				r.valid = ENetworkResponseType.SUCCESS;
			}
			else
			{
				r.valid = ENetworkResponseType.FAILED;
				if (response.code == SINET.CODE_MSG_NO_DATA)
				{
					r.valid = ENetworkResponseType.NO_DATA;
				}
			}
		}
		else if (text.Equals("TIMEOUT"))
		{
			r.valid = ENetworkResponseType.TIMEOUT;
		}
		else
		{
			r.valid = ENetworkResponseType.ERROR;
		}
		if (listener != null)
		{
			listener.HandleResponse(r);
		}
		yield break;
	}

	/// <summary>
	/// The result handed to listeners. The constructor sets code to 200, and only a parsed reply
	/// overwrites it. An ERROR result therefore still reports code 200, so listeners should check
	/// valid rather than code.
	/// </summary>
	public class Response : INetworkResponse
	{
		/// <summary>
		/// Every command builds a fresh Response, so no result is shared or reused between two
		/// calls.
		/// </summary>
		public Response(string cmd)
		{
			this.code = SINET.CODE_MSG_OK;
			this.cmd = cmd;
			// msg starts as an empty string, not null, so a listener can show GetMSG on an ERROR
			// result without a null check.
			this.msg = string.Empty;
			// Stays null on every non-200 outcome, including ERROR, where no reply was parsed at
			// all.
			this.data = null;
			// NONE is replaced by PROCCESSING right after construction in every command of this
			// class.
			this.valid = ENetworkResponseType.NONE;
		}

		/// <summary>
		/// Explicit interface implementations: these getters are reachable only through an
		/// INetworkResponse reference. Code in this class writes the public fields directly.
		/// </summary>
		int INetworkResponse.GetCODE()
		{
			return this.code;
		}

		string INetworkResponse.GetCMD()
		{
			return this.cmd;
		}

		string INetworkResponse.GetMSG()
		{
			return this.msg;
		}

		object INetworkResponse.GetData()
		{
			return this.data;
		}

		ENetworkResponseType INetworkResponse.GetValid()
		{
			return this.valid;
		}

		public int code;

		/// <summary>
		/// Set once in the constructor and never changed afterwards by this class.
		/// </summary>
		public string cmd;

		/// <summary>
		/// Holds the server's msg for any parsed reply, so a FAILED result usually carries the
		/// server's explanation.
		/// </summary>
		public string msg;

		/// <summary>
		/// Null unless the reply had code 200.
		/// </summary>
		public JsonData data;

		/// <summary>
		/// Listeners see it only after one of the outcome branches has replaced PROCCESSING.
		/// </summary>
		public ENetworkResponseType valid;
	}

	/// <summary>
	/// Backing field for Instance. Being static, it stays set across scene loads, together with the
	/// object it points to.
	/// </summary>
	private static SINETCMD instance;
}
