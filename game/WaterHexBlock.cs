using UnityEngine;

/// <summary>
/// Has no behaviour of its own; it only marks an object with this component.
/// </summary>
public class WaterHexBlock : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
