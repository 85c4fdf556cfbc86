/*
 * Exercises form-level services of the runtime: message boxes, status bar panes, a counter
 * progress screen, orphan forms handed to reopened tasks, the SDI frame as the context's frame,
 * expression-driven properties, persisted form state and parallel contexts mapped onto an MDI
 * frame. Every scripted run starts from Start, which opens main task 1 with a framed form and
 * child task 2 with a modal form. As a result, form:1 and form:2 exist before each test's own
 * commands run. Assertions match GUI commands ("gui:"), engine calls ("core:") and command results
 * written as "name -> value".
 */
using System.IO;
using System.Linq;
using Xunit;

namespace com.torrimex.rte.tests
{
    /// <summary>forms, frames, status bar, message box, progress screen and context switches</summary>
    public class FormTests
    {
        /// <summary>
        /// Run fills {0} with the window kind. With statusbar="2" the tests see two panes, numbered
        /// 0 and 1, such as pane:1.0 and pane:1.1.
        /// </summary>
        const string Main = "<xml><task id=\"1\" ctl=\"0\" main=\"Y\"><form window=\"{0}\" frame=\"Y\" title=\"App\" statusbar=\"2\"/></task></xml>";
        /// <summary>
        /// The text exp:1 ties the title to expression 1, which the expression test sets to Hello
        /// through Expression.2.1.
        /// </summary>
        const string Child = "<xml><task id=\"2\"><form window=\"MODAL\" title=\"Child\" text=\"exp:1\"><control type=\"subform\"/></form></task></xml>";
        const string Start = "OnContextCreation 1 N\nSetCurrentContextID 1\nOpenTask 1 @main.xml 0 0\nOpenForm 1 0 0\nOpenTask 1 @child.xml 1 1\nOpenForm 2 0 0\n";

        /// <summary>
        /// Builds the name/content file pairs: the main layout with the chosen window kind, the
        /// child layout, and then the test's extra pairs copied in from index 4.
        /// </summary>
        static string[] Run(string script, string window = "SDI_DOC", params string[] files)
        {
            var all = new string[files.Length + 4];
            all[0] = "main.xml"; all[1] = string.Format(Main, window); all[2] = "child.xml"; all[3] = Child;
            files.CopyTo(all, 4);
            return App.Run(Start + script, all);
        }

        /// <summary>
        /// Returns the final count lines. If count exceeds the output length, Skip gets a negative
        /// number and returns every line.
        /// </summary>
        static string[] Last(string[] output, int count) { return output.Skip(output.Length - count).ToArray(); }

        [Fact]
        public void AMessageBoxOnTheLastFocusedFormGivesTheAnswerAndTheFocusBack()
        {
            // The first box runs before any answer is scripted and returns 2, and the answer 6
            // given next is used by the second box. Although that box names form 1, it is shown on
            // form:2, and focus goes back to form:2.
            string[] output = Run("MessageBox 2 Title Sure? 4\nuser answer 6\nMessageBox 1 Title Sure? 4\n");
            Assert.Equal(new[] { "gui: MESSAGE_BOX form:2 Title Sure? 4", "gui: UNIMGFORM_SETFOCUS form:2", "MessageBox -> 2" }, output.Before("MessageBox -> 2", 2));
            Assert.Equal(new[] { "gui: MESSAGE_BOX form:2 Title Sure? 4", "gui: UNIMGFORM_SETFOCUS form:2", "MessageBox -> 6" }, Last(output, 3));
        }

        [Fact]
        public void TheStatusBarPanesShowTheTextsAndPaneZeroTheErrorUntilCleared()
        {
            // Pane 1 gets the first text. The call with 99 and Y Y writes pane 0 and also beeps.
            string[] output = Run("UpdateStatusBar 1 1 1 \"pane one\" N N\nClearStatusBar 1 0 N\nUpdateStatusBar 1 99 0 oops Y Y\nClearStatusBar 1 0 N\n");
            // The first clear sends no GUI command, while the later clear, after the error, blanks
            // pane 0 and then pane 1.
            Assert.Equal(new[] { "gui: SET_TEXT pane:1.1 0 pane one 0", "UpdateStatusBar -> done", "ClearStatusBar -> done" }, output.Before("ClearStatusBar", 2));
            Assert.Equal(new[] { "gui: SET_TEXT pane:1.0 0 oops 0", "gui: BEEP pane:1.0", "UpdateStatusBar -> done",
                                 "gui: SET_TEXT pane:1.0 0 \"\" 0", "gui: SET_TEXT pane:1.1 0 \"\" 0", "ClearStatusBar -> done" }, Last(output, 6));
        }

