using UnityEngine;

/// <summary>
/// The horse's actions.
/// </summary>
public class HorseAction : MonoBehaviour
{
	public Human human;

	/// <summary>
	/// Puts the horse into its run and loops the run sound that Human set on its AudioSource; only
	/// the player's own hero keeps that source.
	/// </summary>
	public void Run()
	{
		human.accHorse.animator.SetBool("IsRun", true);

		AudioSource source = human.GetComponent<AudioSource>();
		if (source != null)
		{
			source.loop = true;
			source.volume = SIINFO.Instance.effectVolume;
			source.Play();
		}
	}
}
