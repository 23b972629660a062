/*
 * Drives a computer fighter by attacking on a timer. Start sets the interval from the stage's
 * enemy attack speed, or to 2 s in PvP. Each Update adds up elapsed time, and once the interval
 * passes it picks an attack by a random draw. The top band of the draw starts a combo that
 * shortens the interval to 0.8 s for three attacks and then restores it.
 */
using UnityEngine;

public class HumanAI : MonoBehaviour {
	public float npcAttackTime;
	private float npcAttackTimer;
	private int comboCount;
	private bool isCombo;
	public Human human;
	public DominationManager manager;

	void Start() {
		if (!SIINFO.Instance.IsPvp) {
			this.npcAttackTime = SIINFO.Instance.CurrentBattleStageData.enemy_att_speed;
		} else {
			this.npcAttackTime = 2f;
		}
	}

	void Update() {
		npcAttackTimer += Time.deltaTime;
		if (npcAttackTimer > npcAttackTime) {
			// While the battle is finished the timer is not reset, so this check runs again on
			// every frame.
			if (manager.isBattleFinished) {
				return;
			}

			float attackOneLimit;
			float attackTwoLimit;
			float attackThreeLimit;

			// PvE bands are 30% each for attacks One, Two and Three and 10% for a combo. PvP bands
			// are 20%, 30%, 30% and 20%. For example, a PvE draw of 0.45 chooses Two.
			if (!SIINFO.Instance.IsPvp) {
				attackOneLimit = 0.3f;
				attackTwoLimit = 0.6f;
				attackThreeLimit = 0.9f;
			} else {
				attackOneLimit = 0.2f;
				attackTwoLimit = 0.5f;
				attackThreeLimit = 0.8f;
			}

			float randomNumber = Random.Range(0f, 1f);

			if (randomNumber < attackOneLimit) {
				// The integer Range excludes its upper end, so the power is 1, 2 or 3.
				int attackPower = Random.Range (1, 4);
				human.actHuman.Attack(HumanAction.EAttackType.One
							, (HumanAction.EAttackPower)attackPower, true, false, false);

			} else if (randomNumber < attackTwoLimit) {
				int attackPower = Random.Range (1, 4);
				human.actHuman.Attack(HumanAction.EAttackType.Two
							, (HumanAction.EAttackPower)attackPower, true, false, false);

			} else if (randomNumber < attackThreeLimit) {
				int attackPower = Random.Range (1, 4);
				human.actHuman.Attack(HumanAction.EAttackType.Three
							, (HumanAction.EAttackPower)attackPower, true, false, false);

			} else {
				if (isCombo == false) {
					Debug.Log("Combo!!!");
					isCombo = true;
					npcAttackTime = 0.8f;
				}
				
				int attackPower = Random.Range (1, 4);
				human.actHuman.Attack(HumanAction.EAttackType.Three
							, (HumanAction.EAttackPower)attackPower, true, false, false);
			}

			// The attack that starts a combo counts as the first, and every later attack counts
			// too, whatever band it came from. The third attack restores the normal interval.
			if (isCombo) {
				comboCount += 1;
				if (comboCount >= 3) {
					if (!SIINFO.Instance.IsPvp) {
						this.npcAttackTime = SIINFO.Instance.CurrentBattleStageData.enemy_att_speed;
					} else {
						this.npcAttackTime = 2f;
					}
					comboCount = 0;
					isCombo = false;
				}
			}
			npcAttackTimer = 0f;
		}
	}
}
