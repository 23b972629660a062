/*
 * Fills one row of the PvP ranking list with a profile sprite, a name, a rank and a score. Awake
 * finds the four widgets by child name, and SetRankingTemplate writes into them, so it needs Awake
 * to have run first.
 */
using UnityEngine;

public class UIPvpRankingTemplate : MonoBehaviour {		
	
	public	UISprite m_profile;
	public	UILabel m_name;
	public	UILabel m_ranking;
	public	UILabel m_score;	
		
	public UIPvpRankingTemplate() : base()
	{
	}
	
	/// <summary>
	/// Ranking and score are written as plain integers, with no padding or separators.
	/// </summary>
	public void	SetRankingTemplate(string profileName, string name, int ranking, int score)
	{
		m_profile.spriteName = profileName;
		m_name.text = name;
		m_ranking.text = ranking.ToString();
		m_score.text = score.ToString();
	}
	
	private void OnGetChildObject(GameObject obj)
	{
		Transform[] childs = obj.GetComponentsInChildren<Transform>();
		foreach (Transform c in childs)
		{			
            switch (c.name)
            {			
			case "Profile":	
				m_profile = c.GetComponent<UISprite>();
				break;

			case "Name":	
				m_name = c.GetComponent<UILabel>();
				break;
			case "Ranking":	
				m_ranking = c.GetComponent<UILabel>();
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
