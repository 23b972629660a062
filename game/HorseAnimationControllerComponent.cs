using UnityEngine;

/// <summary>
/// Holds the horse's animator; Human sets its speed.
/// </summary>
public class HorseAnimationControllerComponent : MonoBehaviour
{
	public Animator animator;
}