        [Fact]
        public void AProgressScreenOpensCountsAndCloses()
        {
            string[] output = Run("OpenCounterProgressScreen 1 2 Counting\nUpdateCounterProgressScreen 1 3\nCloseCounterProgressScreen 1\n");
            // The progress form's reference is read from the fourth word of its creation line. Its
            // number after the five-character "form:" prefix names the label control ctrl:N.1,
            // which shows the count 3 before the form is destroyed.
            string screen = output.Line("gui: CREATE_GUI_MG_FORM form:2 ").Split(' ')[3];
            output.Line("gui: CREATE_LABEL " + screen + " ctrl:" + screen.Substring(5) + ".1");
            output.Line("OpenCounterProgressScreen -> 1");
            output.Line("gui: SET_TEXT ctrl:" + screen.Substring(5) + ".1 0 3 0");
            output.Line("gui: DESTROY_GUI_MG_FORM " + screen);
        }

        [Fact]
        public void AnOrphanFormIsReattachedToTheReopenedTask()
        {
            // Closing task 2 with Y leaves form:2 behind, and ActivateOrphanForm 3 2 hands it to
            // the newly opened task 3. The caret and close commands for task 3 then act on form:2.
            string[] output = Run("CloseTask 2 Y 1 N\nOpenTask 1 @child3.xml 1 1\nActivateOrphanForm 3 2\nSetCaret 3 Y\nInvokeGuiCommangs\nCloseForm 3\n", "SDI_DOC",
                                  "child3.xml", "<xml><task id=\"3\"><form title=\"Three\"/></task></xml>");
            Assert.Equal(new[] { "gui: BRING_WINDOW_TO_FRONT form:2", "gui: ACTIVATE_FORM form:2 true Child", "ActivateOrphanForm -> done" }, output.Before("ActivateOrphanForm", 2));
            output.Line("gui: SET_CARET form:2 true");
            output.Line("gui: CLOSE_FORM form:2");
        }

        [Fact]
        public void AFormInASubformAreaIsNotBroughtToFrontWhenReactivated()
        {
            // Task 3's form opens with arguments 2 1 inside form 2's subform area. After task 3
            // closes, task 4 adopts that form, and reactivating it must not bring it to front.
            string[] output = Run("OpenTask 1 @sub.xml 2 2\nOpenForm 3 2 1\nCloseTask 3 Y 2 Y\nOpenTask 1 @sub4.xml 2 2\nActivateOrphanForm 4 3\nSetCaret 4 Y\nInvokeGuiCommangs\n", "SDI_DOC",
                                  "sub.xml", "<xml><task id=\"3\"><form title=\"Sub\"/></task></xml>", "sub4.xml", "<xml><task id=\"4\"><form title=\"Sub\"/></task></xml>");
            Assert.DoesNotContain("gui: BRING_WINDOW_TO_FRONT form:3", output);
            output.Line("gui: SET_CARET form:2 true"); // task 4 has the orphan form, in its parent's subform area
        }

        [Fact]
        public void AnSDIFrameIsTheContextsFrameUntilItCloses()
        {
            // With the child closed, focusing context 1 focuses frame form:1. After form 1 closes,
            // the same call still returns true but sends no focus command, and unknown context 7
            // gives false.
            string[] output = Run("CloseTask 2 N 1 N\nContextSetFocus 1\nCloseForm 1\nContextSetFocus 1\nContextSetFocus 7\n");
            Assert.Equal(new[] { "gui: UNIMGFORM_SETFOCUS form:1 true", "ContextSetFocus -> true" }, output.Before("ContextSetFocus", 1));
            Assert.Equal(new[] { "gui: CLOSE_FORM form:1", "CloseForm -> done", "ContextSetFocus -> true", "ContextSetFocus -> false" }, Last(output, 4));
        }

