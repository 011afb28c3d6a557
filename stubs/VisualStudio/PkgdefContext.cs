// Stand-in for the RegistrationContext of Visual Studio's package registration step: it writes
// the keys and values that registration attributes make as pkgdef text, and the keys that they
// remove in the .reg form [-key].
namespace VisualStudio
{
    using System;
    using System.IO;
    using Microsoft.VisualStudio.Shell;

    /// <summary>
    /// Writes pkgdef text under $RootKey$.
    /// </summary>
    public sealed class PkgdefContext : RegistrationAttribute.RegistrationContext
    {
        private readonly Type componentType;

        private readonly TextWriter output;

        public PkgdefContext(Type componentType, TextWriter output)
        {
            this.componentType = componentType;
            this.output = output;
        }

        public override Type ComponentType => this.componentType;

        public override RegistrationAttribute.Key CreateKey(string name)
        {
            this.output.WriteLine(@"[$RootKey$\{0}]", name);
            return new PkgdefKey(this, name);
        }

        public override void RemoveKey(string name)
        {
            this.output.WriteLine(@"[-$RootKey$\{0}]", name);
        }

        public override void RemoveKeyIfEmpty(string name)
        {
            this.output.WriteLine(@"; [-$RootKey$\{0}] if it is empty", name);
        }

        public override void RemoveValue(string keyname, string valuename)
        {
            this.output.WriteLine(@"[$RootKey$\{0}]", keyname);
            this.output.WriteLine("{0}=-", Quote(valuename));
        }

        private static string Quote(string text)
        {
            return "\"" + text.Replace(@"\", @"\\").Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// A key being written; a value of a pkgdef key comes right after its [key] line.
        /// </summary>
        private sealed class PkgdefKey : RegistrationAttribute.Key
        {
            private readonly PkgdefContext context;

            private readonly string name;

            public PkgdefKey(PkgdefContext context, string name)
            {
                this.context = context;
                this.name = name;
            }

            public override void Close()
            {
            }

            public override RegistrationAttribute.Key CreateSubkey(string name)
            {
                return this.context.CreateKey(this.name + @"\" + name);
            }

            public override void SetValue(string valueName, object value)
            {
                string text = value is int || value is short ? "dword:" + Convert.ToInt32(value).ToString("x8") : Quote(Convert.ToString(value));
                this.context.output.WriteLine("{0}={1}", string.IsNullOrEmpty(valueName) ? "@" : Quote(valueName), text);
            }
        }
    }
}
