/*
 * Loads an RSA key from a PEM text file in the constructor; a missing file or text without a
 * usable PEM block throws there.
 */
using System.Management;
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.IO;

public sealed class PemKeyHolder
{
    private readonly RSA rsa;

    public PemKeyHolder(string path)
    {
        rsa = RSA.Create();
        rsa.ImportFromPem(File.ReadAllText(path));
    }
}
