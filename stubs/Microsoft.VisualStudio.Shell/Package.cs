// Stand-in for the Visual Studio SDK's Microsoft.VisualStudio.Shell.15.0 assembly. The real one
// cannot run under Mono: siting a package goes through ThreadHelper.CheckAccess, which loads WPF,
// and Mono has no WPF. This assembly holds only the types and members that src/ uses, with the
// real names and signatures, and the least that the host stand-in (stubs/VisualStudio) needs to
// site a package, serve its global services, ask a command's status and drive an options page.
namespace Microsoft.VisualStudio.Shell
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.VisualStudio.Threading;

    /// <summary>
    /// The base of a package: it serves the package's own services and asks its site for the rest.
    /// </summary>
    public abstract class Package : IServiceProvider
    {
        /// <summary>
        /// The host's global service provider, taken from the last site given to a package.
        /// </summary>
        private static IServiceProvider globalProvider;

        private readonly Dictionary<Type, DialogPage> dialogPages = new Dictionary<Type, DialogPage>();

        private IServiceProvider site;

        private OleMenuCommandService menuCommandService;

        /// <summary>
        /// Sites the package, as the host's IVsPackage.SetSite does, and initializes it.
        /// </summary>
        /// <param name="serviceProvider">The host's service provider.</param>
        /// <returns>S_OK.</returns>
        public int SetSite(IServiceProvider serviceProvider)
        {
            this.site = serviceProvider;
            globalProvider = serviceProvider;
            this.Initialize();
            return 0;
        }

        /// <summary>
        /// Gets a service of the host's global service provider.
        /// </summary>
        public static object GetGlobalService(Type serviceType)
        {
            return globalProvider?.GetService(serviceType);
        }

        /// <summary>
        /// Gets the page of the given type, made and loaded from storage on the first call and kept
        /// for the package's life.
        /// </summary>
        public DialogPage GetDialogPage(Type dialogPageType)
        {
            if (!this.dialogPages.TryGetValue(dialogPageType, out DialogPage page))
            {
                page = (DialogPage)Activator.CreateInstance(dialogPageType);
                page.LoadSettingsFromStorage();
                this.dialogPages.Add(dialogPageType, page);
            }

            return page;
        }

        /// <summary>
        /// Called once the package is sited.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Gets the package's own menu command service, or asks the site for any other service.
        /// </summary>
        protected virtual object GetService(Type serviceType)
        {
            if (serviceType == typeof(IMenuCommandService) || serviceType == typeof(OleMenuCommandService))
            {
                return this.menuCommandService ?? (this.menuCommandService = new OleMenuCommandService(this));
            }

            return this.site?.GetService(serviceType);
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return this.GetService(serviceType);
        }
    }

    /// <summary>
    /// A package whose initialization is asynchronous; sited synchronously, it runs
    /// <see cref="InitializeAsync"/> to the end through the JoinableTaskFactory.
    /// </summary>
    public abstract class AsyncPackage : Package
    {
        private readonly CancellationTokenSource disposal = new CancellationTokenSource();

        public JoinableTaskFactory JoinableTaskFactory
        {
            get { return ThreadHelper.JoinableTaskFactory; }
        }

        public CancellationToken DisposalToken
        {
            get { return this.disposal.Token; }
        }

        public virtual Task<object> GetServiceAsync(Type serviceType)
        {
            return Task.FromResult(this.GetService(serviceType));
        }

        protected virtual Task InitializeAsync(CancellationToken cancellationToken, IProgress<ServiceProgressData> progress)
        {
            return Task.CompletedTask;
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.JoinableTaskFactory.Run(() => this.InitializeAsync(this.DisposalToken, new Progress<ServiceProgressData>()));
        }
    }

    /// <summary>
    /// Progress reported while a package initializes.
    /// </summary>
    public class ServiceProgressData
    {
    }

    /// <summary>
    /// The host's main (UI) thread: its JoinableTaskContext is made on the thread that first asks
    /// for it, which the host makes sure is its main thread.
    /// </summary>
    public abstract class ThreadHelper
    {
        private static JoinableTaskContext joinableTaskContext;

        public static JoinableTaskFactory JoinableTaskFactory
        {
            get
            {
                if (joinableTaskContext == null)
                {
                    joinableTaskContext = new JoinableTaskContext();
                }

                return joinableTaskContext.Factory;
            }
        }
    }
}
