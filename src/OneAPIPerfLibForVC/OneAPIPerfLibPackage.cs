using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Shell;
using OneAPIPerfLibForVC.ToolOptions;

namespace OneAPIPerfLibForVC
{
    /// <summary>
    /// oneAPI Performance Library package
    /// </summary>
    ///
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    ///
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it: it derives from the Package class that provides the implementation of the
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell. These attributes tell the pkgdef creation
    /// utility what data to put into .pkgdef file.
    /// <para>
    /// To get loaded into VS, the package must be referred by &lt;Asset Type="Microsoft.VisualStudio.VsPackage" ...&gt; in .vsixmanifest file.
    /// </para>
    /// </summary>
    [Microsoft.VisualStudio.Shell.ProvideMenuResource("VSPackage.ctmenu", 1)]
    [ProvideAutoLoad("{F1536EF8-92EC-443C-9ED7-FDADF150DA82}", PackageAutoLoadFlags.BackgroundLoad)]
    [Microsoft.VisualStudio.Shell.PackageRegistration(UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]

    // registering the package to make it show in VS's About dialog (Help -> About Microsoft Visual Studio) with details from the source .manifest file
    [Microsoft.VisualStudio.Shell.InstalledProductRegistration("#111", "#112", "2026.2")]

    [Guid(OneAPIPerfLibPackage.PackageGuidString)]
    [ProvideIntelOptionPage(typeof(PerformanceLibraryPage), "Intel_Composer_XE", "", "Intel® Performance Libraries",
        113, -1, 114, true, CategoryPosition.BOTTOM)]
    public sealed class OneAPIPerfLibPackage : AsyncPackage
    {
        /// <summary>
        /// The GUID string value for this instance.
        /// </summary>
        public const string PackageGuidString = "bfe74c3f-a2e9-43c0-811e-2794cb8ac0a3";

        /// <summary>
        /// Initializes a new instance of the <see cref="OneAPIPerfLibPackage"/> class.
        /// </summary>
        public OneAPIPerfLibPackage()
        {
        }

        /// <summary>
        /// The switch to the main thread comes first because command registration needs the UI
        /// thread; the package loads in the background through ProvideAutoLoad.
        /// </summary>
        protected override async Task InitializeAsync(CancellationToken cancellationToken, IProgress<ServiceProgressData> progress)
        {
            await this.JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            await DPCppRuntimeEnvCommand.InitializeAsync(this);
        }
    }
}
