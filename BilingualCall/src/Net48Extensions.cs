using System.IO;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

/// <summary>
/// Calls the files make that net48 lacks.
/// </summary>
internal static class Net48Extensions
{
    public static string[] Split(this string text, string separator, StringSplitOptions options)
    {
        return text.Split(new[] { separator }, options);
    }

    /// <summary>
    /// Imports the first PEM key in the text, a key pair or a public key; throws when there is none.
    /// </summary>
    public static void ImportFromPem(this RSA rsa, string pem)
    {
        object key = new PemReader(new StringReader(pem)).ReadObject();
        if (key is AsymmetricCipherKeyPair pair)
            key = pair.Private;
        if (key is RsaPrivateCrtKeyParameters privateKey)
            rsa.ImportParameters(DotNetUtilities.ToRSAParameters(privateKey));
        else if (key is RsaKeyParameters publicKey)
            rsa.ImportParameters(DotNetUtilities.ToRSAParameters(publicKey));
        else
            throw new CryptographicException();
    }
}
