using EnvDTE;
using EnvDTE80;
using Intel.Dpcpp.Ide.Common;
using Microsoft.VisualStudio.Shell;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OneAPIPerfLibForVC
{
    /// <summary>
    /// Provides some helpful methods that can be used in PerfLibs extension.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// A dictionary that contains the mapping between Microsoft's platform name that visible to users and the internal ID for usage.
        /// </summary>
        public static readonly Dictionary<string, string> MSVCToolsetsMap = new Dictionary<string, string>()
        {
            { MSVC_V143, MSVC_V143_NAME },
            { MSVC_V145, MSVC_V145_NAME },
        };

        /// <summary>
        /// The string that represents the internal version identifier of MSVC 143 build tools.
        /// </summary>
        private const string MSVC_V143 = "v143";

        /// <summary>
        /// The string that represents the internal version identifier of MSVC 145 build tools.
        /// </summary>
        private const string MSVC_V145 = "v145";

        /// <summary>
        /// The string that represents the most understandable short version identifier of MSVC 143 build tools.
        /// </summary>
        private const string MSVC_V143_NAME = "Visual Studio 2022 (v143)";

        private const string MSVC_V145_NAME = "Visual Studio v18 (v145)";

        /// <summary>
        /// Converts the legacy platform to correspond to Microsoft.
        /// </summary>
        /// <param name="platformName">The legacy platform to convert.</param>
        /// <param name="targetName">The target to convert to.</param>
        /// <returns>String representing Microsoft platform name.</returns>
        public static string GetValidPlatform(string platformName, string targetName)
        {
            // A null or empty platform name is rejected, while an empty target name falls back to
            // "Windows" below.
            if (string.IsNullOrEmpty(platformName))
            {
                throw new ArgumentNullException("platformName");
            }

            if (string.IsNullOrEmpty(targetName))
            {
                targetName = "Windows";
            }

            // Matching ignores case because the input is upper-cased first; for example
            // "em64t_native" on Windows becomes "EM64T".
            string retValue = platformName.ToUpperInvariant();

            // Any target other than "Windows", compared case-sensitively, takes the Android
            // mapping.
            if (string.Equals(targetName, "Windows"))
            {
                switch (retValue)
                {
                    case "EM64T_NATIVE":
                        retValue = "EM64T";
                        break;

                    case "IA32":
                    case "EM64T":
                    case "ITANIUM":
                        break;

                    default:
                        // Platforms that are not supported give null, not an exception, so callers
                        // have to check the result.
                        retValue = null;
                        break;
                }
            }
            else // Android.
            {
                switch (retValue)
                {
                    case "IA32":
                        retValue = "X86";
                        break;

                    case "EM64T":
                    case "EM64T_NATIVE":
                        retValue = "Android64";
                        break;

                    case "ITANIUM":
                    default:
                        retValue = null;
                        break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Converts the platform name to a valid MSVC one.
        /// </summary>
        /// <param name="platformName">String representing the platform name.</param>
        /// <returns>String representing MSVC platform name.</returns>
        public static string GetVCPlatformName(string platformName)
        {
            if (string.IsNullOrEmpty(platformName))
            {
                throw new ArgumentNullException("platformName");
            }

            // The accepted forms are legacy ones or VS ones in any case, and they map to the VS
            // spelling; for example "em64t" becomes "x64".
            string retValue = platformName.ToUpperInvariant();
            switch (retValue)
            {
                // legacy support
                case "IA32":
                case "WIN32":
                    retValue = "Win32";
                    break;

                case "EM64T":
                case "X64":
                    retValue = "x64";
                    break;

                case "ITANIUM":
                    retValue = "Itanium";
                    break;

                default:
                    // Unlike GetValidPlatform, an unknown platform throws here instead of giving
                    // null.
                    throw new ArgumentOutOfRangeException("Unsupported platform: " + platformName);
            }

            return retValue;
        }

        /// <summary>
        /// Converts the Microsoft platform name to valid Compiler's one.
        /// </summary>
        /// <param name="platformName">String representing Microsoft platform name.</param>
        /// <param name="androidTarget"> Bool to specify whether the target calling this is Android target or not. </param>
        /// <returns>String representing Compiler's platform name.</returns>
        public static string GetICPlatformName(string platformName, bool androidTarget = false)
        {
            if (string.IsNullOrEmpty(platformName))
            {
                throw new ArgumentNullException("platformName");
            }

            // This is the inverse mapping, so "x64" or "Win32" become "EM64T" or "IA32".
            string retValue = platformName.ToUpperInvariant();

            if (androidTarget == false)
            {
                switch (retValue)
                {
                    // legacy support
                    case "WIN32":
                    case "IA32":
                        retValue = "IA32";
                        break;

                    case "X64":
                    case "EM64T":
                        retValue = "EM64T";
                        break;

                    case "ITANIUM":
                        retValue = "Itanium";
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("Unsupported platform: " + platformName);
                }
            }
            else // Android.
            {
                // An Android target is always rejected, whatever the platform name.
                throw new ArgumentOutOfRangeException("Unsupported platform: " + platformName);
            }

            return retValue;
        }

        /// <summary>
        /// Gets the string stored in registry based on registry entry.
        /// </summary>
        /// <param name="regEntry">Registry entry to access.</param>
        /// <param name="assemblyVersion">The sub key path correspond's to assembly version.</param>
        /// <returns>Returns the value stored in the registry;
        /// string.Empty if the given registry does not contain a string information.</returns>
        public static string GetRegistryValueByEntry(string regEntry, string assemblyVersion)
        {
            if (string.IsNullOrEmpty(regEntry))
            {
                throw new ArgumentNullException(nameof(regEntry));
            }

            // A null or empty assemblyVersion still builds a path ending in a backslash; the key
            // is read under the 32-bit HKLM view.
            var regSubKey = "Software\\Intel\\1AIDE\\PerfLibs\\" + assemblyVersion;

            using RegistryKey regKey = CIDRegistry.LocalMachine.OpenSubKey(regSubKey);
            if (regKey == null)
            {
                return string.Empty;
            }

            var value = regKey.GetValue(regEntry);
            string regString = null;

            if (value != null)
            {
                regString = value.ToString();
            }

            // A missing key, a missing value and an empty value all give string.Empty, so a caller
            // cannot tell them apart.
            if (string.IsNullOrEmpty(regString))
            {
                return string.Empty;
            }
            else
            {
                return regString;
            }
        }

        /// <summary>
        /// Determines wether a project is an MSVC project based on PlatformToolset value.
        /// </summary>
        /// <param name="platformToolset">Platform toolset name to indentify the version of MSVC toolset.</param>
        /// <returns>
        /// Returns true if the project is an MSVC project; otherwise, false.
        /// </returns>
        public static bool IsMSVCProject(string platformToolset)
        {
            // The comparison is ordinal and case-sensitive against the map keys, and a null
            // toolset gives false.
            return MSVCToolsetsMap.Keys.Any(t => t.Equals(platformToolset));
        }
    }
}
