namespace OneAPIPerfLibForVC.ToolOptions
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;

    /// <summary>
    ///     Registers a <see cref="DialogPage" /> with the environment.
    ///     Besides calling this attribute's constructor with the required arguments, you have to make sure
    ///     that an icon resource with the specified
    /// </summary>
    /// ID
    ///     is up-to-date in VSPackage.resx (note the case).You need to specify an icon for
    ///     every category. All options pages in a logical category need to have the same icon id. You can create an icon or
    ///     modify an existing one by simply opening VSPackage.resx, navigating to the Images node
    ///     and double-clicking one of the bitmaps there. /// To specify an icon ID in the constructor,
    ///     simply use
    /// <c> #IconResourceID</c>.
    ///     In addition to the RegistrationAttribute implementation used internally by Visual Studio,
    ///     you can derive from this attribute to do additional custom registrations/unregistrations.
    /// <whitepaper>Registration process</whitepaper>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    [ComVisible(false)]
    public sealed class ProvideIntelOptionPageAttribute : ProvideOptionDialogPageAttribute
    {
        /// <summary>
        /// Name of the root node under ToolsOptionsPages; every page sharing this root shares one
        /// registry key.
        /// </summary>
        private string _rootName;
        /// <summary>
        ///     Name of the category to which the specified DialogPage belongs
        /// </summary>
        private string _categoryName;
        /// <summary>
        ///     Name of this DialogPage
        /// </summary>
        private string _pageName;
        /// <summary>
        ///     Resoiurce ID of the category icon
        ///     If you specify -1 here, the category node in the "Options" dialog will have text
        ///     instead of an icon.
        /// </summary>
        private short _rootResourceId;
        /// <summary>
        ///     Resource ID of the name of the category node inside "Options" dialog box.
        ///     For a given category, make sure that all options pages that are used for this category refer to the same category resource ID.
        ///     Note that if this resource ID has no icon, this category name node will appear as a non-brackacbble tree root
        ///     item, otherwise, this category will appear as a bracketable node with the category name.
        /// </summary>
        private short _categoryResourceId;
        /// <summary>
        ///     Sort order in the list when displaying the options pages
        /// </summary>  
        private short _sort;
        /// <summary>
        ///     States whether this type of DialogPage supports automation.
        /// </summary>
        private bool _supportsAutomation;
        /// <summary>
        ///     States whether this type of DialogPage/Category disables the "Show All Settings" option in the Options dialog.
        ///     This is used when the dialog is toggled between Basic (false) and Advanced (true) view.
        /// </summary>
        private bool _noShowAllView;
        /// <summary>
        ///     States whether this DialogPage is exported as parts of profiles
        /// </summary>
        private bool _supportsProfiles;
        /// <summary>
        ///     States how this DialogPage's settings are migrated from older versions of VS.
        /// </summary>
        private ProfileMigrationType _migrationType;

        /// <summary>
        ///     Initializes an instance of <see cref="ProvideIntelOptionPageAttribute" />.
        /// </summary>
        /// <param name="pageType">
        ///     Type of the <see cref="DialogPage" />  implementation that takes care of storing the
        ///     options.
        /// </param>
        /// <param name="categoryName"> Name of the category to which the specified DialogPage belongs. </param>
        /// <param name="pageName"> Name of this DialogPage. </param>
        /// <param name="rootResourceId">
        ///     Resource ID of the root category node's icon.
        ///     If you specify -1 here, the category node in the "Options" dialog will have text
        ///     instead of an icon.
        /// </param>
        /// <param name="categoryResourceId">
        ///     Resource ID of the category icon.
        ///     If you specify -1 here, the category node in the "Options" dialog will have text
        ///     instead of an icon.
        /// </param>
        /// <param name="pageNameResourceId">
        ///     Resource ID of the string that describes this DialogPage.
        ///     This ID is located in a separate resource ID space so it may overlap with _rootResourceId and _categoryResourceId's ID space.
        /// </param>
        /// <param name="supportsAutomation">
        ///     States whether this DialogPage supports automation.
        /// </param>
        public ProvideIntelOptionPageAttribute(Type pageType, string rootName, string categoryName, string pageName, short rootResourceId, short categoryResourceId, short pageNameResourceId, bool supportsAutomation, short sort)
            : base(pageType, "#" + pageNameResourceId.ToString(CultureInfo.InvariantCulture))
        {
            // Only the three names are checked; a null name would produce a malformed registry
            // path, while an empty CategoryName is allowed and places the page directly under the
            // root.
            if (rootName == null)
            {
                throw new ArgumentNullException("rootName");
            }
            else if (categoryName == null)
            {
                throw new ArgumentNullException("categoryName");
            }
            else if (pageName == null)
            {
                throw new ArgumentNullException("pageName");
            }

            // The page name resource ID is not stored here; the base constructor keeps it as
            // "#<id>", for example 113 becomes "#113".
            _rootName = rootName;
            _categoryName = categoryName;
            _pageName = pageName;
            _rootResourceId = rootResourceId;
            _categoryResourceId = categoryResourceId;
            _supportsAutomation = supportsAutomation;
            _sort = sort;
        }

        /// <summary>
        ///     States whether this DialogPage disables the "Show All Settings" option in the Options dialog.
        /// </summary>
        public bool NoShowAllView
        {
            get { return _noShowAllView; }
            set { _noShowAllView = value; }
        }

        /// <summary>
        /// Returning the instance makes each applied attribute distinct, so AllowMultiple can
        /// register several pages on one package instead of collapsing them into one.
        /// </summary>
        public override object TypeId
        {
            get { return this; }
        }

        /// <summary>
        ///     Name of the root category.
        /// </summary>
        public string RootName
        {
            get { return _rootName; }
        }

        /// <summary>
        ///     Name of the category to which the specified DialogPage belongs
        /// </summary>
        public string CategoryName
        {
            get { return _categoryName; }
        }

        /// <summary>
        ///     Resource ID of the root category node's icon.
        ///     If you specify -1 here, the category node in the "Options" dialog will have text
        ///     instead of an icon.
        /// </summary>
        public short RootResourceId
        {
            get { return _rootResourceId; }
        }

        /// <summary>
        ///     Resource ID of the category node's icon.
        ///     If you specify -1 here, the category node in the "Options" dialog will have text
        ///     instead of an icon.
        /// </summary>
        public short CategoryResourceId
        {
            get { return _categoryResourceId; }
        }

        /// <summary>
        ///     Sort order in the list when displaying the options pages
        /// </summary>
        public short Sort
        {
            get { return _sort; }
        }

        /// <summary>
        ///     Name of this DialogPage
        /// </summary>
        public string PageName
        {
            get { return _pageName; }
        }

        /// <summary>
        ///     States whether this DialogPage supports automation.
        /// </summary>
        public bool SupportsAutomation
        {
            get { return _supportsAutomation; }
        }

        /// <summary>
        ///     States whether this DialogPage is exported as parts of profiles
        /// </summary>
        public bool SupportsProfiles
        {
            get { return _supportsProfiles; }
            set { _supportsProfiles = value; }
        }

        /// <summary>
        ///     States how thisi DialogPage's settings are migrated from older versions of VS
        /// </summary>
        public ProfileMigrationType ProfileMigrationType
        {
            get { return _migrationType; }
            set { _migrationType = value; }
        }

        private string ToolsOptionsPagesRegKey
        {
            get
            {
                // For example, a RootName of "Intel" gives the key "ToolsOptionsPages\Intel".
                return String.Format(CultureInfo.CurrentCulture, @"ToolsOptionsPages\{0}", RootName);
            }
        }

        private string AutomationCategoryRegKey
        {
            get
            {
                // With no category, automation entries sit directly under AutomationProperties,
                // matching the leaf placement in Register.
                if (String.IsNullOrEmpty(CategoryName))
                {
                    return @"AutomationProperties";
                }
                return String.Format(CultureInfo.CurrentCulture, @"AutomationProperties\{0}", CategoryName);
            }
        }

        private string AutomationRegKey
        {
            get
            {
                return String.Format(CultureInfo.CurrentCulture, @"{0}\{1}", AutomationCategoryRegKey, PageName);
            }
        }

        /// <summary>
        ///     Called when Visual Studio needs to register this page type.
        /// </summary>
        /// <param name="context">
        ///     A <see cref="RegistrationContext" /> object that provides a Visual
        ///     Studio registry key <see langword="for" /> writing.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     Occurs when <paramref name="context" />
        ///     is
        /// <see langword="null" />.
        /// </exception>
        public override void Register(RegistrationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            using (var rootKey = context.CreateKey(ToolsOptionsPagesRegKey))
            {
                // write resource ID (if provided)
                if (RootResourceId != -1)
                {
                    // The root's default value and Package are written only when an ID is given;
                    // with -1 the key exists but carries neither value.
                    rootKey.SetValue(String.Empty, String.Format(CultureInfo.CurrentCulture, @"#{0}", RootResourceId));
                    rootKey.SetValue("Package", context.ComponentType.GUID.ToString("B"));
                }

                if (String.IsNullOrEmpty(CategoryName))
                {
                    // when there is no category name provided, create leaf node directly under the rootKey
                    CreateSubKey(context, rootKey, false);
                }
                else
                {
                    // otherwise we will put leaf node under a category subkey
                    using (var key = rootKey.CreateSubkey(CategoryName))
                    {
                        // Like the root, the category gets "#<CategoryResourceId>" only when an ID
                        // is given; with -1 its node shows the category name as text.
                        if (CategoryResourceId != -1)
                        {
                            key.SetValue(String.Empty, String.Format(CultureInfo.CurrentCulture, @"#{0}", CategoryResourceId));
                        }
                        key.SetValue("Package", context.ComponentType.GUID.ToString("B"));
                        // Sort is written on the category key here, and CreateSubKey is told not
                        // to repeat it on the page key, so each page is sorted by only one key.
                        if (Sort > 0)
                        {
                            key.SetValue("Sort", Sort);
                        }

                        CreateSubKey(context, key, true);
                    }
                }
            }

            // The automation key is independent of the ToolsOptionsPages tree and is written even
            // when CategoryName is empty, giving a Name such as ".PageName".
            if (SupportsAutomation)
            {
                using (var automationKey = context.CreateKey(AutomationRegKey))
                {
                    automationKey.SetValue("Name", String.Format(CultureInfo.CurrentCulture, @"{0}.{1}", CategoryName, PageName));
                    automationKey.SetValue("Package", context.ComponentType.GUID.ToString("B"));
                    // ProfileSave and VSSettingsMigration are written only when automation is also
                    // enabled, so SupportsProfiles has no effect without it.
                    if (SupportsProfiles)
                    {
                        automationKey.SetValue("ProfileSave", 1);
                        automationKey.SetValue("VSSettingsMigration", (int)ProfileMigrationType);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the page leaf under the given key; noSort is true when the parent category key
        /// already holds Sort.
        /// </summary>
        private void CreateSubKey(RegistrationContext context, Key toolsOptionsKey, bool noSort)
        {
            using (var pageKey = toolsOptionsKey.CreateSubkey(PageName))
            {
                // PageNameResourceId is the "#<id>" string built in the constructor.
                pageKey.SetValue(String.Empty, base.PageNameResourceId);
                pageKey.SetValue("Package", context.ComponentType.GUID.ToString("B"));
                pageKey.SetValue("Page", base.PageType.GUID.ToString("B"));
                if (NoShowAllView)
                {
                    pageKey.SetValue("NoShowAllView", 1);
                }
                // Sort values of 0 or below are never written, so TOP (0) leaves the page at the
                // default order.
                if (!noSort && Sort > 0)
                {
                    pageKey.SetValue("Sort", Sort);
                }
            }
        }

        /// <summary>
        ///     Called when Visual Studio needs to unregister this profile type.
        /// </summary>
        /// <param name="context">
        ///     A <see cref="RegistrationContext" /> object that provides a Visual
        ///     Studio registry key <see langword="for" /> writing.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     Occurs when <paramref name="context" />
        ///     is
        /// <see langword="null" />.
        /// </exception>
        public override void Unregister(RegistrationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Only this page's key is removed; the category and root keys are removed only when
            // empty, because other pages and packages may still use them.
            string categoryRegKey = String.IsNullOrEmpty(CategoryName) ? ToolsOptionsPagesRegKey : String.Format(CultureInfo.CurrentCulture, @"{0}\{1}", ToolsOptionsPagesRegKey, CategoryName);
            context.RemoveKey(String.Format(CultureInfo.CurrentCulture, @"{0}\{1}", categoryRegKey, PageName));
            if (categoryRegKey != ToolsOptionsPagesRegKey)
            {
                context.RemoveKeyIfEmpty(categoryRegKey);
            }
            context.RemoveKeyIfEmpty(ToolsOptionsPagesRegKey);
            if (SupportsAutomation)
            {
                context.RemoveKey(AutomationRegKey);
                context.RemoveKeyIfEmpty(AutomationCategoryRegKey);
            }
        }
    }
}
