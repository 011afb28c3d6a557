// Stand-in for Visual Studio's help service (SVsHelp): where a help viewer would open the topic
// of an F1 keyword, it prints the keyword. Members that nothing calls throw NotImplementedException.
namespace VisualStudio
{
    using System;
    using System.IO;
    using Microsoft.VisualStudio.VSHelp;
    using Microsoft.VisualStudio.VSHelp80;

    /// <summary>
    /// The help service.
    /// </summary>
    public sealed class HelpService : Help2
    {
        private readonly TextWriter output;

        public HelpService(TextWriter output)
        {
            this.output = output;
        }

        public void DisplayTopicFromF1Keyword(string pszKeyword)
        {
            this.output.WriteLine("Help: topic of F1 keyword {0}", pszKeyword);
        }

        public string Collection { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public string Filter { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public string FilterQuery => throw new NotImplementedException();

        public IVsHelpOwner HelpOwner { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public object HxSession => throw new NotImplementedException();

        object Microsoft.VisualStudio.VSHelp.Help.Help => throw new NotImplementedException();

        object Help2.Help => throw new NotImplementedException();

        public void Contents() => throw new NotImplementedException();

        public void Index() => throw new NotImplementedException();

        public void Search() => throw new NotImplementedException();

        public void IndexResults() => throw new NotImplementedException();

        public void SearchResults() => throw new NotImplementedException();

        public void DisplayTopicFromId(string bstrFile, uint Id) => throw new NotImplementedException();

        public void DisplayTopicFromURL(string pszURL) => throw new NotImplementedException();

        public void DisplayTopicFromURLEx(string pszURL, IVsHelpTopicShowEvents pIVsHelpTopicShowEvents) => throw new NotImplementedException();

        public void DisplayTopicFromKeyword(string pszKeyword) => throw new NotImplementedException();

        public void DisplayTopicFrom_OLD_Help(string bstrFile, uint Id) => throw new NotImplementedException();

        public void SyncContents(string bstrURL) => throw new NotImplementedException();

        public void CanSyncContents(string bstrURL) => throw new NotImplementedException();

        public string GetNextTopic(string bstrURL) => throw new NotImplementedException();

        public string GetPrevTopic(string bstrURL) => throw new NotImplementedException();

        public void FilterUI() => throw new NotImplementedException();

        public void CanShowFilterUI() => throw new NotImplementedException();

        public void Close() => throw new NotImplementedException();

        public void SyncIndex(string bstrKeyword, int fShow) => throw new NotImplementedException();

        public void SetCollection(string bstrCollection, string bstrFilter) => throw new NotImplementedException();

        public object GetObject(string bstrMoniker, string bstrOptions) => throw new NotImplementedException();

        public void SearchEx(string pszQuery, string pszFilter, uint dwFlags) => throw new NotImplementedException();

        public void HowDoI() => throw new NotImplementedException();

        public void Favorites() => throw new NotImplementedException();

        public void AskAQuestion(uint dwFlags) => throw new NotImplementedException();

        public void DisplayTopicFromURLEx2(string pszURL, uint dwFlags, string pszContext) => throw new NotImplementedException();

        public void InitializeSettingsToken(string bstrSettingsToken) => throw new NotImplementedException();
    }
}
