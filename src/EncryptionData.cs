/// <summary>
/// Byte keys Mode, Secret1, Secret2, and encryption modes with values 0 and 10.
/// </summary>
public static class EncryptionDataParameters
{
	public const byte Mode = 0;
	public const byte Secret1 = 1;
	public const byte Secret2 = 2;
}

public enum EncryptionMode
{
	PayloadEncryption,
	DatagramEncryption = 10
}
