/*
 * Checks host-level calls that the runtime passes to the operating system, the engine or the GUI.
 * These include OS commands, UDP invocation on the GUI thread, sign-in, splash and themes, file
 * and print dialogs, print preview, native windows and a bridge sample that fills and frees
 * memory. Each test runs a script with App.Run and matches result lines ("name -> value") and GUI
 * commands ("gui:").
 */
using System.Linq;
using Xunit;

namespace com.torrimex.rte.tests
{
    public class HostTests
    {
        /// <summary>
        /// Keeps the lines that start with the given prefix, in output order.
        /// </summary>
        private static string[] Lines(string[] output, string start) { return output.Where(l => l.StartsWith(start)).ToArray(); }

        [Fact]
        public void InvokeOsRunsTheCommandAndGivesItsExitCodeOrWhyItCannotStart()
        {
            // The first command cannot start. The second runs without waiting and creates its file
            // only after a second, and the third tests for that file straight away.
            string[] os = Lines(App.Run("InvokeOS \"nosuchcommand -x\" Y 1 null 0\n" +
                                        "InvokeOS \"sleep 1; touch late.txt\" N 3 null 9\nInvokeOS \"test -f late.txt\" Y 1 null 0\n"), "InvokeOS");
            // A command the shell cannot find gives -1, the shell's message and exit code 127.
            Assert.Matches("^InvokeOS -> -1 errMsg=.*nosuchcommand: not found exitCode=127$", os[0]);
            Assert.Equal("InvokeOS -> 0 errMsg=null exitCode=9", os[1]); // not waited for: still running
            // Exit code 1 shows late.txt does not exist yet, so the second command was not waited
            // for.
            Assert.Equal("InvokeOS -> 0 errMsg=null exitCode=1", os[2]);
        }

        [Fact]
        public void InvokeUdpGoesToTheGuiThreadThatRunsItInTheEngineAndAnswersItsResult()
        {
            // UDP 4 has a value set and 5 has none. Each call goes to the GUI, which invokes it in
            // the engine, and the answer is that value or 0.
            string[] output = App.Run("set UDP.4 7\nInvokeUDPInGUIThread 4\nInvokeUDPInGUIThread 5\n");
            Assert.Equal(new[] { "gui: INVOKE_UDP 4", "core: InvokeUDP 4", "InvokeUDPInGUIThread -> 7",
                                 "gui: INVOKE_UDP 5", "core: InvokeUDP 5", "InvokeUDPInGUIThread -> 0" }, output);
        }

        [Fact]
        public void SignInAsksAgainUntilTheEngineAcceptsAndACancelEndsIt()
        {
            // Both answers are queued before the dialog: the wrong password is refused, the dialog
            // is shown again and the right one is accepted. After SpecialEngLogon is set, the
            // second sign-in returns false.
            string[] output = App.Run("set Language H\nset Account.anna secret\nuser answer anna wrong\nuser answer anna secret\n" +
                                      "ShowAuthenticationDialog anna MyApp\nset SpecialEngLogon Y\nShowAuthenticationDialog anna MyApp\n");
            Assert.Equal(3, Lines(output, "gui: AUTHENTICATION_DIALOG anna MyApp").Length);
            Assert.Equal(2, Lines(output, "gui: AUTHENTICATION_DIALOG_CLOSE").Length);
            Assert.Equal(new[] { "ShowAuthenticationDialog -> true", "ShowAuthenticationDialog -> false" }, Lines(output, "ShowAuthentication"));
            // The last flag of the modal command differs between the two sign-ins, before and
            // after SpecialEngLogon.
            Assert.Equal(new[] { "gui: GUI_SYSTEM_MODAL null 0 true false", "gui: GUI_SYSTEM_MODAL null 0 true true" }, Lines(output, "gui: GUI_SYSTEM_MODAL"));
        }

        [Fact]
        public void SplashThemesAndDpiAwarenessReachTheGui()
        {
            string[] output = App.Run("SetProcessDPIAwareness\nEnableXPThemes Y\nSetLogoFileName logo.bmp\nCloseSplashWindow\nCloseSplashWindow\n");
            output.Line("gui: SET_PROCESS_DPI_AWARE");
            output.Line("gui: XP_THEMES_ENABLE null true");
            output.Line("gui: SPLASH_SHOW logo.bmp");
            // CloseSplashWindow is called twice, but only one close command is sent.
            Assert.Single(Lines(output, "gui: SPLASH_CLOSE"));
        }

