/*
 * Builds a single Windows EM64T platform through MakeLibraries and checks three things: Validate
 * dropping a choice that names no known version, copying that keeps the choice and rebuilds the
 * Latest entry, and the Utilities functions that translate platform names between their forms.
 */
using System;
using OneAPIPerfLibForVC.ToolOptions;
using Xunit;

namespace OneAPIPerfLibForVC.Tests
{
    /// <summary>
    /// The library collections of the options page, and the platform names they are keyed by.
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void ValidateClearsAChoiceWhoseVersionIsGone()
        {
            PerfLibsOfOneAPI libraries = MakeLibraries("2025.1 r1", "2025.2 r2");
            PerfLibsOfType mkl = libraries["EM64T"].GetLibsOfType("oneMKL", false);
            PerfLibsOfType tbb = libraries["EM64T"].GetLibsOfType("oneTBB", true);
            // The oneTBB type holds only this version, so the choice of "2021.9 r0" below matches
            // nothing, while oneMKL's "2025.1 r1" was added by MakeLibraries.
            tbb.GetLibrary("2022.1 r1", true);
            mkl.SelectedLibrary = "2025.1 r1";
            tbb.SelectedLibrary = "2021.9 r0";

            libraries.Validate();

            Assert.Equal("2025.1 r1", mkl.SelectedLibrary);
            Assert.Null(tbb.SelectedLibrary);
        }

        [Fact]
        public void CopyRebuildsTheLatestEntryOverItsOwnNewestLibrary()
        {
            // Versions are added newest first here, so the Latest entry of the copy must point at
            // "2025.2 r2".
            PerfLibsOfOneAPI libraries = MakeLibraries("2025.2 r2", "2025.1 r1");
            libraries["EM64T"].GetLibsOfType("oneMKL", false).SelectedLibrary = "2025.1 r1";

            PerfLibsOfType copy = new PerfLibsOfOneAPI(libraries)["EM64T"].GetLibsOfType("oneMKL", false);

            var latest = Assert.IsType<LatestPerfLibrary>(copy.GetLibrary(PerfLibrary.Latest, false));
            // Assert.Same proves the copy's Latest entry points at the copy's own library object
            // and not at one in the source collection.
            Assert.Same(copy.GetLibrary("2025.2 r2", false), latest.Parent);
            Assert.Equal("MKL 2025.2 r2", latest.DisplayString);
            Assert.Equal("2025.1 r1", copy.SelectedLibrary);
        }

        [Fact]
        public void PlatformNamesMapBothWays()
        {
            // Lower case and an "_native" suffix are accepted, a null OS is allowed, and an empty
            // platform throws instead of giving null.
            Assert.Equal("EM64T", Utilities.GetValidPlatform("em64t_native", null));
            Assert.Equal("IA32", Utilities.GetValidPlatform("ia32", "Windows"));
            Assert.Null(Utilities.GetValidPlatform("arm64", "Windows"));
            Assert.Equal("Android64", Utilities.GetValidPlatform("EM64T", "Android"));
            Assert.Null(Utilities.GetValidPlatform("Itanium", "Android"));
            Assert.Throws<ArgumentNullException>(() => Utilities.GetValidPlatform(string.Empty, "Windows"));

            // Lookup ignores case; an unknown name throws rather than giving null, unlike
            // GetValidPlatform.
            Assert.Equal("x64", Utilities.GetVCPlatformName("em64t"));
            Assert.Equal("Win32", Utilities.GetVCPlatformName("IA32"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Utilities.GetVCPlatformName("arm64"));

            Assert.Equal("EM64T", Utilities.GetICPlatformName("x64"));
            Assert.Equal("IA32", Utilities.GetICPlatformName("Win32"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Utilities.GetICPlatformName("arm64"));
            // With the second argument true, "x64" is rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => Utilities.GetICPlatformName("x64", true));
            Assert.Throws<ArgumentNullException>(() => Utilities.GetICPlatformName(null));
        }

        /// <summary>
        /// Makes one platform whose oneMKL type holds the given versions in the order given, then a
        /// Latest entry. Each version's display string is "MKL " plus the version, which
        /// CopyRebuilds checks.
        /// </summary>
        private static PerfLibsOfOneAPI MakeLibraries(params string[] versions)
        {
            var platform = new PerfLibsOfPlatform("EM64T", "Windows");
            PerfLibsOfType mkl = platform.GetLibsOfType("oneMKL", true);
            foreach (string version in versions)
            {
                mkl.GetLibrary(version, true).Init("EM64T", "MKL " + version, @"suite\{guid}");
            }

            mkl.AddLatestLibrary();
            return new PerfLibsOfOneAPI { platform };
        }
    }
}
