using System.Collections.Concurrent;
using System.Management;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;
using Google.Protobuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NAudio.Wave;
using NAudio.CoreAudioApi;
using Timer = System.Threading.Timer;
using ReaLTaiizor.Controls;

/// <summary>
/// Both fields are set by the static initializer the first time the class is touched.
/// </summary>
public static class PathSettings
{
    private static string resourceText = ResourceStrings.rz();
    private static string extraText = b.em(-1845528298);

    /// <summary>
    /// The folder name: the resource text followed by the extra text.
    /// </summary>
    public static string FolderName()
    {
        return resourceText + extraText;
    }
}
