/*
 * Declares options for view synchronization, transform and rigidbody serialization, ownership and
 * matchmaking. It also declares byte-sized receiver and property-flag enums and an internal
 * JoinType that is visible only inside this assembly.
 */
using UnityEngine;
using UnityEngine.Networking;



public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }
public enum OnSerializeTransform { OnlyPosition, OnlyRotation, OnlyScale, PositionAndRotation, All }
public enum OnSerializeRigidBody { OnlyVelocity, OnlyAngularVelocity, All }
public enum OwnershipOption { Fixed, Takeover, Request }
public enum PickupCharacterState { Idle = 0, Walking = 1, Trotting = 2, Running = 3, Jumping = 4 }

public enum MatchmakingMode : byte
{
	FillRoom = 0,
	SerialMatching = 1,
	RandomMatching = 2,
}

public enum ReceiverGroup : byte
{
	Others = 0,
	All = 1,
	MasterClient = 2,
}

/// <summary>
/// The Flags attribute lets values combine bitwise: GameAndActor is 3, with both Game and Actor
/// set, and None (0) means neither is set.
/// </summary>
[System.Flags]
public enum PropertyTypeFlag : byte
{
	None = 0x00,
	Game = 0x01,
	Actor = 0x02,
	GameAndActor = Game | Actor,
}

internal enum JoinType
{
	CreateRoom,
	JoinRoom,
	JoinRandomRoom,
	JoinOrCreateRoom
}
