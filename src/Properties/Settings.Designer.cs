using System.Configuration;

namespace TallXSCalc.Properties {
    internal sealed class Settings : ApplicationSettingsBase {

        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int SpeedUnit {
            get {
                return (int)this["SpeedUnit"];
            }
            set {
                this["SpeedUnit"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int DetectorPitch {
            get {
                return (int)this["DetectorPitch"];
            }
            set {
                this["DetectorPitch"] = value;
            }
        }
    }
}
