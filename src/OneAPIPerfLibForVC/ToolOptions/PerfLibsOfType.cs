/*
 * Holds the installed versions of one library type and the user's pick among them. Versions sit in
 * a SortedDictionary that uses this object as its key comparer, so enumeration and Last() follow
 * version order, with "<Latest>" after the real versions. The options control lists the values in
 * a grid drop-down and writes the chosen key back to SelectedLibrary.
 */
using OneAPIPerfLibForVC.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OneAPIPerfLibForVC.ToolOptions
{
    public class PerfLibsOfType : IComparer<string>
    {
        /// <summary>
        /// Full version key of the chosen library, or null when none is chosen explicitly, which
        /// the control treats as the default entry.
        /// </summary>
        public string SelectedLibrary
        {
            get; set;
        }

        public string LibraryType
        {
            get;
            private set;
        }

        public string DisplayName
        {
            get;
            private set;
        }

        public SortedDictionary<string, PerfLibrary> MapLibraries
        {
            get;
            private set;
        }

        public PerfLibsOfType(string type)
        {
            MapLibraries = new SortedDictionary<string, PerfLibrary>(this);
            LibraryType = type;
            // Only these names and "IPP" get a DisplayName; any other type leaves it null, and
            // ToString returns it.
            if (type == "oneDAL" || type == "oneMKL" || type == "oneTBB" || type == "UMF")
            {
                DisplayName = type;
            }
            else if (type == "IPP")
            {
                DisplayName = Resource.INTEL_COMPANY_NAME + type;
            }
        }

        public void Init(PerfLibsOfType perfLibs)
        {
            if (perfLibs == null)
            {
                throw new ArgumentNullException(nameof(perfLibs));
            }
            SelectedLibrary = perfLibs.SelectedLibrary;
        }

        /// <summary>
        /// Returns the entry for an exact key; a missing key is either added as a new PerfLibrary
        /// or yields null, depending on the flag.
        /// </summary>
        public PerfLibrary GetLibrary(string fullVersion, bool addIfDoesNotExist)
        {
            PerfLibrary perfLib = null;
            if (MapLibraries.ContainsKey(fullVersion))
            {
                perfLib = MapLibraries[fullVersion];
            }
            else
            {
                if (addIfDoesNotExist)
                {
                    perfLib = new PerfLibrary(fullVersion);
                    MapLibraries.Add(fullVersion, perfLib);
                }
            }
            return (perfLib);
        }

        /// <summary>
        /// Wraps the highest version, the last entry in sort order, under the "&lt;Latest&gt;" key;
        /// needs at least one entry.
        /// </summary>
        public void AddLatestLibrary()
        {
            var perfLib = new LatestPerfLibrary(MapLibraries.Last().Value);
            MapLibraries.Add("<Latest>", perfLib);
        }

        /// <summary>
        /// Both the raw key and the localized label pick the "&lt;Latest&gt;" entry; other text is
        /// matched against each entry's UI string, the first match wins, and null is returned if
        /// none matches.
        /// </summary>
        public PerfLibrary GetLibraryByDisplayString(string value)
        {
            PerfLibrary perfLib = null;
            if (value == "<Latest>" || value == Resource.LATEST)
            {
                perfLib = MapLibraries["<Latest>"];
            }
            else
            {
                foreach (KeyValuePair<string, PerfLibrary> pair in MapLibraries)
                {
                    if (pair.Value.DisplayStringUI.Equals(value))
                    {
                        perfLib = pair.Value;
                        break;
                    }
                }
            }
            return perfLib;
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Other keys must read "major.minor rest" with a space: "5.2 a" against "5.10 a" gives 2 -
        /// 10 = -8, so minor versions order numerically, not as text.
        /// </summary>
        int IComparer<string>.Compare(string x, string y)
        {
            if (String.IsNullOrEmpty(x))
                throw new ArgumentNullException(nameof(x));
            if (String.IsNullOrEmpty(y))
                throw new ArgumentNullException(nameof(y));

            if (x.Equals(y))
                return 0;
            if (x.Equals("<Latest>"))
                return Int32.MaxValue;
            if (y.Equals("<Latest>"))
                return -1;

            //parse x into version and subkey
            int pos = x.IndexOf(' ');
            string xVersion = x.Substring(0, pos);
            string xSubKey = x.Substring(pos + 1);
            var arrX = xVersion.Split('.');
            int xVerMajor = Int32.Parse(arrX[0]);
            int xVerMinor = Int32.Parse(arrX[1]);
            //parse y into version and subkey
            pos = y.IndexOf(' ');
            string yVersion = y.Substring(0, pos);
            string ySubKey = y.Substring(pos + 1);
            var arrY = yVersion.Split('.');
            int yVerMajor = Int32.Parse(arrY[0]);
            int yVerMinor = Int32.Parse(arrY[1]);

            if (xVerMajor != yVerMajor)
                return xVerMajor - yVerMajor;
            if (xVerMinor != yVerMinor)
                return xVerMinor - yVerMinor;
            //sub keys could be empty, if so it sorts first
            if (String.IsNullOrEmpty(xSubKey))
                return -1;
            // With equal major and minor, the text after the space decides, ignoring case.
            return String.Compare(xSubKey, ySubKey, StringComparison.OrdinalIgnoreCase);
        }

    } // PerfLibsOfType class
}
