using UnityEngine;

/// <summary>
/// The round notice at the center of the battle screen; it shows the round number it is given.
/// </summary>
public class RoundNoticeCenter : MonoBehaviour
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
