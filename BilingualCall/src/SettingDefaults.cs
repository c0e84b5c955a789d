/*
 * Holds one static, writable default name string, assigned when the type initializes.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;

public static class SettingDefaults
{
    public static string DefaultName = b.em(-1845533158);
}
