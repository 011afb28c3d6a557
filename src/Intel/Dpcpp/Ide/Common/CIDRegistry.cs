using Microsoft.Win32;

namespace Intel.Dpcpp.Ide.Common
{
    /// <summary>
    /// Provides access to the registry hives in the 32-bit registry view.
    /// </summary>
    internal static class CIDRegistry
    {
        /// <summary>
        /// Gets the local machine hive in the 32-bit registry view.
        /// </summary>
        public static RegistryKey LocalMachine
        {
            get
            {
                // The 32-bit view is opened no matter how many bits the process has, so reads land
                // in the same keys on 32-bit and 64-bit hosts.
                return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }
        }
    }
}
