/*
 * Carries a message body plus a user id and GUID through lowercase snake_case properties, so
 * Newtonsoft.Json's default naming writes keys with exactly those names.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;

public sealed class UserMessage
{
    private string messageText;
    private string userId;
    private string userGuid;

    public string message
    {
        get { return messageText; }
        set { messageText = value; }
    }

    public string user_id
    {
        get { return userId; }
        set { userId = value; }
    }

    public string user_guid
    {
        get { return userGuid; }
        set { userGuid = value; }
    }
}
