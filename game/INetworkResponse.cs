/// <summary>
/// The result of one server command, as SINETCMD hands it to a listener.
/// </summary>
public interface INetworkResponse
{
	int GetCODE();
	string GetCMD();
	string GetMSG();
	object GetData();
	ENetworkResponseType GetValid();
}
