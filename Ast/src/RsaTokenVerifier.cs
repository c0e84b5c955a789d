using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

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

    /// <summary>
    /// Checks the Base64 RSA signature over the grant's JSON text with the named hash, against
    /// either key, and returns the grant. A grant neither key signed throws.
    /// </summary>
    public JObject Verify(string grantJson, string signature, string hashAlgorithm)
    {
        byte[] data = Encoding.UTF8.GetBytes(grantJson);
        byte[] signed = Convert.FromBase64String(signature);
        HashAlgorithmName hash = new HashAlgorithmName(hashAlgorithm);
        if (!primaryKey.VerifyData(data, signed, hash, RSASignaturePadding.Pkcs1) && !secondaryKey.VerifyData(data, signed, hash, RSASignaturePadding.Pkcs1))
        {
            throw new CryptographicException();
        }
        return JObject.Parse(grantJson);
    }
}
