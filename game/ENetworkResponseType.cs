/// <summary>
/// How a server command ended. PROCCESSING holds while the request is in flight; TIMEOUT is never
/// reached because SINET ends a time-out as ERROR.
/// </summary>
public enum ENetworkResponseType
{
	NONE,
	PROCCESSING,
	SUCCESS,
	FAILED,
	NO_DATA,
	TIMEOUT,
	ERROR,
}
