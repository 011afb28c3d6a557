using System;
using System.ComponentModel.Design;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Shell;

namespace OneAPIPerfLibForVC
{
    /// <summary>
    /// Command handler
    /// </summary>
    internal sealed class DPCppRuntimeEnvCommand
    {
        /// <summary>
        /// Command ID for 'Set Environment for DPC++ Runtime'
        /// </summary>
        public const int CMD_ID_ENABLE_DPCPP_RUNTIME_ENV = 4129;

        /// <summary>
        /// Command ID for 'Restore Environment for DPC++ Runtime'
        /// </summary>
        public const int CMD_ID_DISABLE_DPCPP_RUNTIME_ENV = 4130;

        /// <summary>
        /// Command menu group (command set GUID).
        /// </summary>
        public static readonly Guid CommandSetID = new Guid("73e09ae7-8184-45ad-a0d2-8227e96c8efc");

        /// <summary>
        /// VS Package that provides this command, not null.
        /// </summary>
        private readonly AsyncPackage package;

        private const string RULE_DEBUGGING = "WindowsLocalDebugger";

        private const string PROPERTY_DPCPP_RUNTIME_ENVIRONMENT = "EnableDPCppRuntimeEnvironment";

        private const string VALUE_ENABLE_DPCPP_RUNTIME_ENVIRONMENT = "true";

        private const string VALUE_DISABLE_DPCPP_RUNTIME_ENVIRONMENT = "false";

        private const string EXCEPTION_MESSAGE_UNSUPPORTED_COMMAND = "Unsupported command";

        /// <summary>
        /// Gets the instance of the command.
        /// </summary>
        public static DPCppRuntimeEnvCommand Instance { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DPCppRuntimeEnvCommand"/> class.
        /// Adds our command handlers for menu (commands must exist in the command table file)
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        /// <param name="commandService">Command service to add command to, not null.</param>
        private DPCppRuntimeEnvCommand(AsyncPackage package, OleMenuCommandService commandService)
        {
            // The menu command service is only checked for null; a failed "as" cast in
            // InitializeAsync surfaces here as ArgumentNullException.
            this.package = package ?? throw new ArgumentNullException(nameof(package));
            commandService = commandService ?? throw new ArgumentNullException(nameof(commandService));

            var menuCommandIDEnableDPCppRuntimeEnv = new CommandID(CommandSetID, CMD_ID_ENABLE_DPCPP_RUNTIME_ENV);
            // Both commands share one execute handler and one status handler, which tell them
            // apart by CommandID.ID.
            var menuItemEnableDPCppRuntimeEnv = new OleMenuCommand(this.ExecuteCommand, null, this.EvaluateCommandStatus, menuCommandIDEnableDPCppRuntimeEnv);
            commandService.AddCommand(menuItemEnableDPCppRuntimeEnv);

            var menuCommandIDDisableDPCppRuntimeEnv = new CommandID(CommandSetID, CMD_ID_DISABLE_DPCPP_RUNTIME_ENV);
            var menuItemDisableDPCppRuntimeEnv = new OleMenuCommand(this.ExecuteCommand, null, this.EvaluateCommandStatus, menuCommandIDDisableDPCppRuntimeEnv);
            commandService.AddCommand(menuItemDisableDPCppRuntimeEnv);
        }

        /// <summary>
        /// Initializes the singleton instance of the command.
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        public static async Task InitializeAsync(AsyncPackage package)
        {
            // Switch to the main thread - the call to AddCommand in DPCppRuntimeEnvCommand's constructor requires
            // the UI thread.
            await Microsoft.VisualStudio.Shell.ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync(
                package.DisposalToken);

            // GetServiceAsync may return another type, and the "as" cast then gives null, which
            // the constructor rejects.
            OleMenuCommandService commandService = await package.GetServiceAsync((typeof(IMenuCommandService))) as OleMenuCommandService;
            Instance = new DPCppRuntimeEnvCommand(package, commandService);
        }

        /// <summary>
        /// <para><see cref="ExecuteCommand"/> implements the behavior of this command instance.</para>
        /// This method is to be called in works of
        /// 1) respective command items are passing a click event;
        /// 2) respective command items invoke a call on itself.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void ExecuteCommand(object sender, EventArgs e)
        {
            // Nothing happens unless exactly one supported MSVC project is selected.
            var project = ProjectHelper.GetSelectedMSVCProject();

            if (project == null)
            {
                return;
            }

            var menuCommand = sender as OleMenuCommand;
            if (menuCommand == null)
            {
                return;
            }

            if (menuCommand.CommandID.ID == CMD_ID_ENABLE_DPCPP_RUNTIME_ENV)
            {
                // The value is written to every configuration, not just the active one, so the
                // whole project changes at once.
                ProjectHelper.SetPropertyValue(project, RULE_DEBUGGING, PROPERTY_DPCPP_RUNTIME_ENVIRONMENT, VALUE_ENABLE_DPCPP_RUNTIME_ENVIRONMENT, true);
            }
            else if (menuCommand.CommandID.ID == CMD_ID_DISABLE_DPCPP_RUNTIME_ENV)
            {
                ProjectHelper.SetPropertyValue(project, RULE_DEBUGGING, PROPERTY_DPCPP_RUNTIME_ENVIRONMENT, VALUE_DISABLE_DPCPP_RUNTIME_ENVIRONMENT, true);
            }
            else
            {
                // Only the two IDs registered in the constructor can reach this method, so any
                // other ID is treated as an error.
                throw new InvalidOperationException(EXCEPTION_MESSAGE_UNSUPPORTED_COMMAND);
            }
        }

        /// <summary>
        /// <para><see cref="EvaluateCommandStatus"/> implements the behavior of this command instance when it shows upon shortcut menu.</para>
        /// This method is called when the command items request their status, to update their visibility and availability.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="eventArg">Event args.</param>
        private void EvaluateCommandStatus(object sender, EventArgs eventArg)
        {
            var menuCommand = sender as OleMenuCommand;
            if (menuCommand == null)
            {
                return;
            }

            var project = ProjectHelper.GetSelectedMSVCProject();

            if (project == null)
            {
                menuCommand.Visible = false;
                return;
            }
            else
            {
                menuCommand.Visible = true;
                // The command starts disabled and is enabled below only if at least one
                // configuration can still change.
                menuCommand.Enabled = false;
            }

            // One value is collected per configuration, with duplicates merged, so a mixed project
            // gives a set such as {"true", "false"} and then enables both commands.
            var propertyValues = ProjectHelper.StatisticizePropertyValue(project, RULE_DEBUGGING, PROPERTY_DPCPP_RUNTIME_ENVIRONMENT);
            if(menuCommand.CommandID.ID == CMD_ID_ENABLE_DPCPP_RUNTIME_ENV)
            {
                // An empty value, meaning the property was never set, counts as disabled, so
                // Enable is offered for it.
                if(propertyValues.Contains(VALUE_DISABLE_DPCPP_RUNTIME_ENVIRONMENT) || propertyValues.Contains(string.Empty))
                {
                    menuCommand.Enabled = true;
                }
            }
            else if (menuCommand.CommandID.ID == CMD_ID_DISABLE_DPCPP_RUNTIME_ENV)
            {
                if(propertyValues.Contains(VALUE_ENABLE_DPCPP_RUNTIME_ENVIRONMENT))
                {
                    menuCommand.Enabled = true;
                }
            }
            else
            {
                // Throwing while status is being queried also comes from the command table; only
                // the two registered IDs are expected here.
                throw new InvalidOperationException(EXCEPTION_MESSAGE_UNSUPPORTED_COMMAND);
            }
        }
    }
}
