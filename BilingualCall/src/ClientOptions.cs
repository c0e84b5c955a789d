/*
 * Holds login and device details, with the server address and path preset from the same b.em keys
 * that AppDataPaths uses, and a timeout of 3200.
 */
using System.Management;
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;

public sealed class ClientOptions
{
    private string userName;
    private string password;
    private string productName;
    private string mobile;
    private string email;
    private string machineCode;
    private string serverAddress = b.em(-1845532762);
    private string serverPath = b.em(-1845532760);
    private int timeout = 3200;
}
