/*
 * Loads an RSA key from a PEM text file when constructed, and a missing or bad file throws there.
 */
using System.IO;
using System.Security.Cryptography;

public sealed class RsaKeyLoader
{
    private readonly RSA key;

    public RsaKeyLoader(string path)
    {
        key = RSA.Create();
        key.ImportFromPem(File.ReadAllText(path));
    }
}
