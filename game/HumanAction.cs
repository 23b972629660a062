/*
 * Drives one combatant's battle actions: attacking, being hit, blocking, healing, winning and
 * losing, each played out through the animation controller on `human.accHuman`, sounds from
 * SISOUND and HP bars owned by the DominationManager singleton. `Attack` turns the attacker's
 * table data, level and `Powerup` into a damage number, then starts the target's `Damaged`
 * coroutine with a per-move delay, so the hit lands on the frame its animation strikes. `Damaged`
 * rolls a block chance and either hands off to `Defense`, which counts down
 * `RemainedDefenseCount`, or subtracts HP, updates the bars and spawns damage numbers and spark
 * effects. State is shared through the referenced Human (`HP`, `eState`, `isDead`), and every
 * IEnumerator member only runs when passed to StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class HumanAction : MonoBehaviour
{
    /// <summary>
    /// Chooses the move set in `Attack`: One, Two and Three read `attack_type1`, `attack_type2` and
    /// `attack_type3` and play the `Attack1_*`, `Attack2_*` and `Attack3_*` animations.
    /// </summary>
    public enum EAttackType
    {
        One,
        Two,
        Three,
    }
    /// <summary>
    /// Normal, Good and Perfect pick `attack_power1`, `attack_power2` and `attack_power3` plus
    /// their spark prefab; Miss matches no branch in `Attack`, so it deals no damage and plays
    /// nothing.
    /// </summary>
    public enum EAttackPower
    {
        Miss,
        Normal,
        Good,
        Perfect,
    }
    /// <summary>
    /// Spark prefabs spawned on the spine bone of the hit model, one per attack power; Miss spawns
    /// none.
    /// </summary>
    public GameObject prefabEffectSparksNormal;
    public GameObject prefabEffectSparksGood;
    public GameObject prefabEffectSparksPerfect;
    /// <summary>
    /// Each `Defense` call lowers this by one and ends the blocking state once it reaches zero or
    /// below, so from the default of 0 a single block ends it at once.
    /// </summary>
    public int RemainedDefenseCount = 0;

    /// <summary>
    /// The combatant this component acts for; every method reads it, so it must be assigned before
    /// any of them runs.
    /// </summary>
    public Human human;

    public void AttackRun()
    {
        human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.AttackRun, false);
    }

    /// <summary>
    /// Heals by a percentage of max HP, truncated to an int: HPMax 1000 and percent 15 add 150, and
    /// the total is clamped to HPMax. The sound, HP bar refresh and Powerup animation follow 0.1 s
    /// later.
    /// </summary>
    public IEnumerator Heal(float percent)
    {
        float incHP = human.HPMax * (percent / 100);
        human.HP += (int)incHP;

        if (human.HP > human.HPMax)
        {
            human.HP = human.HPMax;
        }
        yield return new WaitForSeconds(0.1f);

        SIDEFINE.HumanData HumanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, human.DataID);

        SISOUND.Instance.Play(SISOUND.ESoundName.Potion, SIINFO.Instance.effectVolume, 1.0f);

        // Refreshes `goHPBar` with a damage of 0, so the bar shows the new HP without a hit.
        DominationManager.Instance.goHPBar.GetComponent<UIHPBar>().SetDamage(human.HP, human.HPMax, 0);
        human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Powerup);
    }

    /// <summary>
    /// Plays the block reaction and spends one block from `RemainedDefenseCount`.
    /// </summary>
    public void Defense()
    {
        // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1 and picks
        // between two block sounds evenly.
        int soundIndex = Random.Range(0, 2);
        if (soundIndex == 0)
            SISOUND.Instance.Play(SISOUND.ESoundName.Defense1, SIINFO.Instance.effectVolume, 1.0f);
        else
            SISOUND.Instance.Play(SISOUND.ESoundName.Defense2, SIINFO.Instance.effectVolume, 1.0f);
        human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Defense);

        RemainedDefenseCount--;
        // When the blocks run out, item slot 3 is enabled again and `eState` returns to None, so
        // later hits in `Damaged` are no longer blocked automatically.
        if (RemainedDefenseCount <= 0)
        {
            DominationManager.Instance.uiBattle.EnableItemSlot(true, 3);
            human.eState = Human.EState.None;
        }
    }
    /// <summary>
    /// Resolves a hit on this combatant after `delay` seconds. `trueDamage` false plays only the
    /// Hurt animation, with no HP loss and no damage number; `isPerfect` adds a mount shout. The
    /// hit is ignored if the battle is already finished when it starts.
    /// </summary>
    public IEnumerator Damaged(EAttackPower power, int damage, float delay, bool trueDamage, bool isPerfect)
    {
        if (DominationManager.Instance.isBattleFinished)
            yield break;

        SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, human.DataID);
        // Block chance from the defense stat: defense 500, grade 2, Level 10 gives 500 +
        // (int)(500*0.06*10) = 800, Powerup 2 adds (int)(800*0.1) = 80 for 880, and 880/100 + 1 =
        // 9.
        int defense = humanData.defense;
        defense += (int)(defense * (0.04 + humanData.grade / 100f) * human.Level);
        defense += (int)(defense * human.Powerup * 0.05f);
        defense = (defense / 100) + 1;
        // Caps the value at 20; because the roll below is 0 to 99 compared with <=, a value of 9
        // blocks 10 times in 100 and the cap blocks 21 times in 100.
        if (defense >= 20)
            defense = 20;

        int defensePossibility = Random.Range(0, 100);
        // A successful roll only sets `eState`; if `eState` is already Defense from an earlier
        // block, the hit is blocked whatever the roll.
        if (defensePossibility <= defense)
        {
            human.eState = Human.EState.Defense;
        }

        // Works on a local copy of HP before the delay, so the UI reacts at the moment of the
        // swing, before HP actually drops.
        if (trueDamage)
        {
            int hp = human.HP;
            hp -= damage;
            if (hp <= 0)
            {
                DominationManager.Instance.uiBattle.EnableItemSlot(false);
                // A lethal hit slows time to a quarter speed, unless time is already slowed or
                // this combatant is blocking.
                if (Time.timeScale >= 1.0f && human.eState != Human.EState.Defense)
                {
                    Time.timeScale = 0.25f;
                }
            }

            // HPMax/3 is integer division, so with HPMax 1000 the battle music switches once
            // projected HP is 333 or less.
            if (hp <= human.HPMax / 3)
            {
                BGMPlayer.Instance.PlayBGM("Battle_B", SIINFO.Instance.bgmVolume);
            }
        }
        // The delay comes from the attacker's move, so the effects below line up with its
        // animation.
        yield return new WaitForSeconds(delay);

        // A blocked hit stops here, so HP, HP bars, numbers and sparks are all skipped.
        if (human.eState == Human.EState.Defense)
        {
            Defense();
            yield break;
        }

        SISOUND.Instance.Play(SISOUND.ESoundName.AttackText, SIINFO.Instance.effectVolume, 1.0f);
        if (trueDamage)
        {
            if (human.IsMyPlayer)
            {
                // The bar gets HP from before the subtraction together with the damage, so it can
                // show the loss from the old value.
                human.goManager.GetComponent<DominationManager>().goHPBar.GetComponent<UIHPBar>().SetDamage(human.HP, human.HPMax, damage);
            }
            else
            {
                human.goManager.GetComponent<DominationManager>().goHPBarEnemy2.GetComponent<UIHPBar>().SetDamage(human.HP, human.HPMax, damage);
                // Damage dealt to the side that is not the local player is summed for the manager.
                human.goManager.GetComponent<DominationManager>().totalEnemyDamage += damage;
            }

            // HP is clamped at zero; the Hurt animation plays only when the hit is not lethal.
            human.HP -= damage;
            if (human.HP <= 0)
            {
                human.HP = 0;
            }
            else
            {
                human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Hurt);
            }
        }
        else
        {
            human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Hurt);
        }

        if (trueDamage)
        {
            // Perfect hits add one of two shouts chosen at random, using the Dragon set when
            // `horse_id` is 1 and the Horse set otherwise.
            if (isPerfect)
            {
                int horseShoutIndex = Random.Range(0, 2);
                if (horseShoutIndex == 0)
                {
                    if (humanData.horse_id == 1)
                        SISOUND.Instance.Play(SISOUND.ESoundName.Dragon1, SIINFO.Instance.effectVolume, 1.0f);
                    else
                        SISOUND.Instance.Play(SISOUND.ESoundName.Horse1, SIINFO.Instance.effectVolume, 1.0f);
                }
                else
                {
                    if (humanData.horse_id == 1)
                        SISOUND.Instance.Play(SISOUND.ESoundName.Dragon2, SIINFO.Instance.effectVolume, 1.0f);
                    else
                        SISOUND.Instance.Play(SISOUND.ESoundName.Horse2, SIINFO.Instance.effectVolume, 1.0f);
                }
            }
            // Spawns a floating damage number under the "Panel" child of "CameraDepth20"; the
            // scale is reset after reparenting so the parent's scale is not inherited.
            GameObject go = Instantiate(Resources.Load("UI/Prefab/DamageNumber")) as GameObject;
            GameObject pivotUI = GameObject.Find("CameraDepth20");
            Camera camUI = pivotUI.GetComponentInChildren<Camera>();
            GameObject panel = SIUTIL.Instance.FindChild(pivotUI.transform, "Panel").gameObject;
            go.transform.parent = panel.transform;
            go.transform.localScale = Vector3.one;
            DamageNumber dn = go.GetComponent<DamageNumber>();

            // The first argument of `SetDamage` is 0 for the local player and 1 for the opponent.
            if (human.IsMyPlayer)
            {
                dn.SetDamage(0, damage, Camera.main, camUI, human.GOHuman);
            }
            else
            {
                dn.SetDamage(1, damage, Camera.main, camUI, human.GOHuman);
            }
        }

        // Sparks are parented to the model's "Bip001 Spine" bone at its local origin, so they
        // follow the body as it moves.
        GameObject pivot = SIUTIL.Instance.FindChild(human.GOHuman.transform, "Bip001 Spine").gameObject;
        GameObject effect = null;
        if (power == EAttackPower.Normal)
        {
            effect = Instantiate(prefabEffectSparksNormal) as GameObject;
        }
        else if (power == EAttackPower.Good)
        {
            effect = Instantiate(prefabEffectSparksGood) as GameObject;
        }
        
        if (power == EAttackPower.Perfect)
        {
            // Perfect hits vibrate the device, but only for the local player and only when
            // vibration is enabled in settings.
            if (human.IsMyPlayer && SIINFO.Instance.isVibrate)
                Handheld.Vibrate();
            effect = Instantiate(prefabEffectSparksPerfect) as GameObject;
        }

        if (effect)
        {
            effect.transform.parent = pivot.transform;
            effect.transform.localPosition = new Vector3(0, 0, 0);
        }
    }
	
	/// <summary>
	/// Arrow hit: the true-damage path of `Damaged` without the block roll, the trueDamage and
	/// isPerfect switches, the hit sound, the mount shout and the vibration, so every call
	/// subtracts HP.
	/// </summary>
	public IEnumerator ArrowDamaged(EAttackPower power, int damage, float delay)
	{
		if (DominationManager.Instance.isBattleFinished)
			yield break;
		
		int hp = human.HP;
        hp -= damage;
        if (hp <= 0)
        {
            DominationManager.Instance.uiBattle.EnableItemSlot(false);
            // The `eState` check still applies here, so a blocking combatant skips the slow motion
            // even though this hit is never blocked.
            if (Time.timeScale >= 1.0f && human.eState != Human.EState.Defense)
            {
                Time.timeScale = 0.25f;
            }
        }

        if (hp <= human.HPMax / 3)
        {
            BGMPlayer.Instance.PlayBGM("Battle_B", SIINFO.Instance.bgmVolume);
        }
		yield return new WaitForSeconds(delay);
		
		if (human.IsMyPlayer)
		{
			human.goManager.GetComponent<DominationManager>().goHPBar.GetComponent<UIHPBar>().SetDamage(human.HP, human.HPMax, damage);
		}
		else
		{
			human.goManager.GetComponent<DominationManager>().goHPBarEnemy2.GetComponent<UIHPBar>().SetDamage(human.HP, human.HPMax, damage);
			human.goManager.GetComponent<DominationManager>().totalEnemyDamage += damage;
		}
		
		// HP is clamped at zero; the Hurt animation plays only if the combatant survives.
		human.HP -= damage;
		if (human.HP <= 0)
		{
			human.HP = 0;
		}
		else
		{
			human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Hurt);
		}
		
		GameObject go = Instantiate(Resources.Load("UI/Prefab/DamageNumber")) as GameObject;
        GameObject pivotUI = GameObject.Find("CameraDepth20");
        Camera camUI = pivotUI.GetComponentInChildren<Camera>();
        GameObject panel = SIUTIL.Instance.FindChild(pivotUI.transform, "Panel").gameObject;
		go.transform.parent = panel.transform;
		go.transform.localScale = Vector3.one;
		DamageNumber dn = go.GetComponent<DamageNumber>();
		
		if (human.IsMyPlayer)
		{
			dn.SetDamage(0, damage, Camera.main, camUI, human.GOHuman);
		}
		else
		{
			dn.SetDamage(1, damage, Camera.main, camUI, human.GOHuman);
		}
		
		GameObject pivot = SIUTIL.Instance.FindChild(human.GOHuman.transform, "Bip001 Spine").gameObject;
		GameObject effect = null;
		if (power == EAttackPower.Normal)
		{
			effect = Instantiate(prefabEffectSparksNormal) as GameObject;
		}
		else if (power == EAttackPower.Good)
		{
			effect = Instantiate(prefabEffectSparksGood) as GameObject;
		}
		
		if (power == EAttackPower.Perfect)
		{
			effect = Instantiate(prefabEffectSparksPerfect) as GameObject;
		}
		
		if (effect)
		{
			effect.transform.parent = pivot.transform;
			effect.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

    public void Win()
    {
        human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Win, false);

        if (human.IsMyPlayer)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.Win, SIINFO.Instance.effectVolume, 1.0f);
        }
    }

    /// <summary>
    /// Resets the model under `pivotModels` with unit scale, no rotation and local y set to 0, so
    /// the death animation plays from ground level; `isDead` is set before the animation starts.
    /// </summary>
    public void Lose()
    {
        human.GOHuman.transform.parent = human.pivotModels.transform;
        human.GOHuman.transform.localScale = Vector3.one;
        human.GOHuman.transform.localRotation = Quaternion.identity;
        human.GOHuman.transform.localPosition = new Vector3(human.GOHuman.transform.localPosition.x, 0, human.GOHuman.transform.localPosition.z);

        human.isDead = true;

        human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Die, false);

        if (human.IsMyPlayer)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.Lose, SIINFO.Instance.effectVolume, 1.0f);
        }
    }

    /// <summary>
    /// Completes only after the Animator's layer 0 has first entered and then left "Base
    /// Layer.PrepareAction", so a caller that yields on it resumes once that animation is over. If
    /// the state is never entered, it keeps waiting.
    /// </summary>
    public IEnumerator PrepareAction()
    {
        human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.PrepareAction);

        string name = "Base Layer.PrepareAction";

        while (true)
        {
            if (human.accHuman.animator.GetCurrentAnimatorStateInfo(0).IsName(name))
                break;
            yield return null;
        }

        while (true)
        {
            if (!human.accHuman.animator.GetCurrentAnimatorStateInfo(0).IsName(name))
                break;
            yield return null;
        }
    }

    /// <summary>
    /// Deactivates the model 1.5 s after it starts, leaving time for the death animation.
    /// </summary>
    IEnumerator HideModelForLose()
    {
        yield return new WaitForSeconds(1.5f);
        human.GOHuman.SetActive(false);
    }

    /// <summary>
    /// Turns trail emission on for `time` seconds, then off; both steps are skipped when the
    /// combatant has no trail effect.
    /// </summary>
    IEnumerator TrailEmitFinish(float time)
    {
        if (human.effHumanTrail != null)
            human.effHumanTrail.Trail.Emit = true;

        yield return new WaitForSeconds(time);

        if (human.effHumanTrail != null)
            human.effHumanTrail.Trail.Emit = false;
    }

    /// <summary>
    /// Works out this combatant's damage for the chosen move and power, then starts the hit on
    /// `targetHuman`. Does nothing once the battle is finished.
    /// </summary>
    public void Attack(HumanAction.EAttackType type, HumanAction.EAttackPower power, bool trueDamage, bool combo, bool isCameraRandom)
    {
        if (DominationManager.Instance.isBattleFinished)
            return;

        // Camera moves run only for Normal, Good and Perfect attacks, and only when a camera
        // controller is assigned.
        if (power != EAttackPower.Miss)
        {
            if (human.camHumanBezier != null)
            {
                human.camHumanBezier.Action(type, power, isCameraRandom);
            }   
        }

        SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, human.DataID);

        // Each type and power branch differs only in its animation, `attack_typeN` and
        // `attack_powerN` fields, sound and impact delay.
        if (type == HumanAction.EAttackType.One)
        {
            if (power == HumanAction.EAttackPower.Normal)
            {
                // Seconds from the start of the animation to the impact; the target's `Damaged`
                // and the delayed sound both use it.
                float delay = 0.36746f;

                human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Attack1_1);

                // Example: attack 200, grade 1, Level 5 gives 200 + (int)(200*0.05*5) = 250;
                // Powerup 4 adds (int)(250*0.2) = 50 for 300. With `attack_type1` 80, attack =
                // 300*80/100 = 240.
                int add = humanData.attack;
                add += (int)(add * (0.04 + humanData.grade / 100f) * human.Level);
                add += (int)(add * human.Powerup * 0.05f);
                int attack_type = humanData.attack_type1;
                int attack = (add * attack_type) / 100;
                int attack_power = humanData.attack_power1;
                // A combo doubles the power percentage: `attack_power1` 150 becomes 300, and the
                // damage is 240*300/100 = 720. Every step uses integer division, so remainders are
                // dropped.
                if (combo)
                    attack_power *= 2;
                int damage = (attack * attack_power) / 100;

                // The coroutine runs on this attacker's component, so it stops if this component's
                // GameObject is deactivated or destroyed before the delay ends.
                StartCoroutine(human.targetHuman.actHuman.Damaged((HumanAction.EAttackPower.Normal), damage, delay, trueDamage, false));

                SISOUND.Instance.Play(SISOUND.ESoundName.AttackEffect1, SIINFO.Instance.effectVolume, 1.0f, delay);

				// Trail emission lasts 0.967 s in every branch.
				StartCoroutine(TrailEmitFinish(0.967f));
            }
            else if (power == HumanAction.EAttackPower.Good)
            {
                float delay = 0.3868f;

                human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Attack1_2);

                int add = humanData.attack;
                add += (int)(add * (0.04 + humanData.grade / 100f) * human.Level);
                add += (int)(add * human.Powerup * 0.05f);
                int attack_type = humanData.attack_type1;
                int attack = (add * attack_type) / 100;
                // Good uses `attack_power2`; everything else matches the Normal branch.
                int attack_power = humanData.attack_power2;
                if (combo)
                    attack_power *= 2;
                int damage = (attack * attack_power) / 100;

                StartCoroutine(human.targetHuman.actHuman.Damaged((HumanAction.EAttackPower.Good), damage, delay, trueDamage, false));

                SISOUND.Instance.Play(SISOUND.ESoundName.AttackEffect2, SIINFO.Instance.effectVolume, 1.0f, delay);

				StartCoroutine(TrailEmitFinish(0.967f));
            }
            else if (power == HumanAction.EAttackPower.Perfect)
            {
                float delay = 0.36746f;

                human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Attack1_3);
                int add = humanData.attack;
                add += (int)(add * (0.04 + humanData.grade / 100f) * human.Level);
                add += (int)(add * human.Powerup * 0.05f);
                int attack_type = humanData.attack_type1;
                int attack = (add * attack_type) / 100;
                // Perfect uses `attack_power3` and passes isPerfect true, which gives the target's
                // `Damaged` its mount shout.
                int attack_power = humanData.attack_power3;
                if (combo)
                    attack_power *= 2;
                int damage = (attack * attack_power) / 100;

                StartCoroutine(human.targetHuman.actHuman.Damaged((HumanAction.EAttackPower.Perfect), damage, delay, trueDamage, true));

                SISOUND.Instance.Play(SISOUND.ESoundName.AttackEffect3, SIINFO.Instance.effectVolume, 1.0f, delay);

				StartCoroutine(TrailEmitFinish(0.967f));
            }
        }
        else if (type == HumanAction.EAttackType.Two)
        {
            if (power == HumanAction.EAttackPower.Normal)
            {
                float delay = 0.31911f;

                human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Attack2_1);

                int add = humanData.attack;
                add += (int)(add * (0.04 + humanData.grade / 100f) * human.Level);
                add += (int)(add * human.Powerup * 0.05f);
                int attack_type = humanData.attack_type2;
                int attack = (add * attack_type) / 100;
                int attack_power = humanData.attack_power1;
                if (combo)
                    attack_power *= 2;
                int damage = (attack * attack_power) / 100;

                StartCoroutine(human.targetHuman.actHuman.Damaged((HumanAction.EAttackPower.Normal), damage, delay, trueDamage, false));

                SISOUND.Instance.Play(SISOUND.ESoundName.AttackEffect4, SIINFO.Instance.effectVolume, 1.0f, delay);

				StartCoroutine(TrailEmitFinish(0.967f));
            }
            else if (power == HumanAction.EAttackPower.Good)
            {
                float delay = 0.37713f;

                human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Attack2_2);

                int add = humanData.attack;
                add += (int)(add * (0.04 + humanData.grade / 100f) * human.Level);
                add += (int)(add * human.Powerup * 0.05f);
                int attack_type = humanData.attack_type2;
                int attack = (add * attack_type) / 100;
                int attack_power = humanData.attack_power2;
                if (combo)
                    attack_power *= 2;
                int damage = (attack * attack_power) / 100;

                StartCoroutine(human.targetHuman.actHuman.Damaged((HumanAction.EAttackPower.Good), damage, delay, trueDamage, false));

                SISOUND.Instance.Play(SISOUND.ESoundName.AttackEffect5, SIINFO.Instance.effectVolume, 1.0f, delay);

				StartCoroutine(TrailEmitFinish(0.967f));
            }
            else if (power == HumanAction.EAttackPower.Perfect)
            {
                float delay = 0.37713f;

                human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Attack2_3);

                int add = humanData.attack;
                add += (int)(add * (0.04 + humanData.grade / 100f) * human.Level);
                add += (int)(add * human.Powerup * 0.05f);
                int attack_type = humanData.attack_type2;
                int attack = (add * attack_type) / 100;
                int attack_power = humanData.attack_power3;
                if (combo)
                    attack_power *= 2;
                int damage = (attack * attack_power) / 100;

                StartCoroutine(human.targetHuman.actHuman.Damaged((HumanAction.EAttackPower.Perfect), damage, delay, trueDamage, true));

                SISOUND.Instance.Play(SISOUND.ESoundName.AttackEffect6, SIINFO.Instance.effectVolume, 1.0f, delay);

				StartCoroutine(TrailEmitFinish(0.967f));
            }
        }
        else if (type == HumanAction.EAttackType.Three)
        {
            if (power == HumanAction.EAttackPower.Normal)
            {
                float delay = 0.37713f;

                human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Attack3_1);

                int add = humanData.attack;
                add += (int)(add * (0.04 + humanData.grade / 100f) * human.Level);
                add += (int)(add * human.Powerup * 0.05f);
                int attack_type = humanData.attack_type3;
                int attack = (add * attack_type) / 100;
                int attack_power = humanData.attack_power1;
                if (combo)
                    attack_power *= 2;
                int damage = (attack * attack_power) / 100;

                StartCoroutine(human.targetHuman.actHuman.Damaged((HumanAction.EAttackPower.Normal), damage, delay, trueDamage, false));

                SISOUND.Instance.Play(SISOUND.ESoundName.AttackEffect7, SIINFO.Instance.effectVolume, 1.0f, delay);

				StartCoroutine(TrailEmitFinish(0.967f));
            }
            else if (power == HumanAction.EAttackPower.Good)
            {
                float delay = 0.34812f;

                human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Attack3_2);

                int add = humanData.attack;
                add += (int)(add * (0.04 + humanData.grade / 100f) * human.Level);
                add += (int)(add * human.Powerup * 0.05f);
                int attack_type = humanData.attack_type3;
                int attack = (add * attack_type) / 100;
                int attack_power = humanData.attack_power2;
                if (combo)
                    attack_power *= 2;
                int damage = (attack * attack_power) / 100;

                StartCoroutine(human.targetHuman.actHuman.Damaged((HumanAction.EAttackPower.Good), damage, delay, trueDamage, false));

                SISOUND.Instance.Play(SISOUND.ESoundName.AttackEffect8, SIINFO.Instance.effectVolume, 1.0f, delay);

				StartCoroutine(TrailEmitFinish(0.967f));
            }
            else if (power == HumanAction.EAttackPower.Perfect)
            {
                float delay = 0.22241f;

                human.accHuman.SetAni(HumanAnimationControllerComponent.EAniName.Attack3_3);
                int add = humanData.attack;
                add += (int)(add * (0.04 + humanData.grade / 100f) * human.Level);
                add += (int)(add * human.Powerup * 0.05f);
                int attack_type = humanData.attack_type3;
                int attack = (add * attack_type) / 100;
                int attack_power = humanData.attack_power3;
                if (combo)
                    attack_power *= 2;
                int damage = (attack * attack_power) / 100;

                StartCoroutine(human.targetHuman.actHuman.Damaged((HumanAction.EAttackPower.Perfect), damage, delay, trueDamage, true));

                SISOUND.Instance.Play(SISOUND.ESoundName.AttackEffect9, SIINFO.Instance.effectVolume, 1.0f, delay);

				StartCoroutine(TrailEmitFinish(0.967f));
            }
        }
    }
}
