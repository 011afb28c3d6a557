using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OneAPIPerfLibForVC.Tests
{
    /// <summary>
    /// A new application domain whose HKLM is the given folder, Mono's registry layout: the
    /// package loads its libraries once per domain, and its options page and control keep their
    /// state for the domain's life. HKCU is the process's; each world starts without the
    /// package's saved choices.
    /// </summary>
    public sealed class World : IDisposable
    {
        private readonly AppDomain domain;

        public World(string registryPath)
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registryPath);
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            this.domain = AppDomain.CreateDomain(registryPath, null, setup);
        }

        /// <summary>
        /// Gets the repository's folder.
        /// </summary>
        public static string Root
        {
            get
            {
                string folder = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(folder, "stubs")))
                {
                    folder = Path.GetDirectoryName(folder);
                }

                return folder;
            }
        }

        /// <summary>
        /// Writes a key with string and int values into a registry folder, in Mono's layout; a key
        /// name with capitals also gets a link of that spelling to Mono's lower-case folder.
        /// </summary>
        public static void WriteKey(string registryPath, string key, params (string Name, object Value)[] values)
        {
            string folder = registryPath;
            foreach (string name in key.Split('\\'))
            {
                folder = Path.Combine(folder, name.ToLowerInvariant());
                Directory.CreateDirectory(folder);
                string link = Path.Combine(Path.GetDirectoryName(folder), name);
                if (name != name.ToLowerInvariant() && !Directory.Exists(link))
                {
                    symlink(name.ToLowerInvariant(), link);
                }
            }

            File.WriteAllLines(Path.Combine(folder, "values.xml"), new[] { "<values>" }
                .Concat(values.Select(v => string.Format("<value name=\"{0}\" type=\"{1}\">{2}</value>", v.Name, v.Value is int ? "int" : "string", v.Value)))
                .Concat(new[] { "</values>" }));
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string target, string linkpath);

        /// <summary>
        /// Makes a probe in the world, once the package's saved choices are cleared.
        /// </summary>
        public T Create<T>()
            where T : MarshalByRefObject
        {
            return (T)this.domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
        }

        public void Dispose()
        {
            AppDomain.Unload(this.domain);
        }
    }

    /// <summary>
    /// The base of the probes: it clears the package's saved choices in HKCU.
    /// </summary>
    public abstract class Probe : MarshalByRefObject
    {
        protected Probe()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Intel\PerfLibSuites", false);
        }
    }
}
