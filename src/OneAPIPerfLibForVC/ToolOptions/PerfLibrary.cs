using System;

namespace OneAPIPerfLibForVC.ToolOptions
{
    /// <summary>
    /// Represents a compiler based <see cref="PerfLibrary"/> object.
    /// </summary>
    public class PerfLibrary
    {
        /// <summary>
        /// The string that represents the latest library version.
        /// </summary>
        public const string Latest = "<Latest>";

        /// <summary>
        /// Initializes a new instance of the <see cref="PerfLibrary"/> class with the full version copied from the given object.
        /// </summary>
        /// <param name="library">An <see cref="PerfLibrary"/> that holds the data that this object reads. If the object is
        /// a null reference, a <see cref="ArgumentNullException"/> would be thrown.</param>
        public PerfLibrary(PerfLibrary library)
        {
            if (library == null)
            {
                throw new ArgumentNullException(nameof(library));
            }

            // The copy constructor copies only FullVersion; Platform, DisplayStringUI and SubKey
            // stay null until Init is called.
            this.FullVersion = library.FullVersion;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PerfLibrary"/> class with the given full version.
        /// </summary>
        /// <param name="fullVersion">The full version string.</param>
        public PerfLibrary(string fullVersion)
        {
            if (string.IsNullOrEmpty(fullVersion))
            {
                throw new ArgumentNullException(nameof(fullVersion));
            }

            // The version is required and can only be set through a constructor.
            this.FullVersion = fullVersion;
        }

        /// <summary>
        /// Gets the full version of the library.
        /// </summary>
        public virtual string FullVersion { get; private set; }

        /// <summary>
        /// Gets the short version that is shown on UI.
        /// </summary>
        public virtual string DisplayStringUI { get; private set; }

        /// <summary>
        /// Gets the string that represents the library; by default the same as <see cref="DisplayStringUI"/>.
        /// </summary>
        public virtual string DisplayString { get => DisplayStringUI; }

        /// <summary>
        /// Gets the string represents the platform the library targets.
        /// </summary>
        public virtual string Platform { get; private set; }

        /// <summary>
        /// Gets the registry subkey relative path.
        /// </summary>
        public virtual string SubKey { get; private set; }

        /// <summary>
        /// Sets the initial value of the object.
        /// </summary>
        /// <param name="platform">Toolset Platform</param>
        /// <param name="displayName">Display Name.</param>
        /// <param name="subKey">reg SubKey path.</param>
        public void Init(string platform, string displayName, string subKey)
        {
            // Init can be called more than once, and each call overwrites all three values.
            Platform = platform;
            DisplayStringUI = displayName;
            SubKey = subKey;
        }

        /// <summary>
        /// Sets the initial value of the object copied from another object.
        /// </summary>
        /// <param name="library"> An <see cref="PerfLibrary"/> that holds the data that copied from.</param>
        public void Init(PerfLibrary library)
        {
            if (library == null)
            {
                throw new ArgumentNullException(nameof(library));
            }

            // The virtual getters are read, so calling this with a LatestPerfLibrary copies its
            // parent's platform and subkey but the "latest" display text.
            this.Init(library.Platform, library.DisplayStringUI, library.SubKey);
        }

        /// <summary>
        /// Returns a string identification for the list of <see cref="PerfLibrary"/> object.
        /// </summary>
        /// <returns>A string represents the object.</returns>
        public override string ToString()
        {
            // ToString is what list controls display, so the UI text shows up here.
            return this.DisplayStringUI;
        }
    }
}
