/// <summary>
/// Holds the private name, URL and region strings of a service endpoint.
/// </summary>
public sealed class ServiceEndpoint
{
    private string name;
    private string url;
    private string region;
}
