namespace SyreRex
{
    public static class Consts
    {
        /// <summary>
        /// Joins the absolute and the relative path of a linked file in its document variable. Version
        /// 1.14 used ';', which a path can hold; no path holds '|'.
        /// </summary>
        public const string PathSplitterSymbol = "|";

        public const string prefixForBookmarks = "tw_";
        public const string prefixForBookmarksTechnodesk = "TD_";

        /// <summary>
        /// Document variable names of the add-in version. Neither starts with the file prefix "tw_",
        /// and the first version's name does not start with Version, which is matched as a prefix.
        /// </summary>
        public const string Version = "SyreRexVersion";
        public const string FirstVersion = "SyreRexFirstVersion";

        /// <summary>Folder name under the user's application data and documents folders.</summary>
        public const string BelnonixStructuralAnalysis = "Belnonix";
        public const string QuickText = "QuickText";

        public const string BelnonixXMLFilePathSetting = "BelnonixXMLFilePathSetting";
        public const string LiggersConfigurationKeySetting = "LiggersConfigurationKeySetting";
        public const string BalkroostersConfigurationKeySetting = "BalkroostersConfigurationKeySetting";
        public const string RaamwerkenConfigurationKeySetting = "RaamwerkenConfigurationKeySetting";
        public const string VerbindingenConfigurationKeySetting = "VerbindingenConfigurationKeySetting";
        public const string KolomwapeningConfigurationKeySetting = "KolomwapeningConfigurationKeySetting";
        public const string MnKappaConfigurationKeySetting = "MnKappaConfigurationKeySetting";
        public const string WapeningstabellenConfigurationKeySetting = "WapeningstabellenConfigurationKeySetting";
        public const string PaalfunderingenConfigurationKeySetting = "PaalfunderingenConfigurationKeySetting";
        public const string DamwandenConfigurationKeySetting = "DamwandenConfigurationKeySetting";
        public const string FunderingenOpStaalConfigurationKeySetting = "FunderingenOpStaalConfigurationKeySetting";
        public const string ConstructConfigurationKeySetting = "ConstructConfigurationKeySetting";
    }
}
