/*
 * Shows a ranking list of at most nine players, each row built from an IconRankingTemplate prefab.
 * UIRanking.SetActive(true) clears the old rows and instantiates one row per entry of the shared
 * ranking info, showing a message label instead when there are none. Each row sets its name, rank
 * sprite and score at once. For rows whose name is not guest, it also downloads a profile picture
 * into a texture it owns and destroys along with itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IconRankingTemplate : MonoBehaviour 
{
	private	string		m_facebook_id;
	private	UILabel		m_name;
	private	UITexture	m_profile;
	private	UISprite	m_rank;
	private	UILabel		m_score;
	
	private Texture2D	m_profileTexture;
		
	public IconRankingTemplate()
	{
	}
	
	public	void	SetRankingInfo( SIDEFINE.RankingInfo			rankingInfo		)
	{		
		m_facebook_id			=	rankingInfo.facebook_id;
		
		m_name.text				=	rankingInfo.name;
		
		// The rank is zero-padded to two digits to pick a sprite: rank 3 gives Battle_03_S, and
		// rank 12 gives Battle_12_S.
		m_rank.spriteName		=	"Battle_" + string.Format( "{0:00}", rankingInfo.rank ) + "_S";
		
		m_score.text			=	SIUTIL.Instance.ConvertComma( rankingInfo.score );
	
		// A 60x60 texture is made for every row. OnDestroy frees it, since textures created at
		// runtime are not freed with the GameObject.
		m_profileTexture		=	new Texture2D( 60, 60 );
		
		// Guest rows skip the download and keep the profile widget's existing texture.
		if ( rankingInfo.name != "guest" )
		{
			StartCoroutine( SetProfile( m_facebook_id ) );
			// The texture is assigned before the download finishes, so the picture appears once
			// LoadImageIntoTexture fills that same object.
			m_profile.mainTexture	=	m_profileTexture;
		}
	}
	
	IEnumerator SetProfile(string fb_id) 
	{		
	    WWW url = new WWW("http://graph.facebook.com/" + fb_id + "/picture");
	    // Waits until the request completes. LoadImageIntoTexture then replaces the texture's
	    // pixels and size with the downloaded image.
	    yield return url;
	    url.LoadImageIntoTexture(m_profileTexture);
	    url.Dispose();
	}

	void OnDestroy()
	{
		Destroy(m_profileTexture);
	}
		
	private	void	OnGetChildObject( GameObject obj )
	{
		Transform[] childs = obj.GetComponentsInChildren<Transform>();
		foreach (Transform c in childs)
		{
            switch (c.name)
            {			
			case "Name":	
				m_name = c.GetComponent<UILabel>();
				break;					
			case "Profile":
				m_profile = c.GetComponent<UITexture>();
				break;
			case "Ranking":	
				m_rank = c.GetComponent<UISprite>();
				break;	
			case "Score":	
				m_score = c.GetComponent<UILabel>();
				break;
            }
        }
    }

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


public class UIRanking : MonoBehaviour 
{
	private	GameObject 			goIconPanelRanking;	
	public	GameObject 			pivotRankingList;
	public	UIScrollView 		scrollViewRanking;
	
	public	UILabel		msg;
	public	UILabel		title;
	

	public List< IconRankingTemplate > listIcons = new List< IconRankingTemplate >();
	
	public UIRanking() : base()
	{
	}

	public void	SetActive( bool isActive )
	{
		gameObject.SetActive(isActive);
		
		if ( isActive == true )
		{
			GenerateRanking();	
		}
	}
	
	private void ClearList() 
	{
		foreach( IconRankingTemplate item in listIcons)
		{
			Destroy( item.gameObject );
		}
		listIcons.Clear();
	}
	
	private	IEnumerator LateScrollBar()
	{		
		yield return new WaitForSeconds( 0.1f );
		
		scrollViewRanking.ResetPosition() ;
	}
	
	private	void	GenerateRanking()
	{
		goIconPanelRanking.SetActive( true );
		ClearList();
		
		
		int index = 0;
		foreach( var item in SIINFO.Instance.RankingInfo )
		{					
			// At most nine rows are built; further entries are skipped.
			if (index >= 9)
			{
				break;
			}
			
			// Rows step down by 60 from -110 at x 255: index 0 sits at -110 and index 8 at -590.
			float dy = -110 + (index * -60);			
			
			GameObject goIconRankingTemplate = Instantiate(Resources.Load("UI/Ranking/IconRankingTemplate")) as GameObject;
			goIconRankingTemplate.transform.parent = pivotRankingList.transform;
			goIconRankingTemplate.transform.localPosition = new Vector3(255, dy, 0);
			goIconRankingTemplate.transform.localEulerAngles = Vector3.zero;
			goIconRankingTemplate.transform.localScale = Vector3.one;
			
			IconRankingTemplate iconRankingTemplate = goIconRankingTemplate.GetComponent<IconRankingTemplate>();
			iconRankingTemplate.SetRankingInfo( item );
			listIcons.Add( iconRankingTemplate );
			
			++index;
		}
		
		// With no entries, only the message label is shown.
		if (index <= 0)
		{
			msg.gameObject.SetActive(true);
		}
		else
		{
			msg.gameObject.SetActive(false);
		}

		StartCoroutine( LateScrollBar() );
	}
	
	void OnClickExit()
	{	
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume, 1.0f);
		
		SetActive( false );
	}
	
	private	void	OnGetChildObject( GameObject obj )
	{
		Transform[] childs = obj.GetComponentsInChildren<Transform>();
		foreach (Transform c in childs)
		{
            switch (c.name)
            {			
			case "IconPanelRanking":	
				goIconPanelRanking = c.gameObject;
				break;			
			case "ClipPanelRanking":		
				pivotRankingList = c.gameObject;				
				scrollViewRanking = c.GetComponent<UIScrollView>();
				break;	
				
			case "Msg":	
				msg = c.GetComponent<UILabel>();
				// Texts come from the language list once, at Awake.
				msg.text = SILANGUAGE.Instance.langList[99];
				break;					
			case "Title":
				title = c.GetComponent<UILabel>();
				title.text = SILANGUAGE.Instance.langList[92];
				break;	
            }
        }
    }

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
