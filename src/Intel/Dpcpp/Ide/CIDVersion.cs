namespace Intel.Dpcpp.Ide
{
    /// <summary>
    /// Constants that the version tool rewrites; the dependent strings below are composed from them
    /// at compile time.
    /// </summary>
    internal static class CIDVersion
    {
        //----------------------------------------------------------------------
        // The following values are automatically updated when using the Version
        // tool in the build system.

        public const string AssemblyConfiguration = "Retail";
        
        public const string Major                    = "2026";
        public const string Minor                    = "2";
        public const string Patch                    = "0";
        public const string Year                     = "2026";

        /// <summary>
        ///     Visual Studio Development version
        /// </summary>
        public const string VS = "18";
        /// <summary>
        /// Kept equal to VS; the registry keys in RegEntries also hard-code VS18.
        /// </summary>
        public const string VSd = "18";

        /// <summary>
        ///  Product version used under 1AIDE.
        /// </summary>
        public const string ProductVersionUnder1AIDE = Major;

        /// <summary>
        ///     Version string to display on UI.
        /// </summary>
        public const string ProductVersion = Major + "." + Minor;

        // to make the assemblies' version more compliant with .Net we use
        // this simplified version
        public const string Assembly = "2026.2.18.0";

        /// <summary>
        /// Matches the first three parts of Assembly.
        /// </summary>
        public const string File = "2026.2.18";

        public const string AssemblyCompany = "Intel Corporation";

        public const string AssemblyCopyright = "© Intel Corporation. All rights reserved.";

        public const string AssemblyProduct = "Intel® oneAPI DPC++ Compiler Integration";
    
        public const string AssemblyTrademark  = "";
        public const string AssemblyCulture = "";
        
        public const string NeutralResourcesLanguage = "en-US";

        public const string OneAPIPerfLibForVCProduct = "Intel® Performance Libraries Integration";

        /// <summary>
        /// Only major and minor, e.g. "2026.2", unlike Assembly "2026.2.18.0".
        /// </summary>
        public const string AssemblyVersion = Major + "." + Minor;

        /// <summary>
        /// For example, 2026, 2, 0 and 18 give "2026.2.0.18".
        /// </summary>
        public const string ExtensionVersion = Major + "." + Minor + "." + Patch + "." + VS;
    }
}
