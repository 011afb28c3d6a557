// Stand-in for Visual Studio's Tools > Options dialog, showing one page. It calls what Visual
// Studio calls on the page: OnActivate when shown, OnApply for OK and Apply, OnDeactivate and
// OnClosed when closed. Help ("?" or F1) raises the help request on the page's window, which
// Windows does through WM_HELP and Mono's WinForms never does.
namespace VisualStudio
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Shell;

    /// <summary>
    /// The Options dialog with one page.
    /// </summary>
    public sealed class OptionsDialog : Form
    {
        private readonly DialogPage page;

        private readonly Control pageWindow;

        public OptionsDialog(DialogPage page, string pageName)
        {
            this.page = page;
            this.pageWindow = Control.FromHandle(((IWin32Window)page).Handle);
            this.Text = pageName;
            this.ClientSize = new Size(this.pageWindow.Width + 20, this.pageWindow.Height + 60);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.KeyPreview = true;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(this.MakeButton("applyButton", "Apply", (sender, e) => this.Apply()));
            buttons.Controls.Add(this.MakeButton("cancelButton", "Cancel", (sender, e) => this.Close()));
            buttons.Controls.Add(this.MakeButton("okButton", "OK", (sender, e) => { this.Apply(); this.Close(); }));
            buttons.Controls.Add(this.MakeButton("helpButton", "?", (sender, e) => this.RaiseHelp()));
            this.Controls.Add(buttons);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.pageWindow.Location = new Point(10, 10);
            this.Controls.Add(this.pageWindow);
            this.page.Activate(new CancelEventArgs());
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F1)
            {
                this.RaiseHelp();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Takes the page's window out of the dialog, which keeps it for the next time.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            this.Controls.Remove(this.pageWindow);
            this.page.Deactivate(new CancelEventArgs());
            this.page.Close();
            base.OnFormClosed(e);
        }

        private Button MakeButton(string name, string text, EventHandler click)
        {
            var button = new Button { Name = name, Text = text, Width = name == "helpButton" ? 30 : 75 };
            button.Click += click;
            return button;
        }

        private void Apply()
        {
            this.page.Apply(new DialogPage.PageApplyEventArgs { ApplyBehavior = DialogPage.ApplyKind.Apply });
        }

        private void RaiseHelp()
        {
            MethodInfo onHelpRequested = typeof(Control).GetMethod("OnHelpRequested", BindingFlags.Instance | BindingFlags.NonPublic);
            onHelpRequested.Invoke(this.pageWindow, new object[] { new HelpEventArgs(Control.MousePosition) });
        }
    }

    /// <summary>
    /// The main window, whose Tools menu opens the Options dialog again; it opens it once shown.
    /// </summary>
    public sealed class MainWindow : Form
    {
        private readonly Host host;

        public MainWindow(Host host)
        {
            this.host = host;
            this.Text = "Visual Studio (stand-in)";
            this.ClientSize = new Size(480, 120);
            var menu = new MenuStrip();
            var tools = new ToolStripMenuItem("&Tools");
            tools.DropDownItems.Add("&Options...", null, (sender, e) => this.ShowOptions());
            menu.Items.Add(tools);
            this.MainMenuStrip = menu;
            this.Controls.Add(menu);
            this.Controls.Add(new Label { Text = "Tools > Options... opens the Options dialog again.", Location = new Point(10, 50), AutoSize = true });
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.ShowOptions();
        }

        private void ShowOptions()
        {
            using (OptionsDialog dialog = this.host.OpenOptions())
            {
                dialog.ShowDialog(this);
            }
        }
    }
}
