namespace OneAPIPerfLibForVC.ToolOptions
{
    /// <summary>
    /// Provides a <see cref="PerfLibrary"/> wrapper for the latest library.
    /// </summary>
    public sealed class LatestPerfLibrary : PerfLibrary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LatestPerfLibrary"/> class with the given object.
        /// </summary>
        /// <param name="library">An <see cref="PerfLibrary"/> that holds the data. </param>
        public LatestPerfLibrary(PerfLibrary library)
            : base(library)
        {
            // Parent can be reassigned later, and every delegated getter then follows the new
            // library; a null Parent makes those getters throw.
            this.Parent = library;
        }

        /// <summary>
        /// Gets or sets a <see cref="PerfLibrary"/> object that represents the original stored version.
        /// </summary>
        public PerfLibrary Parent { get; set; }

        /// <summary>
        /// Gets a string that represents the Library data. It is used to represent the object in view on User Interface.
        /// </summary>
        public override string DisplayString { get => Parent.DisplayStringUI; }

        /// <summary>
        /// Gets a string that represents the Library data. It is used to represent the object in view on User Interface.
        /// </summary>
        public override string DisplayStringUI
        {
            // The UI text is always the localized "latest" label, while DisplayString still shows
            // the parent's version name.
            get => Resources.Resource.LATEST;
        }

        /// <summary>
        /// Gets the string representation of the library for the latest version.
        /// </summary>
        public override string FullVersion
        {
            get => this.Parent.FullVersion;
        }

        /// <summary>
        /// Gets the platform of the original stored library.
        /// </summary>
        public override string Platform
        {
            get => this.Parent.Platform;
        }

        /// <summary>
        /// Gets the oneAPI sub-component installation sub key under the registry value.
        /// </summary>
        public override string SubKey
        {
            get => this.Parent.SubKey;
        }
    }
}
