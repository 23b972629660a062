using UnityEngine;

/// <summary>
/// Plays the rider's animator states by name.
/// </summary>
public class HumanAnimationControllerComponent : MonoBehaviour
{
	public enum EAniName
	{
		Attack1_1,
		Attack1_2,
		Attack1_3,
		Attack2_1,
		Attack2_2,
		Attack2_3,
		Attack3_1,
		Attack3_2,
		Attack3_3,
		AttackRun,
		Defense,
		Die,
		Hurt,
		Powerup,
		PrepareAction,
		Win,
	}

	public Animator animator;

	/// <summary>
	/// Enters the state of that name. With isRestart false a state already playing goes on as it is.
	/// </summary>
	public void SetAni(EAniName name, bool isRestart = true)
	{
		string state = name.ToString();
		if (!isRestart && animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer." + state))
		{
			return;
		}
		animator.Play(state, 0, 0f);
	}
}
