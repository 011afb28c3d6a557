// Stand-in for DialogPage of the Visual Studio SDK's Microsoft.VisualStudio.Shell.15.0 assembly
// (see Package.cs). Visual Studio's Options dialog reaches a page through its window and the
// property sheet notifications it sends there; the internal members below take those calls from
// the Options dialog stand-in.
namespace Microsoft.VisualStudio.Shell
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// A Tools > Options page.
    /// </summary>
    public class DialogPage : Component, IWin32Window
    {
        /// <summary>
        /// How an Apply ends.
        /// </summary>
        public enum ApplyKind
        {
            Apply,
            Cancel,
            CancelNoNavigate,
        }

        /// <summary>
        /// Gets the object whose properties the page shows and stores: the page itself.
        /// </summary>
        public virtual object AutomationObject
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the window that the Options dialog shows for the page.
        /// </summary>
        protected virtual IWin32Window Window
        {
            get { return null; }
        }

        IntPtr IWin32Window.Handle
        {
            get { return this.Window.Handle; }
        }

        public virtual void LoadSettingsFromStorage()
        {
        }

        public virtual void SaveSettingsToStorage()
        {
        }

        public virtual void ResetSettings()
        {
        }

        internal void Activate(CancelEventArgs e)
        {
            this.OnActivate(e);
        }

        internal void Deactivate(CancelEventArgs e)
        {
            this.OnDeactivate(e);
        }

        internal void Apply(PageApplyEventArgs e)
        {
            this.OnApply(e);
        }

        internal void Close()
        {
            this.OnClosed(EventArgs.Empty);
        }

        protected virtual void OnActivate(CancelEventArgs e)
        {
        }

        protected virtual void OnDeactivate(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Saves the settings when the Options dialog applies them.
        /// </summary>
        protected virtual void OnApply(PageApplyEventArgs e)
        {
            if (e.ApplyBehavior == ApplyKind.Apply)
            {
                this.SaveSettingsToStorage();
            }
        }

        protected virtual void OnClosed(EventArgs e)
        {
        }

        /// <summary>
        /// Arguments of <see cref="OnApply"/>.
        /// </summary>
        public class PageApplyEventArgs : EventArgs
        {
            public ApplyKind ApplyBehavior { get; set; }
        }
    }
}
