using System;

/// <summary>
/// The user id sent with each session: the name of the account the helper runs under.
/// </summary>
public static class UserIdProvider
{
    public static string GetUserId()
    {
        return Environment.UserName;
    }
}
