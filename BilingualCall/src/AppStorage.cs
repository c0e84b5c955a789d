using System.Windows.Forms;

public static partial class AppStorage
{
    public static readonly string StoragePath;

    /// <summary>
    /// Picks one of two base paths, then appends the same suffix to either, so only the base
    /// differs between the branches.
    /// </summary>
    static AppStorage()
    {
        if (mh(b.em(-1845528251)))
        {
            StoragePath = b.em(-1845528243) + PathSettings.ok();
        }
        else
        {
            StoragePath = b.em(-1845528200) + PathSettings.ok();
        }

        // Creates the folder, and any missing parents, if it is absent.
        System.IO.Directory.CreateDirectory(StoragePath);
    }

    private static bool mh(string path)
    {
        return System.IO.Directory.Exists(path);
    }
}
