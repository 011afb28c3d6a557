/*
 * Presents the page's library data as a two-column grid per target platform. The platform
 * drop-down selects a suite, and FillControls adds one row per library type with a drop-down of
 * its versions. Edits write the chosen full version, or null for the default, back into the
 * PerfLibsOfType objects owned by the page. Picks are taken both while the drop-down is open and
 * when the cell value changes, and BeforeCommit runs before switching platforms or resetting so a
 * pending edit is committed or dropped first. A read-only text box shows the full display string
 * of the current row's library.
 */
using OneAPIPerfLibForVC.Resources;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace OneAPIPerfLibForVC.ToolOptions
{
    /// <summary>
    /// Grid that sets the ContainerControl style on itself; the designer uses it for the library
    /// grid.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        public DataGridViewEx() : base()
        {
            SetStyle(ControlStyles.ContainerControl, true);
        }
    }

    public partial class PerformanceLibraryControl : CustomizedHelp.ToolsOptions.UserControlEx
    {
        /// <summary>
        /// Set on the first Load, so each control instance builds its grid once.
        /// </summary>
        private bool isInitialized { get; set; }
        public PerformanceLibraryPage Page
        {
            get; set;
        }

        /// <summary>
        /// Maps display text to platform entry; bound to the platform drop-down and sorted by key.
        /// </summary>
        IDictionary<string, PlatformInfo> ComboBoxItems
        {
            get;
            set;
        }

        public PerformanceLibraryControl(PerformanceLibraryPage page)
        {
            Page = page;
            InitializeComponent();
        }

        /// <summary>
        /// The body runs only on the first Load; when the page has no platform data it hides the
        /// whole group and shows only the no-libraries label.
        /// </summary>
        private void PerformanceLibraryControl_Load(object sender, EventArgs e)
        {
            if (!isInitialized)
            {
                isInitialized = true;
                if (!Page.PlatformExists())
                {
                    groupBox.Visible = false;
                    dataGridView.Enabled = false;
                    dataGridView.Visible = false;
                    comboPlatform.Enabled = false;
                    comboPlatform.Visible = false;
                    btnResetToDef.Enabled = false;
                    btnResetToDef.Visible = false;
                    lblPlatform.Visible = false;
                    txtLatestLib.Enabled = false;
                    txtLatestLib.Visible = false;
                    labelNoLibs.Visible = true;
                    return;
                }

                // Column 0 holds the PerfLibsOfType object itself, shown through its ToString, and
                // later handlers cast it back; column 1 holds the version drop-downs.
                dataGridView.Columns.Add("Library Type", Resource.LIBRARY_TYPE);
                dataGridView.Columns.Add("Library", Resource.SELECTED_LIBRARY);
                dataGridView.BorderStyle = BorderStyle.Fixed3D;
                dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                dataGridView.AutoGenerateColumns = false;
                dataGridView.Columns[0].ReadOnly = true;
                dataGridView.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView.CellValueChanged += dataGridView_CellValueChanged;
                dataGridView.EditingControlShowing += dataGridView_EditingControlShowing;
                dataGridView.SelectionChanged += dataGridView_SelectionChanged;

                // fill combo box
                ComboBoxItems = GetComboBoxItems();
                // Binding the dictionary shows each key as text and makes SelectedItem a
                // KeyValuePair, which FillControls casts back.
                comboPlatform.DataSource = new BindingSource(ComboBoxItems, null);
                comboPlatform.DisplayMember = "Key";
                comboPlatform.ValueMember = "Value";
                if (comboPlatform.Items.Count > 0)
                {
                    comboPlatform.SelectedIndex = 0; //Setting initial platform 
                }
                FillControls();
            }
        }

        /// <summary>
        /// Builds one entry per suite; x64 keys carry the target name in parentheses so several x64
        /// targets get distinct keys, while other platforms use the bare name and
        /// SortedDictionary.Add throws if two suites map to the same one.
        /// </summary>
        private IDictionary<string, PlatformInfo> GetComboBoxItems()
        {
            IDictionary<string, PlatformInfo> comboItems = new SortedDictionary<string, PlatformInfo>();

            for (int i = 0; i < Page.PerfLibsSuites.Count; i++)
            {
                string platformName = Utilities.GetVCPlatformName(Page.PerfLibsSuites[i].PlatformName);
                if (platformName.Equals("x64"))
                {
                    comboItems.Add(platformName + " (" + Page.PerfLibsSuites[i].TargetName + ")", new PlatformInfo(platformName, Page.PerfLibsSuites[i].TargetName));
                }
                else
                {
                    comboItems.Add(platformName, new PlatformInfo(platformName, Page.PerfLibsSuites[i].TargetName));
                }
            }

            return comboItems;
        }

        /// <summary>
        /// Rebuilds the grid for the selected platform; does nothing when no platform is selected.
        /// </summary>
        public void FillControls()
        {
            if (comboPlatform.SelectedItem == null)
            {
                return;
            }
            dataGridView.Rows.Clear();

            //Translate back to the icc platform
            var icPlatform = Utilities.GetICPlatformName(((KeyValuePair<string, PlatformInfo>)comboPlatform.SelectedItem).Value.Platform, false);

            // The suite is indexed by the converted name, so that name must match a key of
            // PerfLibsSuites.
            Dictionary<string, PerfLibsOfType> perfLibs = Page.PerfLibsSuites[icPlatform].MapLibrariesOfType;

            if (perfLibs.Count > 0)
            {
                foreach (KeyValuePair<string, PerfLibsOfType> libsFound in perfLibs)
                {
                    DataGridViewRow newRow = new DataGridViewRow();
                    try
                    {
                        //First cell -- Type Name
                        var cellType = new DataGridViewTextBoxCell();
                        cellType.Value = libsFound.Value;
                        newRow.Cells.Add(cellType);

                        //Second cell -- Library Dropdown box
                        using (var cellDropDown = new DataGridViewComboBoxCell())
                        {
                            // Items are the PerfLibrary objects in the type's key order, not
                            // strings.
                            foreach (KeyValuePair<string, PerfLibrary> libraryFound in perfLibs[libsFound.Value.LibraryType].MapLibraries)
                            {
                                cellDropDown.Items.Add(libraryFound.Value);
                            }
                            // A selection whose key is not in the map makes GetLibrary return
                            // null, leaving the cell empty; with no selection the last item in key
                            // order is shown.
                            if (libsFound.Value.SelectedLibrary != null)
                            {
                                cellDropDown.Value = libsFound.Value.GetLibrary(libsFound.Value.SelectedLibrary, false);
                            }
                            else
                            {
                                cellDropDown.Value = cellDropDown.Items[cellDropDown.Items.Count - 1];// use default
                            }
                            cellDropDown.ReadOnly = false;
                            newRow.Cells.Add(cellDropDown);

                            dataGridView.Rows.Add(newRow);

                            cellDropDown.OwningColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        }
                    }
                    finally
                    {
                        if (newRow != null)
                        {
                            newRow.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends a pending edit in the grid, cancelling it when cancel is true and committing it
        /// otherwise, then moves the current cell to column 0 of the same row so the drop-down
        /// editor is closed.
        /// </summary>
        public void BeforeCommit(bool cancel)
        {
            // only commit if combo box not in edit mode
            if (dataGridView.IsCurrentCellInEditMode)
            {
                if (cancel)
                {
                    dataGridView.CancelEdit();
                }
                else
                {
                    dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit); //Allows changes to carry to other view in DataGridView
                }
                dataGridView.CurrentCell = dataGridView.Rows[dataGridView.CurrentCell.RowIndex].Cells[0];
            }
        }

        public void BeforeCommit()
        {
            BeforeCommit(false /*dont cancel*/);
        }

        /// <summary>
        /// Commits any open edit against the old platform's rows before the grid is rebuilt for the
        /// new one.
        /// </summary>
        private void comboPlatform_SelectedIndexChanged(object sender, EventArgs e)
        {
            BeforeCommit();
            FillControls();
        }

        /// <summary>
        /// Cancels any open edit, clears SelectedLibrary for every library type on every listed
        /// platform so each falls back to its default, and refills the grid; the refill and
        /// ResetSettings run once per platform entry.
        /// </summary>
        private void btnResetToDef_Click(object sender, EventArgs e)
        {
            BeforeCommit(true);//cause any uncommitted changes  in grid to be ignored
            foreach (KeyValuePair<string, PlatformInfo> item in comboPlatform.Items)
            {
                var icPlatform = Utilities.GetICPlatformName(item.Value.Platform, false);
                Dictionary<string, PerfLibsOfType> perfLibs = Page.PerfLibsSuites[icPlatform].MapLibrariesOfType;
                if (perfLibs.Count > 0)
                {
                    foreach (KeyValuePair<string, PerfLibsOfType> perfLib in perfLibs)
                    {
                        perfLib.Value.SelectedLibrary = null;
                    }
                }
                FillControls();
                Page.ResetSettings();
            }
        }

        /// <summary>
        /// A committed pick arrives as the display string; this maps it back to the PerfLibrary
        /// through the row's PerfLibsOfType and stores its full version, or null for
        /// "&lt;Latest&gt;" or an unknown string.
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1 && dataGridView.CurrentCell.Value != null)
            {
                var src = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                if (src is string)
                {
                    PerfLibsOfType libs = dataGridView.Rows[e.RowIndex].Cells[0].Value as PerfLibsOfType;
                    if (libs != null)
                    {
                        PerfLibrary perfLib = libs.GetLibraryByDisplayString(src.ToString());
                        // Detaching the handler while writing the object back keeps this
                        // assignment from re-entering this method.
                        dataGridView.CellValueChanged -= this.dataGridView_CellValueChanged;
                        dataGridView.CurrentCell.Value = perfLib;
                        dataGridView.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
                        if (perfLib == null || perfLib is LatestPerfLibrary) //also handles case where storage issue resultaed in emtpy library set
                        {
                            libs.SelectedLibrary = null;
                        }
                        else
                        {
                            libs.SelectedLibrary = perfLib.FullVersion;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hooks the drop-down editor so picks reach the model as soon as the index changes; Leave
        /// removes the hooks so they are not added again on the next edit.
        /// </summary>
        private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewComboBoxEditingControl combo = e.Control as DataGridViewComboBoxEditingControl;
            if (combo != null)
            {
                combo.SelectedIndexChanged += comboControl_SelectedIndexChanged;
                combo.Leave += comboControl_Leave;
            }
        }

        /// <summary>
        /// Shows the current row's library display string in the text box when the selection
        /// changes.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Clearing the rows raises SelectionChanged with no current cell.
            if (dataGridView.CurrentCell?.Value != null)
            {
                if (dataGridView.CurrentRow.Cells[1].Value != null)
                {
                    PerfLibrary perfLib = dataGridView.CurrentRow.Cells[1].Value as PerfLibrary;
                    if (perfLib != null)
                    {
                        txtLatestLib.Text = perfLib.DisplayString;
                    }
                }
            }
        }
        private void comboControl_Leave(object sender, EventArgs e)
        {
            DataGridViewComboBoxEditingControl combo = dataGridView.EditingControl as DataGridViewComboBoxEditingControl;
            if (combo != null)
            {
                combo.SelectedIndexChanged -= comboControl_SelectedIndexChanged;
                combo.Leave -= comboControl_Leave;
            }
        }

        /// <summary>
        /// Same mapping as the cell-value handler, but run on each pick in the open drop-down using
        /// the edited text, and it also refreshes the text box.
        /// </summary>
        private void comboControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is DataGridViewComboBoxEditingControl && dataGridView.CurrentCell != null)
            {
                if (dataGridView.CurrentCell.EditedFormattedValue != null)
                {
                    string value = dataGridView.CurrentCell.EditedFormattedValue as String;
                    PerfLibsOfType libs = dataGridView.Rows[dataGridView.CurrentRow.Index].Cells[0].Value as PerfLibsOfType;
                    if (libs != null)
                    {
                        PerfLibrary perfLib = libs.GetLibraryByDisplayString(value);
                        if (perfLib == null || perfLib is LatestPerfLibrary) //also handles case where storage issue resulted in emtpy library set
                        {
                            libs.SelectedLibrary = null;
                        }
                        else
                        {
                            libs.SelectedLibrary = perfLib.FullVersion;
                        }
                        if (perfLib != null)
                        {
                            txtLatestLib.Text = perfLib.DisplayString;
                        }
                    }
                }
            }
        }

        private void groupBox_Enter(object sender, EventArgs e)
        {

        }
    }
}
