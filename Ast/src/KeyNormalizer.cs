using System.IO;

/// <summary>
/// Turns a key given as a file path into its PEM text; PEM text is returned as it is.
/// </summary>
public sealed class KeyNormalizer
{
    public string Normalize(string key)
    {
        return File.Exists(key) ? File.ReadAllText(key) : key;
    }
}
