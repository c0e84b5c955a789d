using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// The vendor's API client. The constructor only keeps the server's address and path; nothing is
/// sent until Post is called.
/// </summary>
public sealed class ApiClient
{
    private readonly string serverAddress;
    private readonly string serverPath;

    public ApiClient(string serverAddress, string serverPath)
    {
        this.serverAddress = serverAddress;
        this.serverPath = serverPath;
    }

    /// <summary>
    /// Posts the two values to the server as a JSON array and returns the reply's JSON. A failed
    /// request or a reply that is not a JSON object throws.
    /// </summary>
    public JObject Post(string first, string second)
    {
        using (var http = new HttpClient { BaseAddress = new Uri(serverAddress), Timeout = TimeSpan.FromMilliseconds(3200) })
        {
            var body = new StringContent(JsonConvert.SerializeObject(new[] { first, second }), Encoding.UTF8, "application/json");
            var reply = http.PostAsync(serverPath, body).Result.EnsureSuccessStatusCode();
            return JObject.Parse(reply.Content.ReadAsStringAsync().Result);
        }
    }
}
