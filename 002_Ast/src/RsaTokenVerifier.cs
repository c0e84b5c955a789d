using System.Security.Cryptography;

/// <summary>
/// Loads two RSA public keys so a token can be checked against either one.
/// </summary>
public sealed class RsaTokenVerifier
{
    private readonly RSA primaryKey;
    private readonly RSA secondaryKey;
    private KeyNormalizer normalizer = new KeyNormalizer();

    public RsaTokenVerifier(string primaryPem, string secondaryPem)
    {
        // Both PEM strings are normalized before import. ImportFromPem throws on text it cannot
        // read, so construction fails on a bad key.
        string primary = normalizer.Normalize(primaryPem);
        string secondary = normalizer.Normalize(secondaryPem);
        primaryKey = RSA.Create();
        primaryKey.ImportFromPem(primary);
        secondaryKey = RSA.Create();
        secondaryKey.ImportFromPem(secondary);
    }
}
