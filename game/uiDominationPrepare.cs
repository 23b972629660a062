using UnityEngine;

/// <summary>
/// Preparation screen component. It has no behaviour yet.
/// </summary>
public class UIDominationPrepare : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
