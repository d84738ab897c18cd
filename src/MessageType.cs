/// <summary>
/// The "type" number written beside a message's data in the database. Readers compare it with
/// SelfMessageType numbers, so a chat message is read as a text message (0) and a club message
/// as a system message (11).
/// </summary>
public enum MessageType
{
    ChatMessage = (int)SelfMessageType.NormalText, ClubMessage = (int)SelfMessageType.System
}
