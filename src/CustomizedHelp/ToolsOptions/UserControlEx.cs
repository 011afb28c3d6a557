using System;
using System.Windows.Forms;
using CustomizedHelp;

namespace CustomizedHelp.ToolsOptions
{
    /// <summary>
    /// A user control that redirects the help requests (F1 or the help button) to the customized help keyword.
    /// </summary>
    public class UserControlEx : UserControl
    {
        /// <summary>
        /// A flag that indicates whether the window procedure of the parent window has been replaced.
        /// </summary>
        private static bool bWndProcReplaced;

        /// <summary>
        /// Save the handler of window procedure which is captured by a hook function.
        /// </summary>
        private static IntPtr wndHandle;

        /// <summary>
        /// The WM_HELP window message.
        /// </summary>
        private const int WM_HELP = 0x0053;

        /// <summary>
        /// The WM_CHILDACTIVATE window message.
        /// </summary>
        private const int WM_CHILDACTIVATE = 0x22;

        /// <summary>
        /// The WM_DESTROY window message.
        /// </summary>
        private const int WM_DESTROY = 0x0002;

        /// <summary>
        /// Shared by every instance and by the static window procedure; DialogPageEx sets it on
        /// activate and clears it on deactivate.
        /// </summary>
        internal static bool IsCustomHelp { get; set; }

        public static string HelpKeyword { get; set; }

        /// <summary>
        /// Overrides the WndProc interface to identify and manage the context when the window creates or destroys.
        /// </summary>
        /// <param name="m">A message that indicates the window context.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_DESTROY:
                    RestoreWindowProc();
                    break;

                case WM_CHILDACTIVATE:
                    // The parent window procedure is swapped only once per replacement; the flag
                    // stays set until WM_DESTROY restores the original procedure.
                    if (!bWndProcReplaced)
                    {
                        // The hook is installed on the grandparent window, two GetParent steps up;
                        // if either step returns zero, nothing is hooked and the next
                        // WM_CHILDACTIVATE tries again.
                        IntPtr parent = NativeMethods.GetParent(m.HWnd);
                        if (IntPtr.Zero != parent)
                        {
                            parent = NativeMethods.GetParent(parent);
                        }

                        if (IntPtr.Zero != parent)
                        {
                            wndHandle = parent;

                            OverrideWindowProc(wndHandle);

                            bWndProcReplaced = true;
                        }
                    }

                    break;
            }

            // Every message, including the ones handled above, still reaches the base WndProc.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Shows the help by the customized F1 keyword when the customized help is active.
        /// </summary>
        /// <param name="hevent">An <see cref="System.Windows.Forms.HelpEventArgs"/> object the help event parameter.</param>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            if (IsCustomHelp)
            {
                Messages.ShowHelpByF1Keyword(HelpKeyword);

                // Marking the event handled keeps the default help from opening as well, since the
                // base handler still runs next.
                hevent.Handled = true;
            }

            base.OnHelpRequested(hevent);
        }

        /// <summary>
        /// Represents a method that intercepts the Windows messages, and to redirect the help message to the customized help.
        /// Other messages are passed to the previous window procedure.
        /// </summary>
        /// <param name="wParam">A <see cref="IntPtr"/> object represents an accessory message parameter that contains special information associated with this event.</param>
        /// <param name="uMsg">An unsigned int value represents the message type.</param>
        /// <param name="hwnd">A <see cref="IntPtr"/> object represents the handler of the in context parent window of where the call event starts.</param>
        /// <param name="lParam">A <see cref="IntPtr"/> object represents the additional flag attached in the message.</param>
        /// <returns>A <see cref="IntPtr"/> object the final results of what the window procedure performs.</returns>
        private static IntPtr MessageReceived(IntPtr hwnd, uint uMsg, IntPtr wParam, IntPtr lParam)
        {
            // WM_HELP comes from F1 or the "?" button on the hooked window; when custom help is
            // active it is answered here and never reaches the original procedure.
            if (uMsg == WM_HELP)
            {
                if (IsCustomHelp)
                {
                    Messages.ShowHelpByF1Keyword(HelpKeyword);

                    return IntPtr.Zero;
                }
            }

            // Any other message, and WM_HELP while custom help is off, goes to the procedure saved
            // by OverrideWindowProc.
            return NativeMethods.CallWindowProc(oldWindowProc, hwnd, uMsg, wParam, lParam);
        }

        private static IntPtr oldWindowProc;

        public delegate IntPtr WndProcDelegate(IntPtr hwnd, uint uMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The delegate is kept in a static field so the garbage collector cannot reclaim it while
        /// native code still holds the function pointer made from it.
        /// </summary>
        private static WndProcDelegate newWindowDeleg;

        /// <summary>
        /// Override the window procedure to refuse the default help procedures.
        /// </summary>
        /// <param name="handle">The window handle.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
            MessageId = "2#",
            Justification = "Both dispatchers are created to avoid the trouble of bigger size.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Runtime.InteropServices.Marshal.GetLastWin32Error", Justification = "Have to to know the failure reason so we can't use marshal.")]
        public static void OverrideWindowProc(IntPtr handle)
        {
            newWindowDeleg = MessageReceived;
            IntPtr newWindowProc = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(newWindowDeleg);
            // Index -4 is GWL_WNDPROC; the return value is the previous procedure, which is needed
            // both to forward messages and to restore it later.
            oldWindowProc = NativeMethods.SetWindowLong(handle, -4, newWindowProc);
        }

        /// <summary>
        /// Restores the window procedures which is a method that cleans the customized window procedure with the previous procedure
        /// in the moment of captured actual window procedure.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static void RestoreWindowProc()
        {
            if (bWndProcReplaced)
            {
                // A zero return is taken as failure and throws; because the flag is then left set,
                // a later call will try the restore again.
                if (NativeMethods.SetWindowLong(wndHandle, -4, oldWindowProc) == IntPtr.Zero)
                {
                    throw new System.InvalidOperationException("RestoreWindowProc");
                }

                bWndProcReplaced = false;
            }
        }
    }
}
