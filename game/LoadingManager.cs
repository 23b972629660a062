/*
 * Drives the loading scene: it syncs game info, waits until the atlas is also ready, hides the
 * loading bar, and then either stops the player with a notice or turns on the start button. A
 * maintenance flag, or a server version that differs from SIINFO.SERVERVERSION, opens a one-button
 * notice whose Yes quits the application. Otherwise the start label and its collider are enabled,
 * and clicking start loads the start menu. Escape quits at any time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingManager : MonoBehaviour 
{
	void Awake () 
    {
		labelGuide.text = SILANGUAGE.Instance.langList[134];
		labelStart.text = SILANGUAGE.Instance.langList[37];
	}
	
	IEnumerator Start () 
    {
        // Frees assets that nothing references any more before the sync begins.
        Resources.UnloadUnusedAssets();
        
        yield return StartCoroutine(SIINFO.Instance.Sync(false));
        
        // The finished Sync coroutine is not enough on its own: this loop checks once per frame
        // until both the sync flag and the atlas report ready, and it has no timeout.
        while (true)
        {
            if(SIINFO.Instance.SyncReady && SIATLAS.Instance.Ready)
                break;
            yield return null;
        }
        
        if (Application.platform == RuntimePlatform.Android)
        {
            ZZIABManager.Instance.QueryInventory();
        }
        
        GameObject goLoadingBar = GameObject.FindGameObjectWithTag("LoadingBar");
        GameObject goLoadingBase = GameObject.FindGameObjectWithTag("LoadingBarBase");
        GameObject goLoadingTop = GameObject.FindGameObjectWithTag("LoadingBarTop");
        
        // Only the bar is checked for existence; when it is found, the base and top objects are
        // expected to exist as well.
        if(goLoadingBar)
        {
            goLoadingBar.SetActive(false);
            goLoadingBase.SetActive(false);
            goLoadingTop.SetActive(false);
        }
        
        labelGuide.gameObject.SetActive(false);
        
        if(SIINFO.Instance.Meta.maintain == 1)
        {
            GameObject goUI = SIUI.Instance.OpenNoticeWindow();
            UINoticeWindow noti = goUI.GetComponent<UINoticeWindow>();
            noti.SetTitle(SILANGUAGE.Instance.langList[0]);
            noti.SetDesc(SILANGUAGE.Instance.langList[108] + SIINFO.Instance.Meta.maintain_end_time);
            noti.SetStyle(UINoticeWindow.EStyle.One);
            noti.SetYes(SILANGUAGE.Instance.langList[20]);
            noti.Confirm += ConfirmQuit;
            
            yield return null;
        }
        else if(SIINFO.Instance.Meta.server_version != SIINFO.SERVERVERSION)
        {
            GameObject goUI = SIUI.Instance.OpenNoticeWindow();
            UINoticeWindow noti = goUI.GetComponent<UINoticeWindow>();
            noti.SetTitle(SILANGUAGE.Instance.langList[0]);
            noti.SetDesc(SILANGUAGE.Instance.langList[109]);
            noti.SetStyle(UINoticeWindow.EStyle.One);
            noti.SetYes(SILANGUAGE.Instance.langList[20]);
            noti.Confirm += ConfirmExit;
        }
        else
        {
            this.labelStart.gameObject.SetActive(true);
            // The collider is enabled only in this branch, so the start label can be clicked only
            // when neither notice was opened.
            this.boxCollider.enabled = true;
        }
        
	}
	
	void ConfirmExit(UINoticeWindow.EType type)
    {
        if(type == UINoticeWindow.EType.Yes)
        {
            Application.Quit();
        }
	}
    
    void ConfirmQuit(UINoticeWindow.EType type)
    {
        if(type == UINoticeWindow.EType.Yes)
        {
            Application.Quit();
        }
	}
    
    void OnClickStart(GameObject go)
    {
        SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.StartMenu);
    }
    
    public UILabel labelGuide;
    public UILabel labelStart;
    public BoxCollider boxCollider;
    
    void Update()
    {
        //Escape
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
