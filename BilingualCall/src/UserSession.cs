/*
 * Holds a user id and token as private fields, with no members that read or set them.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Google.Protobuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NAudio.Wave;
using NAudio.CoreAudioApi;
using Timer = System.Threading.Timer;
using ReaLTaiizor.Controls;

public sealed class UserSession
{
    private string userId;
    private string userToken;
}
