using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace OneAPIPerfLibForVC.Tests
{
    /// <summary>
    /// The package loaded by the Visual Studio stand-in: its project commands and its registration.
    /// </summary>
    public sealed class VisualStudioTests : IDisposable
    {
        /// <summary>
        /// Each status line is this prefix followed by "visible" or "hidden" and "enabled" or
        /// "disabled".
        /// </summary>
        private const string Set = "4129 Set Environment for DPC++ Runtime: ";

        private const string Restore = "4130 Restore Environment for DPC++ Runtime: ";

        private static readonly XNamespace MSBuild = "http://schemas.microsoft.com/developer/msbuild/2003";

        private readonly string project = Path.Combine(Path.GetTempPath(), "sample-" + Guid.NewGuid(), "Sample.vcxproj");

        public VisualStudioTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this.project));
            // World.Root walks up from the build folder to the first folder that has "stubs".
            File.Copy(Path.Combine(World.Root, "stubs", "Sample", "Sample.vcxproj"), this.project);
        }

        [Fact]
        public void SetAndRestoreChangeEveryConfigurationOfTheProject()
        {
            string[] menu = Run("project", this.project);
            Assert.Contains(Set + "visible, enabled", menu);
            Assert.Contains(Restore + "visible, disabled", menu);

            // The command is given by id here and by caption below. After Set both configurations
            // read "true", and after Restore both read "false".
            Run("project", this.project, "4129");
            Assert.Equal(new[] { "true", "true" }, this.SavedValues());

            Run("project", this.project, "Restore Environment for DPC++ Runtime");
            Assert.Equal(new[] { "false", "false" }, this.SavedValues());
        }

        /// <summary>
        /// Set stays enabled unless every configuration is "true", and Restore is enabled once any
        /// is "true". So true/false enables both, true/true disables Set, and false/false disables
        /// Restore.
        /// </summary>
        [Theory]
        [InlineData("true", "false", "enabled", "enabled")]
        [InlineData("true", "true", "disabled", "enabled")]
        [InlineData("false", "false", "enabled", "disabled")]
        public void StatusFollowsTheValuesOfTheConfigurations(string debug, string release, string set, string restore)
        {
            this.SaveValues(debug, release);

            string[] menu = Run("project", this.project);

            Assert.Contains(Set + "visible, " + set, menu);
            Assert.Contains(Restore + "visible, " + restore, menu);
        }

        [Fact]
        public void CommandsAreHiddenWithoutOneSupportedProject()
        {
            // Changing the toolset from v143 to v142 makes the project unsupported. A run with no
            // project hides the commands as well.
            File.WriteAllText(this.project, File.ReadAllText(this.project).Replace("v143", "v142"));

            foreach (string[] menu in new[] { Run("project", this.project), Run("project") })
            {
                Assert.Contains(menu, line => line.StartsWith(Set + "hidden"));
                Assert.Contains(menu, line => line.StartsWith(Restore + "hidden"));
            }

            Assert.Equal(1, RunForExitCode("project", this.project, "4129"));
        }

        [Fact]
        public void RegistrationWritesAndRemovesTheOptionsPageKeys()
        {
            // Run dropped the empty lines, so the expected blocks have no blank lines between
            // keys.
            string pkgdef = string.Join("\n", Run("pkgdef"));

            Assert.Contains(
                "[$RootKey$\\ToolsOptionsPages\\Intel_Composer_XE]\n@=\"#113\"\n\"Package\"=\"{bfe74c3f-a2e9-43c0-811e-2794cb8ac0a3}\"\n"
                + "[$RootKey$\\ToolsOptionsPages\\Intel_Composer_XE\\Intel® Performance Libraries]\n@=\"#114\"\n",
                pkgdef);
            Assert.Contains("\"Sort\"=dword:00000028\n[$RootKey$\\AutomationProperties\\Intel® Performance Libraries]\n\"Name\"=\".Intel® Performance Libraries\"", pkgdef);

            string[] unregister = Run("pkgdef", "/unregister");
            Assert.Contains("[-$RootKey$\\ToolsOptionsPages\\Intel_Composer_XE\\Intel® Performance Libraries]", unregister);
            // Unregistering leaves removal of the parent key as a commented-out line.
            Assert.Contains("; [-$RootKey$\\ToolsOptionsPages\\Intel_Composer_XE] if it is empty", unregister);
            Assert.Contains("[-$RootKey$\\AutomationProperties\\Intel® Performance Libraries]", unregister);
        }

        public void Dispose()
        {
            Directory.Delete(Path.GetDirectoryName(this.project), true);
        }

        private static string[] Run(params string[] args)
        {
            // Empty entries are removed, so no blank lines or trailing newline reach the
            // assertions.
            return Start(args).StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static int RunForExitCode(params string[] args)
        {
            Process process = Start(args);
            // Reading the output before WaitForExit keeps a full pipe from stalling the child.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return process.ExitCode;
        }

        /// <summary>
        /// Starts the Visual Studio stand-in under Mono.
        /// </summary>
        private static Process Start(string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VisualStudio.exe");
            // Every argument is quoted, so captions with spaces arrive as one argument.
            var startInfo = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                // Redirection needs UseShellExecute off. UTF-8 keeps the ® in the registration
                // lines intact.
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            return Process.Start(startInfo);
        }

        private string[] SavedValues()
        {
            // Returns every EnableDPCppRuntimeEnvironment value in document order, Debug before
            // Release in the file SaveValues writes.
            return XDocument.Load(this.project + ".user").Descendants(MSBuild + "EnableDPCppRuntimeEnvironment").Select(e => e.Value).ToArray();
        }

        private void SaveValues(string debug, string release)
        {
            // Overwrites the .user file with one property group per x64 configuration.
            new XDocument(new XElement(
                MSBuild + "Project",
                new XElement(MSBuild + "PropertyGroup", new XAttribute("Condition", "'$(Configuration)|$(Platform)'=='Debug|x64'"), new XElement(MSBuild + "EnableDPCppRuntimeEnvironment", debug)),
                new XElement(MSBuild + "PropertyGroup", new XAttribute("Condition", "'$(Configuration)|$(Platform)'=='Release|x64'"), new XElement(MSBuild + "EnableDPCppRuntimeEnvironment", release))))
                .Save(this.project + ".user");
        }
    }
}
