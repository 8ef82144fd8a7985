using System.Configuration;

namespace Toggling
{
    /// <summary>
    /// Reads toggles from the host program's appSettings: one key per toggle, named after the toggle
    /// type, with the value true or false. An absent key means off.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Opens the configuration file anew on every call, so a change of it counts without a
        /// restart (ConfigurationManager.RefreshSection does not re-read the file under Mono).
        /// </summary>
        public static bool IsEnabled<T>()
        {
            var setting = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[typeof(T).Name];
            bool.TryParse(setting?.Value, out var enabled);
            return enabled;
        }
    }
}
