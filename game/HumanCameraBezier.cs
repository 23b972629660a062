using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the main camera in to the player's hero for an attack and hands control back to the
/// manager when the action ends.
/// </summary>
public class HumanCameraBezier : MonoBehaviour
{
	/// <summary>
	/// Seconds an attack action lasts, by attack type.
	/// </summary>
	private static readonly float[] ACTION_TIME = { 1.0f, 1.2f, 1.4f };
	private const float ZOOM = 0.3f;

	public DominationManager manager;
	public Human human;

	public void Action(HumanAction.EAttackType type, HumanAction.EAttackPower power, bool isCameraRandom)
	{
		StartCoroutine(ActionCO(type, isCameraRandom));
	}

	IEnumerator ActionCO(HumanAction.EAttackType type, bool isCameraRandom)
	{
		Camera cam = Camera.main;
		Vector3 start = cam.transform.position;
		// A random camera swings to either side of the hero; otherwise it comes in straight.
		float side = isCameraRandom ? Random.Range(-1.0f, 1.0f) : 0.0f;
		Vector3 target = Vector3.Lerp(start, human.transform.position, ZOOM) + new Vector3(side, 0.0f, 0.0f);

		float duration = ACTION_TIME[(int)type];
		float elapsed = 0.0f;
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			// Goes in over the first half of the action and back over the second.
			float t = Mathf.PingPong(elapsed / duration * 2.0f, 1.0f);
			cam.transform.position = Vector3.Lerp(start, target, t);
			yield return null;
		}
		cam.transform.position = start;

		manager.AttackFinished();
	}
}
