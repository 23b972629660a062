using UnityEngine;

/// <summary>
/// The weapon trail of a rider, drawn between two points of the model.
/// </summary>
public class EffectHumanTrail : MonoBehaviour
{
	public MeleeWeaponTrail Trail;

	private GameObject goBase;
	private GameObject goTip;

	/// <summary>
	/// Fixes the trail to the weapon's base point; it emits only while an attack turns it on.
	/// </summary>
	public void Reset(GameObject goBase, GameObject goTip)
	{
		this.goBase = goBase;
		this.goTip = goTip;

		Trail.transform.parent = goBase.transform;
		Trail.transform.localPosition = Vector3.zero;
		Trail.Emit = false;
	}

	void LateUpdate()
	{
		if (goBase == null || goTip == null)
		{
			return;
		}
		// The trail points from the base to the tip of the weapon.
		Trail.transform.LookAt(goTip.transform);
	}
}
