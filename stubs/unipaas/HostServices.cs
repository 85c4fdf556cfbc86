// Stand-in for the maker's host services (namespace com.torrimex.unipaas): OS commands, the sign-in dialog,
// the splash screen and the print-preview focus state.
using System;
using System.Windows.Forms;

namespace com.torrimex.unipaas
{
    public enum CallOsShow { HIDE, NORMAL, MAXIMIZE, MINIMIZE }

    public static class ProcessLauncher
    {
        public static int InvokeOS(string osCommand, bool wait, CallOsShow show, ref string errMsg, ref int exitCode)
        {
            return 0;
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

    public class AuthenticationDialogHandler
    {
        public AuthenticationDialogHandler(string userName, string applicationName, string caption)
        {
        }

        public DialogResult openDialog() { return DialogResult.Cancel; }
        public UsernamePasswordCredentials getCredentials() { return null; }
        public void closeDialog() { }
    }

    public class SpashScreenManager
    {
        public static SpashScreenManager Instance { get; } = new SpashScreenManager();

        public void ShowSplashForm(string fileName) { }
        public void CloseSplashWindow() { }
    }

    public class PrintPreviewFocusManager
    {
        private static readonly PrintPreviewFocusManager _instance = new PrintPreviewFocusManager();

        public bool ShouldPrintPreviewBeFocused { get; internal set; }

        public static PrintPreviewFocusManager GetInstance() { return _instance; }
    }
}
