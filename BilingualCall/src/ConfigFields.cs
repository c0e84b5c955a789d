/*
 * Keeps the chosen microphone, speaker, source and target languages, connection text and database
 * folder as private strings.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;

public sealed class ConfigFields
{
    private string micName;
    private string speakerName;
    private string sourceLang;
    private string targetLang;
    private string connection;
    private string databaseDir;
}
