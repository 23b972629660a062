using UnityEngine;

/// <summary>
/// The waiting timer's view; SIUI writes the progress into its label.
/// </summary>
public class SandTimer : MonoBehaviour
{
	public UILabel labelProgress;
}
