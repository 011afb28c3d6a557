using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace OneAPIPerfLibForVC.ToolOptions
{
    /// <summary>
    /// Presents a collection of the <see cref="PerfLibsOfPlatform"/> objects that represent the libraries
    /// of each platform with their related data.
    /// </summary>
    public sealed class PerfLibsOfOneAPI : KeyedCollection<string, PerfLibsOfPlatform>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PerfLibsOfOneAPI"/> class with the default equality
        /// comparer.
        /// </summary>
        public PerfLibsOfOneAPI()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PerfLibsOfOneAPI"/> class with a copy of the given object.
        /// </summary>
        /// <param name="clone">An <see cref="PerfLibsOfOneAPI"/> that provides the input data.</param>
        public PerfLibsOfOneAPI(PerfLibsOfOneAPI clone)
        {
            if (clone == null)
            {
                throw new ArgumentNullException(nameof(clone));
            }

            // The copy is deep: it builds new platform, type and library objects instead of
            // sharing them with the source.
            for (int p = 0; p < clone.Count; p++)
            {
                // Adds an object into the keyed collection.
                PerfLibsOfPlatform platform = new PerfLibsOfPlatform(clone[p].PlatformName, clone[p].TargetName);
                // The platform is added while still empty; it is filled through the same
                // reference, so order does not matter, though a duplicate platform name throws
                // here.
                this.Add(platform);
                foreach (KeyValuePair<string, PerfLibsOfType> pair in clone[p].MapLibrariesOfType)
                {
                    PerfLibsOfType item = platform.GetLibsOfType(pair.Key, true);

                    // Initiate the value.
                    item.Init(pair.Value);

                    foreach (KeyValuePair<string, PerfLibrary> detailPair in pair.Value.MapLibraries)
                    {
                        // A latest entry is rebuilt through AddLatestLibrary instead of being
                        // copied, so it points to a library in the new collection, not to the
                        // source's parent.
                        if (detailPair.Value is LatestPerfLibrary)
                        {
                            item.AddLatestLibrary();
                        }
                        else
                        {
                            item.GetLibrary(detailPair.Key, true).Init(detailPair.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validates that the selected library of each library type still exists in its library list;
        /// otherwise the selection is cleared.
        /// </summary>
        public void Validate()
        {
            for (var p = 0; p < this.Items.Count; p++)
            {
                PerfLibsOfPlatform platform = this.Items[p];
                foreach (KeyValuePair<string, PerfLibsOfType> pair in platform.MapLibrariesOfType)
                {
                    PerfLibsOfType item = platform.GetLibsOfType(pair.Key, false);

                    // ensure the item instance is valid.
                    if (item != null)
                    {
                        // A selection whose name is no longer in the list is cleared, which leaves
                        // no selection instead of a dangling one.
                        if (item.SelectedLibrary != null
                            && item.GetLibrary(item.SelectedLibrary, false) == null)
                        {
                            // Not found in the current library list.
                            item.SelectedLibrary = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overrides the GetKeyForItem method so can get item based on platform name.
        /// </summary>
        /// <param name="item">The item object in <see cref="PerfLibsOfPlatform"/> which contains platform infomation.</param>
        /// <returns>The platform name of the item.</returns>
        protected override string GetKeyForItem(PerfLibsOfPlatform item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // The platform name is the key, so it must be unique and should not change once the
            // item is in the collection.
            return item.PlatformName;
        }
    }

    /// <summary>
    /// Defines the objects that represents the <see cref="PerfLibrary"/> objects.
    /// </summary>
    public sealed class PerfLibsOfPlatform
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PerfLibsOfPlatform"/> class.
        /// </summary>
        public PerfLibsOfPlatform(string platform, string target)
        {
            // Type names are matched case-sensitively with the default comparer; the initial
            // capacity of 4 is only a sizing hint.
            this.MapLibrariesOfType = new Dictionary<string, PerfLibsOfType>(4);
            this.PlatformName = platform;
            this.TargetName = target;
        }

        /// <summary>
        /// Gets a dictionary that contains a mapping relationship betwwen <see cref="string"/>
        /// which is the name of <see cref="PerfLibsOfType"/> of given platform. It is convenient for other code
        /// to get the libraries of each type in the given platform.
        /// </summary>
        public Dictionary<string, PerfLibsOfType> MapLibrariesOfType { get; private set; }

        /// <summary>
        /// Gets or sets the platform name.
        /// </summary>
        public string PlatformName { get; set; }

        /// <summary>
        /// Gets or sets the target name.
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>
        /// Pick the additional data from the collection by using the given type.
        /// </summary>
        /// <param name="type">A <see cref="string"/> that contains the name of the library type holding its data.</param>
        /// <param name="addIfDoesNotExist">If true to add the item if does not exist.</param>
        /// <returns>The libraries of the given type in terms of the <see cref="PerfLibsOfType"/> object.
        /// Return null if the item is not found.
        /// </returns>
        public PerfLibsOfType GetLibsOfType(string type, bool addIfDoesNotExist)
        {
            PerfLibsOfType retValue = null;
            if (this.MapLibrariesOfType.ContainsKey(type))
            {
                retValue = this.MapLibrariesOfType[type];
            }
            else if (addIfDoesNotExist)
            {
                // With addIfDoesNotExist the missing type is created and stored, so later lookups
                // return the same instance.
                retValue = new PerfLibsOfType(type);
                this.MapLibrariesOfType.Add(type, retValue);
            }

            return retValue;
        }
    }
}
