/*
 * Displays one hero in the book grid. Awake caches the child sprites by name, and setting
 * HumanDataID looks up that hero's data to choose the icon sprite, lay out the grade stars and
 * decide the unowned overlay. A click sends OnClickPanel up the hierarchy with this icon, and
 * UIHeroBook handles it by loading the preview and turning on m_selected.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Single cell in the hero grid: shows the icon and grade stars, and greys out heroes the player
/// does not own.
/// </summary>
public class UIHeroBookIcon : MonoBehaviour
{
	/// <summary>
	/// Every child whose name starts with this prefix becomes a star, in hierarchy order, so
	/// m_stars[0] is the first such child found, not necessarily the one with the lowest number in
	/// its name.
	/// </summary>
	private const string HeroStarPrefix = "HeroStar";
	
	/// <summary>
	/// m_selected is turned on by UIHeroBook when this icon is chosen and turned off by its
	/// ClearListSelect. OnClick reads it to ignore repeat clicks.
	/// </summary>
	public UISprite		m_heroIcon, m_selected, m_disabled;
	public List<UISprite>m_stars = new List<UISprite>();

	/// <summary>
	/// Stays -1 until UIHeroBook assigns an id right after instantiating the template.
	/// </summary>
	private int humanDataID = -1;
	
	#region Property from game data
	public int HumanDataID
	{
		get
		{
			return humanDataID;
		}
		set
		{
			// Set this only after Awake, because Awake looks up m_heroIcon, m_stars and
			// m_disabled.
			humanDataID = value;
			m_heroIcon.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.HumanIcons);
			m_heroIcon.spriteName = HumanData.asset_name;
            
            foreach (UISprite star in m_stars)
            {
                star.enabled = false;
            }

            // Stars are 35 apart and centred at x = 0, about ±2 units; m_stars needs at least as
            // many entries as the grade.
            if (HumanData.grade == 1)
            {
                m_stars[0].enabled = true;
                m_stars[0].transform.localPosition = new Vector3(0, 40f, 0);
            }
            else if (HumanData.grade == 2)
            {
                m_stars[0].enabled = true;
                m_stars[1].enabled = true;
                m_stars[0].transform.localPosition = new Vector3(-20f, 40f, 0);
                m_stars[1].transform.localPosition = new Vector3(15f, 40f, 0);
            }
            else if (HumanData.grade == 3)
            {
                m_stars[0].enabled = true;
                m_stars[1].enabled = true;
                m_stars[2].enabled = true;
                m_stars[0].transform.localPosition = new Vector3(-35f, 40f, 0);
                m_stars[1].transform.localPosition = new Vector3(0, 40f, 0);
                m_stars[2].transform.localPosition = new Vector3(35f, 40f, 0);
            }
            else if (HumanData.grade == 4)
            {
                m_stars[0].enabled = true;
                m_stars[1].enabled = true;
                m_stars[2].enabled = true;
                m_stars[3].enabled = true;
                m_stars[0].transform.localPosition = new Vector3(-55f, 40f, 0);
                m_stars[1].transform.localPosition = new Vector3(-20f, 40f, 0);
                m_stars[2].transform.localPosition = new Vector3(15f, 40f, 0);
                m_stars[3].transform.localPosition = new Vector3(50f, 40f, 0);
            }
            else if (HumanData.grade == 5)
            {
                m_stars[0].enabled = true;
                m_stars[1].enabled = true;
                m_stars[2].enabled = true;
                m_stars[3].enabled = true;
                m_stars[4].enabled = true;
                m_stars[0].transform.localPosition = new Vector3(-70f, 40f, 0);
                m_stars[1].transform.localPosition = new Vector3(-35f, 40f, 0);
                m_stars[2].transform.localPosition = new Vector3(0, 40f, 0);
                m_stars[3].transform.localPosition = new Vector3(35f, 40f, 0);
                m_stars[4].transform.localPosition = new Vector3(70f, 40f, 0);
            }
            else if (HumanData.grade == 6)
            {
                m_stars[0].enabled = true;
                m_stars[1].enabled = true;
                m_stars[2].enabled = true;
                m_stars[3].enabled = true;
                m_stars[4].enabled = true;
                m_stars[5].enabled = true;
                m_stars[0].transform.localPosition = new Vector3(-90f, 40f, 0);
                m_stars[1].transform.localPosition = new Vector3(-55f, 40f, 0);
                m_stars[2].transform.localPosition = new Vector3(-20f, 40f, 0);
                m_stars[3].transform.localPosition = new Vector3(15f, 40f, 0);
                m_stars[4].transform.localPosition = new Vector3(50f, 40f, 0);
                m_stars[5].transform.localPosition = new Vector3(85f, 40f, 0);
            }
            // The disabled overlay appears when the owned count is zero.
            m_disabled.enabled = HumanOwned.owned == 0;
		}
	}
	#endregion
	
	/// <summary>
	/// Looked up again on every access. The setter reads it many times, and UIHeroBook's
	/// sortOnGrade reads it for each comparison.
	/// </summary>
	public SIDEFINE.HumanData HumanData
	{
		get
		{
			return (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanDataID);
		}
	}
	
	/// <summary>
	/// Uses the same id as HumanData, but from the owned-hero table. The setter reads its owned
	/// count to decide the grey overlay.
	/// </summary>
	public SIDEFINE.HumanOwned HumanOwned
	{
		get
		{
			return (SIDEFINE.HumanOwned)SIINFO.Instance.GetData(SIINFO.EDataType.HumanOwned, humanDataID);
		}
	}
	
	#region Handle events
	void OnClick()
	{
        // Clicking the icon that is already selected sends nothing, so the preview is not
        // reloaded.
        if (m_selected.enabled == true)
			return;
        // SendMessageUpwards also reaches ancestors, so the UIHeroBook above the grid pivot
        // receives it. DontRequireReceiver avoids an error when an icon is used with no such
        // handler above it.
        SendMessageUpwards("OnClickPanel", this, SendMessageOptions.DontRequireReceiver);
	}
	#endregion

	private void OnGetChildObject(GameObject obj)
	{
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
			// Names must match exactly. Awake needs both "Disabled" and "Select" to exist, because
			// it switches them off straight after this lookup.
			if(child.name == "Disabled")
			{
				m_disabled = child.GetComponent<UISprite>();
			}
			else if(child.name == "HumanIcon")
			{
				m_heroIcon = child.GetComponent<UISprite>();
			}
			else if(child.name == "Select")
			{
				m_selected = child.GetComponent<UISprite>();
			}
			else if(child.gameObject.name.StartsWith(HeroStarPrefix))
			{
				UISprite star = child.GetComponent<UISprite>();
                m_stars.Add(star);
			}
		}
	}

    void Awake()
    {
		// Instantiate runs Awake on an active template before returning, so these lookups are in
		// place by the time UIHeroBook sets HumanDataID.
		OnGetChildObject(this.gameObject);
        
		// Both start hidden. The setter then decides m_disabled, and the highlight stays off until
		// UIHeroBook selects this icon.
		m_selected.enabled = false;
		m_disabled.enabled = false;
	}
}
