/// <summary>
/// Holds four private credential strings with no members that read or set them.
/// </summary>
public sealed class Credentials
{
    private string appId;
    private string apiKey;
    private string secret;
    private string token;
}
