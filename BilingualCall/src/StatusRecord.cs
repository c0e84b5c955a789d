/*
 * Progress status: a result code and message, the current step out of the total, and a finished
 * flag.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;

public sealed class StatusRecord
{
    private int code;
    private string message;
    private int current;
    private int total;
    private bool finished;
}
