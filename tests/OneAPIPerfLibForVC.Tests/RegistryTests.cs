/*
 * Checks what RegLoader and Utilities.GetRegistryValueByEntry read from a registry tree written to
 * a temporary folder in Mono's layout. The constructor writes library keys under the suites key
 * and a 1AIDE key. Each test opens a World on that folder and creates a RegistryProbe inside it,
 * so the probe's registry calls see this tree as HKLM. Dispose deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using OneAPIPerfLibForVC.ToolOptions;
using Xunit;

namespace OneAPIPerfLibForVC.Tests
{
    /// <summary>
    /// RegLoader and Utilities.GetRegistryValueByEntry on a registry tree that the tests write.
    /// </summary>
    public sealed class RegistryTests : IDisposable
    {
        private const string Suites = @"software\intel\perflibsuites\";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own tree under a fresh
        /// GUID.
        /// </summary>
        private readonly string registry = Path.Combine(Path.GetTempPath(), "registry-" + Guid.NewGuid());

        public RegistryTests()
        {
            string machine = Path.Combine(this.registry, "LocalMachine");
            // Three oneMKL versions in separate suites, 2025.1, 2025.2 and 2025.10, where a string
            // sort would put 10 before 2. The expected line lists them 1, 2, 10 and names 2025.10
            // as the latest.
            WriteLibrary(machine, @"suiteA\{a1}\oneMKL", 2025, 1, "r1", "em64t", "MKL 2025.1 x64");
            WriteLibrary(machine, @"suiteB\{b2}\oneMKL", 2025, 2, "r2", "em64t", "MKL 2025.2 x64");
            WriteLibrary(machine, @"suiteC\{c3}\oneMKL", 2025, 10, "r3", "em64t", "MKL 2025.10 x64");
            // oneTBB has an ia32 key with a DisplayString and an em64t key with only LibDir. The
            // expected lines show oneTBB under IA32 alone.
            WriteLibrary(machine, @"suiteA\{a1}\oneTBB", 2022, 1, "r1", "ia32", "TBB 2022.1 x86");
            World.WriteKey(machine, Suites + @"suiteA\{a1}\oneTBB\em64t", ("LibDir", "lib"));
            // The loader test expects exactly two lines, with no oneCCL and no oneDAL under
            // Defaults.
            WriteLibrary(machine, @"suiteA\{a1}\oneCCL", 2021, 1, "r1", "em64t", "CCL 2021.1 x64");
            WriteLibrary(machine, @"Defaults\{d4}\oneDAL", 2025, 0, "r0", "em64t", "DAL 2025.0 x64");

            // GetSubKeyNames gives the Defaults key in its Windows spelling only, as Windows does.
            string suites = Path.Combine(machine, "software", "intel", "perflibsuites");
            // WriteKey made a lower-case "defaults" folder plus a "Defaults" link. Deleting the
            // link and renaming the folder leaves a single entry in capitals.
            File.Delete(Path.Combine(suites, "Defaults"));
            Directory.Move(Path.Combine(suites, "defaults"), Path.Combine(suites, "Defaults"));
            // There is only a "2026" key here, with a set value and an empty value, for the entry
            // test.
            World.WriteKey(machine, @"software\intel\1AIDE\PerfLibs\2026", ("InstallDir", @"C:\oneAPI"), ("Empty", string.Empty));
        }

        [Fact]
        public void LoaderGroupsLibrariesByPlatformAndTypeWithTheLatestLastAndTheSavedChoice()
        {
            using (var world = new World(this.registry))
            {
                var probe = world.Create<RegistryProbe>();
                // Comes after Create, because the Probe constructor clears HKCU's saved choices.
                // Only EM64T oneMKL gets a choice, so oneTBB is expected to show "none".
                probe.SaveChoice("oneMKL", "EM64T", "2025.2 r2");

                Assert.Equal(
                    new[]
                    {
                        "EM64T oneMKL: MKL 2025.1 x64, MKL 2025.2 x64, MKL 2025.10 x64, Latest (MKL 2025.10 x64); selected 2025.2 r2",
                        "IA32 oneTBB: TBB 2022.1 x86, Latest (TBB 2022.1 x86); selected none",
                    },
                    probe.Libraries());
            }
        }

        [Fact]
        public void RegistryValueByEntryIsEmptyWithoutTheKeyOrTheValue()
        {
            using (var world = new World(this.registry))
            {
                var probe = world.Create<RegistryProbe>();

                // A missing version key, a missing value and an empty value all come back as an
                // empty string.
                Assert.Equal(@"C:\oneAPI", probe.Entry("InstallDir", "2026"));
                Assert.Equal(string.Empty, probe.Entry("InstallDir", "2025"));
                Assert.Equal(string.Empty, probe.Entry("Missing", "2026"));
                Assert.Equal(string.Empty, probe.Entry("Empty", "2026"));
            }

            // Runs in the test's own domain, and an empty entry name is expected to throw
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => Utilities.GetRegistryValueByEntry(string.Empty, "2026"));
        }

        public void Dispose()
        {
            // Recursive, so the symlinks and values.xml files go with the folder.
            Directory.Delete(this.registry, true);
        }

        /// <summary>
        /// Writes the version values on the library key and the DisplayString on a platform subkey
        /// below it.
        /// </summary>
        private static void WriteLibrary(string machine, string key, int major, int minor, string release, string platform, string displayString)
        {
            World.WriteKey(machine, Suites + key, ("Major Version", major), ("Minor Version", minor), ("Release", release));
            World.WriteKey(machine, Suites + key + @"\" + platform, ("DisplayString", displayString));
        }
    }

    /// <summary>
    /// Reads the package's libraries in a world.
    /// </summary>
    public sealed class RegistryProbe : Probe
    {
        /// <summary>
        /// Writes FullVersion under HKCU, with the platform in the upper-case spelling the loader's
        /// lines use.
        /// </summary>
        public void SaveChoice(string libraryType, string platform, string fullVersion)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Intel\PerfLibSuites\SelectedTools\VS18\" + libraryType + @"\" + platform))
            {
                key.SetValue("FullVersion", fullVersion);
            }
        }

        /// <summary>
        /// Describes each library type of each platform: its versions in order, with the display
        /// string of the latest entry, and the chosen version.
        /// </summary>
        public string[] Libraries()
        {
            // Flattens each platform's library types into one line each. The LatestPerfLibrary
            // entry adds its DisplayString in brackets, and a null SelectedLibrary prints "none".
            // Sorting keeps the assertion free of dictionary order.
            return RegLoader.OneAPIPerfLibs
                .SelectMany(platform => platform.MapLibrariesOfType.Values.Select(type => string.Format(
                    "{0} {1}: {2}; selected {3}",
                    platform.PlatformName,
                    type.LibraryType,
                    string.Join(", ", type.MapLibraries.Values.Select(library => library is LatestPerfLibrary ? library.DisplayStringUI + " (" + library.DisplayString + ")" : library.DisplayStringUI)),
                    type.SelectedLibrary ?? "none")))
                .OrderBy(line => line)
                .ToArray();
        }

        /// <summary>
        /// Wrapped so the call runs in the world's domain against its registry.
        /// </summary>
        public string Entry(string entry, string version)
        {
            return Utilities.GetRegistryValueByEntry(entry, version);
        }
    }
}
