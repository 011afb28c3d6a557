/*
 * Drives the Tools > Options dialog of Host through OptionsProbe, in a World over a registry tree
 * directory: the sample tree under stubs/Registry, or an empty temporary path. The probe finds
 * buttons and grid controls by name and reads back grid rows, the choices saved in the registry
 * and the lines Host writes. One Host is kept across calls to Open, so a second Open reloads the
 * saved settings into the same page; OpenInANewHost replaces the host to load the package again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CustomizedHelp.ToolsOptions;
using Microsoft.VisualStudio.Shell;
using Microsoft.Win32;
using VisualStudio;
using Xunit;

namespace OneAPIPerfLibForVC.Tests
{
    /// <summary>
    /// The Performance Libraries page in the stand-in's Options dialog, on the sample registry tree.
    /// </summary>
    public class OptionsPageTests
    {
        /// <summary>
        /// A display string that appears both as a choice in the drop-down list and as row text
        /// once chosen.
        /// </summary>
        private const string Mkl2025_1 = "Intel® oneAPI Math Kernel Library 2025.1.0 (x86)";

        private static readonly string Sample = Path.Combine(World.Root, "stubs", "Registry");

        [Fact]
        public void PageListsPlatformsAndALatestChoicePerLibraryType()
        {
            using (var world = new World(Sample))
            {
                var probe = world.Create<OptionsProbe>();
                probe.Open();

                // Platforms are not sorted, so this order is the order the combo box holds.
                Assert.Equal(new[] { "Win32", "x64 (Windows)" }, probe.Platforms());
                Assert.Equal(new[] { "Intel® IPP: Latest", "oneMKL: Latest", "oneTBB: Latest", "UMF: Latest" }, probe.Rows());
                // Choices keep the list's own order: the two versions, then "Latest".
                Assert.Equal(new[] { Mkl2025_1, "Intel® oneAPI Math Kernel Library 2025.2.0 (x86)", "Latest" }, probe.Choices("oneMKL"));

                probe.Click("cancelButton");

                // The package loaded again in the same process makes a new page and control.
                probe.OpenInANewHost();
                Assert.Equal(new[] { "Intel® IPP: Latest", "oneMKL: Latest", "oneTBB: Latest", "UMF: Latest" }, probe.Rows());
            }
        }

        [Fact]
        public void ApplySavesOnlyChangedChoicesAndTheyComeBackWhenReopened()
        {
            using (var world = new World(Sample))
            {
                var probe = world.Create<OptionsProbe>();
                probe.Open();
                probe.Choose("oneMKL", Mkl2025_1);
                probe.Click("applyButton");

                // Mono's registry keeps key names in lower case.
                Assert.Equal(new[] { @"onemkl\ia32: 2025.1 2025.1.0, oneapi_2025.1\{5c0e3a4e-7d2b-4f61-9b8a-1e2f3a4b5c61}" }, probe.Saved());

                probe.Click("okButton");
                probe.Open();
                // On this second Open, the same host's OpenOptions reloads the page's settings
                // from storage, so the saved choice shows again.
                Assert.Contains("oneMKL: " + Mkl2025_1, probe.Rows());

                probe.Choose("oneMKL", "Latest");
                probe.Click("okButton");
                // Going back to Latest keeps the key, with FullVersion "<Latest>" and a SubKey
                // that is empty or absent; a missing value prints as nothing after the comma.
                Assert.Equal(new[] { @"onemkl\ia32: <Latest>, " }, probe.Saved());
            }
        }

        [Fact]
        public void ResetAllBringsEveryChoiceBackToTheLatest()
        {
            using (var world = new World(Sample))
            {
                var probe = world.Create<OptionsProbe>();
                probe.Open();
                probe.Choose("oneMKL", Mkl2025_1);
                probe.Click("btnResetToDef");

                Assert.All(probe.Rows(), row => Assert.EndsWith(": Latest", row));
                probe.Click("applyButton");
                // An empty result means no type and platform key is under SelectedTools, or that
                // key itself is absent.
                Assert.Empty(probe.Saved());
            }
        }

        [Fact]
        public void PageSaysSoWhenNoLibrariesAreInstalled()
        {
            // A fresh, unique path, so the world has no libraries to list.
            string empty = Path.Combine(Path.GetTempPath(), "registry-" + Guid.NewGuid());
            using (var world = new World(empty))
            {
                var probe = world.Create<OptionsProbe>();
                probe.Open();

                Assert.Equal("There are no Intel oneAPI Performance Libraries installed.", probe.Shown());
            }
        }

        [Fact]
        public void HelpOfTheActivePageOpensItsKeyword()
        {
            using (var world = new World(Sample))
            {
                var probe = world.Create<OptionsProbe>();
                probe.Open();
                probe.Click("helpButton");
                probe.Click("cancelButton");
                // Exactly one Help line is expected across the help button and this later request,
                // so asking help of a page that is no longer shown must write nothing.
                probe.RequestHelpOfClosedPage();

                Assert.Equal(new[] { "Help: topic of F1 keyword intel.dpcpp.bldaps_dialog_toolsoptions_oneapiperflibs" }, probe.Output().Where(line => line.StartsWith("Help")));
            }

            using (var world = new World(Sample))
            {
                // Help asked before any host serves help is ignored.
                world.Create<OptionsProbe>().RequestHelpWithoutHelpService();
            }
        }

        [Fact]
        public void DialogPageExShowsItsAutomationObjectInAPropertyGrid()
        {
            // A page made without any package or host; its window should be a PropertyGridControl
            // whose grid shows the page itself.
            var page = new SettingsPage();

            var window = Assert.IsType<PropertyGridControl>(Control.FromHandle(((IWin32Window)page).Handle));

            Assert.Same(page, Assert.IsType<PropertyGrid>(window.Controls[0]).SelectedObject);
        }

        /// <summary>
        /// A page that keeps DialogPageEx's window.
        /// </summary>
        public class SettingsPage : DialogPageEx
        {
            /// <summary>
            /// Gives the property grid a property to show.
            /// </summary>
            public string Setting { get; set; }
        }
    }

    /// <summary>
    /// Drives the stand-in's Options dialog in a world, as a user does.
    /// </summary>
    public sealed class OptionsProbe : Probe
    {
        /// <summary>
        /// Both hosts made by the probe write here, so Output holds their About lines and Help
        /// lines in order.
        /// </summary>
        private readonly StringWriter output = new StringWriter();

        private Host host;

        private OptionsDialog dialog;

        public void Open()
        {
            // Reusing the host is what makes a second Open reload settings; see OpenOptions.
            this.host = this.host ?? new Host(this.output);
            this.dialog = this.host.OpenOptions();
            this.dialog.Show();
            // Lets queued window messages run, so the page's controls are filled before the probe
            // reads them.
            Application.DoEvents();
        }

        /// <summary>
        /// Loads the package anew, as a new host does, and opens its page.
        /// </summary>
        public void OpenInANewHost()
        {
            this.host = new Host(this.output);
            this.Open();
        }

        public void Click(string button)
        {
            ((Button)this.dialog.Controls.Find(button, true)[0]).PerformClick();
            Application.DoEvents();
        }

        public string[] Platforms()
        {
            // The combo box items are pairs whose key is the platform's display name.
            return ((ComboBox)this.PageWindow.Controls.Find("comboPlatform", true)[0]).Items.Cast<KeyValuePair<string, ToolOptions.PlatformInfo>>().Select(item => item.Key).ToArray();
        }

        public string[] Rows()
        {
            // Each row is "type: choice", sorted so the result does not depend on the grid's row
            // order.
            return this.Grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value + ": " + row.Cells[1].Value).OrderBy(row => row).ToArray();
        }

        public string[] Choices(string libraryType)
        {
            return ((DataGridViewComboBoxCell)this.Row(libraryType).Cells[1]).Items.Cast<object>().Select(item => item.ToString()).ToArray();
        }

        /// <summary>
        /// Picks a version in the drop-down list of a library type.
        /// </summary>
        public void Choose(string libraryType, string version)
        {
            // Making the choice cell current and beginning the edit creates the grid's editing
            // ComboBox; EndEdit then commits its selection to the cell. A version not in the list
            // gives -1 from FindStringExact and so no selection.
            this.Grid.CurrentCell = this.Row(libraryType).Cells[1];
            this.Grid.BeginEdit(false);
            var list = (ComboBox)this.Grid.EditingControl;
            list.SelectedIndex = list.FindStringExact(version);
            this.Grid.EndEdit();
            Application.DoEvents();
        }

        /// <summary>
        /// Gets the saved choices: library type and platform, FullVersion and SubKey.
        /// </summary>
        public string[] Saved()
        {
            // The key is absent until something has been saved, which gives an empty array.
            using (RegistryKey tools = Registry.CurrentUser.OpenSubKey(@"Software\Intel\PerfLibSuites\SelectedTools\VS18"))
            {
                // Walks two levels, library type then platform, and writes "type\platform:
                // FullVersion, SubKey" for each.
                return tools == null ? new string[0] : tools.GetSubKeyNames().SelectMany(type => tools.OpenSubKey(type).GetSubKeyNames().Select(platform =>
                {
                    RegistryKey key = tools.OpenSubKey(type + @"\" + platform);
                    return type + @"\" + platform + ": " + key.GetValue("FullVersion") + ", " + key.GetValue("SubKey");
                })).ToArray();
            }
        }

        /// <summary>
        /// Gets the text of the labels that the page shows.
        /// </summary>
        public string Shown()
        {
            // Only direct child labels that are visible are joined.
            return string.Join("\n", this.PageWindow.Controls.OfType<Label>().Where(label => label.Visible).Select(label => label.Text));
        }

        public void RequestHelpOfClosedPage()
        {
            RequestHelp(this.PageWindow);
        }

        /// <summary>
        /// Activates a page of the package with no host loaded, then asks its help.
        /// </summary>
        public void RequestHelpWithoutHelpService()
        {
            // A page made directly, with no package site; OnActivate is protected, so it is called
            // through reflection.
            var page = new ToolOptions.PerformanceLibraryPage();
            typeof(DialogPage).GetMethod("OnActivate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { new CancelEventArgs() });
            RequestHelp(Control.FromHandle(((IWin32Window)page).Handle));
        }

        public string[] Output()
        {
            // Blank lines are dropped, so only lines with text come back.
            return this.output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        private DataGridView Grid
        {
            get { return (DataGridView)this.PageWindow.Controls.Find("dataGridView", true)[0]; }
        }

        /// <summary>
        /// Gets the window of the package's options page.
        /// </summary>
        private Control PageWindow
        {
            // GetDialogPage gives the page that the package keeps, and the page's Handle maps back
            // to its managed control.
            get { return Control.FromHandle(((IWin32Window)this.host.Package.GetDialogPage(typeof(ToolOptions.PerformanceLibraryPage))).Handle); }
        }

        private static void RequestHelp(Control window)
        {
            // OnHelpRequested is protected, so reflection raises it as F1 would, at the current
            // mouse position.
            MethodInfo onHelpRequested = typeof(Control).GetMethod("OnHelpRequested", BindingFlags.Instance | BindingFlags.NonPublic);
            onHelpRequested.Invoke(window, new object[] { new HelpEventArgs(Control.MousePosition) });
        }

        private DataGridViewRow Row(string libraryType)
        {
            // Single throws unless exactly one row's type ends with the given text; matching the
            // end lets a short name such as "IPP" find a longer row label.
            return this.Grid.Rows.Cast<DataGridViewRow>().Single(row => row.Cells[0].Value.ToString().EndsWith(libraryType));
        }
    }
}
