/*
 * A MonoBehaviour registered as a network response listener whose handler ignores every response.
 */
using UnityEngine;

public class UIHumanInventory : MonoBehaviour, INetworkResponseListener {

	void INetworkResponseListener.HandleResponse(INetworkResponse response)
	{
	}
}
