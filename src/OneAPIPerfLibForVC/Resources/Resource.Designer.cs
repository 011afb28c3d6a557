namespace OneAPIPerfLibForVC.Resources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// A strongly-typed resource class for looking up the localized strings in Resource.resx.
    /// </summary>
    internal class Resource
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resource()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("OneAPIPerfLibForVC.Resources.Resource", typeof(Resource).Assembly);
                }

                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all resource lookups using this class.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Looks up a localized string similar to "Intel® ", the prefix of the IPP library type name.
        /// </summary>
        internal static string INTEL_COMPANY_NAME
        {
            get { return ResourceManager.GetString("INTEL_COMPANY_NAME", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to "Latest", the label of the latest library version.
        /// </summary>
        internal static string LATEST
        {
            get { return ResourceManager.GetString("LATEST", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to "Library Type".
        /// </summary>
        internal static string LIBRARY_TYPE
        {
            get { return ResourceManager.GetString("LIBRARY_TYPE", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to "Selected Library".
        /// </summary>
        internal static string SELECTED_LIBRARY
        {
            get { return ResourceManager.GetString("SELECTED_LIBRARY", resourceCulture); }
        }
    }
}