        [Fact]
        public void FormPropertiesGivenByExpressionsTakeTheEnginesValues()
        {
            // Expression 1 of task 2 is given Hello, and the refresh writes that value as form:2's
            // text.
            Assert.Equal("gui: SET_TEXT form:2 0 Hello 0", Run("set Expression.2.1 Hello\nRefreshFormPropsWithExpressions 2\n").Before("RefreshFormPropsWithExpressions", 1)[0]);
        }

        [Fact]
        public void LayoutDesignerInsertModeAndQueuedCommandsReachTheGui()
        {
            string[] output = Run("SuspendLayout 2\nResumeLayout 2\nOpenFormDesigner 2 Y\nToggleInsertMode\nSetCaret 2 Y\nInvokeGuiCommangs\n");
            output.Line("gui: SUSPEND_LAYOUT form:2");
            output.Line("gui: RESUME_LAYOUT form:2");
            Assert.Equal(new[] { "gui: OPEN_FORM_DESIGNER form:2 true", "OpenFormDesigner -> true" }, output.Before("OpenFormDesigner", 1));
            output.Line("gui: INSERT_MODE false");
            // SetCaret reports done before its SET_CARET line. The GUI command appears only when
            // InvokeGuiCommangs runs.
            Assert.Equal(new[] { "SetCaret -> done", "gui: SET_CARET form:2 true", "InvokeGuiCommangs -> done" }, Last(output, 3));
        }

