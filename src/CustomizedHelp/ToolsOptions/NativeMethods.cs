using System;
using System.Runtime.InteropServices;

namespace CustomizedHelp.ToolsOptions
{
    /// <summary>
    /// Same as a native API declaration class file. It concentrates managemnt of dealing various external calls.
    /// It includes a group native method calls which are go replacing Win32 attribute.
    /// For example, DLLImport with EntryPoint etc.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// The native import method declaration annotation attached <code>GetParent</code> method.
        /// </summary>
        /// <param name="hWnd">The window handler.</param>
        /// <returns>A pointer to the parent window.</returns>
        [DllImport("user32", CharSet = CharSet.Auto, ExactSpelling = true, EntryPoint = "GetParent")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        /// <summary>
        /// The native import method declaration annotation attached <code>SetWindowLong</code> method.
        /// </summary>
        /// <param name="hWnd">A handle to the window and, indirectly, the class to which the window belongs.</param>
        /// <param name="nIndex">The zero-based offset to the value to be set.</param>
        /// <param name="dwNewLong">The replacement value.</param>
        /// <returns>If the function succeeds, the return value is the previous value of the specified 32-bit integer. 
        /// If the function fails, the return value is 0. To get extended error information, call GetLastError.</returns>
        [DllImport("user32.dll", EntryPoint ="SetWindowLong")]
        private static extern int SetWindowLong32(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// The native import method declaration annotation attached <code>SetWindowLongPtr</code> method.
        /// </summary>
        /// <param name="hWnd">A handle to the window and, indirectly, the class to which the window belongs.</param>
        /// <param name="nIndex">The zero-based offset to the value to be set.</param>
        /// <param name="dwNewLong">The replacement value.</param>
        /// <returns>If the function succeeds, the return value is the previous value of the specified offset. 
        /// If the function fails, the return value is 0. To get extended error information, call GetLastError.</returns>
        [DllImport("user32.dll", EntryPoint ="SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// Provides a switch to obtain a <code>SetWindowLong32</code> or <code>SetWindowLongPtr64</code>.
        /// </summary>
        /// <param name="hWnd">A handle to the window and, indirectly, the class to which the window belongs.</param>
        /// <param name="nIndex">The index of the value to set.</param>
        /// <param name="dwNewLong">The replacement value. </param>
        /// <returns>If the member is valid, the return value is not so important.
        /// If the function fails, the return value is 0. To get extended error information, call GetLastError. </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Runtime.InteropServices.Marshal.GetLastWin32Error", Justification = "Have to to know the failure reason so we can't use marshal.")]
        public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            // On a 64-bit process SetWindowLongPtr is needed to carry a full pointer; on 32-bit
            // the value is cut to 32 bits with ToInt32, which throws OverflowException if it does
            // not fit. For example, IntPtr.Size 8 calls SetWindowLongPtr, while IntPtr.Size 4
            // calls SetWindowLong.
            return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, nIndex, dwNewLong) : new IntPtr(SetWindowLong32(hWnd, nIndex, dwNewLong.ToInt32()));
        }

        /// <summary>
        /// The native import method declaration annotation attached <code>CallWindowProc</code> method.
        /// </summary>
        /// <param name="lpPrevWndFunc">Specifies the procedure to call to invoke the previous window procedure.</param>
        /// <param name="hWnd">A handle to the window and, indirectly, the class to which the window belongs.</param>
        /// <param name="Msg">The message.</param>
        /// <param name="wParam">Specifies additional message information. The content of this parameter depends on the value of the Msg parameter.</param>
        /// <param name="lParam">Specifies additional message information. The content of this parameter depends on the value of the Msg parameter.</param>
        /// <returns>The return value specifies the result of the message processing; it depends on the message sent.</returns>
        /// <remarks>
        /// <para>
        /// Essentially, CallWindowProc calls the previous window procedure.
        /// </para>
        /// </remarks>
        [DllImport("user32.dll", EntryPoint = "CallWindowProc")]
        public static extern IntPtr CallWindowProc(
                                    IntPtr lpPrevWndFunc,
                                    IntPtr hWnd,
                                    uint Msg,
                                    IntPtr wParam,
                                    IntPtr lParam);
    }
}
