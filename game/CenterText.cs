using UnityEngine;

/// <summary>
/// The centre text view that SIUI fills while bundles are patched: a message and a progress slider.
/// </summary>
public class CenterText : MonoBehaviour
{
	public UILabel label;
	public UISlider slider;
}
