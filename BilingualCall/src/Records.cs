/// <summary>
/// Groups two nested record shapes: an account validity result with its expiry time, and a private
/// keyed local entry with created and updated stamps.
/// </summary>
public static class Records
{
    public sealed class AccountRecord
    {
        private bool isValid;
        private string account;
        private string expireTime;
    }

    private sealed class LocalRecord
    {
        private string key;
        private string name;
        private string value;
        private string created;
        private string updated;
    }
}
