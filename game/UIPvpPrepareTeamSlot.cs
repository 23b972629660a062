/*
 * Shows a unit's icon with one to six star sprites beneath it for a grade. Awake takes the icon
 * sprite from this object and collects the star sprites from children named Star01 to Star06, in
 * the order the hierarchy returns them. SetSlot then swaps the icon sprite, hides every star and
 * re-enables and places only as many as the grade asks for. SetSlot relies on Awake having run
 * first, because the icon and the star list are filled there.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPvpPrepareTeamSlot : MonoBehaviour 
{
    /// <summary>
    /// Sprite on this same object, not on a child; SetSlot replaces its sprite name.
    /// </summary>
    private	UISprite	m_icon;
    /// <summary>
    /// Filled once in Awake. Index 0 is whichever star child the hierarchy lists first, not
    /// necessarily Star01, since the names only decide which children are stars.
    /// </summary>
    private List<UISprite>	m_listStar = new List<UISprite>();

    public UIPvpPrepareTeamSlot() : base()
    {
    }

    /// <summary>
    /// Grades outside 1 to 6 leave every star hidden. A grade above the number of stars found
    /// throws when the list is indexed.
    /// </summary>
    public void SetSlot(string asset_name, int grade)
    {
        // Vertical offset below the icon, shared by every star, so all stars sit at y -42.
        float _shift = 42;
        
        m_icon.spriteName = asset_name;
        
        // Stars are reused across calls, so a lower grade than last time must first hide the extra
        // ones.
        foreach (UISprite sprite in m_listStar)
        {
            sprite.enabled = false;
        }
    
        // Odd counts put one star at x 0 and pairs at ±20 and ±40. Even counts put pairs at ±10,
        // ±30 and ±50, so stars stay 20 apart and centred. For grade 4 that gives x -30, -10, 10
        // and 30.
        if (grade == 1)
        {
            m_listStar[0].enabled = true;
            m_listStar[0].transform.localPosition = new Vector3(0, -_shift, 0);
        }
        else if (grade == 2)
        {
            m_listStar[0].enabled = true;
            m_listStar[0].transform.localPosition = new Vector3(-10, -_shift, 0);
            
            m_listStar[1].enabled = true;
            m_listStar[1].transform.localPosition = new Vector3(10, -_shift, 0);
        }
        else if (grade == 3)
        {
            m_listStar[0].enabled = true;
            m_listStar[0].transform.localPosition = new Vector3(0, -_shift, 0);
        
            m_listStar[1].enabled = true;
            m_listStar[1].transform.localPosition = new Vector3(-20, -_shift, 0);
            
            m_listStar[2].enabled = true;
            m_listStar[2].transform.localPosition = new Vector3(20, -_shift, 0);
        }
        else if (grade == 4)
        {
            m_listStar[0].enabled = true;
            m_listStar[0].transform.localPosition = new Vector3(-10, -_shift, 0);
        
            m_listStar[1].enabled = true;
            m_listStar[1].transform.localPosition = new Vector3(10, -_shift, 0);
            
            m_listStar[2].enabled = true;
            m_listStar[2].transform.localPosition = new Vector3(-30, -_shift, 0);
            
            m_listStar[3].enabled = true;
            m_listStar[3].transform.localPosition = new Vector3(30, -_shift, 0);
        }
        else if (grade == 5)
        {
            m_listStar[0].enabled = true;
            m_listStar[0].transform.localPosition = new Vector3(-0, -_shift, 0);
        
            m_listStar[1].enabled = true;
            m_listStar[1].transform.localPosition = new Vector3(-20, -_shift, 0);
            
            m_listStar[2].enabled = true;
            m_listStar[2].transform.localPosition = new Vector3(20, -_shift, 0);
            
            m_listStar[3].enabled = true;
            m_listStar[3].transform.localPosition = new Vector3(-40, -_shift, 0);
            
            m_listStar[4].enabled = true;
            m_listStar[4].transform.localPosition = new Vector3(40, -_shift, 0);
        }
        else if (grade == 6)
        {
            m_listStar[0].enabled = true;
            m_listStar[0].transform.localPosition = new Vector3(-10, -_shift, 0);
        
            m_listStar[1].enabled = true;
            m_listStar[1].transform.localPosition = new Vector3(10, -_shift, 0);
            
            m_listStar[2].enabled = true;
            m_listStar[2].transform.localPosition = new Vector3(-30, -_shift, 0);
            
            m_listStar[3].enabled = true;
            m_listStar[3].transform.localPosition = new Vector3(30, -_shift, 0);
            
            m_listStar[4].enabled = true;
            m_listStar[4].transform.localPosition = new Vector3(-50, -_shift, 0);
            
            m_listStar[5].enabled = true;
            m_listStar[5].transform.localPosition = new Vector3(50, -_shift, 0);
        }
    }
    
    private void OnGetChildObject(GameObject obj) 
    {
        // This overload returns only active objects, the object itself included, so a star child
        // that starts inactive is not collected.
        Transform[] childs = obj.GetComponentsInChildren<Transform>();
        foreach (Transform c in childs)
        {
            // Every Star0N case does the same thing; the name only filters which children count as
            // stars.
            switch (c.name)
            {			
            case "Star01":
                m_listStar.Add(c.GetComponent<UISprite>());
                break;		
            case "Star02":
                m_listStar.Add(c.GetComponent<UISprite>());
                break;
            case "Star03":
                m_listStar.Add(c.GetComponent<UISprite>());
                break;
            case "Star04":
                m_listStar.Add(c.GetComponent<UISprite>());
                break;
            case "Star05":
                m_listStar.Add(c.GetComponent<UISprite>());
                break;
            case "Star06":
                m_listStar.Add(c.GetComponent<UISprite>());
                break;			
            }
        }
    }
    
    /// <summary>
    /// Fills the icon and the star list that SetSlot indexes; calling SetSlot before this finds an
    /// empty list.
    /// </summary>
    void Awake () 
    {
        m_icon = GetComponent<UISprite>();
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
