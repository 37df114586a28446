/*
 * Holds the add-in's user-scoped string settings in the standard .NET application settings store,
 * one read-only property per name. Each property reads its value through the base indexer under
 * its own name, so renaming a property also renames the stored key. Defaults come from the
 * DefaultSettingValue attributes whenever the user has stored nothing.
 */
using System.Configuration;

namespace SyreRex.Properties
{
    /// <summary>
    /// The user's settings of the add-in, one string per name in Consts. The XML path starts empty,
    /// so ApplicationsService fills in its default; each key is the element that TsWin.xml holds for
    /// that program.
    /// </summary>
    public sealed class SyreRexConfigurationSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance, wrapped by Synchronized so that access from several threads goes
        /// through one lock.
        /// </summary>
        public static SyreRexConfigurationSettings Default { get; } = (SyreRexConfigurationSettings)Synchronized(new SyreRexConfigurationSettings());

        /// <summary>
        /// Empty by default, which leaves the choice of the real path to ApplicationsService.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string BelnonixXMLFilePathSetting => (string)this[nameof(BelnonixXMLFilePathSetting)];

        /// <summary>
        /// The setting is read-only here, so the value changes only in the stored user settings;
        /// the default applies until then.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("twdlg")]
        public string LiggersConfigurationKeySetting => (string)this[nameof(LiggersConfigurationKeySetting)];

        [UserScopedSetting, DefaultSettingValue("twgrd")]
        public string BalkroostersConfigurationKeySetting => (string)this[nameof(BalkroostersConfigurationKeySetting)];

        [UserScopedSetting, DefaultSettingValue("twrmw")]
        public string RaamwerkenConfigurationKeySetting => (string)this[nameof(RaamwerkenConfigurationKeySetting)];

        [UserScopedSetting, DefaultSettingValue("twvrb")]
        public string VerbindingenConfigurationKeySetting => (string)this[nameof(VerbindingenConfigurationKeySetting)];

        [UserScopedSetting, DefaultSettingValue("twkol")]
        public string KolomwapeningConfigurationKeySetting => (string)this[nameof(KolomwapeningConfigurationKeySetting)];

        [UserScopedSetting, DefaultSettingValue("twmnk")]
        public string MnKappaConfigurationKeySetting => (string)this[nameof(MnKappaConfigurationKeySetting)];

        [UserScopedSetting, DefaultSettingValue("twwpt")]
        public string WapeningstabellenConfigurationKeySetting => (string)this[nameof(WapeningstabellenConfigurationKeySetting)];

        [UserScopedSetting, DefaultSettingValue("twpvw")]
        public string PaalfunderingenConfigurationKeySetting => (string)this[nameof(PaalfunderingenConfigurationKeySetting)];

        [UserScopedSetting, DefaultSettingValue("twdam")]
        public string DamwandenConfigurationKeySetting => (string)this[nameof(DamwandenConfigurationKeySetting)];

        /// <summary>
        /// This default is the only one written with a capital letter, and it is returned exactly
        /// as written.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("twFnd")]
        public string FunderingenOpStaalConfigurationKeySetting => (string)this[nameof(FunderingenOpStaalConfigurationKeySetting)];

        [UserScopedSetting, DefaultSettingValue("twcon")]
        public string ConstructConfigurationKeySetting => (string)this[nameof(ConstructConfigurationKeySetting)];
    }
}
