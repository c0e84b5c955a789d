using BilingualCall.Models;
using BilingualCall.Properties;
using Newtonsoft.Json;

/// <summary>
/// The signed-in user, as the sign-in left it in the user settings.
/// </summary>
public static class SignedInUser
{
    /// <summary>
    /// Null when nobody has signed in.
    /// </summary>
    public static UserInfo Get()
    {
        var json = Settings.Default.UserInfo;
        return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<UserInfo>(json);
    }
}
