/*
 * Reads the installed Perf Libraries from the local-machine registry into the static
 * OneAPIPerfLibs collection during RegLoader's type initialization, through the initializer of
 * isLoaded. LoadPerfLibsFromRegistry walks PerfLibSuites\<suite>\<build>\<library> and hands each
 * accepted library key to LoadPlatformsFromRegistry. That method builds a version key, groups
 * entries by platform and library type, and records the current user's selected version. It then
 * initializes one library entry per platform. Once every suite has been read, each library type is
 * told to add its latest library and the whole collection is validated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Intel.Dpcpp.Ide.Common;
using Microsoft.Win32;

namespace OneAPIPerfLibForVC.ToolOptions
{
    /// <summary>
    /// Holds the registry key and value names shared by the loader.
    /// </summary>
    internal class RegEntries
    {
        /// <summary>
        /// This path ends with a backslash, so a subkey name can be appended without adding a
        /// separator.
        /// </summary>
        public const string KEY_HELP_ABOUT = @"Software\Intel\1AIDE\PerfLibs\";
        public const string SUBKEY_VS = @"VS18";
        public const string SUBKEY_SELECTED_TOOLS = @"SelectedTools\VS18";
        /// <summary>
        /// Spells out KEY_PERFLIBSUITES + "\" + SUBKEY_SELECTED_TOOLS in full. It is opened under
        /// the current user, not the local machine.
        /// </summary>
        public const string HKCU_KEY_SELECTED_TOOLS = @"Software\Intel\PerfLibSuites\SelectedTools\VS18";
        public const string KEY_PERFLIBSUITES = @"Software\Intel\PerfLibSuites";
        public const string KEY_IDE_DPCPP = @"Software\Intel\IDE\DPC++\";

        /// <summary>
        /// These five names are the only library subkeys that LibraryTypeIsValid accepts; the
        /// comparison is exact and case-sensitive.
        /// </summary>
        public const string SUBKEY_IPP = @"IPP";
        public const string SUBKEY_ONETBB = @"oneTBB";
        public const string SUBKEY_ONEMKL = @"oneMKL";
        public const string SUBKEY_ONEDAL = @"oneDAL";
        public const string SUBKEY_UMF = @"UMF";

        /// <summary>
        /// A suite subkey with this name is skipped during enumeration, because it is not a suite.
        /// </summary>
        public const string SUBKEY_DEFAULTS = @"Defaults";

        public const string VALUE_PRODUCTDIR = @"ProductDir";
        /// <summary>
        /// Major and minor are read as integers and joined with Release to form each library's
        /// version key.
        /// </summary>
        public const string VALUE_MAJOR_VERSION = @"Major Version";
        public const string VALUE_MINOR_VERSION = @"Minor Version";
        public const string VALUE_RELEASE = @"Release";
        public const string VALUE_ONEDAL_COUNTERID = @"oneDALCounterId";

        /// <summary>
        /// A platform subkey without this value is ignored.
        /// </summary>
        public const string VALUE_DISPLAY_STRING = @"DisplayString";
        public const string VALUE_INCLUDEDIR = @"IncludeDir";
        public const string VALUE_LIBDIR = @"LibDir";
        /// <summary>
        /// Read from the library key; when it is missing or empty, "Windows" is used.
        /// </summary>
        public const string VALUE_TARGET = @"Target";

        public const string VALUE_IPP_COUNTERID = @"IPPCounterId";
        public const string VALUE_IPP_SINGLETHREADED = @"IPPSingleThreaded";
        public const string VALUE_ONEMKL_COUNTERID = @"oneMKLCounterId";
        public const string VALUE_ONETBB_COUNTERID = @"oneTBBCounterId";
        public const string VALUE_UMF_COUNTERID = @"UMFCounterId";
        public const string VALUE_OMPLIBDIR = @"OMPLibDir";

        public const string VALUE_IPP_SUBKEY = @"IPPSubKey";
        public const string VALUE_ONEDAL_SUBKEY = @"oneDALSubKey";
        public const string VALUE_ONEMKL_SUBKEY = @"oneMKLSubKey";
        public const string VALUE_ONETBB_SUBKEY = @"oneTBBSubKey";
        public const string VALUE_UMF_SUBKEY = @"UMFSubKey";

        public const string VALUE_SUBKEY = @"SubKey";
        /// <summary>
        /// Read from the current user's selected-tools key to get the version the user chose for a
        /// library type and platform.
        /// </summary>
        public const string VALUE_FULL_VERSION = @"FullVersion";

        // disallow object creation
        private RegEntries()
        {
        }
    }  // internal class RegEntries


    //
    //  Loads system registry from local machine for all available Perf Libraries
    //
    public class RegLoader
    {
        /// <summary>
        ///     Flag to monitor state of registry.  Once it is loaded we never need to load it again.
        /// </summary>
        private static bool isLoaded = LoadPerfLibsFromRegistry();


        /// <summary>
        ///     Collection of Perf Libs for Target. They are organized by Library type and Version/Release.
        /// </summary>
        public static PerfLibsOfOneAPI OneAPIPerfLibs { get; private set; }


        /// <summary>
        /// Loads Perf libraries from Registry
        /// </summary>
        /// <remarks>
        /// System Registry layout expected
        /// PerfLibSuites
        ///     - Defaults
        ///     - Suite Name
        ///         - IPP
        ///             - Version / Release
        ///                 - Platform
        ///                     - DisplayString
        ///                     - LibDir
        ///                     - Target
        ///         - oneMKL
        ///             - Version / Release
        ///                 - Platform
        ///                     - DisplayString
        ///                     - LibDir
        ///                     - OMPLibDir
        ///                     - OMPLibDir-<user choice> -- example: OMPLibDir-git-deb
        ///                         OMPLibDir key is Default omp library (Default)
        ///                     - single
        ///                     - Target
        ///     - oneTBB
        ///         - Version / Release
        ///             - Platform
        ///                 - DisplayString
        ///                 - LibDir
        ///                 - Target
        ///     - oneDAL
        ///         - Version / Release
        ///             - Platform
        ///                 - DisplayString
        ///                 - LibDir
        ///                 - OMPLibDir
        ///                 - OMPLibDir-<user choice> -- example: OMPLibDir-git_deb
        ///                     OMPLibDir key is Default omp library (Default)
        ///                 - single
        ///                 - Target
        ///     - UMF
        ///         - Version / Release
        ///             - Platform
        ///                 - DisplayString
        ///                 - IncludeDir
        ///                 - LibDir
        ///                 - Target
        ///
        /// </remarks>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "PL-1668")]
        private static bool LoadPerfLibsFromRegistry()
        {
            // When this runs from the initializer of isLoaded, the field still holds its default
            // false, so the scan always runs there.
            if (isLoaded)
            {
                return true;  // no need to reload!
            }

            // If PerfLibSuites is missing, the method returns false and OneAPIPerfLibs stays null.
            using (RegistryKey regKey = CIDRegistry.LocalMachine.OpenSubKey(RegEntries.KEY_PERFLIBSUITES))
            {
                if (regKey == null)
                {
                    return false;
                }

                string[] suites = regKey.GetSubKeyNames();

                // An existing PerfLibSuites key with no subkeys also returns false with nothing
                // loaded.
                if (suites.Length == 0)
                {
                    regKey.Close();
                    return false;
                }

                // Get all PerfLibSuites
                foreach (string suite in suites)
                {
                    if (suite == RegEntries.SUBKEY_DEFAULTS)
                    {
                        continue;
                    }

                    // Suite, build and library subkeys are disposed at the end of each pass.
                    using RegistryKey regKeySuite = regKey.OpenSubKey(suite);
                    // OpenSubKey returns null when the subkey no longer exists, so that suite is
                    // skipped instead of failing the whole load.
                    if (regKeySuite == null)
                    {
                        continue;
                    }

                    string[] buildGuidKeys = regKeySuite.GetSubKeyNames();

                    // A suite with no build subkeys contributes nothing.
                    if (buildGuidKeys.Length == 0)
                    {
                        continue;
                    }

                    // Get all build guids
                    foreach (string buildGuid in buildGuidKeys)
                    {
                        using RegistryKey regKeyBuild = regKeySuite.OpenSubKey(buildGuid);
                        // Builds that cannot be opened, or that have no library subkeys, are
                        // skipped in the same way.
                        if (regKeyBuild == null)
                        {
                            continue;
                        }

                        string[] libraryKeys = regKeyBuild.GetSubKeyNames();

                        if (libraryKeys.Length == 0)
                        {
                            continue;
                        }

                        // Get all library types
                        foreach (string library in libraryKeys)
                        {
                            // Unknown library subkeys are rejected by name before they are opened.
                            if (LibraryTypeIsValid(library) == false)
                            {
                                continue;
                            }

                            using RegistryKey regKeyLibrary = regKeyBuild.OpenSubKey(library);
                            if (regKeyLibrary == null)
                            {
                                continue;
                            }

                            // The suite and build names are passed along so that each library
                            // entry can record the registry path it came from.
                            LoadPlatformsFromRegistry(regKeyLibrary, library, buildGuid, suite);
                        }
                    }
                }
            }

            // OneAPIPerfLibs is created only after some platform with a DisplayString is found. If
            // none is found anywhere, it stays null and the method returns false, so callers must
            // allow for null.
            if (OneAPIPerfLibs == null)
            {
                return false;
            }

            // Tell the PerfLib Type, that it is actually loaded
            for (int i = 0; i < OneAPIPerfLibs.Count; i++)
            {
                // Reached only after every suite and build has been read, so each library type now
                // holds all of its versions before AddLatestLibrary runs.
                Dictionary<string, PerfLibsOfType> typeDict =
                    OneAPIPerfLibs[i].MapLibrariesOfType;

                if (typeDict.Count == 0)
                {
                    continue;
                }

                foreach (KeyValuePair<string, PerfLibsOfType> typeLibs in typeDict)
                {
                    // Called once per library type of each platform.
                    typeLibs.Value.AddLatestLibrary();
                }
            }

            // Perform validation on collections to ensure we have all of the collection objects s
            // selected, user selected or default selected.
            OneAPIPerfLibs.Validate();

            return true;
        }  // LoadPerfLibsFromRegistry()

        private static void LoadPlatformsFromRegistry(RegistryKey regKeyLibrary, string strLibrary,
                                                      string strBuildGuid, string strSuite)
        {
            // Each of the three values is read from the library key itself, not from a platform
            // subkey.
            object major    = regKeyLibrary.GetValue(RegEntries.VALUE_MAJOR_VERSION);
            object minor    = regKeyLibrary.GetValue(RegEntries.VALUE_MINOR_VERSION);
            object released = regKeyLibrary.GetValue(RegEntries.VALUE_RELEASE);

            // If any of the three is missing, the whole library key is skipped. Otherwise Major
            // and Minor must be DWORDs and Release a string. For example, major 2025, minor 1 and
            // release "r" give the version key "2025.1 r".
            if (major == null || minor == null || released == null)
            {
                return;
            }

            // Get Version string for this build
            string buildVersionKey = (((int)major).ToString(CultureInfo.InvariantCulture) + "." + ((int)minor).ToString(CultureInfo.InvariantCulture) + " " + (string)released);

            // Next get all the platforms that are available to this library type
            string[] platformKeys     = regKeyLibrary.GetSubKeyNames();
            int      numPlatformKeys = platformKeys.Length;

            // A library with no platform subkeys adds nothing, and its Target is never read.
            if (numPlatformKeys == 0)
            {
                return;
            }

            // The target is needed both to check the platform names and to create new platform
            // groups.
            string strTarget = regKeyLibrary.GetValue(RegEntries.VALUE_TARGET) as string;

            if (string.IsNullOrEmpty(strTarget))
            {
                strTarget = "Windows";
            }

            // Get Each Platform
            for (int i = 0; i < numPlatformKeys; i++)
            {
                // Platform subkey names that GetValidPlatform maps to null are skipped. From here
                // on, the returned name, not the raw subkey name, is used for lookup and for the
                // current-user path.
                string strPlatform = Utilities.GetValidPlatform(platformKeys[i], strTarget);
                if (strPlatform == null)
                {
                    continue;
                }

                using RegistryKey regKeyPlatf = regKeyLibrary.OpenSubKey(platformKeys[i]);
                if (regKeyPlatf == null)
                {
                    continue;
                }

                object libDisplayString = regKeyPlatf.GetValue(RegEntries.VALUE_DISPLAY_STRING);
                // This check comes before the collection is created, so entries without a
                // DisplayString never cause OneAPIPerfLibs to exist.
                if (libDisplayString == null)
                {
                    continue;
                }

                // Each library type is defined  (IPP, oneMKL, oneTBB, etc..)
                if (OneAPIPerfLibs == null)
                {
                    // Created lazily, on the first platform that passes every check.
                    OneAPIPerfLibs = new PerfLibsOfOneAPI();
                }

                PerfLibsOfPlatform libsOfPlatform;

                // One platform group is shared across all suites, builds and library types. The
                // target of the first library that creates it is kept, and later targets for the
                // same platform are not applied.
                if (OneAPIPerfLibs.Contains(strPlatform))
                {
                    libsOfPlatform = OneAPIPerfLibs[strPlatform];
                }
                else
                {
                    libsOfPlatform = new PerfLibsOfPlatform(strPlatform, strTarget);
                    OneAPIPerfLibs.Add(libsOfPlatform);
                }

                string selectedLibrary = null;
                // The path is HKCU_KEY_SELECTED_TOOLS\<library>\<platform>; if that key or its
                // FullVersion value is missing, the selection stays null.
                using (var regKeySelectedTool = Registry.CurrentUser.OpenSubKey(RegEntries.HKCU_KEY_SELECTED_TOOLS + @"\" + strLibrary + @"\" + strPlatform))
                {
                    if (regKeySelectedTool != null)
                    {
                        selectedLibrary = regKeySelectedTool.GetValue(RegEntries.VALUE_FULL_VERSION) as string;
                    }
                }

                PerfLibsOfType perfLibsOfType = libsOfPlatform.GetLibsOfType(strLibrary, true);
                // Set again on every pass for this type and platform. The value comes from the
                // same current-user path each time, so repeated passes write the same value.
                perfLibsOfType.SelectedLibrary = selectedLibrary;

                // The library entry is looked up by the version key built from Major, Minor and
                // Release.
                PerfLibrary lib     = perfLibsOfType.GetLibrary(buildVersionKey, true);
                // For example, suite "S" and build key "B" give the build id "S\B".
                string      buildId = strSuite + @"\" + strBuildGuid;
                // The DisplayString value is cast to string, so it must be stored as a string
                // value.
                lib.Init(strPlatform, (string)libDisplayString, buildId);
            }  // for each platform
        }      // LoadPlatformsFromRegistry

        private static bool LibraryTypeIsValid(string strLibTypeName)
        {
            // Uses ordinal, case-sensitive string equality, so a subkey stored as "onemkl" would
            // not match "oneMKL".
            if (strLibTypeName == RegEntries.SUBKEY_IPP || strLibTypeName == RegEntries.SUBKEY_ONEDAL || strLibTypeName == RegEntries.SUBKEY_ONEMKL || strLibTypeName == RegEntries.SUBKEY_ONETBB || strLibTypeName == RegEntries.SUBKEY_UMF)
            {
                return true;
            }

            return false;
        }
    }  // class RegLoader
}  // namespace OneAPIPerfLibForVC.ToolOptions
