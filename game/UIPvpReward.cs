/*
 * Shows the PvP reward panel as a scrolling list with one item per entry of the shared reward
 * dictionary. Every show through SetActive(true) rebuilds the list, destroying the previous items
 * first. Hiding leaves the items in place until the next show. Awake wires the icon panel and the
 * clip panel by child name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIPvpReward : MonoBehaviour 
{
	public GameObject 	goIconPanelReward;	
	public GameObject 	pivotRewardList;
	public UIScrollView scrollViewReward;
	
	public List<UIPvpRewardItem> listIcons = new List< UIPvpRewardItem >();
	
	public UIPvpReward() : base()
	{
	}

	public void SetActive(bool isActive)
	{
		// The object is activated before building, so the coroutine started at the end of
		// GenerateReward can run; StartCoroutine fails on an inactive object.
		gameObject.SetActive(isActive);
		
		if (isActive == true)
		{
			GenerateReward();
		}	
	}
	
	public void OnClickExit()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume, 1.0f);
		
		SetActive(false);
	}
		
	private void ClearList() 
	{
		foreach( UIPvpRewardItem item in listIcons)
		{
			Destroy( item.gameObject );
		}
		listIcons.Clear();
	}
	
	private IEnumerator LateScrollBar()
	{		
		yield return new WaitForSeconds(0.1f);
		scrollViewReward.ResetPosition();
	}
	
	private void GenerateReward()
	{
		goIconPanelReward.SetActive(true);
		ClearList();

		int index = 0;
		foreach( var item in SIINFO.Instance.DictPvpRewardData)
		{					
			// Items step down by 140 from -70: index 0 sits at -70, index 1 at -210 and index 2 at
			// -350. The order follows the dictionary's enumeration.
			float dy = -70 + (index * -140);
			
			GameObject goUIPvpRewardItem = Instantiate(Resources.Load("UI/UIPvp/UIPvpRewardItem")) as GameObject;
			goUIPvpRewardItem.transform.parent = pivotRewardList.transform;
			goUIPvpRewardItem.transform.localPosition = new Vector3(0, dy, 0);
			goUIPvpRewardItem.transform.localEulerAngles = Vector3.zero;
			goUIPvpRewardItem.transform.localScale = Vector3.one;
			
			UIPvpRewardItem uiPvpRewardItem = goUIPvpRewardItem.GetComponent<UIPvpRewardItem>();
			uiPvpRewardItem.SetReward(item.Value);
			listIcons.Add( uiPvpRewardItem );
			
			++index;
		}
	
		StartCoroutine( LateScrollBar() );
	}
	
	private void OnGetChildObject(GameObject obj)
	{
		Transform[] childs = obj.GetComponentsInChildren<Transform>();
		foreach (Transform c in childs)
		{
            switch (c.name)
            {	
			case "IconPanelReward":	
				goIconPanelReward = c.gameObject;
				break;		
	
			case "ClipPanelReward":		
				pivotRewardList = c.gameObject;
				scrollViewReward = c.GetComponent<UIScrollView>();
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
