using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the timing gauge. A tap stops the swinging indicator, its angle picks the hit grade, and
/// perfect hits count toward a three-hit chain combo.
/// </summary>
public class UIBattle : MonoBehaviour
{
	public enum EAttackBtnState
	{
		Enable		= 0,
		Disable,
	}
	
	public enum EBarType
	{
		None				= 0,
		BARTYPE_NORMAL		= 1,
		BARTYPE_GOOD		= 2,
		BARTYPE_PERFECT		= 3,
		BARTYPE_MISS		= 4,
	}

	public enum EState
	{
		None				= 0,
		Progress			= 1,
		Selected			= 2,
		Reset				= 3,
		ChainCombo			= 4,
	}
	
	public DominationManager manager;
	
	/// <summary>
	/// One slot per combo step. Perfect hits write index comboCount-1, so comboCount must be 1..3
	/// when it is written.
	/// </summary>
	private HumanAction.EAttackType[] attackTypeHistory = new HumanAction.EAttackType[3];

	public UISprite				spriteBtnAttack;
	public UISprite				spriteComboLevel;
	public UISprite				btnPause;
	public UISprite				btnPlay;
	public UISprite				blackBG;	
	private UISprite			m_autoButton;
	private	UISprite			m_effect01;
	private	UISprite			m_effect02;
	private bool				m_isAuto;
	private float				m_autoAttackTime;
	private float				m_autoAttackTimer;

	public UISprite 			spriteBar;
	public UISprite				spriteIndicator;
	public TweenRotation		trIndicator;
	public TweenColor			tcIndicator;	

	public float				tempTimeScale;
	public float				barSpeed;	
	
	public List<UIItem>			listItem = new List<UIItem>();

	public bool					isItemEnabled;
	
	private EAttackBtnState		attackBtnState;
	private EBarType			barType;
	private EState				state;
	public int					comboCount;

	public bool skillUsed = false;

	/// <summary>
	/// The setter runs the transition logic. Several branches assign State again, so one assignment
	/// can pass through several states in one call.
	/// </summary>
	public EState State
	{
		get {
			return this.state;
		}
		set {
			this.state = value;						
			
			if( this.state == EState.None )
			{
				this.comboCount = 0;		
				this.SetComboLevel();
				this.SetComboItems();
			}
			else if( this.state == EState.Progress )
			{
				// 콤보 체인이 3개 이상이면 채인 초기화
				if( this.comboCount >= 3 )
				{
					// Reset zeroes the combo and then sets Progress again, so the sweep restarts
					// with an empty chain.
					State = EState.Reset;
					return;
				}
				
				OnProgress();
			}
			else if( this.state == EState.Selected )
			{				
				// 인디게이터 돌아가는 중지
				this.trIndicator.enabled = false;
				
				// 현재 위치한 색상 판단
				EBarType eType = EBarType.BARTYPE_NORMAL;
				
				// 자동 사용 중일때 새로운 결과를 생성한다.
				if(m_isAuto == false)
				{
					eType = this.GetCurrentBarType();
				}
				else
				{
					// Auto mode ignores the gauge. It picks Good or Perfect with equal odds, so it
					// never yields Normal or Miss.
					float roll = UnityEngine.Random.Range(0.0f , 1.0f);
					if(roll < 0.5)
					{
						eType = EBarType.BARTYPE_GOOD;
					}
					else
					{
						eType = EBarType.BARTYPE_PERFECT;
					}
				}
				// 일반 타입
				if( eType == EBarType.BARTYPE_NORMAL )
				{
					// 인디게이터 회색 설정
					this.spriteIndicator.enabled = true;
					this.tcIndicator.enabled = true;
					this.tcIndicator.ResetToBeginning();
					this.tcIndicator.PlayForward();

					// 상대편 공격
					this.manager.Attack( this.GetAttackType(), HumanAction.EAttackPower.Normal, false, false );
					
					// 상태 초기화
					State = EState.None;
				} 
				// 굿 보너스
				else if( eType == EBarType.BARTYPE_GOOD )
				{
					// 인디게이터 회색 설정
					this.spriteIndicator.enabled = true;
					this.tcIndicator.enabled = true;
					this.tcIndicator.ResetToBeginning();
					this.tcIndicator.PlayForward();

					this.manager.Attack( this.GetAttackType(), HumanAction.EAttackPower.Good, false, true );
					
					// 상태 초기화
					State = EState.None;
				} 
				// 퍼펙트 보너스
				else if( eType == EBarType.BARTYPE_PERFECT )
				{
					this.manager.perfectNum += 1;

					// 콤보 개수를 더함
					this.comboCount++;
					this.SetComboLevel();
										
					// 인디게이터 회색 설정
					this.spriteIndicator.enabled = true;				
					this.trIndicator.enabled 	 = false;
					this.tcIndicator.enabled 	 = true;
					this.tcIndicator.ResetToBeginning();
					this.tcIndicator.PlayForward();
					
					// 퍼펙트 1방은 무조건 세번쨰 공격으로 고정 
					this.attackTypeHistory[ this.comboCount - 1 ] = HumanAction.EAttackType.Three;
					
					// 콤보 체인이 지정된 숫자 이상이면 체인 콤보 시작
					if( this.comboCount >= 3 )
					{
						this.manager.comboNum += 1;

						// The chain fires the three stored hits in order, with Normal, Good and
						// Perfect power. Only the first call passes true.
						this.manager.Attack( attackTypeHistory[0], HumanAction.EAttackPower.Normal		, true  , false );
						this.manager.Attack( attackTypeHistory[1], HumanAction.EAttackPower.Good		, false , false );
						this.manager.Attack( attackTypeHistory[2], HumanAction.EAttackPower.Perfect		, false , false );						
						
						// 체인 콤보 상태로 설정
						State = EState.ChainCombo;							
					}
					// 체인 콤보가 되지 않으면 바로 공격
					else
					{	
						this.manager.Attack( this.GetAttackType(), HumanAction.EAttackPower.Perfect , false , false );

						// 체인 콤보 상태로 설정
						State = EState.ChainCombo;
					}	
				}
				// Miss
				else
				{
					// 인디게이터 회색 설정
					this.spriteIndicator.enabled = true;
					this.tcIndicator.enabled = true;
					this.tcIndicator.ResetToBeginning();
					this.tcIndicator.PlayForward();

					// 상대편 공격 실패
					this.manager.AttackMiss();
					
					// 상태 초기화
					State = EState.Progress;
				}
			}
			else if( this.state == EState.Reset )
			{
				// 콤보 개수 초기화
				this.comboCount = 0;			
				this.SetComboLevel();				
				
				// 콤보 아이템 표시 위치 초기화
				this.SetComboItems();

				// 상태 초기화
				State = EState.Progress;
			}
			else if( this.state == EState.ChainCombo )
			{
				// 콤보 아이템 표시 위치 초기화
				this.SetComboItems();
			}
		}
	}

