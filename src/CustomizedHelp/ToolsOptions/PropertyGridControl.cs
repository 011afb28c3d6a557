using System.Drawing;
using System.Windows.Forms;

namespace CustomizedHelp.ToolsOptions
{
    /// <summary>
    /// Implements a bridge that visually display the data with [PropertyGrid <see cref="PropertyGrid"/>] object.
    /// Using this class can extend the [UserControl <see cref="UserControl"/>] object.
    /// </summary>
    public class PropertyGridControl : UserControlEx
    {
        /// <summary>
        /// The one visual UI manager that wraps the data used by PropertyGridControl.
        /// </summary>
        private readonly PropertyGrid grid;

        /// <summary>
        /// Sets the content of PropertyGrid that contains the data.
        /// </summary>
        public object Object { set => grid.SelectedObject = value; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyGridControl"/> class with the given automation object.
        /// Which means the automation data will be setted in the constructor function automatically.
        /// </summary>
        /// <param name="automationObject">The object that needs to be displayed. For example, 
        /// an object of type [DialogPage <see cref="DialogPage"/> that contains the information selected in the UI,
        /// and which is already serialized to the storage.</param>
        public PropertyGridControl(object automationObject)
        {
            // Layout is suspended on both the grid and the control so that adding, docking and
            // configuring happen without a layout pass for each change; both are resumed at the
            // end.
            this.grid = new PropertyGrid();
            this.grid.SuspendLayout();
            this.SuspendLayout();

            // propertyGrid
            this.Controls.Add(this.grid);
            // The automation object goes straight into the grid's SelectedObject, so the grid
            // edits the page's properties in place.
            this.Object = automationObject;

            this.Location = new Point(0, 0);

            this.grid.Dock = DockStyle.Fill;
            // Hiding the toolbar removes the sort and category buttons from the options page.
            this.grid.ToolbarVisible = false;

            this.grid.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
