/*
 * Shows one consumable item slot in battle and applies its item once when it is clicked. Awake
 * binds the icon, its tweens and collider, and a Disable overlay by child name. SetItem then loads
 * the item's data by ID, and the SetEnable overloads toggle the overlay and collider, filtered by
 * item type and value. OnClickItem marks the slot used, clears the account slot and acts by item
 * type: heal, arrow, combo or defense.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIItem : MonoBehaviour
{
	public int					SlotNum;
	
	private int 				m_itemDataID;
	private SIDEFINE.ItemData 	m_itemData;
	private UISprite			m_itemIcon;
	private UISprite			m_disable;
	private TweenScale			tsItem;
	private TweenColor 			tcItem;
	private BoxCollider		 	bcItem;	
	/// <summary>
	/// OnClickItem sets this once and nothing here clears it; after that, every SetEnable overload
	/// forces the disabled look and turns off the collider.
	/// </summary>
	private bool				m_isUsed;
	
	public void SetItem(int itemInfoID, int slotNum)
	{
		this.SlotNum = slotNum;

		// A zero or negative ID means an empty slot: the icon is hidden and m_itemData keeps
		// whatever it held before.
		if( itemInfoID <= 0 )
		{
			this.m_itemIcon.gameObject.SetActive(false);	
			return;
		}
		
		SIDEFINE.ItemInfo itemInfo = SIINFO.Instance.GetData(SIINFO.EDataType.ItemInfo, itemInfoID) as SIDEFINE.ItemInfo;
		
		this.m_itemIcon.gameObject.SetActive(true);		
		this.m_itemDataID = itemInfo.item_id;
		this.m_itemData	 = SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, this.m_itemDataID) as SIDEFINE.ItemData;
		this.m_itemIcon.spriteName = this.m_itemData.icon_name;
	}

	public void SetEnable(bool enabled)
	{
		if( this.m_isUsed ) { this.m_disable.enabled = true; this.bcItem.enabled = false; return; }

		this.m_disable.enabled = !enabled;
		this.bcItem.enabled = enabled;
	}

	public void SetEnable(bool enabled, int itemType)
	{
		if( this.m_isUsed ) { this.m_disable.enabled = true; this.bcItem.enabled = false; return; }

		// Only slots whose item type matches are changed and the rest keep their state, so
		// UIBattle can toggle just the combo items (type 2).
		if(this.m_itemData != null && this.m_itemData.type == itemType)
		{
			this.m_disable.enabled = !enabled;
			this.bcItem.enabled = enabled;				
		}
	}

	public void SetEnable(bool enabled, int itemType, int itemValue)
	{
		if( this.m_isUsed ) { this.m_disable.enabled = true; this.bcItem.enabled = false; return; }

		// UIBattle calls this with type 2 and values 3, 2 and 1 to unlock combo items as the combo
		// count reaches 0, 1 and 2.
		if(this.m_itemData != null && this.m_itemData.type == itemType && this.m_itemData.value == itemValue)
		{
			this.m_disable.enabled = !enabled;
			this.bcItem.enabled = enabled;				
		}
	}

	void OnClickItem(GameObject go)
	{
		if(this.m_isUsed) return;

		this.m_isUsed = true;
		this.bcItem.enabled = false;

		// 애니메이션
		tsItem.ResetToBeginning();
		tcItem.ResetToBeginning();
		tsItem.PlayForward();
		tcItem.PlayForward();
		
		// 해당 슬롯의 정보를 갱신
		switch( this.SlotNum )
		{
			// Writing 0 empties the stored slot, which SetItem treats as no item the next time
			// UIBattle.Reset fills the slots.
			case 0: SIINFO.Instance.UserInfo.accessory_slot_0 = 0; break;			
			case 1: SIINFO.Instance.UserInfo.accessory_slot_1 = 0; break;			
			case 2: SIINFO.Instance.UserInfo.accessory_slot_2 = 0; break;			
		}

		
		switch( this.m_itemData.type )
		{
			// 회복
			case 0:
				StartCoroutine(DominationManager.Instance.HumanMe.actHuman.Heal(this.m_itemData.value));						
				break;
				
			// 아군 유령화살
			case 1:

				// 공을 쏨
				DominationManager.Instance.ShootArrow(this.m_itemData.rank);
				
				HumanAction.EAttackPower attackPower = (HumanAction.EAttackPower) this.m_itemData.rank;
				
	            SIDEFINE.HumanInfo humanInfoMe = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, DominationManager.Instance.HumanMe.InfoID) as SIDEFINE.HumanInfo;
	            SIDEFINE.HumanData humanDataMe = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfoMe.human_id) as SIDEFINE.HumanData;                        
	                    
	            // 공격력 계산
	            int attack = humanDataMe.attack;
	            // Attack grows by (0.04 + grade/100) per level, then by 5% per power-up, then is
	            // scaled by the value as a percent. For example, attack 100, grade 2 and level 5
	            // give 130; power-up 2 adds 13 for 143; value 50 gives 71.
	            attack += (int)((float)attack * (0.04 + ((float)humanDataMe.grade / 100f)) * (float)DominationManager.Instance.HumanMe.Level);
	            attack += (int)((float)attack * DominationManager.Instance.HumanMe.Powerup * 0.05f);
				// 화살 타입별 연산
				attack = (int) (attack * (m_itemData.value / 100f));

				// 화살 오른쪽 위치에서 오기 때문에 방어도 안됨
	            float reductionRatio = 1;
	            
	            StartCoroutine(DominationManager.Instance.HumanMe.targetHuman.actHuman.ArrowDamaged(attackPower, attack, reductionRatio));		
				StartCoroutine(this.PlayArrowSound());
				
				break;
				
			// 콤보 즉시 발동
			case 2:	
				// Setting the count to 3 first makes ActivateComboAttack write the fixed third
				// attack into the last history slot and fire the full three-hit chain.
				DominationManager.Instance.uiBattle.comboCount = 3;
				DominationManager.Instance.uiBattle.ActivateComboAttack();
				DominationManager.Instance.uiBattle.EnableItemSlot(false, 2);
				break;
			
			// 방어 시 피해량 무시
			case 3:	
				// The item value becomes the remaining defense count, and the player is switched
				// into the Defense state.
				DominationManager.Instance.HumanMe.actHuman.RemainedDefenseCount = this.m_itemData.value;
				DominationManager.Instance.HumanMe.eState = Human.EState.Defense;
				
				DominationManager.Instance.uiBattle.EnableItemSlot(false, 3);
				break;			
		}		
	}
	
	IEnumerator PlayArrowSound()
	{
		yield return new WaitForSeconds(0.5f);		
	
		SISOUND.Instance.Play(SISOUND.ESoundName.Arrow, SIINFO.Instance.effectVolume);
	}
	
	// 자식 오브젝트를 찾아 연결하는 함수
	private void OnGetChildObject(GameObject obj)
	{
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
			switch(child.name)
			{				
				case "ItemIcon": 		
					this.m_itemIcon = child.GetComponent<UISprite>();
					this.tsItem = child.GetComponent<TweenScale>();
					this.tcItem = child.GetComponent<TweenColor>();
					this.bcItem = child.GetComponent<BoxCollider>();
					break;				
				case "Disable":			this.m_disable = child.GetComponent<UISprite>();						break;
			}			
		}
	}
	
	void Awake()
	{
		this.OnGetChildObject(this.gameObject);
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{	
	
	}
}