	/// <summary>
	/// Only type 2 items are affected. Value 3 is always enabled, value 2 from combo 1 up, and
	/// value 1 from combo 2 up. All are first disabled.
	/// </summary>
	public void SetComboItems()
	{
		if( this.isItemEnabled == false )
			return;
			
		foreach( UIItem item in this.listItem )
			item.SetEnable(false, 2);
		
		if( this.comboCount >= 0 )			
			foreach( UIItem item in this.listItem )
				item.SetEnable(true, 2, 3);
		
		if( this.comboCount >= 1 )
			foreach( UIItem item in this.listItem )
			{
				item.SetEnable(true, 2, 2);
				item.SetEnable(true, 2, 3);
			}
		
		if( this.comboCount >= 2 )
			foreach( UIItem item in this.listItem )
					item.SetEnable(true, 2, 1);
	}

	/// <summary>
	/// The caller must set comboCount to 1..3 first, because it indexes attackTypeHistory. UIItem
	/// sets it to 3.
	/// </summary>
	public void ActivateComboAttack()
	{
		// 콤보 아이템 사용 시 바로 콤보 유닛 증가 후 공격
		this.SetComboLevel();
											
		// 인디게이터 회색 설정
		this.spriteIndicator.enabled = true;				
		this.trIndicator.enabled 	 = false;
		this.tcIndicator.enabled 	 = true;
		this.tcIndicator.ResetToBeginning();
		this.tcIndicator.PlayForward();
		
		// 퍼펙트 1방은 무조건 세번쨰 공격으로 고정 
		this.attackTypeHistory[ this.comboCount - 1 ] = HumanAction.EAttackType.Three;
		
		// 콤보 아이템 사용 시 무조건 체인 콤보
		this.manager.comboNum += 1;

		// Unset history slots hold the array's default value, since nothing clears them between
		// chains.
		this.manager.Attack( attackTypeHistory[0], HumanAction.EAttackPower.Normal		, true  , false );
		this.manager.Attack( attackTypeHistory[1], HumanAction.EAttackPower.Good		, false , false );
		this.manager.Attack( attackTypeHistory[2], HumanAction.EAttackPower.Perfect		, false , false );						
		
		// 체인 콤보 상태로 설정
		State = EState.ChainCombo;							
	}

