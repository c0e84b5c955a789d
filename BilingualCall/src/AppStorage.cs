/*
 * Picks the storage folder once, in the static constructor: one of two prefixes, chosen by whether
 * a probe folder exists, followed by PathSettings.FolderName(), and then creates it.
 */
using System.Windows.Forms;

public static partial class AppStorage
{
    public static readonly string StoragePath;

    static AppStorage()
    {
        if (FolderExists(b.em(-1845528251)))
        {
            StoragePath = b.em(-1845528243) + PathSettings.FolderName();
        }
        else
        {
            StoragePath = b.em(-1845528200) + PathSettings.FolderName();
        }

        // CreateDirectory does nothing when the folder already exists, so later runs pass through.
        System.IO.Directory.CreateDirectory(StoragePath);
    }

    private static bool FolderExists(string path)
    {
        return System.IO.Directory.Exists(path);
    }
}
