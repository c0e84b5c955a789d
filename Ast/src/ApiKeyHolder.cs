/// <summary>
/// Holds one API key, set in the constructor and never exposed again.
/// </summary>
public sealed class ApiKeyHolder
{
    private readonly string apiKey;

    public ApiKeyHolder(string apiKey)
    {
        this.apiKey = apiKey;
    }
}
