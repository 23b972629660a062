/*
 * A network response listener component whose handler does nothing with any response.
 */
using UnityEngine;

public class UIHumanInventoryInformation : MonoBehaviour, INetworkResponseListener {

	void INetworkResponseListener.HandleResponse (INetworkResponse response){ }
}
