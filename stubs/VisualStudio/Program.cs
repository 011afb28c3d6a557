// Stand-in for Visual Studio, the host program that loads this package; Visual Studio does not run
// here (see README.md). It does Visual Studio's part and no more, always through the package's own
// classes: it loads OneAPIPerfLibPackage, asks the status of the package's commands on a project
// selected in Solution Explorer and clicks one, writes the package's registration as pkgdef text,
// and shows the package's page in a Tools > Options dialog.
namespace VisualStudio
{
    using System;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Microsoft.VisualStudio.Shell;
    using OneAPIPerfLibForVC;

    /// <summary>
    /// The command line of the stand-in.
    /// </summary>
    public static class Program
    {
        private const string Usage = "usage: VisualStudio.exe project [file.vcxproj [command id or text]] | pkgdef [/unregister] | options";

        [STAThread]
        public static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            switch (args.FirstOrDefault())
            {
                case "project":
                    return new Host(Console.Out).RunProjectCommands(args.ElementAtOrDefault(1), args.ElementAtOrDefault(2));

                case "pkgdef":
                    Host.WriteRegistration(Console.Out, args.ElementAtOrDefault(1) == "/unregister");
                    return 0;

                case "options":
                    Application.Run(new MainWindow(new Host(Console.Out)));
                    return 0;

                default:
                    Console.Error.WriteLine(Usage);
                    return 2;
            }
        }
    }

    /// <summary>
    /// The loaded package and the global services that Visual Studio gives it.
    /// </summary>
    public sealed class Host : IServiceProvider
    {
            private const string PropertyDPCppRuntimeEnvironment = "EnableDPCppRuntimeEnvironment";

        private static readonly XNamespace CommandTable = "http://schemas.microsoft.com/VisualStudio/2005-10-18/CommandTable";

        private readonly TextWriter output;

        private readonly Dte dte = new Dte();

        private readonly HelpService help;

        private bool optionsShown;

        /// <summary>
        /// Loads the package as Visual Studio does: sites it, which runs its InitializeAsync, and
        /// prints its line of the About box.
        /// </summary>
        public Host(TextWriter output)
        {
            this.output = output;
            this.help = new HelpService(output);
            this.Package = new OneAPIPerfLibPackage();
            this.Package.SetSite(this);

            var product = (InstalledProductRegistrationAttribute)Attribute.GetCustomAttribute(typeof(OneAPIPerfLibPackage), typeof(InstalledProductRegistrationAttribute));
            output.WriteLine("{0} {1}: {2}", GetString(product.ProductName), product.ProductId, GetString(product.ProductDetails));
        }

        public OneAPIPerfLibPackage Package { get; }

        /// <summary>
        /// Gets a string of the package's VSPackage resources, named "#id" as in its attributes.
        /// </summary>
        public static string GetString(string resourceId)
        {
            var resources = new ResourceManager("VSPackage", typeof(OneAPIPerfLibPackage).Assembly);
            return resources.GetString(resourceId.TrimStart('#'));
        }

        /// <summary>
        /// Calls Register, or Unregister, of each registration attribute on the package, as Visual
        /// Studio's registration step does, writing pkgdef text.
        /// </summary>
        public static void WriteRegistration(TextWriter output, bool unregister)
        {
            var context = new PkgdefContext(typeof(OneAPIPerfLibPackage), output);
            foreach (RegistrationAttribute attribute in typeof(OneAPIPerfLibPackage).GetCustomAttributes(typeof(RegistrationAttribute), true))
            {
                if (unregister)
                {
                    attribute.Unregister(context);
                }
                else
                {
                    attribute.Register(context);
                }
            }
        }

        /// <summary>
        /// Selects the project (none if no file is given) in Solution Explorer, prints the status of
        /// the package's commands as the project's context menu asks it, and clicks the given one.
        /// </summary>
        /// <returns>0, or 1 when the given command is not on the menu or cannot be clicked.</returns>
        public int RunProjectCommands(string projectFile, string command)
        {
            VCProjectFile project = projectFile == null ? null : new VCProjectFile(projectFile);
            this.dte.Selection = project == null ? new object[0] : new object[] { new HierarchyItem(new ProjectNode(ComObject.Wrap("VCProject", project))) };

            var service = (IMenuCommandService)((IServiceProvider)this.Package).GetService(typeof(IMenuCommandService));
            string vsct = Path.Combine(Path.GetDirectoryName(typeof(OneAPIPerfLibPackage).Assembly.Location), "VSPackage.vsct");
            XDocument table = XDocument.Load(vsct);
            OleMenuCommand clicked = null;
            foreach (XElement button in table.Descendants(CommandTable + "Button"))
            {
                XElement set = table.Descendants(CommandTable + "GuidSymbol").Single(s => (string)s.Attribute("name") == (string)button.Attribute("guid"));
                XElement id = set.Elements(CommandTable + "IDSymbol").Single(s => (string)s.Attribute("name") == (string)button.Attribute("id"));
                string text = (string)button.Descendants(CommandTable + "ButtonText").Single();
                var menuCommand = (OleMenuCommand)service.FindCommand(new CommandID(new Guid((string)set.Attribute("value")), int.Parse((string)id.Attribute("value"))));
                if (menuCommand == null)
                {
                    continue;
                }

                // Asking the status runs the command's BeforeQueryStatus handlers, as before a menu shows.
                _ = menuCommand.OleStatus;
                this.output.WriteLine("{0} {1}: {2}, {3}", menuCommand.CommandID.ID, text, menuCommand.Visible ? "visible" : "hidden", menuCommand.Enabled ? "enabled" : "disabled");
                if (command != null && (command == text || command == menuCommand.CommandID.ID.ToString()))
                {
                    clicked = menuCommand;
                }
            }

            if (command == null)
            {
                return 0;
            }

            if (clicked == null || !clicked.Visible || !clicked.Enabled)
            {
                this.output.WriteLine("{0}: not on the menu, or disabled", command);
                return 1;
            }

            clicked.Invoke();
            foreach (VCProjectFile.Configuration configuration in project.ConfigurationList)
            {
                this.output.WriteLine("{0}: {1}={2}", configuration.Name, PropertyDPCppRuntimeEnvironment, configuration.DebuggerRule.GetEvaluatedPropertyValue(PropertyDPCppRuntimeEnvironment));
            }

            return 0;
        }

        /// <summary>
        /// Makes the Tools > Options dialog with the package's page, which the package keeps for its
        /// life; after the first time, the page loads its settings again, as Visual Studio has it do
        /// each time the dialog opens.
        /// </summary>
        public OptionsDialog OpenOptions()
        {
            var attribute = (ProvideOptionDialogPageAttribute)Attribute.GetCustomAttribute(typeof(OneAPIPerfLibPackage), typeof(ProvideOptionDialogPageAttribute));
            DialogPage page = this.Package.GetDialogPage(attribute.PageType);
            if (this.optionsShown)
            {
                page.LoadSettingsFromStorage();
            }

            this.optionsShown = true;
            return new OptionsDialog(page, GetString(attribute.PageNameResourceId));
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(EnvDTE.DTE))
            {
                return this.dte;
            }

            if (serviceType == typeof(Microsoft.VisualStudio.VSHelp.SVsHelp))
            {
                return this.help;
            }

            return null;
        }
    }
}
