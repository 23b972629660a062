using UnityEngine;

/// <summary>
/// The round notice at the center of the battle screen; it shows the round number it is given.
/// </summary>
public class RoundNoticeCenter : MonoBehaviour
{
	public UILabel labelRound;

	public int RoundCount
	{
		set { labelRound.text = value.ToString(); }
	}
}