	void Start()
	{
		barSpeed = 1.2f;

		// 자동 공 튕기기 시간 임시 
		m_autoAttackTime = 0.5f;

		// The AUTO preference persists the toggle. A missing key or 0 means manual, any other
		// value means auto.
		if (PlayerPrefs.HasKey("AUTO") == false)
		{
			// 자동 공 튕기기 초기화
			m_isAuto = false;		
		}
		else
		{
			int auto = PlayerPrefs.GetInt("AUTO");
			if(auto == 0)
			{
				m_isAuto = false;
			}
			else
			{
				m_isAuto = true;
			}
		}

		// 자동 공 튕기기 설정 (게임 시작 시 자동 공 튕기기가 필요한지에 따라)
		if(m_isAuto == true)
		{
			m_autoButton.spriteName = "Auto_Button_on";

			m_effect01.gameObject.SetActive(true);
			m_effect02.gameObject.SetActive(true);
		}
		else
		{
			m_autoButton.spriteName = "Auto_Button_off";

			m_effect01.gameObject.SetActive(false);
			m_effect02.gameObject.SetActive(false);
		}

		// Reset needs listItem to hold three slots; Awake collects them.
		this.Reset();
	}
	
	public void Reset()
	{
		// 변수 초기화
		this.State = EState.None;

		this.skillUsed = false;
		
		// 아이템 정보 표시
		this.listItem[0].SetItem(SIINFO.Instance.UserInfo.accessory_slot_0, 0);
		this.listItem[1].SetItem(SIINFO.Instance.UserInfo.accessory_slot_1, 1);
		this.listItem[2].SetItem(SIINFO.Instance.UserInfo.accessory_slot_2, 2);
				
		// 아이템은 우선 모두 disable
		this.EnableItemSlot(false);
	}

	public void EnableItemSlot(bool enabled)
	{
		this.isItemEnabled = enabled;
		foreach( UIItem item in this.listItem )
			item.SetEnable(enabled);
	}

	/// <summary>
	/// Items of other types are left as they are, not disabled.
	/// </summary>
	public void EnableItemSlot(bool enabled, int itemType)
	{
		foreach( UIItem item in this.listItem )
			item.SetEnable(enabled, itemType);
	}
	
	/// <summary>
	/// Combo 0, 1 and 2 map to One, Two and Three. Any other count falls back to One.
	/// </summary>
	HumanAction.EAttackType GetAttackType()
	{
		if( this.comboCount == 0 )
			return HumanAction.EAttackType.One;	
		else if( this.comboCount == 1 )
			return HumanAction.EAttackType.Two;	
		else if( this.comboCount == 2 )
			return HumanAction.EAttackType.Three;	
		
		return HumanAction.EAttackType.One;	
	}
	
	/// <summary>
	/// scale = 128/80 = 1.6. For z = 300, (300-360)/1.6 = -37.5, which truncates to -37, then |37|
	/// gives Perfect.
	/// </summary>
	EBarType GetCurrentBarType()
	{
		float length = 128f;
		float scale  = length / 80;

		int pos = (int) ( ( this.spriteIndicator.gameObject.transform.localEulerAngles.z - 360f ) / scale );
		pos = Mathf.Abs(pos);
		
		// 실수 타입
		if( pos >= 0 && pos < 26 )
		{
			return EBarType.BARTYPE_MISS;
		}
		// 굿 타입
		else if( pos >= 26 && pos < 37 )
		{
			return EBarType.BARTYPE_GOOD;
		}
		// 완벽 타입
		else if( pos >= 37 && pos < 43 )
		{
			return EBarType.BARTYPE_PERFECT;
		}
		// 굿 타입
		else if( pos >= 43 && pos < 48 )
		{
			return EBarType.BARTYPE_GOOD;
		}
		// 실수 타입
		else if( pos >= 48 )
		{
			return EBarType.BARTYPE_MISS;
		}
		return EBarType.None;
	}
	// 게임 일시 정지
	void OnClickPause(GameObject go )
	{
		// 버튼 상태 변경.
		btnPause.gameObject.SetActive(false);
		btnPlay.gameObject.SetActive(true);
		
		blackBG.gameObject.SetActive(true);
		trIndicator.enabled = false;
		
		// 게임 정지
		tempTimeScale = Time.timeScale;
		Time.timeScale = 0;

	}
	// 게임 재시작
	void OnClickPlay(GameObject go )
	{
		// 버튼 상태 변경.
		btnPause.gameObject.SetActive(true);
		btnPlay.gameObject.SetActive(false);
		
		blackBG.gameObject.SetActive(false);
		trIndicator.enabled = (this.state == EState.Progress);
		
		// 시간 원래대로 되돌림
		Time.timeScale = tempTimeScale;
	}

