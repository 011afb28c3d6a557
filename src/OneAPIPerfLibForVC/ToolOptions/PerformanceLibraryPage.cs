using CustomizedHelp.ToolsOptions;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;

namespace OneAPIPerfLibForVC.ToolOptions
{
    [HelpKeyword("intel.dpcpp.bldaps_dialog_toolsoptions_oneapiperflibs")]
    public class PerformanceLibraryPage : DialogPageEx
    {
        /// <summary>
        /// Holds the values being edited; PerfLibsSuitesHKCU is the last saved copy used to see
        /// what changed.
        /// </summary>
        public PerfLibsOfOneAPI PerfLibsSuites { get; private set; } = null;

        public PerfLibsOfOneAPI PerfLibsSuitesHKCU { get; set; } = null;

        protected override IWin32Window Window
        {
            get
            {
                if (control == null)
                    control = new PerformanceLibraryControl(this);
                return control;
            }
        }

        private PerformanceLibraryControl control = null;

        private bool suitesLoaded = false;
        /// <summary>
        /// Static, so an Apply on any instance causes a reload on the next activation.
        /// </summary>
        private static bool ChangesApplied = false; //Set to True if changes have been applied.

        public bool PlatformExists()
        {
            if (PerfLibsSuites == null || PerfLibsSuites != null && PerfLibsSuites.Count == 0)
            {
                return false;
            }
            return true;
        }

        public override void SaveSettingsToStorage()
        {
            //double-check for memory loss
            if (PerfLibsSuites == null)
                return;

            //auto-save changes from control into user settings
            //see if anything has actually changed, so we can tell the IDE without any unnecessary noise
            using RegistryKey vsKey = Registry.CurrentUser.CreateSubKey("Software\\Intel\\PerfLibSuites");
            //for each platform
            for (int iP = 0; iP < PerfLibsSuites.Count; iP++)
            {
                string platName = PerfLibsSuites[iP].PlatformName;
                //for each lib type
                foreach (KeyValuePair<string, PerfLibsOfType> pairX in PerfLibsSuites[iP].MapLibrariesOfType)
                {
                    PerfLibsOfType libGlob = pairX.Value;
                    // Indexed by the same position as PerfLibsSuites, so both must list platforms
                    // in the same order.
                    PerfLibsOfType libLocal = PerfLibsSuitesHKCU[iP].MapLibrariesOfType[libGlob.LibraryType];
                    //subtle, make sure we don't get an empty string
                    string valG = libGlob.SelectedLibrary;
                    string valL = libLocal.SelectedLibrary;
                    if (valG == null && valL == null)
                        continue;//Nothing was set in .SUITES file, or in HKCU, so move on
                    // An empty string stands for "no selection" so it can differ from a saved
                    // version and trigger a write.
                    if (valG == null)
                        valG = ""; //no selection in SUITES file, anything in HKCU is now gone with below check
                    if (valG == valL)
                        continue;//These are members of the same class object,
                                 //so this can only be equal if previously loaded and no changes
                                 //e.g. if .SUITES says <Latest>, and at some point something was written to HKCU,
                                 //and that has since been changed back to <Latest>, then this entry is now redundant;
                                 //as the latest library is found anew, no need to save at all

                    using RegistryKey plvlKey = vsKey.CreateSubKey("SelectedTools\\VS18\\" + libGlob.LibraryType + "\\" + platName);
                    // Latest is written with an empty SubKey and the literal "<Latest>" as
                    // FullVersion.
                    if (valG == "")
                    {
                        valG = "<Latest>";
                        //mark this entry as non-specified
                        plvlKey.SetValue("SubKey", "");
                    }
                    else
                    {
                        //currently an empty string is being assigned to FullVersion to indicate "<latest>", so parse it out
                        PerfLibrary lib = libGlob.GetLibrary(valG, false);
                        if (lib != null)
                        {
                            //save the Subkey value -- which may actually be "" for old product versions
                            plvlKey.SetValue("SubKey", lib.SubKey);
                        }
                    }
                    //save the FullVersion string as actual SubkeKey may be "" which is ambigous being the default
                    plvlKey.SetValue("FullVersion", valG);
                }
            }

            if (PerfLibsSuites.Count > 0)
            {
                //reload to be sure, as below
                this.PerfLibsSuitesHKCU = new PerfLibsOfOneAPI(PerfLibsSuites);//refresh known HKCU settings
            }
        }

        public override void LoadSettingsFromStorage()
        {
            //this can be called 1st time when page is created
            //and every single time the page is activated after that -- why?!

            if (!suitesLoaded)
            {
                //read in from registry first, as that is more specific & interesting details
                //about which correct library to load from SUITES data
                this.PerfLibsSuites = RegLoader.OneAPIPerfLibs;
                // Copy taken before any edits, so the first save writes only what differs from the
                // loaded state.
                if (this.PerfLibsSuites != null)
                    this.PerfLibsSuitesHKCU = new PerfLibsOfOneAPI(PerfLibsSuites);//set defaults
                suitesLoaded = true;
            }
            else if (this.PerfLibsSuitesHKCU != null)
            {
                //just update from most recent save, it's quicker
                this.PerfLibsSuites = new PerfLibsOfOneAPI(PerfLibsSuitesHKCU);
                this.PerfLibsSuites.Validate();
                // Assumes the control was created; this branch runs only after the first load,
                // when Window has normally built it.
                this.control.FillControls();
            }
            base.LoadSettingsFromStorage();
        }

        protected override void OnActivate(CancelEventArgs e)
        {
            if (ChangesApplied)
            {
                LoadSettingsFromStorage(); //Loads data.  (Markdowns get reset to initial state)
                ChangesApplied = false;
            }
            base.OnActivate(e);
        }

        public override void ResetSettings()
        {
            base.ResetSettings();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        protected override void OnApply(PageApplyEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }
            if (e.ApplyBehavior == ApplyKind.Apply)
            {
                ChangesApplied = true;
            }
            base.OnApply(e);
            return;
        }
    }
}
