/*
 * Holds one user-scoped string setting named value, which is empty until something is stored, and
 * is reached through a single shared instance.
 */
namespace BelriRen.Properties
{
    using System.Configuration;

    /// <summary>
    /// The user settings of the program (user.config).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps that instance so that several threads can read and write it.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string value
        {
            get { return (string)this["value"]; }
            set { this["value"] = value; }
        }
    }
}
