/// <summary>
/// Receives the result of a server command once SINETCMD has stored its data.
/// </summary>
public interface INetworkResponseListener
{
	void HandleResponse(INetworkResponse response);
}
