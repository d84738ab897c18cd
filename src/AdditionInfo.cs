/// <summary>
/// Whether a staff card shows the staff's additionalInfo line beside the name. No is 0, so an
/// unset field reads as No.
/// </summary>
public enum AdditionInfo
{
    No, Yes
}
