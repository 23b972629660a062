/*
 * Front panel of the hero reveal, showing the hero's name and its grade as stars. Awake collects
 * the star sprites, and OpenUI shows as many as the grade.
 */
using UnityEngine;
using System.Collections.Generic;

public class GatchaUIFront : MonoBehaviour {
    private SIDEFINE.HumanData m_humanData;

    private UILabel m_labelName;
    private List<UISprite> m_stars = new List<UISprite>();

    public void OpenUI(int humanDataID) {
        gameObject.SetActive(true);

        m_humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanDataID);

        m_labelName.text = m_humanData.name;

        foreach (UISprite it in m_stars) {
            it.gameObject.SetActive(false);
        }

		// Stars are shown in the order GetComponentsInChildren found them, so a grade of 3 turns
		// on the first three. The grade must not be more than the number of stars collected.
		for(int i = 0, grade = m_humanData.grade; i < grade; ++i) {
			m_stars[i].gameObject.SetActive(true);
		}
    }

    /// <summary>
    /// Every child named Star01 to Star06 is added, so at most six stars exist for a hierarchy with
    /// one of each.
    /// </summary>
    private void OnGetChildObject(GameObject obj) {
        Transform[] childList = obj.GetComponentsInChildren<Transform>();
        foreach (Transform child in childList) {
            switch (child.name) {
                case "Name":
                    m_labelName = child.GetComponent<UILabel>();
                    break;
                case "Star01":
                case "Star02":
                case "Star03":
                case "Star04":
                case "Star05":
                case "Star06":
                    m_stars.Add(child.GetComponent<UISprite>());
                    break;
            }
        }
    }

    void Awake() {
        OnGetChildObject(gameObject);
    }

    void Start() {

    }

    void Update() {

    }
}
