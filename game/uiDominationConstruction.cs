using UnityEngine;

/// <summary>
/// Construction screen component. It has no behaviour yet.
/// </summary>
public class UIDominationConstruction : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