        [Fact]
        public void TheFormsUserStateIsKeptInAFileUnlessDisabled()
        {
            // A fresh temporary directory keeps the state file of this test apart from any other
            // run.
            string dir = Path.Combine(Path.GetTempPath(), "state-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Seeds a saved size for form:1. Loading applies it as SET_SIZE 640 480 with -999999
            // in both position fields.
            File.WriteAllText(Path.Combine(dir, "FormsUserStateOL"), "form:1=640,480\n");
            File.WriteAllText(Path.Combine(dir, "main.xml"), string.Format(Main, "SDI_DOC"));
            File.WriteAllText(Path.Combine(dir, "child.xml"), Child);
            File.WriteAllText(Path.Combine(dir, "app.txt"), "LoadFormsUserState\n" + Start + "user resize form:2 300 200\nCloseForm 2\nSaveFormsUserState\n");
            App.RunScript("app.txt", dir).Line("gui: SET_SIZE form:1 0 -999999 -999999 640 480 false false");
            // Saving keeps form:1's entry and adds form:2 with its resized 300 by 200.
            Assert.Equal(new[] { "form:1=640,480", "form:2=300,200" }, File.ReadAllLines(Path.Combine(dir, "FormsUserStateOL")));

            // This time state is disabled right after loading. Resizing form 2 to 1 by 1 and
            // saving leaves the file exactly as the first run wrote it.
            File.WriteAllText(Path.Combine(dir, "app.txt"), "LoadFormsUserState\nDisableFormsUserState\n" + Start + "user resize form:2 1 1\nCloseForm 2\nSaveFormsUserState\n");
            App.RunScript("app.txt", dir);
            Assert.Equal(new[] { "form:1=640,480", "form:2=300,200" }, File.ReadAllLines(Path.Combine(dir, "FormsUserStateOL")));
        }

        [Fact]
        public void AParallelContextsFrameIsMappedOnTheMDIFrameAndActivatingAFormOfAnotherContextSwitchesToItsFrame()
        {
            // Context 2 opens main task 5 with an MDIP form and a menu and makes it the parallel
            // context's frame. It then opens MDI child form 6, and the main program itself also
            // uses MDIP.
            string[] output = Run("OnContextCreation 2 N\nSetCurrentContextID 2\nOpenTask 2 @p.xml 1 0\nOpenForm 5 0 0\nInitMainProgramFormForParallelContext 5\n" +
                                  "OpenTask 2 @c6.xml 5 5\nOpenForm 6 0 0\nUpdateStatusBar 2 6 1 hi N N\n" +
                                  "user activate form:6\nuser activate form:2\nuser activate form:1\nCloseMainProgramFormForParallelContext 5\n", "MDIP",
                                  "p.xml", "<xml><task id=\"5\" ctl=\"0\" main=\"Y\"><form window=\"MDIP\" title=\"P\" statusbar=\"2\"/>" +
                                  "<menus><menu name=\"M\" public=\"m\"><entry name=\"E\" type=\"os_command\" command=\"x\"/></menu></menus></task></xml>",
                                  "c6.xml", "<xml><task id=\"6\"><form window=\"MDIC\" title=\"C6\"/></task></xml>");
            output.Line("gui: CREATE_GUI_MG_FORM null form:5 MDIP P");
            // Initialising maps form 5, its status bar and both panes onto the matching items of
            // form 1.
            Assert.Equal(new[] { "gui: UPDATE_CTRLS_MAP_ADD form:5 0 form:1", "gui: UPDATE_CTRLS_MAP_ADD statusbar:5 0 statusbar:1",
                                 "gui: UPDATE_CTRLS_MAP_ADD pane:5.0 0 pane:1.0", "gui: UPDATE_CTRLS_MAP_ADD pane:5.1 0 pane:1.1",
                                 "InitMainProgramFormForParallelContext -> done" }, output.Before("InitMain", 4));
            // A status bar update from task 6 goes to pane 5.1, the pane of its own context's
            // frame.
            Assert.Equal(new[] { "gui: SET_TEXT pane:5.1 0 hi 0", "UpdateStatusBar -> done" }, output.Before("UpdateStatusBar", 1));
            // Activating form 6 maps context 2's frame, menus, toolbar and panes and raises a
            // switch event. Activating form 2 then maps form 1 back and raises another; form 1
            // only reads its toolbar and does not set one.
            Assert.Equal(new[] { "gui: MAP_WIDGET form:5", "gui: MAP_WIDGET pane:5.0", "gui: MAP_WIDGET pane:5.1", "gui: MAP_WIDGET statusbar:5",
                                 "gui: GET_FRAME_MENUS form:5", "gui: SET_TOOLBAR form:5 toolbar:5", "gui: GET_TOOLBAR form:5",
                                 "gui: SET_TEXT pane:5.0 0 \"\" 0", "gui: SET_TEXT pane:5.1 0 hi 0", "core: RaiseContextSwitchEvents 2 0",
                                 "gui: MAP_WIDGET form:1", "gui: MAP_WIDGET pane:1.0", "gui: MAP_WIDGET pane:1.1", "gui: MAP_WIDGET statusbar:1",
                                 "gui: GET_FRAME_MENUS form:1", "gui: GET_TOOLBAR form:1", "gui: SET_TEXT pane:1.0 0 \"\" 0", "gui: SET_TEXT pane:1.1 0 \"\" 0",
                                 "core: RaiseContextSwitchEvents 1 2" }, output.Before("core: RaiseContextSwitchEvents 1 2", 18));
            Assert.Equal(2, output.Count(l => l.StartsWith("core: RaiseContextSwitchEvents"))); // none for the frame of the foreground context
            // Closing the parallel frame removes its menu bar and toolbar, drops its four map
            // entries and then maps form 1 again.
            Assert.Equal(new[] { "gui: REMOVE_OLD_MENU_BAR null form:5 frameMenu menu:M true", "gui: REMOVE_MENU_TOOLBAR form:5 toolbar:5",
                                 "gui: UPDATE_CTRLS_MAP_REMOVE pane:5.0", "gui: UPDATE_CTRLS_MAP_REMOVE pane:5.1", "gui: UPDATE_CTRLS_MAP_REMOVE statusbar:5",
                                 "gui: UPDATE_CTRLS_MAP_REMOVE form:5", "gui: MAP_WIDGET form:1", "gui: MAP_WIDGET pane:1.0", "gui: MAP_WIDGET pane:1.1",
                                 "gui: MAP_WIDGET statusbar:1", "CloseMainProgramFormForParallelContext -> done" }, Last(output, 11));
        }
    }
}
