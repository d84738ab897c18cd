/// <summary>
/// Room join behaviors stored in one byte, with explicit values zero through three.
/// </summary>
public enum JoinMode : byte
{
	Default = 0,
    CreateIfNotExists = 1,
    JoinOrRejoin = 2,
    RejoinOnly = 3
}
