/*
 * Turns a Win32Exception from starting an executable into a message box, after every exception is
 * first logged. File not found, path not found and access denied get a Yes/No question, and Yes
 * raises OpenPropertyMenu for the owner to handle. Any other error code only gets an OK box with
 * the exe name and the exception text.
 */
namespace quarorio
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Reports a failed start of an executable to the user. When the executable is missing or not
    /// accessible the user may open the settings to correct the path (OpenPropertyMenu).
    /// </summary>
    internal class Win32ExceptionHandler
    {
        /// <summary>
        /// Win32 system error codes, compared with NativeErrorCode.
        /// </summary>
        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_PATH_NOT_FOUND = 3;
        private const int ERROR_ACCESS_DENIED = 5;

        private readonly IWin32Window _owner;

        public event EventHandler OpenPropertyMenu;

        public Win32ExceptionHandler(IWin32Window owner)
        {
            _owner = owner;
        }

        public void Handle(Win32Exception exception, string exeName, string directory)
        {
            BasicTools.Logging.Logging.Log(exception);

            if (exception.NativeErrorCode == ERROR_FILE_NOT_FOUND || exception.NativeErrorCode == ERROR_PATH_NOT_FOUND || exception.NativeErrorCode == ERROR_ACCESS_DENIED)
            {
                string question = string.Format(Properties.Resources.ERRORSTARTINGAPPLICATION_CHECKPATH, exeName, directory, exception.Message);
                if (MessageBox.Show(_owner, question, Properties.Resources.ERRORMESSAGEBOXCAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                {
                    // With no subscriber, answering Yes closes the box and nothing else happens.
                    OpenPropertyMenu?.Invoke(this, EventArgs.Empty);
                }
                return;
            }

            MessageBox.Show(_owner, string.Format(Properties.Resources.ERRORSTARTINGAPPLICATION, exeName, exception.Message), Properties.Resources.ERRORMESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
