/// <summary>
/// Colour codes for GameManager.ColorText, which writes them into a rich-text color tag.
/// </summary>
public static class ColorComp
{
    public const string white = "#FFFFFF";
}
