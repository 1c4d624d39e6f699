using System.Configuration;

namespace IxnoDex.Properties
{
    /// <summary>
    /// The menu's user settings: the restart flag that Program.Main clears and the last background
    /// that the background rotation picked.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsRestarting
        {
            get { return (bool)this["IsRestarting"]; }
            set { this["IsRestarting"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int LastBackground
        {
            get { return (int)this["LastBackground"]; }
            set { this["LastBackground"] = value; }
        }
    }
}
