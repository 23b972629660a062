/*
 * Mail box window. Awake finds its parts by child name, and Start fills the localized title and
 * the no-mail message and builds the list. GenerateMailItem rebuilds one UIMailItem row per entry
 * of SIINFO's mail list. Rows call GenerateMailItem again when the mail list refresh after a claim
 * comes back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMailBox : MonoBehaviour 
{
	private GameObject goIconPanelMail;
	public GameObject pivotMailList;
	public UIScrollView scrollViewMail;
	public List<UIMailItem> listIcons = new List<UIMailItem>();
	
	public UILabel msg;
	
	public UILabel title;
	
	// Use this for initialization
	void Awake () 
	{
		OnGetChildObject (this.gameObject);
	}
	
	void Start()
	{
		title.text = SILANGUAGE.Instance.langList[65];
		msg.text = SILANGUAGE.Instance.langList[66];
		
		GenerateMailItem();
	}
	
	void ClearList()
	{
		foreach(UIMailItem icon in listIcons){
			Destroy(icon.gameObject);
		}
		
		listIcons.Clear();
	}
	
	/// <summary>
	/// Resets the scroll view 0.1 s after the rows are spawned rather than in the same frame.
	/// </summary>
	IEnumerator LateScrollBar()
	{
		yield return new WaitForSeconds(0.1f);
		scrollViewMail.ResetPosition();
	}
	
	public void GenerateMailItem()
	{
		// The icon panel is switched on before rows are spawned under it.
		goIconPanelMail.SetActive(true);
		
		ClearList();
		
		int count = 0;
		
		foreach(SIDEFINE.MailItem mailItem in SIINFO.Instance.MailItemList)
		{
			// At most 30 rows are built, and row n sits at y = -70 - 140n; for example, the third
			// row (n = 2) sits at -350.
			if(count >= 30)
				break;
			
			GameObject newIcon;
			UIMailItem newIconScript;
			
			float posY = 0;
			posY = -70f + (count * -140f);
			
			newIcon = Instantiate(Resources.Load("UI/UIInformation/UIMailItem")) as GameObject;
			newIcon.transform.parent = pivotMailList.transform;
			newIcon.transform.localPosition = new Vector3(0,  posY, 0);
			newIcon.transform.localEulerAngles = Vector3.zero;
			newIcon.transform.localScale = Vector3.one;
			newIconScript = newIcon.GetComponent<UIMailItem>();
			newIconScript.SetMailItem(mailItem);
			listIcons.Add(newIconScript);
			
			count += 1;
		}
		
		// The no-mail message shows only when no row was built.
		if(count <= 0){
			msg.gameObject.SetActive(true);
		} else {
			msg.gameObject.SetActive(false);
		}
		
		StartCoroutine(LateScrollBar());
	}
	
	/// <summary>
	/// Plays the close sound and asks SIUI to close the mail box.
	/// </summary>
	void OnClickExit() {
		SISOUND.Instance.Play (SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume, 1, 0);
		SIUI.Instance.CloseUI(SIUI.EOpenUIType.MailBoxUI);
	}
	
	/// <summary>
	/// Matches every transform under the object, the object itself included, by name, and a matched
	/// child overwrites the public fields assigned in the inspector.
	/// </summary>
	void OnGetChildObject( GameObject obj )
	{
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		
		foreach( Transform t in children )
		{
			switch( t.name ){
			case "IconPanelMail":
				goIconPanelMail = t.gameObject;
				break;
				
			case "ClipPanelMail":
				pivotMailList = t.gameObject;
				scrollViewMail = t.gameObject.GetComponent<UIScrollView>();
				break;
				
			case "Msg":
				msg = t.GetComponent<UILabel>();
				break;
				
			case "LabelTitle":
				title = t.GetComponent<UILabel>();
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
