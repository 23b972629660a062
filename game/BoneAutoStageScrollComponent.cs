using UnityEngine;

/// <summary>
/// The ground of a domain scrolling past the riders. Its children are the grounds of the domains,
/// named by domain id; the one of MapID is shown.
/// </summary>
public class BoneAutoStageScrollComponent : MonoBehaviour
{
	private const float SPEED = 4.0f;
	private const float LOOP_LENGTH = 40.0f;

	public int MapID;

	void Start()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(child.name == MapID.ToString());
		}
	}

	void Update()
	{
		Vector3 position = transform.localPosition;
		position.x -= SPEED * Time.deltaTime;
		// The ground repeats, so it jumps back by one length once it has gone past it.
		if (position.x <= -LOOP_LENGTH)
		{
			position.x += LOOP_LENGTH;
		}
		transform.localPosition = position;
	}
}
