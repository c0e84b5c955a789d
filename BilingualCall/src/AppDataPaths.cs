using System;
using System.Management;
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;

public static class AppDataPaths
{
    public static string AppDataFolder;
    public static string AppFolder;
    /// <summary>
    /// Runs once, before the first use of either field, so the folder exists before any caller
    /// touches it.
    /// </summary>
    static AppDataPaths()
    {
        AppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        AppFolder = System.IO.Path.Combine(AppDataFolder, b.em(-1845528295), PathSettings.FolderName());
        // CreateDirectory does nothing when the folder already exists, so repeated starts are
        // harmless.
        System.IO.Directory.CreateDirectory(AppFolder);
    }

    /// <summary>
    /// The vendor server's address, the same value ClientOptions starts from.
    /// </summary>
    public static string ServerAddress()
    {
        return b.em(-1845532762);
    }

    /// <summary>
    /// The path on the vendor server, the same value ClientOptions starts from.
    /// </summary>
    public static string ServerPath()
    {
        return b.em(-1845532760);
    }
}
