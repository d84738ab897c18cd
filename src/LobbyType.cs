/// <summary>
/// Byte-sized lobby kinds; no member has the value 1.
/// </summary>
public enum LobbyType : byte
{
	Default = 0,
	
	SqlLobby = 2,

	AsyncRandomLobby = 3
}
