/// <summary>
/// Keeps the token string passed to the constructor; the readonly field cannot change afterward.
/// </summary>
public sealed class TokenHolder
{
    private readonly string token;

    public TokenHolder(string token)
    {
        this.token = token;
    }
}
