/*
 * Reads a PEM file and imports its key into a new RSA instance that the class keeps privately.
 */
using System.Security.Cryptography;

public sealed class RsaKeyFile
{
    private readonly RSA rsa;

    public RsaKeyFile(string path)
    {
        rsa = RSA.Create();
        string pem = System.IO.File.ReadAllText(path);
        rsa.ImportFromPem(pem);
    }
}
