using UnityEngine;

/// <summary>
/// The round notice at the top of the battle screen; it shows the round number it is given.
/// </summary>
public class RoundNoticeTop : MonoBehaviour
{
	public UILabel labelRound;

	public int RoundCount
	{
		set { labelRound.text = value.ToString(); }
	}
}
