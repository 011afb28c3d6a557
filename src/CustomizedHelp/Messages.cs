using System.Diagnostics.CodeAnalysis;

namespace CustomizedHelp
{
    /// <summary>
    /// <see cref="Messages"/> provides a helpful function that can be used to info user with tips in Microsoft Visual Studio environment.
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// Shows the help by F1 keyword.
        /// </summary>
        /// <param name="keyword">The keyword.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exception protection")]
        public static void ShowHelpByF1Keyword(string keyword)
        {
            // The cast assumes the help service implements Help2; if the service is absent the
            // cast yields null and the next call throws, since nothing here catches it.
            Microsoft.VisualStudio.VSHelp80.Help2 help = (Microsoft.VisualStudio.VSHelp80.Help2)Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(Microsoft.VisualStudio.VSHelp.SVsHelp));
            help.DisplayTopicFromF1Keyword(keyword);
        }
    }
}
