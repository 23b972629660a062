/*
 * Runs the login screen and decides when to move on to the loading scene. Awake finds the login
 * form, reads the stored user id and shows or hides the form depending on whether a Facebook
 * session is valid. On the Facebook path, a "me" graph request starts the server login; its
 * response triggers a friends fetch, and that sets the ready flag. On the guest path, a button
 * tween opens a confirmation window, and a Yes sends login_guest, whose response sets the ready
 * flag. Update loads the next scene once the ready flag is set and a language has been saved.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILogin : MonoBehaviour, INetworkResponseListener
{
    public GameObject UITerms;
    public GameObject UILanguage;
    private int m_userid;
	
	private static UILogin	s_instance;
	private GameObject		m_goLoginForm;
	
	private bool 			m_isLoggedIn;

    private bool m_isLoadingReady;
	
	#region Function.INetworkResponseListener
	/// <summary>
	/// Dispatches on the command name, and a command acts only when its validity is SUCCESS; any
	/// other command falls through the switch untouched.
	/// </summary>
	void INetworkResponseListener.HandleResponse(INetworkResponse response)
	{
		string cmd = response.GetCMD( );
		
		LitJson.JsonData data = response.GetData( ) as LitJson.JsonData;
		ENetworkResponseType valid = response.GetValid( );
		
		switch( cmd )
		{
		case "login_facebook":
            if (valid == ENetworkResponseType.SUCCESS)
            {
        		SIUI.Instance.CloseWaitingTimer( );
                SIINFO.Instance.isNewbee = (int)data["is_newbee"];
                // In the editor the friends fetch is skipped, so the ready flag is set here; on a
                // device, readiness waits for OnGetFriendsFromFacebook.
                if(Application.isEditor) {
                    PlayerPrefs.SetInt("user_id", (int)data["id"]);
                    m_isLoadingReady = true;
                } else {
                    Facebook.instance.getFriends( OnGetFriendsFromFacebook );
                }
            }
			
			break;
		case "login_guest":
            if (valid == ENetworkResponseType.SUCCESS)
            {
                SIINFO.Instance.isNewbee = (int)data["is_newbee"];
                // The saved id is read back into m_userid by the next Awake, so a later login
                // sends it instead of -1.
                PlayerPrefs.SetInt("user_id", (int)data["id"]);
        		
        		SIUI.Instance.CloseWaitingTimer( );
                m_isLoadingReady = true;
            }
			
			break;
		}
	}
	#endregion
	
	// singleton instance access point for PopupView
	public static UILogin Instance( )
	{
		return s_instance;
	}
	
	public void LoadLoadingScene()
	{
		SILOADING.Instance.LoadAsync( SIDEFINE.ESceneType.Loading );
	}
	
	private void OnClickGuest( GameObject go )
	{
		// A tween that is still enabled means a click is already running, so repeated clicks
		// during it are dropped.
		TweenScale playtween = go.GetComponent<TweenScale>( );
		if( playtween.enabled )
		{
			return;
		}

		playtween.ResetToBeginning( );
		playtween.PlayForward( );
	}
	
	public void OnGuestTweenFinished()
	{
        // Entries 0 and 1 of langList fill the title and description, and the subscription routes
        // the chosen button to ConfirmLoginGuest.
        GameObject noticeWindow = SIUI.Instance.OpenNoticeWindow();
        UINoticeWindow uiNoticeWindow = noticeWindow.GetComponent<UINoticeWindow>();
        uiNoticeWindow.SetTitle(SILANGUAGE.Instance.langList[0]);
	    uiNoticeWindow.SetDesc(SILANGUAGE.Instance.langList[1]);
		uiNoticeWindow.Confirm += ConfirmLoginGuest;
	}
	
	private void ConfirmLoginGuest( UINoticeWindow.EType type )
	{
		// No only returns, because the window destroys itself after raising Confirm.
		if( type == UINoticeWindow.EType.No )
		{
			return;
		}
		
		if( type == UINoticeWindow.EType.Yes )
		{
            // login as a guest
            if (Application.isEditor)
            {
                // The editor always sends the fixed id 74, while device builds send m_userid,
                // which is -1 when no id was ever stored.
                StartCoroutine(SINETCMD.Instance.login_guest(this, 74));
            }
            else
            {
                StartCoroutine(SINETCMD.Instance.login_guest(this, m_userid));
            }
		}
	}
	
	private void OnClickLogin( GameObject go )
	{
		TweenScale playtween = go.GetComponent<TweenScale>( );
		if( playtween.enabled )
		{
			return;
		}

        playtween.ResetToBeginning( );
		playtween.PlayForward( );
	}
	
	public void OnLoginTweenFinished()
	{
        // Asks only for the email read permission, which OnGetMeFromFacebook reads when it is
        // present.
        FacebookAndroid.loginWithReadPermissions( new string[] { "email" } );
	}
	
	public void SetLoginStatus(bool isLoggedIn)
	{
		// A valid session hides the form and starts the server login through the "me" request;
		// otherwise the form stays visible for a manual login.
		m_isLoggedIn = isLoggedIn;
		if(m_isLoggedIn)
		{
            m_goLoginForm.SetActive( false );
            Facebook.instance.graphRequest("me", OnGetMeFromFacebook);
		}
		else
		{
			m_goLoginForm.SetActive( true );
		}
	}
	
	private void OnGetChildObject( GameObject obj )
	{
		// The array also contains obj itself, and the last transform named "LoginForm" wins. If
		// none is found, m_goLoginForm stays null, which SetLoginStatus cannot handle.
		Transform[] transArray = obj.GetComponentsInChildren<Transform>( );
		foreach( Transform child in transArray )
		{
			switch( child.name )
			{
			case "LoginForm":
				m_goLoginForm = child.gameObject;
				break;
			}
		}
	}
	
	private void Awake( )
	{
		s_instance = this;
		
		// The form lookup has to run before SetLoginStatus below, which toggles that form.
		OnGetChildObject( this.gameObject );
        m_userid = PlayerPrefs.GetInt("user_id");
        // GetInt returns 0 for a missing key, so on a fresh install 0 becomes -1 and login sends
        // -1.
        if (m_userid == 0) m_userid = -1;

        SetLoginStatus(FacebookAndroid.isSessionValid());
	}
	
	private void Start()
	{
        if (PlayerPrefs.HasKey("LANGUAGE"))
		{
			int lang = PlayerPrefs.GetInt("LANGUAGE");
			// Stored values 1 through 11 each pick a language; any other value leaves the current
			// language as it is and opens no picker.
			switch( lang )
			{
			    case 1: SILANGUAGE.Instance.SetLanguage( SILANGUAGE.LANG.KR ); break;
			    case 2: SILANGUAGE.Instance.SetLanguage( SILANGUAGE.LANG.EN ); break;
			    case 3: SILANGUAGE.Instance.SetLanguage( SILANGUAGE.LANG.SP ); break;
			    case 4: SILANGUAGE.Instance.SetLanguage( SILANGUAGE.LANG.GM ); break;
			    case 5: SILANGUAGE.Instance.SetLanguage( SILANGUAGE.LANG.FR ); break;
			    case 6: SILANGUAGE.Instance.SetLanguage( SILANGUAGE.LANG.PT ); break;
			    case 7: SILANGUAGE.Instance.SetLanguage( SILANGUAGE.LANG.RS ); break;
			    case 8: SILANGUAGE.Instance.SetLanguage( SILANGUAGE.LANG.TK ); break;
			    case 9: SILANGUAGE.Instance.SetLanguage( SILANGUAGE.LANG.TH ); break;
                case 10: SILANGUAGE.Instance.SetLanguage(SILANGUAGE.LANG.JP); break;
                case 11: SILANGUAGE.Instance.SetLanguage(SILANGUAGE.LANG.TW); break;
			}
		}
        else
        {
            // With no saved language, the picker is spawned under the Panel of CameraDepth20. If
            // that panel is missing, it stays at the scene root with its default transform.
            this.UILanguage = Instantiate(Resources.Load("UI/UIEtc/UILanguage")) as GameObject;
            Transform panel = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");

            if (panel)
            {
                this.UILanguage.transform.parent = panel;
                this.UILanguage.transform.localPosition = new Vector3(0f, -40f, 0f);
                this.UILanguage.transform.localScale = Vector3.one;
                this.UILanguage.transform.localEulerAngles = Vector3.zero;
            }
        }
    }
	
	private void Update()
	{
		// Escape, the Android back key, quits the app from this screen.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
	        Application.Quit();

		}
        // Both the finished login and a saved language are needed; while both hold, the load is
        // requested again on every frame.
        if (m_isLoadingReady && PlayerPrefs.HasKey("LANGUAGE"))
        {
            LoadLoadingScene();
        }

	}
	
	private void OnGetMeFromFacebook( string error, object result )
	{
        int userid = m_userid;
        
	    // An error is only logged, so no waiting timer opens and no server login starts.
	    if( error != null )
		{
			Debug.LogError( error );
		}
	    else
		{
			Prime31.Utils.logObject( result );
			
            string fbid;
            string fbname;
            string email;

            // An account that shares no email sends an empty one.
            Dictionary<string, object> data = result as Dictionary<string, object>;

            fbid = data["id"].ToString();
            fbname = data["name"].ToString();
            // The id and name keys are required, and indexing throws if either is absent; a
            // missing email becomes an empty string.
            email = data.ContainsKey("email") ? data["email"].ToString() : string.Empty;
            
            // HandleResponse closes this timer when the login succeeds.
            SIUI.Instance.OpenWaitingTimer();

            StartCoroutine(SINETCMD.Instance.login(this, userid, fbid, fbname, email));
	    }
	}
	
	private void OnGetFriendsFromFacebook( string error, object result )
	{
        Prime31.Utils.logObject("OnGetFriends");

        if (error != null)
        {
            Debug.LogError(error);
        }
        else
        {
            Dictionary<string, object> data = result as Dictionary<string, object>;
            List<object> friends = data["data"] as List<object>;

            // Clearing first keeps a repeated fetch from adding stale entries, and Add throws if
            // the same id appears twice in one list.
            SIINFO.Instance.DictFriendInfo.Clear();
            foreach (object friend in friends)
            {
                Dictionary<string, object> friendData = friend as Dictionary<string, object>;
                SIDEFINE.FriendInfo info = new SIDEFINE.FriendInfo(friendData["id"].ToString(), friendData["name"].ToString());

                SIINFO.Instance.DictFriendInfo.Add(friendData["id"].ToString(), info);
            }
        }

        // The flag is set even after an error, so loading goes on with an empty or old friends
        // list.
        m_isLoadingReady = true;
	}
}
