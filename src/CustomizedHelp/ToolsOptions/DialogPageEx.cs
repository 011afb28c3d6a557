using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;

namespace CustomizedHelp.ToolsOptions
{
    /// <summary>
    /// A base class for property pages which extends <see cref="DialogPage"/>.
    /// This class provides a default <see cref="DialogPage.Window"/> implementation, which is used by Visual Studio to parse and create user control based UI.
    /// Also it supports the customized help function by rewriting some certain function call.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
    [ComVisible(true)]
    public class DialogPageEx : DialogPage
    {
        /// <summary>
        /// The user control that hosts the page and handles the help requested by ? on window or F1.
        /// </summary>
        private UserControlEx control;

        /// <summary>
        /// Gets the window wrapping the page.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected override IWin32Window Window
        {
            get
            {
                // The control is built once, on first request, and reused for every later call;
                // with no automation object yet, null is returned and creation is tried again next
                // time.
                if (this.control == null && this.AutomationObject != null)
                {
                    this.control = new PropertyGridControl(this.AutomationObject);
                }

                return this.control;
            }
        }

        /// <summary>
        /// Handles the Activate event showing the current page to user.
        /// This function is overrode to implement the customized help redirection.
        /// </summary>
        /// <param name="e">An <see cref="CancelEventArgs"/> true if the activation should be canceled; otherwise, false.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exception protection")]
        protected override void OnActivate(CancelEventArgs e)
        {
            base.OnActivate(e);
            // Only pages marked with HelpKeywordAttribute switch to custom help, and the keyword
            // is stored in a static shared by every UserControlEx, so the page activated last
            // wins.
            Attribute attribute = Attribute.GetCustomAttribute(this.GetType(), typeof(HelpKeywordAttribute));
            if (attribute != null)
            {
                UserControlEx.HelpKeyword = ((HelpKeywordAttribute)attribute).Value();
                UserControlEx.IsCustomHelp = true;
            }
        }

        /// <summary>
        /// Handles the Deactivate event hidding the current page to user.
        /// </summary>
        /// <param name="e">An <see cref="CancelEventArgs"/> true if the activation should be canceled; otherwise, false.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exception protection")]
        protected override void OnDeactivate(CancelEventArgs e)
        {
            base.OnDeactivate(e);
            // Clearing the flag on deactivate lets other pages fall back to the default help,
            // while the stored keyword stays in place until a later activation replaces it.
            UserControlEx.IsCustomHelp = false;
        }
    }
}
