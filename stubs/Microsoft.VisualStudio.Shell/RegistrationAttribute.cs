// Stand-in for the registration attributes of the Visual Studio SDK's
// Microsoft.VisualStudio.Shell.15.0 assembly (see Package.cs). Visual Studio's package
// registration step calls Register or Unregister of each one on the package class with a
// RegistrationContext that writes the package's pkgdef keys.
namespace Microsoft.VisualStudio.Shell
{
    using System;

    /// <summary>
    /// How a page's settings move from an older version of Visual Studio.
    /// </summary>
    public enum ProfileMigrationType
    {
        None,
        PassThrough,
        Custom,
    }

    /// <summary>
    /// When an auto-loaded package is loaded.
    /// </summary>
    [Flags]
    public enum PackageAutoLoadFlags
    {
        None = 0,
        SkipWhenUIContextRulesActive = 1,
        BackgroundLoad = 2,
    }

    /// <summary>
    /// An attribute that writes registry keys of the package it is put on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class RegistrationAttribute : Attribute
    {
        public abstract void Register(RegistrationContext context);

        public abstract void Unregister(RegistrationContext context);

        /// <summary>
        /// Gives the keys under the host's registry root.
        /// </summary>
        public abstract class RegistrationContext
        {
            /// <summary>
            /// Gets the package class being registered.
            /// </summary>
            public abstract Type ComponentType { get; }

            public abstract Key CreateKey(string name);

            public abstract void RemoveKey(string name);

            public abstract void RemoveValue(string keyname, string valuename);

            public abstract void RemoveKeyIfEmpty(string name);
        }

        /// <summary>
        /// A registry key being written.
        /// </summary>
        public abstract class Key : IDisposable
        {
            public abstract void Close();

            public abstract Key CreateSubkey(string name);

            public abstract void SetValue(string valueName, object value);

            public void Dispose()
            {
                this.Close();
            }
        }
    }

    /// <summary>
    /// The base of the attributes that register a Tools > Options page.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public abstract class ProvideOptionDialogPageAttribute : RegistrationAttribute
    {
        protected ProvideOptionDialogPageAttribute(Type pageType, string pageNameResourceId)
        {
            this.PageType = pageType;
            this.PageNameResourceId = pageNameResourceId;
        }

        public Type PageType { get; }

        public string PageNameResourceId { get; }
    }

    /// <summary>
    /// Registers the package: its class and whether it may load in the background.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class PackageRegistrationAttribute : RegistrationAttribute
    {
        public bool UseManagedResourcesOnly { get; set; }

        public bool AllowsBackgroundLoading { get; set; }

        public override void Register(RegistrationContext context)
        {
            using (Key key = context.CreateKey(PackageKey(context)))
            {
                key.SetValue(string.Empty, context.ComponentType.FullName);
                key.SetValue("Class", context.ComponentType.FullName);
                key.SetValue("CodeBase", context.ComponentType.Assembly.Location);
                key.SetValue("AllowsBackgroundLoad", this.AllowsBackgroundLoading ? 1 : 0);
            }
        }

        public override void Unregister(RegistrationContext context)
        {
            context.RemoveKey(PackageKey(context));
        }

        private static string PackageKey(RegistrationContext context)
        {
            return @"Packages\" + context.ComponentType.GUID.ToString("B");
        }
    }

    /// <summary>
    /// Registers the package's line in the About box; "#111" names a string resource.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class InstalledProductRegistrationAttribute : RegistrationAttribute
    {
        public InstalledProductRegistrationAttribute(string productName, string productDetails, string productId)
        {
            this.ProductName = productName;
            this.ProductDetails = productDetails;
            this.ProductId = productId;
        }

        public string ProductName { get; }

        public string ProductDetails { get; }

        public string ProductId { get; }

        public override void Register(RegistrationContext context)
        {
            using (Key key = context.CreateKey(@"InstalledProducts\" + context.ComponentType.Name))
            {
                key.SetValue(string.Empty, this.ProductName);
                key.SetValue("Package", context.ComponentType.GUID.ToString("B"));
                key.SetValue("ProductDetails", this.ProductDetails);
                key.SetValue("PID", this.ProductId);
            }
        }

        public override void Unregister(RegistrationContext context)
        {
            context.RemoveKey(@"InstalledProducts\" + context.ComponentType.Name);
        }
    }

    /// <summary>
    /// Registers the package's command table resource.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class ProvideMenuResourceAttribute : RegistrationAttribute
    {
        public ProvideMenuResourceAttribute(string resourceID, int version)
        {
            this.ResourceID = resourceID;
            this.Version = version;
        }

        public string ResourceID { get; }

        public int Version { get; }

        public override void Register(RegistrationContext context)
        {
            using (Key key = context.CreateKey("Menus"))
            {
                key.SetValue(context.ComponentType.GUID.ToString("B"), ", " + this.ResourceID + ", " + this.Version);
            }
        }

        public override void Unregister(RegistrationContext context)
        {
            context.RemoveValue("Menus", context.ComponentType.GUID.ToString("B"));
        }
    }

    /// <summary>
    /// Loads the package when the given UI context becomes active.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class ProvideAutoLoadAttribute : RegistrationAttribute
    {
        public ProvideAutoLoadAttribute(string cmdUiContextGuid, PackageAutoLoadFlags flags)
        {
            this.LoadGuid = new Guid(cmdUiContextGuid);
            this.Flags = flags;
        }

        public Guid LoadGuid { get; }

        public PackageAutoLoadFlags Flags { get; }

        public override void Register(RegistrationContext context)
        {
            using (Key key = context.CreateKey(this.AutoLoadKey))
            {
                key.SetValue(context.ComponentType.GUID.ToString("B"), (int)this.Flags);
            }
        }

        public override void Unregister(RegistrationContext context)
        {
            context.RemoveValue(this.AutoLoadKey, context.ComponentType.GUID.ToString("B"));
        }

        private string AutoLoadKey
        {
            get { return @"AutoLoadPackages\" + this.LoadGuid.ToString("B"); }
        }
    }
}
