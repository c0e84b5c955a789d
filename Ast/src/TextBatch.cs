/// <summary>
/// Holds a title and an array of text lines, with no members.
/// </summary>
public sealed class TextBatch
{
    private string title;
    private string[] lines;
}
