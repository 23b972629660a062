/*
 * Builds one mounted fighter and runs its skill animation. The Setup coroutine does the work in a
 * fixed order. It loads the horse model, then seats the rider on a child node of that horse. It
 * sets up the run sound and works out maximum and current HP. It then attaches component prefabs
 * that get references to this object and, for the local player only, loads a skill object.
 * Asset-bundle loads report back through the nested listener, whose response is read after the
 * load coroutine ends. Later steps rely on goHorse and goHuman, so the load order cannot change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Human : MonoBehaviour {
	// EditorOption
	public bool isDead;
	/// <summary>
	/// Parent transforms: models go under pivotModels, component prefabs under pivotComponents, the
	/// trail effect under pivotEffects, and Eagle and Wolf skill objects under pivotOptions.
	/// </summary>
	public GameObject pivotModels, pivotComponents, pivotEffects, pivotOptions;

	// Variable
	private int skillID = 0;
	/// <summary>
	/// Assigned by AddSkill only for the Eagle, WingAngel, WingBF and Wolf skill types; it stays
	/// null for every other type and for non-player fighters.
	/// </summary>
	private GameObject skillObject = null;
	private GameObject goHorse, goHuman;
	private bool isMyPlayer;
	private int dataID;
	private int level, powerup;
	private int hpMax, hp;

	// State
	public enum EState {
		None = 0,
		Defense,
		Stun,
	}
	public EState eState;

	// Target
	public Human targetHuman;

	// Component
	public HumanAnimationControllerComponent accHuman;
	public HorseAnimationControllerComponent accHorse;
	public EffectHumanTrail effHumanTrail;
	public HumanAction actHuman;
	public HorseAction actHorse;
	public HumanCameraBezier camHumanBezier;
	public HumanAI aiHuman;
	public GameObject goManager;

	/// <summary>
	/// Starts at -1 and is only changed from outside through InfoID.
	/// </summary>
	private int infoID = -1;
	public int InfoID {
		set
		{this.infoID = value;}
		get {return this.infoID;}
	}

	public int SkillID {
		get
		{
			return this.skillID;
		}
	}
	
	/// <summary>
	/// Gives null while SkillID is 0, which holds until LoadHuman copies skill_id. Otherwise it
	/// looks the skill up on every access, and the "as" cast gives null if the entry is not
	/// SkillData.
	/// </summary>
	public SIDEFINE.SkillData SkillData {
		get {
			if (SkillID == 0) {
				return null;
			}
			return SIINFO.Instance.GetData(SIINFO.EDataType.SkillData, SkillID) as SIDEFINE.SkillData;
		}
	}
	
	public GameObject SkillObject {
		get
		{
			return this.skillObject;
		}
	}
	
	public GameObject GOHorse {
		get
		{
			return this.goHorse;
		}
	}
	
	public GameObject GOHuman {
		get
		{
			return this.goHuman;
		}
	}
	
	public bool IsMyPlayer {
		get
		{
			return this.isMyPlayer;
		}
	}
	
	public int DataID {get{return this.dataID;}}
	public int Level {get{return this.level;}}
	public int Powerup {get{return this.powerup;}}
	public int HPMax {get{return this.hpMax;}}
	public int HP {get{return this.hp;} set{this.hp = value;}}

	/// <summary>
	/// Keeps the last response handed to it, so callers must read response only after the Get
	/// coroutine has finished.
	/// </summary>
	private class AssetBundleListener : SIABM.IABMResponseListener {
		public SIABM.IABMResponse response;
		public void HandleResponse(SIABM.IABMResponse response) {
			this.response = response;
		}
	}
	
	/// <summary>
	/// Looks up HumanData by DataID and then HorseData through its horse_id. goHorse is only
	/// replaced when the load succeeds; the new model then sits at zero offset and unit scale under
	/// pivotModels.
	/// </summary>
	private IEnumerator LoadHorse() {
		Destroy(this.goHorse);
		
		SIDEFINE.HumanData humanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, this.DataID) as SIDEFINE.HumanData;
		SIDEFINE.HorseData horseData = SIINFO.Instance.GetData(SIINFO.EDataType.HorseData, humanData.horse_id) as SIDEFINE.HorseData;
		
		AssetBundleListener assetBundleListener = new AssetBundleListener();
		yield return StartCoroutine(SIABM.Instance.Get(assetBundleListener, (int)SIABM.EID.HorseModels, horseData.asset_name, typeof(GameObject), true));
		
		if (assetBundleListener.response.GetValid() == SIABM.EABMResponseType.SUCCESS) {
			this.goHorse = Instantiate(assetBundleListener.response.GetObj()) as GameObject;
			this.goHorse.transform.parent					= this.pivotModels.transform;
			this.goHorse.transform.localPosition			= Vector3.zero;
			this.goHorse.transform.localEulerAngles			= Vector3.zero;
			this.goHorse.transform.localScale				= Vector3.one;
		}
	}
	
	/// <summary>
	/// skillID is copied before the model request, so it is set even when the load fails. The rider
	/// is parented to the "Point002" child of goHorse, which is why LoadHorse has to finish first.
	/// </summary>
	private IEnumerator LoadHuman() {
		Destroy(this.goHuman);
		
		SIDEFINE.HumanData humanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, this.DataID) as SIDEFINE.HumanData;

		skillID = humanData.skill_id;
		
		AssetBundleListener assetBundleListener = new AssetBundleListener();
		yield return StartCoroutine(SIABM.Instance.Get(assetBundleListener, (int)SIABM.EID.HumanModels, humanData.asset_name, typeof(GameObject), true));
		
		if (assetBundleListener.response.GetValid() == SIABM.EABMResponseType.SUCCESS) {
			this.goHuman = Instantiate(assetBundleListener.response.GetObj()) as GameObject;
			this.goHuman.transform.parent					= SIUTIL.Instance.FindChild(this.goHorse.transform, "Point002").transform;
			this.goHuman.transform.localPosition			= new Vector3(-0.1f, -1.45f, 0f);
			this.goHuman.transform.localEulerAngles			= new Vector3(0f, 270f, 0f);
			this.goHuman.transform.localScale				= new Vector3(0.6696017f, 0.6696017f, 0.6696017f);
			
			// Waited on so the rider's shaders are reassigned before Setup continues.
			yield return StartCoroutine(SIUTIL.Instance.ReassignShader(goHuman));	
		}
	}

	/// <summary>
	/// Must run as a coroutine on this MonoBehaviour, and goManager and the pivot fields must be
	/// set before it starts. Each step waits for the one before it, so callers that wait on Setup
	/// get a fighter whose models, components and skill are all in place.
	/// </summary>
	public IEnumerator Setup(int dataID, int level, bool isMyPlayer, int currentHP, int powerup) {
		this.dataID = dataID;
		this.level = level;
		this.powerup = powerup;

		this.isMyPlayer = isMyPlayer;

		yield return StartCoroutine(LoadHorse());
		yield return StartCoroutine(LoadHuman());

		// 내캐릭이면 말달리는 소리 플레이
		if(IsMyPlayer) {
			// Waiting on GetClipCO first means the HorseRun clip is ready when GetClip is called.
			// Fighters that are not the player lose their AudioSource entirely.
			yield return StartCoroutine(SISOUND.Instance.GetClipCO(SISOUND.ESoundName.HorseRun));
			GetComponent<AudioSource>().clip = SISOUND.Instance.GetClip(SISOUND.ESoundName.HorseRun);
			GetComponent<AudioSource>().enabled = true;
			GetComponent<AudioSource>().Play ();
		} else {
			Destroy(GetComponent<AudioSource>());
		}

		// Worked example of the HP formula below: health 1000, grade 3, level 5 gives 1000 +
		// (int)(1000 × 0.07 × 5) = 1350. With powerup 2 it becomes 1350 + (int)(1350 × 2 × 0.05) =
		// 1485. Each (int) cast truncates.
		SIDEFINE.HumanData humanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, this.DataID) as SIDEFINE.HumanData;

		//초기체력
		hpMax = humanData.health;
		//레벨 스텟 추가
		hpMax += (int)(hpMax * (0.04 + humanData.grade /100f) * this.Level);
		//강화스텟
		hpMax += (int)(hpMax * this.Powerup * 0.05f);
		
		//서버에서 오는 currentHP(저장된 HP값)가 0이면 hpMax를 넣어줌
		this.hp = currentHP;
		// Only exactly 0 is replaced. Any other saved value, even one above hpMax, is kept as it
		// is.
		if(currentHP == 0) {
			this.hp = hpMax;
		}

		// Both animation controllers read Animators from goHuman and goHorse, so they must come
		// after the loads. The camera is only added for the player and the AI only for other
		// fighters. AddSkill comes last because it needs GOHuman's neck bone.
		AddHumanAnimationControllerComponent();
		AddHorseAnimationControllerComponent();
		yield return StartCoroutine(AddTrailEffect());
		AddHumanAction();
		AddHorseAction();
		AddHumanCameraBezier();
		AddHumanAI();
		yield return StartCoroutine(AddSkill());
	}

	/// <summary>
	/// The Add* component methods share one pattern: instantiate a prefab from Resources, put it
	/// under pivotComponents with an identity local transform, then keep its component and wire it
	/// up.
	/// </summary>
	private void AddHumanAnimationControllerComponent() {
		GameObject goComponent = Instantiate(Resources.Load("Prefab/Component/HumanAnimationControllerComponent")) as GameObject;
		goComponent.transform.parent = this.pivotComponents.transform;
		goComponent.transform.localPosition = new Vector3(0f, 0f, 0f);
		goComponent.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		goComponent.transform.localScale = new Vector3(1f, 1f, 1f);
		
		accHuman = goComponent.GetComponent<HumanAnimationControllerComponent>();
		accHuman.animator = goHuman.GetComponent<Animator>();
	}

	private void AddHorseAnimationControllerComponent() {
		GameObject goComponent = Instantiate(Resources.Load("Prefab/Component/HorseAnimationControllerComponent")) as GameObject;
		goComponent.transform.parent = this.pivotComponents.transform;
		goComponent.transform.localPosition = new Vector3(0f, 0f, 0f);
		goComponent.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		goComponent.transform.localScale = new Vector3(1f, 1f, 1f);
		
		accHorse = goComponent.GetComponent<HorseAnimationControllerComponent>();
		accHorse.animator = goHorse.GetComponent<Animator>();
		// The player's horse animates at 1.1× speed and every other horse at 0.95×.
		if (IsMyPlayer) {
			accHorse.animator.speed = 1.1f;
		} else {
			accHorse.animator.speed = 0.95f;
		}
	}

	/// <summary>
	/// Needs both anchor children on the rider model. If either is missing it logs the asset name
	/// and stops before any load, so effHumanTrail is not assigned.
	/// </summary>
	private IEnumerator AddTrailEffect() {
		SIDEFINE.HumanData humanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, this.DataID) as SIDEFINE.HumanData;

		string pointBase = "Point_Effect_01";
		string pointTip = "Point_Effect_02";

		Transform childBase = SIUTIL.Instance.FindChild(goHuman.transform, pointBase);
		if (childBase == null) {
			Debug.Log("AddTrailEffect Base Failed: " + humanData.asset_name);
			yield break;
		}
		Transform childTip = SIUTIL.Instance.FindChild(goHuman.transform, pointTip);
		if (childTip == null) {
			Debug.Log("AddTrailEffect Tip Failed: " + humanData.asset_name);
			yield break;
		}

		AssetBundleListener assetBundleListener = new AssetBundleListener();
		// The effect name uses grade minus one, so grade 1 loads "human_trail0" and grade 3 loads
		// "human_trail2".
		yield return StartCoroutine(SIABM.Instance.Get(assetBundleListener, (int)SIABM.EID.Effects
						, "human_trail" + (humanData.grade - 1).ToString(), typeof(GameObject), true));

		if (assetBundleListener.response.GetValid() == SIABM.EABMResponseType.SUCCESS) {
			GameObject go = Instantiate(assetBundleListener.response.GetObj()) as GameObject;
			go.transform.parent = this.pivotEffects.transform;
			go.transform.localPosition = new Vector3(0f, 0f, 0f);
			go.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			go.transform.localScale = new Vector3(1f, 1f, 1f);

			effHumanTrail = go.GetComponent<EffectHumanTrail>();

			// Ties the trail to the base and tip anchors found on the rider.
			effHumanTrail.Reset(childBase.gameObject, childTip.gameObject);
		}
	}

	private void AddHumanAction() {
		GameObject goComponent = Instantiate(Resources.Load("Prefab/Component/HumanAction")) as GameObject;
		goComponent.transform.parent = this.pivotComponents.transform;
		goComponent.transform.localPosition = new Vector3(0f, 0f, 0f);
		goComponent.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		goComponent.transform.localScale = new Vector3(1f, 1f, 1f);
		
		actHuman = goComponent.GetComponent<HumanAction>();
		actHuman.human = this;
	}

	private void AddHorseAction() {
		GameObject goComponent = Instantiate(Resources.Load("Prefab/Component/HorseAction")) as GameObject;
		goComponent.transform.parent = this.pivotComponents.transform;
		goComponent.transform.localPosition = new Vector3(0f, 0f, 0f);
		goComponent.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		goComponent.transform.localScale = new Vector3(1f, 1f, 1f);
		
		actHorse = goComponent.GetComponent<HorseAction>();
		actHorse.human = this;
	}
	
	private void AddHumanCameraBezier() {
		if (this.IsMyPlayer) {
			GameObject goComponent = Instantiate(Resources.Load("Prefab/Component/HumanCameraBezier")) as GameObject;
			goComponent.transform.parent = this.pivotComponents.transform;
			goComponent.transform.localPosition = new Vector3(0f, 0f, 0f);
			goComponent.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			goComponent.transform.localScale = new Vector3(1f, 1f, 1f);
			
			camHumanBezier = goComponent.GetComponent<HumanCameraBezier>();
			// goManager must carry a DominationManager; the camera and the AI both take theirs
			// from it.
			camHumanBezier.manager = goManager.GetComponent<DominationManager>();
			camHumanBezier.human = this;
		}
	}

	private void AddHumanAI() {
		if (this.IsMyPlayer == false) {
			GameObject goComponent = Instantiate(Resources.Load("Prefab/Component/HumanAI")) as GameObject;
			goComponent.transform.parent = this.pivotComponents.transform;
			goComponent.transform.localPosition = new Vector3(0f, 0f, 0f);
			goComponent.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			goComponent.transform.localScale = new Vector3(1f, 1f, 1f);

			aiHuman = goComponent.GetComponent<HumanAI>();
			aiHuman.manager = goManager.GetComponent<DominationManager>();
			aiHuman.human = this;
		}
	}

	/// <summary>
	/// Does nothing for non-player fighters or when there is no skill data. Each handled type
	/// pulses the IsAttack flag on SkillObject. Cloth has no branch here, so it does nothing.
	/// </summary>
	public IEnumerator UseSkill() {
		if (this.IsMyPlayer == false) {
			yield break;
		}

		if (this.SkillData == null) {
			yield break;
		}

		// The Eagle branch also plays the eagle sound at the effect volume and turns its trails on
		// and off. It runs for about 2.767 s plus one frame before the coroutine ends.
		if (this.SkillData.type == SIDEFINE.ESkillAssetType.Eagle) {
			SISOUND.Instance.Play(SISOUND.ESoundName.Eagle, SIINFO.Instance.effectVolume, 1f, 0f);

			MeleeWeaponTrail[] eagleTrails = this.SkillObject.GetComponentsInChildren<MeleeWeaponTrail>();
			foreach (MeleeWeaponTrail trail in eagleTrails) {
				trail.Emit = true;
			}
			
			// IsAttack is set true and cleared after the end of the frame, so the animator sees a
			// pulse of one frame rather than a flag that stays set.
			this.SkillObject.GetComponent<Animator>().SetBool("IsAttack", true);
			yield return new WaitForEndOfFrame();
			this.SkillObject.GetComponent<Animator>().SetBool("IsAttack", false);
			float delay = 0.767f; //@ animator 에서 exit 일때 flying 유지 시간 확인해보아서 처리해준다
			yield return new WaitForSeconds(delay);
			foreach (MeleeWeaponTrail trail in eagleTrails) {
				trail.Emit = false;
			}
			yield return new WaitForSeconds (2f);
			
		} else if (this.SkillData.type == SIDEFINE.ESkillAssetType.WingAngel) {
			this.SkillObject.GetComponent<Animator>().SetBool("IsAttack", true);
			yield return new WaitForEndOfFrame();
			this.SkillObject.GetComponent<Animator>().SetBool("IsAttack", false);
		} else if (this.SkillData.type == SIDEFINE.ESkillAssetType.WingBF) {
			this.SkillObject.GetComponent<Animator>().SetBool("IsAttack", true);
			yield return new WaitForEndOfFrame();
			this.SkillObject.GetComponent<Animator>().SetBool("IsAttack", false);
		} else if (this.SkillData.type == SIDEFINE.ESkillAssetType.Wolf) {
			this.SkillObject.GetComponent<Animator>().SetBool("IsAttack", true);
			yield return new WaitForEndOfFrame();
			this.SkillObject.GetComponent<Animator>().SetBool("IsAttack", false);
		}
	}

	/// <summary>
	/// Only the local player gets a skill object, and only when SkillData exists. Placement depends
	/// on the skill type: Cloth, WingAngel and WingBF are attached to the rider's "Bip001 Neck"
	/// bone, and Eagle and Wolf go under pivotOptions.
	/// </summary>
	private IEnumerator AddSkill() {
		if (this.IsMyPlayer == false) {
			yield break;
		}
		
		if (this.SkillData == null) {
			yield break;
		}

		AssetBundleListener assetBundleListener = new AssetBundleListener();
		yield return StartCoroutine(SIABM.Instance.Get(assetBundleListener, (int)SIABM.EID.SkillModels
						, this.SkillData.asset_name, typeof(GameObject), true));
		
		if (assetBundleListener.response.GetValid() == SIABM.EABMResponseType.SUCCESS) {
			GameObject go = Instantiate(assetBundleListener.response.GetObj()) as GameObject;

			// Cloth attaches to the neck bone but does not set skillObject, so UseSkill has no
			// object for it.
			if (this.SkillData.type == SIDEFINE.ESkillAssetType.Cloth) {
				go.transform.parent = SIUTIL.Instance.FindChild(this.GOHuman.transform, "Bip001 Neck").transform;
				go.transform.localPosition = new Vector3(-0.07f, -0.86f, -0.04f);
				go.transform.localEulerAngles = new Vector3(0f, 270f, 180f);
				go.transform.localScale = new Vector3(1f, 1f, 1f);

			} else if (this.SkillData.type == SIDEFINE.ESkillAssetType.Eagle) {
				go.transform.parent = this.pivotOptions.transform;
				go.transform.localPosition = new Vector3(0.6610556f, 0, 0);
				go.transform.localEulerAngles = new Vector3(0, 0f, 0f);
				go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

				this.skillObject = go;

				// The trails start turned off so that they only appear while UseSkill has them
				// enabled.
				MeleeWeaponTrail[] eagleTrails = this.SkillObject.GetComponentsInChildren<MeleeWeaponTrail>();
				foreach (MeleeWeaponTrail trail in eagleTrails) {
					trail.Emit = false;
				}

			} else if (this.SkillData.type == SIDEFINE.ESkillAssetType.WingAngel) {
				go.transform.parent = SIUTIL.Instance.FindChild(this.GOHuman.transform, "Bip001 Neck").transform;
				go.transform.localPosition = new Vector3(1.66f, 0.1f, 0f);
				go.transform.localEulerAngles = new Vector3(270f, 90f, 0f);
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				
				this.skillObject = go;
				
			} else if (this.SkillData.type == SIDEFINE.ESkillAssetType.WingBF) {
				go.transform.parent = SIUTIL.Instance.FindChild(this.GOHuman.transform, "Bip001 Neck").transform;
				go.transform.localPosition = new Vector3(1.91f, 0.1f, 0f);
				go.transform.localEulerAngles = new Vector3(270f, 90f, 0f);
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				
				this.skillObject = go;
			} else if (this.SkillData.type == SIDEFINE.ESkillAssetType.Wolf) {
				go.transform.parent = this.pivotOptions.transform;
				go.transform.localPosition = new Vector3(0, 0, 0);
				go.transform.localEulerAngles = new Vector3(0, 0f, 0f);
				go.transform.localScale = new Vector3(1f, 1f, 1f);

				this.skillObject = go;

				// The wolf starts in its running state as soon as it is attached.
				this.SkillObject.GetComponent<Animator>().SetBool("IsRun", true);
			}
		}
	}
}
