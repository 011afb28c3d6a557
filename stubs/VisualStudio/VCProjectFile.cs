// Stand-in for the project model of Visual C++ (VCProjectEngine) that Visual Studio gives a
// package: a VCProject over a .vcxproj file. Its configurations are the project's
// ProjectConfiguration items; their properties come from the project's property groups; the
// properties of the debugger rule live in the project's .vcxproj.user file, as in Visual Studio.
namespace VisualStudio
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;
    using System.Xml.Linq;
    using OneAPIPerfLibForVC;

    /// <summary>
    /// A Visual C++ project read from its .vcxproj file.
    /// </summary>
    public sealed class VCProjectFile
    {
        private const string RuleDebugging = "WindowsLocalDebugger";

        private static readonly XNamespace MSBuild = "http://schemas.microsoft.com/developer/msbuild/2003";

        private readonly XDocument project;

        private readonly string userFile;

        private readonly XDocument user;

        public VCProjectFile(string path)
        {
            this.project = XDocument.Load(path);
            this.userFile = path + ".user";
            this.user = File.Exists(this.userFile)
                ? XDocument.Load(this.userFile)
                : new XDocument(new XElement(MSBuild + "Project", new XAttribute("ToolsVersion", "Current")));
            this.ConfigurationList = this.project.Descendants(MSBuild + "ProjectConfiguration")
                .Select(item => new Configuration(this, (string)item.Attribute("Include")))
                .ToList();
        }

        public List<Configuration> ConfigurationList { get; }

        public object Configurations
        {
            get { return ComObject.Wrap("IVCCollection", new Collection(this.ConfigurationList.ToDictionary(c => c.Name, c => ComObject.Wrap("VCConfiguration", c)))); }
        }

        public object ActiveConfiguration
        {
            get { return ComObject.Wrap("VCConfiguration", this.ConfigurationList[0]); }
        }

        private static string ConditionOf(string configurationName)
        {
            return "'$(Configuration)|$(Platform)'=='" + configurationName + "'";
        }

        /// <summary>
        /// A configuration, such as "Debug|x64", of the project.
        /// </summary>
        public sealed class Configuration
        {
            private readonly VCProjectFile owner;

            public Configuration(VCProjectFile owner, string name)
            {
                this.owner = owner;
                this.Name = name;
                this.DebuggerRule = new DebuggerRule(owner, name);
            }

            public string Name { get; }

            public DebuggerRule DebuggerRule { get; }

            /// <summary>
            /// Gets the rules whose properties the stand-in keeps: only the local debugger's.
            /// </summary>
            public object Rules
            {
                get { return ComObject.Wrap("IVCCollection", new Collection(new Dictionary<string, object> { { RuleDebugging, ComObject.Wrap("IVCRulePropertyStorage", this.DebuggerRule) } })); }
            }

            /// <summary>
            /// Gets the last value that a property group without condition, or with this
            /// configuration's, gives the property; an empty string if none does.
            /// </summary>
            public string GetEvaluatedPropertyValue(string bstrPropertyName)
            {
                return this.owner.project.Descendants(MSBuild + "PropertyGroup")
                    .Where(group => group.Attribute("Condition") == null || ((string)group.Attribute("Condition")).Replace(" ", string.Empty) == ConditionOf(this.Name))
                    .Elements(MSBuild + bstrPropertyName)
                    .Select(property => property.Value)
                    .LastOrDefault() ?? string.Empty;
            }
        }

        /// <summary>
        /// The properties of the local debugger rule in one configuration, kept in the .user file;
        /// a property never set is an empty string.
        /// </summary>
        public sealed class DebuggerRule
        {
            private readonly VCProjectFile owner;

            private readonly string configurationName;

            public DebuggerRule(VCProjectFile owner, string configurationName)
            {
                this.owner = owner;
                this.configurationName = configurationName;
            }

            public string GetEvaluatedPropertyValue(string bstrPropertyName)
            {
                return (string)this.UserGroup(false)?.Element(MSBuild + bstrPropertyName) ?? string.Empty;
            }

            /// <summary>
            /// Sets the property and saves the .user file.
            /// </summary>
            public void SetPropertyValue(string bstrPropertyName, string bstrUnevaluatedPropertyValue)
            {
                this.UserGroup(true).SetElementValue(MSBuild + bstrPropertyName, bstrUnevaluatedPropertyValue);
                this.owner.user.Save(this.owner.userFile);
            }

            private XElement UserGroup(bool create)
            {
                XElement group = this.owner.user.Root.Elements(MSBuild + "PropertyGroup")
                    .FirstOrDefault(g => (string)g.Attribute("Condition") == ConditionOf(this.configurationName));
                if (group == null && create)
                {
                    group = new XElement(MSBuild + "PropertyGroup", new XAttribute("Condition", ConditionOf(this.configurationName)));
                    this.owner.user.Root.Add(group);
                }

                return group;
            }
        }

        /// <summary>
        /// A collection of the project model, whose items are found by name; a name it does not
        /// hold gives null.
        /// </summary>
        private sealed class Collection
        {
            private readonly Dictionary<string, object> items;

            public Collection(Dictionary<string, object> items)
            {
                this.items = items;
            }

            public IEnumerator GetEnumerator()
            {
                return this.items.Values.GetEnumerator();
            }

            public object Item(object Index)
            {
                return Index is string name && this.items.TryGetValue(name, out object item) ? item : null;
            }
        }
    }

    /// <summary>
    /// Plays a COM object of the project model. The package declares the model's interfaces itself
    /// (src/Microsoft/VisualStudio/VCProjectEngine) as embedded interop types, which C# hides from
    /// other assemblies; so the stand-in hands the package a proxy of the package's own interface,
    /// which calls the stand-in's member of the same name, as a late-bound COM call would.
    /// </summary>
    internal sealed class ComObject : RealProxy
    {
        private readonly object target;

        private ComObject(Type interfaceType, object target)
            : base(interfaceType)
        {
            this.target = target;
        }

        /// <summary>
        /// Gets a proxy of the package's interface of the given name over the target.
        /// </summary>
        public static object Wrap(string interfaceName, object target)
        {
            Type interfaceType = typeof(OneAPIPerfLibPackage).Assembly.GetType("Microsoft.VisualStudio.VCProjectEngine." + interfaceName, true);
            return new ComObject(interfaceType, target).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            try
            {
                object result = this.target.GetType().GetMethod(call.MethodName).Invoke(this.target, call.Args);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }
    }
}
