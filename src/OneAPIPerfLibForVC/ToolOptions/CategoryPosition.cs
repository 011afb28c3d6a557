/*
 * Named short sort positions, spaced by ten from TOP (0) to BOTTOM (40), leaving room for values
 * between them.
 */
namespace OneAPIPerfLibForVC.ToolOptions
{
    using EnvDTE;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.VCProjectEngine;

    public static class CategoryPosition {
        public const short TOP = 0;
        public const short MIDDLE1 = 10;
        public const short MIDDLE2 = 20;
        public const short MIDDLE3 = 30;
        public const short BOTTOM = 40;
    }
}
