// Stand-in for the maker's host services (namespace com.torrimex.unipaas): OS commands (run for real through
// /bin/sh -c), the sign-in dialog and the splash screen (recorded as gui: lines), the print-preview focus state.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using com.torrimex.unipaas.gui;

namespace com.torrimex.unipaas
{
    public enum CallOsShow { HIDE, NORMAL, MAXIMIZE, MINIMIZE }

    public static class ProcessLauncher
    {
        private static readonly ProcessWindowStyle[] _windowStyles = { ProcessWindowStyle.Hidden, ProcessWindowStyle.Normal, ProcessWindowStyle.Maximized, ProcessWindowStyle.Minimized };

        /// <summary>runs the command through the shell; with wait, its exit code comes back. Returns 0, or -1 with
        /// errMsg when the command can't start (the shell's exit codes 126 and 127: not executable, not found)</summary>
        public static int InvokeOS(string osCommand, bool wait, CallOsShow show, ref string errMsg, ref int exitCode)
        {
            var start = new ProcessStartInfo("/bin/sh", "-c \"" + osCommand.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = wait,
                CreateNoWindow = show == CallOsShow.HIDE,
                WindowStyle = _windowStyles[(int)show]
            };
            try
            {
                using (Process process = Process.Start(start))
                {
                    if (!wait)
                        return 0;
                    string errors = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                    if (exitCode != 126 && exitCode != 127)
                    {
                        Console.Error.Write(errors);
                        return 0;
                    }
                    errMsg = errors.Trim();
                }
            }
            catch (Win32Exception e)
            {
                errMsg = e.Message;
            }
            return -1;
        }
    }

    public class UsernamePasswordCredentials
    {
        public string Username { get; private set; }
        public string Password { get; private set; }

        public UsernamePasswordCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }
    }

    /// <summary>the sign-in dialog: answered by `user answer NAME PASSWORD`; none queued: cancelled</summary>
    public class AuthenticationDialogHandler
    {
        private readonly string _userName, _applicationName, _caption;
        private UsernamePasswordCredentials _credentials;

        public AuthenticationDialogHandler(string userName, string applicationName, string caption)
        {
            _userName = userName;
            _applicationName = applicationName;
            _caption = caption;
        }

        public DialogResult openDialog()
        {
            Commands.Invoke("AUTHENTICATION_DIALOG", _userName, _applicationName, _caption);
            string[] answer = GuiUser.NextAnswer();
            if (answer == null)
                return DialogResult.Cancel;
            _credentials = new UsernamePasswordCredentials(answer.Length > 0 ? answer[0] : "", answer.Length > 1 ? answer[1] : "");
            return DialogResult.OK;
        }

        public UsernamePasswordCredentials getCredentials() { return _credentials; }
        public void closeDialog() { Commands.Invoke("AUTHENTICATION_DIALOG_CLOSE"); }
    }

    public class SpashScreenManager
    {
        private bool _shown;

        public static SpashScreenManager Instance { get; } = new SpashScreenManager();

        public void ShowSplashForm(string fileName)
        {
            _shown = true;
            Commands.Invoke("SPLASH_SHOW", fileName);
        }

        public void CloseSplashWindow()
        {
            if (!_shown)
                return;
            _shown = false;
            Commands.Invoke("SPLASH_CLOSE");
        }
    }

    /// <summary>whether a shown print preview keeps the focus (set by the GUI stand-in's print preview)</summary>
    public class PrintPreviewFocusManager
    {
        private static readonly PrintPreviewFocusManager _instance = new PrintPreviewFocusManager();

        public bool ShouldPrintPreviewBeFocused { get; internal set; }

        public static PrintPreviewFocusManager GetInstance() { return _instance; }
    }
}
