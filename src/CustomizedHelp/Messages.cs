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
            // Without a help service that implements Help2 the request is ignored.
            Microsoft.VisualStudio.VSHelp80.Help2 help = Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(Microsoft.VisualStudio.VSHelp.SVsHelp)) as Microsoft.VisualStudio.VSHelp80.Help2;
            help?.DisplayTopicFromF1Keyword(keyword);
        }
    }
}
