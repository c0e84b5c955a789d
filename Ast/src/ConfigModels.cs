/// <summary>
/// Groups two nested classes that have only fields: a public client profile and a private record of
/// server credentials.
/// </summary>
public static class ConfigModels
{
    public sealed class ClientProfile
    {
        private bool enabled;
        private string name;
        private string description;
    }

    private sealed class ServerCredentials
    {
        private string host;
        private string port;
        private string user;
        private string password;
        private string token;
    }
}
