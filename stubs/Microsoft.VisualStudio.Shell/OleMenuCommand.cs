// Stand-in for the menu command types of the Visual Studio SDK's Microsoft.VisualStudio.Shell.15.0
// assembly (see Package.cs): the status of a command is asked through OleStatus, which raises
// BeforeQueryStatus first, as Visual Studio does before it shows a menu.
namespace Microsoft.VisualStudio.Shell
{
    using System;
    using System.ComponentModel.Design;

    /// <summary>
    /// A menu command whose status is updated by its BeforeQueryStatus handlers.
    /// </summary>
    public class OleMenuCommand : MenuCommand
    {
        public OleMenuCommand(EventHandler invokeHandler, EventHandler changeHandler, EventHandler beforeQueryStatus, CommandID id)
            : base(invokeHandler, id)
        {
            if (changeHandler != null)
            {
                this.CommandChanged += changeHandler;
            }

            this.BeforeQueryStatus += beforeQueryStatus;
        }

        public event EventHandler BeforeQueryStatus;

        /// <summary>
        /// Gets the OLECMDF flags of the command, after its BeforeQueryStatus handlers ran.
        /// </summary>
        public override int OleStatus
        {
            get
            {
                this.BeforeQueryStatus?.Invoke(this, EventArgs.Empty);
                return base.OleStatus;
            }
        }
    }

    /// <summary>
    /// The package's menu command service.
    /// </summary>
    public class OleMenuCommandService : MenuCommandService
    {
        public OleMenuCommandService(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }
    }
}
