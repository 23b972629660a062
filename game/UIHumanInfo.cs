/*
 * Accepts network responses as a listener and does nothing with them.
 */
using UnityEngine;

public class UIHumanInfo : MonoBehaviour, INetworkResponseListener {

	void INetworkResponseListener.HandleResponse(INetworkResponse response) {
	}
}