	// [전투] 자동 버튼
	void OnClickAuto(GameObject go)
	{
		// 애니메이션
		TweenScale ts = go.GetComponent<TweenScale>();
		ts.ResetToBeginning();
		ts.PlayForward();
		
		// 사운드 Play
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);

		// 자동 스위치 변경
		m_isAuto = !m_isAuto;

		// 스프라이틀 변경
		if(m_isAuto == true)
		{
			m_autoButton.spriteName = "Auto_Button_on";

			m_effect01.gameObject.SetActive(true);
			m_effect02.gameObject.SetActive(true);

			// 자동 설정 상태로 PlayerPrefs 설정.
			PlayerPrefs.SetInt("AUTO", 1);
		}
		else
		{
			m_autoButton.spriteName = "Auto_Button_off";

			m_effect01.gameObject.SetActive(false);
			m_effect02.gameObject.SetActive(false);

			// 수동 설정 상태로 PlayerPrefs 설정.
			PlayerPrefs.SetInt("AUTO", 0);
		}		
	}

	void OnClickAttack(GameObject go)
	{
		// 애니메이션
		TweenScale ts = go.GetComponent<TweenScale>();
		ts.ResetToBeginning();
		ts.PlayForward();
		
		// 사운드 Play
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);

		// 상태별 동작
		if( this.State == EState.None )
			this.State = EState.Progress;
		else if( this.State == EState.Progress )
			this.State = EState.Selected;
		// 공격 중에 계속 클릭했을 때 버그 방지. 잘 안들어감.
		else if( this.State == EState.ChainCombo )
			this.State = EState.Progress;
	}

	public void OnAutoClickAttack()
	{
		// 상태별 동작
		if( this.State == EState.None )
			this.State = EState.Progress;
		else if( this.State == EState.Progress )
			this.State = EState.Selected;
		// 공격 중에 계속 클릭했을 때 버그 방지. 잘 안들어감.
		else if( this.State == EState.ChainCombo )
			this.State = EState.Progress;
	}
	void SetSpritePivotComboCount(UISprite sprite)
	{
		if( comboCount == 0 )
			sprite.spriteName = "Combo_guide_1";
		else if( comboCount == 1 )
			sprite.spriteName = "Combo_guide_2";
		else if( comboCount == 2 )
			sprite.spriteName = "Combo_guide_3";
	}
	
	public void OnIndicatorChanceReset()
	{
		State = EState.Reset;
	}
	
	void OnProgress()
	{
		// 인디게이터 팽창 설정
		this.spriteIndicator.enabled = true;
		this.spriteIndicator.color   = Color.white;
		this.spriteIndicator.gameObject.transform.localRotation = Quaternion.identity;
		
		this.trIndicator.enabled = true;
		this.trIndicator.duration = this.barSpeed;
		this.trIndicator.tweenFactor = 0.0f;
		this.trIndicator.PlayForward();
		this.tcIndicator.enabled = false;
	}
	
	void SetAttackBtnState( EAttackBtnState btnState )
	{
		// This only acts on a change, so calling it every frame does nothing while the state stays
		// the same.
		if( this.attackBtnState != btnState )
		{
			this.attackBtnState = btnState;
			
			// 비활성
			if( btnState == EAttackBtnState.Disable )
			{
				this.spriteBtnAttack.gameObject.GetComponent<BoxCollider>().enabled = false;
				this.spriteBar.gameObject.SetActive(false);					
			}
			// 활성	
			else if( btnState == EAttackBtnState.Enable )
			{
				// 인디게이터 진행중 수동 공격 못하게 설정
				if(m_isAuto == true)
				{
					this.spriteBtnAttack.gameObject.GetComponent<BoxCollider>().enabled = false;
					this.spriteBar.gameObject.SetActive(false);
				}
				else
				{
					this.spriteBtnAttack.gameObject.GetComponent<BoxCollider>().enabled = true;
					this.spriteBar.gameObject.SetActive(true);		
					// Becoming enabled in manual mode starts the sweep at once.
					this.State = EState.Progress;
				}
			}
			

			
		}
	}
	/// <summary>
	/// Counts above 3 leave the sprite unchanged.
	/// </summary>
	public void SetComboLevel()
	{
		if( this.comboCount == 0 )
		{
			this.spriteComboLevel.enabled = false;
		}
		else if( this.comboCount == 1 )
		{
			this.spriteComboLevel.enabled = true;
			this.spriteComboLevel.spriteName = "Combo_Level_01";
		}
		else if( this.comboCount == 2 )
		{
			this.spriteComboLevel.enabled = true;
			this.spriteComboLevel.spriteName = "Combo_Level_02";
		}
		else if( this.comboCount == 3 )
		{
			this.spriteComboLevel.enabled = true;
			this.spriteComboLevel.spriteName = "Combo_Level_03";
		}
	}

	// 자식 오브젝트를 찾아 연결하는 함수
	private void OnGetChildObject(GameObject obj)
	{
		// Binds children by exact name. Renaming an object in the scene leaves its field unset.
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
			switch(child.name)
			{
				case "AttackBtn":
					// 공격 버튼 소환
					this.spriteBtnAttack 	= child.GetComponent<UISprite>();
				
					break;
				
				case "ComboLevel":
					// 콤보 레벨 소환
					this.spriteComboLevel 	= child.GetComponent<UISprite>();

					break;
				
				case "Bar":
					// 막대 소환
					this.spriteBar 			= child.GetComponent<UISprite>();
				
					break;
				
				case "Indicator":
					// 인디게이터 소환 
					this.spriteIndicator 	= child.GetComponent<UISprite>();
					this.trIndicator 		= child.GetComponent<TweenRotation>();
					this.tcIndicator 		= child.GetComponent<TweenColor>();

					break;
				
				case "ItemSlot01":
				case "ItemSlot02":
				case "ItemSlot03":
					// 아이템 슬롯 소환
					this.listItem.Add(child.GetComponent<UIItem>());
				
					break;

				// 일시 정지 sprite
				case "BtnPause":
					btnPause = child.GetComponent<UISprite>();

					break;
				// 재시작 sprite
				case "BtnPlay":
					btnPlay = child.GetComponent<UISprite>();
					// These start hidden until pause is pressed.
					btnPlay.gameObject.SetActive(false);
					
					break;

				// 일시 정지 했을 때 화면 어둡게 만들기
				case "BlackBG":
					blackBG = child.GetComponent<UISprite>();
					blackBG.gameObject.SetActive(false);
					
					break;
				// 자동 버튼 소환
				case "AutoBtn":
					m_autoButton = child.GetComponent<UISprite>();
					break;

				// 자동 버튼 켰을 때 이펙트
				case "Effect01":
					m_effect01 = child.GetComponent<UISprite>();
					break;
				case "Effect02":
					m_effect02 = child.GetComponent<UISprite>();
					break;

			}
		}
	}

	void Awake()
	{
		OnGetChildObject(this.gameObject);
	}

	void Update()
	{
		// 전투 상태 실행
		if(manager.eGameState == DominationManager.EGameState.Started)
		{
			// 공격 버튼 상태 
			SetAttackBtnState(EAttackBtnState.Enable);
			
			// The timer runs only while the battle is Started, so auto taps stop when the battle
			// stops.
			m_autoAttackTimer += Time.deltaTime;
			// 자동 공격
			if(m_isAuto == true && m_autoAttackTimer > m_autoAttackTime)
			{
				OnAutoClickAttack();
				m_autoAttackTimer = 0.0f;
			}
		}
		// 전투가 끝났을 때
		else
		{
			// 공격 버튼 상태 
			SetAttackBtnState(EAttackBtnState.Disable);
		}

		// 자동 튕기기 활성화 되었을 때
		if(m_isAuto == true)
		{
			// 공격 버튼 상태 
			SetAttackBtnState(EAttackBtnState.Disable);
			
			// 오른쪽 효과 회전
			m_effect01.transform.localEulerAngles = new Vector3 (0,0, m_effect01.transform.localEulerAngles.z + 0.1f*Time.timeScale);
			// 왼쪽 효과 회전
			m_effect02.transform.localEulerAngles = new Vector3 (0,0, m_effect02.transform.localEulerAngles.z + -0.1f*Time.timeScale);
			
		}
	
	}
}
