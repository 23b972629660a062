using UnityEngine;

/// <summary>
/// The round notice at the top of the battle screen; it shows the round number it is given.
/// </summary>
public class RoundNoticeTop : MonoBehaviour
{
	public UILabel labelRound;

	private int roundCount;

	public int RoundCount
	{
		get { return roundCount; }
		set
		{
			roundCount = value;
			labelRound.text = roundCount.ToString();
		}
	}
}
