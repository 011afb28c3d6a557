// Stand-in for Visual Studio's automation object (DTE) as far as the package reads it: the items
// selected in Solution Explorer. Members that nothing calls throw NotImplementedException.
namespace VisualStudio
{
    using System;
    using EnvDTE;
    using EnvDTE80;

    /// <summary>
    /// The DTE, whose Solution Explorer holds <see cref="Selection"/>.
    /// </summary>
    public sealed class Dte : DTE2, ToolWindows, UIHierarchy
    {
        /// <summary>
        /// Gets or sets the items selected in Solution Explorer.
        /// </summary>
        public object[] Selection { get; set; } = new object[0];

        /// <summary>
        /// This stub's DTE serves as its own ToolWindows and its own Solution Explorer, so
        /// dte.ToolWindows.SolutionExplorer.SelectedItems resolves on this one object, where Visual
        /// Studio returns a separate object at each step.
        /// </summary>
        public ToolWindows ToolWindows => this;

        UIHierarchy ToolWindows.SolutionExplorer => this;

        /// <summary>
        /// Gives the Selection array itself, which is empty unless set, and its elements are
        /// whatever was stored, with no check that they are UIHierarchyItem objects, unlike Visual
        /// Studio, whose Solution Explorer gives an array of UIHierarchyItem for the selected
        /// nodes.
        /// </summary>
        object UIHierarchy.SelectedItems => this.Selection;

        public string Name => throw new NotImplementedException();

        public string FileName => throw new NotImplementedException();

        public string Version => throw new NotImplementedException();

        public object CommandBars => throw new NotImplementedException();

        public Windows Windows => throw new NotImplementedException();

        public Events Events => throw new NotImplementedException();

#pragma warning disable CS0618 // DTE2 still declares the obsolete AddIns.
        public AddIns AddIns => throw new NotImplementedException();
#pragma warning restore CS0618

        public Window MainWindow => throw new NotImplementedException();

        public Window ActiveWindow => throw new NotImplementedException();

        public vsDisplay DisplayMode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public Solution Solution => throw new NotImplementedException();

        public Commands Commands => throw new NotImplementedException();

        public SelectedItems SelectedItems => throw new NotImplementedException();

        public string CommandLineArguments => throw new NotImplementedException();

        public DTE DTE => throw new NotImplementedException();

        public int LocaleID => throw new NotImplementedException();

        public WindowConfigurations WindowConfigurations => throw new NotImplementedException();

        public Documents Documents => throw new NotImplementedException();

        public Document ActiveDocument => throw new NotImplementedException();

        public Globals Globals => throw new NotImplementedException();

        public StatusBar StatusBar => throw new NotImplementedException();

        public string FullName => throw new NotImplementedException();

        public bool UserControl { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public ObjectExtenders ObjectExtenders => throw new NotImplementedException();

        public Find Find => throw new NotImplementedException();

        public vsIDEMode Mode => throw new NotImplementedException();

        public ItemOperations ItemOperations => throw new NotImplementedException();

        public UndoContext UndoContext => throw new NotImplementedException();

        public Macros Macros => throw new NotImplementedException();

        public object ActiveSolutionProjects => throw new NotImplementedException();

        public DTE MacrosIDE => throw new NotImplementedException();

        public string RegistryRoot => throw new NotImplementedException();

        public DTE Application => throw new NotImplementedException();

        public ContextAttributes ContextAttributes => throw new NotImplementedException();

        public SourceControl SourceControl => throw new NotImplementedException();

        public bool SuppressUI { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public Debugger Debugger => throw new NotImplementedException();

        public string Edition => throw new NotImplementedException();

        public ToolBox ToolBox => throw new NotImplementedException();

        public CommandWindow CommandWindow => throw new NotImplementedException();

        public OutputWindow OutputWindow => throw new NotImplementedException();

        public TaskList TaskList => throw new NotImplementedException();

        public ErrorList ErrorList => throw new NotImplementedException();

        public Window Parent => throw new NotImplementedException();

        public UIHierarchyItems UIHierarchyItems => throw new NotImplementedException();

        public void Quit() => throw new NotImplementedException();

        public object GetObject(string Name) => throw new NotImplementedException();

        public Window OpenFile(string ViewKind, string FileName) => throw new NotImplementedException();

        public void ExecuteCommand(string CommandName, string CommandArgs = "") => throw new NotImplementedException();

        public wizardResult LaunchWizard(string VSZFile, ref object[] ContextParams) => throw new NotImplementedException();

        public string SatelliteDllPath(string Path, string Name) => throw new NotImplementedException();

        public uint GetThemeColor(vsThemeColors Element) => throw new NotImplementedException();

        public Properties get_Properties(string Category, string Page) => throw new NotImplementedException();

        public bool get_IsOpenFile(string ViewKind, string FileName) => throw new NotImplementedException();

        public object GetToolWindow(string Name) => throw new NotImplementedException();

        public UIHierarchyItem GetItem(string Names) => throw new NotImplementedException();

        public void SelectUp(vsUISelectionType Action, int Count) => throw new NotImplementedException();

        public void SelectDown(vsUISelectionType Action, int Count) => throw new NotImplementedException();

        public void DoDefaultAction() => throw new NotImplementedException();
    }

    /// <summary>
    /// An item of Solution Explorer; its Object is the node's automation object.
    /// </summary>
    public sealed class HierarchyItem : UIHierarchyItem
    {
        public HierarchyItem(object nodeObject)
        {
            // Any object is stored as the node's automation object, null included, where Visual
            // Studio's item gives the object of an actual Solution Explorer node.
            this.Object = nodeObject;
        }

        public object Object { get; }

        public DTE DTE => throw new NotImplementedException();

        public UIHierarchyItems Collection => throw new NotImplementedException();

        public string Name => throw new NotImplementedException();

        public UIHierarchyItems UIHierarchyItems => throw new NotImplementedException();

        public bool IsSelected => throw new NotImplementedException();

        public void Select(vsUISelectionType How) => throw new NotImplementedException();
    }

    /// <summary>
    /// The automation object of a project node, whose Object is the project's own model; a package
    /// reads it late-bound, so it is public.
    /// </summary>
    public sealed class ProjectNode
    {
        public ProjectNode(object project)
        {
            this.Object = project;
        }

        public object Object { get; }
    }
}
