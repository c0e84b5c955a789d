/// <summary>
/// Pairs a name and an endpoint string with a Credentials object.
/// </summary>
public sealed class SessionConfig
{
    private string name;
    private Credentials credentials;
    private string endpoint;
}
