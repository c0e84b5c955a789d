using System.Configuration;

namespace BilingualCall.Properties
{
    /// <summary>
    /// The user-scoped settings: the interface language and the signed-in user as a JSON string.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AppLanguage
        {
            get { return (string)this[nameof(AppLanguage)]; }
            set { this[nameof(AppLanguage)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserInfo
        {
            get { return (string)this[nameof(UserInfo)]; }
            set { this[nameof(UserInfo)] = value; }
        }
    }
}