        [Fact]
        public void FileDialogGivesTheAnsweredFilesAndNothingWhenCancelled()
        {
            const string open = "GetFileOpenDialog Open . \"\" *.txt Y ";
            // The one queued answer serves the first dialog and comes back with the folder prefix
            // ./. The second dialog has no answer and returns an empty string.
            string[] output = App.Run("user answer a.txt\n" + open + "N\n" + open + "N\n", "a.txt", "A");
            output.Line("gui: FILE_OPEN_DIALOG Open . \"\" *.txt true false");
            Assert.Equal(new[] { "GetFileOpenDialog -> ./a.txt", "GetFileOpenDialog -> \"\"" }, Lines(output, "GetFileOpenDialog"));
        }

        [Fact]
        public void PrintPreviewOpensOverTheCallerFormAndTheActiveOneComesBack()
        {
            string[] output = App.Run("OnContextCreation 1 N\nSetCurrentContextID 1\nOpenTask 1 @t.xml 0 0\nOpenForm 2 0 0\n" +
                                      "PrintPreviewStart 1 70 2 Y 2\nOpenTask 1 @m.xml 0 0\nOpenForm 1 0 0\nPrintPreviewStart 1 71 1 N 2\n" +
                                      "PrintPreviewGetActiveForm\nPrintPreviewShow 2\nPrintPreviewSetCursor 71\nPrintPreviewUpdate 71\n" +
                                      "PrintPreviewClose 71 2\nPrintPreviewGetActiveForm\nPrintPreviewClose 70 1\nPrintPreviewGetActiveForm\n",
                                      "t.xml", "<xml><task id=\"2\" ctl=\"0\"><form window=\"MODAL\"/></task></xml>",
                                      "m.xml", "<xml><task id=\"1\" ctl=\"0\" main=\"Y\"><form window=\"SDI_DOC\" frame=\"Y\"/></task></xml>");
            output.Line("gui: PRINT_PREVIEW_START 1 1 70 2 true form:2");
            output.Line("gui: PRINT_PREVIEW_START 2 1 71 1 false form:1");
            // The query answers 2 while both previews are open, 1 after preview 71 closes and 0
            // after preview 70 closes.
            Assert.Equal(new[] { "PrintPreviewGetActiveForm -> 2", "PrintPreviewGetActiveForm -> 1", "PrintPreviewGetActiveForm -> 0" }, Lines(output, "PrintPreviewGetActiveForm"));
            output.Line("gui: PRINT_PREVIEW_SHOW 2");
            output.Line("gui: PRINT_PREVIEW_SET_CURSOR 71");
            output.Line("gui: PRINT_PREVIEW_UPDATE 71");
            output.Line("gui: PRINT_PREVIEW_CLOSE 71 2");
        }

        [Fact]
        public void PrintDialogAndNativeWindowsAreRecordedAndTheirHandlesComeBack()
        {
            // The answer OK makes ShowPrintDialog return 1. $result passes the handle that
            // CreateGuiWindow just returned to DestroyGuiWindow.
            string[] output = App.Run("user answer OK\nShowPrintDialog 55\nCreateGuiWindow 0 Static Hi 1 10 20 300 200 0 0 0 0\n" +
                                      "DestroyGuiWindow $result\nCreateRichWindow 1 88 89 5 6\n");
            output.Line("gui: PRINT_DIALOG 55");
            output.Line("ShowPrintDialog -> 1");
            // The handle is not fixed, so it is read from the result line and used to match the
            // create and destroy commands.
            string handle = output.Line("CreateGuiWindow -> ").Substring("CreateGuiWindow -> ".Length);
            output.Line("gui: CREATE_GUI_WINDOW " + handle + " 0 Static Hi 1 10 20 300 200 0 0 0 0");
            output.Line("gui: DESTROY_GUI_WINDOW " + handle);
            output.Line("gui: CREATE_RICH_WINDOW 1 88 89 5 6");
        }

        [Fact]
        public void BridgeSampleFillsTheEnginesMemoryAndFreesIt()
        {
            // $wcStrPtr hands the pointer the sample filled to FreeAllocatedMemory, which then
            // reports dataPtr 0.
            string[] output = App.Run("UnmanagedToManagedSampleMethod 0 wstr: bridge:\nFreeAllocatedMemory $wcStrPtr\n");
            Assert.Equal("UnmanagedToManagedSampleMethod -> done intDataRef=100 wcStrPtr=Sample Vendor refUnmanagedSampleClass=" +
                         "{Str=Hello world ! iVar=1000 bnFlag=true arr=MAGIC obj.i=2000 obj.j=3000}", output[0]);
            Assert.Equal("FreeAllocatedMemory -> done dataPtr=0", output[1]);
        }
    }
}
