/*
 * Checks how contexts and tasks are built, opened and closed. The main task's form carries the
 * title App and a status bar. The child task 2 has a Name field with a null display, an On field
 * defaulting to 0, and a modal form with a label, a text control and a checkbox. Start opens the
 * main task and its form and loads the child task without opening its form, so each test opens
 * forms itself. Run places the two built-in file pairs ahead of any extra files.
 */
using System.Linq;
using Xunit;

namespace com.torrimex.rte.tests
{
    /// <summary>contexts and tasks</summary>
    public class TaskTests
    {
        const string Main = "<xml><task id=\"1\" ctl=\"0\" main=\"Y\"><form window=\"SDI_DOC\" frame=\"Y\" title=\"App\" statusbar=\"2\"/></task></xml>";
        const string Child = "<?xml version=\"1.0\"?><xml><recompute status=\"N\"/><task id=\"2\"><field name=\"Name\" type=\"A\" size=\"10\" null_display=\"(none)\"/>" +
                             "<field name=\"On\" type=\"L\" size=\"1\" default=\"0\"/><form window=\"MODAL\" title=\"Child\">" +
                             "<control type=\"label\" text=\"Name\"/><control type=\"text\" field=\"1\"/><control type=\"checkbox\" field=\"2\"/></form></task></xml>";
        /// <summary>
        /// Child task 2 is opened with 1 1 as its last two words, under main task 1.
        /// </summary>
        const string Start = "OnContextCreation 1 N\nSetCurrentContextID 1\nOpenTask 1 @main.xml 0 0\nOpenForm 1 0 0\nOpenTask 1 @child.xml 1 1\n";

        static string[] Run(string script, params string[] files)
        {
            // The four slots hold the main and child name/content pairs, and CopyTo places the
            // test's own pairs from index 4 on.
            var all = new string[files.Length + 4];
            all[0] = "main.xml"; all[1] = Main; all[2] = "child.xml"; all[3] = Child;
            files.CopyTo(all, 4);
            return App.Run(Start + script, all);
        }

        [Fact]
        public void OpenTaskBuildsTheTaskItsFieldsFormAndControlsFromTheXml()
        {
            string[] output = Run("set Field.2.1 Smith\nOpenForm 2 0 0\n");
            output.Line("gui: OPEN_FORM form:2 MODAL Child");
            output.Line("gui: CREATE_CONTROL ctrl:2.3 CTRL_TYPE_CHECKBOX");
            output.Line("gui: SET_VALUE ctrl:2.2 0 Smith");
            output.Line("gui: SET_VALUE ctrl:2.3 0 0"); // null: the field's default
        }

        [Fact]
        public void ANullFieldShowsItsNullDisplay()
        {
            Run("OpenForm 2 0 0\n").Line("gui: SET_VALUE ctrl:2.2 0 (none)");
        }

        [Fact]
        public void AFieldUpdateReachesTheEngineOnlyOnceTheTaskPrefixRanAndIsReadBack()
        {
            // The first check comes before TaskPrefixWasExecuted and reaches no core call, and the
            // assertion on the next line requires that exactly one update arrives. After
            // ComputeAndRefreshControlValue, the checkbox is sent 0, which is the value read back,
            // just before the result line.
            string[] output = Run("OpenForm 2 0 0\nuser check ctrl:2.3\nTaskPrefixWasExecuted 2\nuser check ctrl:2.3\nComputeAndRefreshControlValue 2 3\n");
            Assert.Single(System.Array.FindAll(output, l => l.StartsWith("core: UpdateFieldValueAndStartRecompute")));
            Assert.Equal("core: UpdateFieldValueAndStartRecompute 1 2 2 0 false", output.Line("core: UpdateFieldValueAndStartRecompute"));
            Assert.Equal("gui: SET_VALUE ctrl:2.3 0 0", output[System.Array.IndexOf(output, "ComputeAndRefreshControlValue -> done") - 1]);
        }

        [Fact]
        public void APartiallyLoadedTaskLoadsItselfFromTheEngineOnFirstUse()
        {
            // Task 4 exists only as a serialized file named by SerializedTask.4. Opening its form
            // loads it, and the engine's field value 12 is shown.
            string[] output = Run("set SerializedTask.4 @late.xml\nset Field.4.1 12\nOpenPartiallyLoadedTask 1 4 1\nOpenForm 4 0 0\n", "late.xml",
                "<xml><task id=\"4\"><field name=\"Qty\" type=\"N\" size=\"5\"/><form window=\"MODAL\" title=\"Late\"><control type=\"text\" field=\"1\"/></form></task></xml>");
            output.Line("gui: OPEN_FORM form:4 MODAL Late");
            output.Line("gui: SET_VALUE ctrl:4.1 0 12");
        }

        [Fact]
        public void AnEmptyDataViewGivesTheTableNoRows()
        {
            const string table = "<xml><task id=\"3\"><form title=\"T\" rows=\"4\"><control type=\"table\"/></form></task></xml>";
            // The same four-row table opens with 0 rows when the data view is empty, and with its
            // rows attribute otherwise.
            Run("OpenTask 1 @t.xml 1 1\nSetEmptyDataview 3 Y\nOpenForm 3 0 0\n", "t.xml", table).Line("gui: SET_TABLE_ITEMS_COUNT ctrl:3.1 0 true");
            Run("OpenTask 1 @t.xml 1 1\nSetEmptyDataview 3 N\nOpenForm 3 0 0\n", "t.xml", table).Line("gui: SET_TABLE_ITEMS_COUNT ctrl:3.1 4 true");
        }

        [Fact]
        public void GuiOpcodesAnswerFromTheFormsAndTheTaskTreeTheEngineWasGiven()
        {
            // Expression 1 of task 3 is set to 0, so the button named Hidden, whose visible is
            // exp:1, is hidden. For opcode 1, Hidden answers L:0 and "Name  " with trailing spaces
            // answers L:1. Opcode 9 answers 0 with an empty result.
            string[] output = Run("set Expression.3.1 0\nOpenForm 2 0 0\nOpenTask 1 @g.xml 2 2\nEvaluateOpcode 3 1 exp:A:Hidden;N:0 2 exp:L:\n" +
                                  "EvaluateOpcode 3 1 \"exp:A:Name  ;N:0\" 2 exp:L:\nEvaluateOpcode 3 3 0 0 exp:N:\nEvaluateOpcode 3 4 0 0 exp:U:\n" +
                                  "EvaluateOpcode 3 2 exp:N:2 1 exp:U:\nEvaluateOpcode 3 9 exp:N:1 1 exp:U:\n",
                                  "g.xml", "<xml><task id=\"3\"><form><control type=\"text\" name=\"Name\"/><control type=\"button\" name=\"Hidden\" visible=\"exp:1\"/></form></task></xml>");
            Assert.Equal(new[] { "EvaluateOpcode -> 1 expVals=A:Hidden;N:0 resVal=L:0", "EvaluateOpcode -> 1 expVals=A:Name  ;N:0 resVal=L:1",
                                 "EvaluateOpcode -> 1 resVal=N:2", "EvaluateOpcode -> 1 resVal=U:Child", "EvaluateOpcode -> 1 expVals=N:2 resVal=U:App",
                                 "EvaluateOpcode -> 0 expVals=N:1 resVal=U:" }, output.Where(l => l.StartsWith("EvaluateOpcode")));
        }

        [Fact]
        public void AParallelContextTakesOverTheGlobalContextsLastClickedMenuEntryAndAClientContextDoesNot()
        {
            const string menus = "<xml><task id=\"1\" ctl=\"0\" main=\"Y\"><menus><menu name=\"Main\"><entry name=\"File\"><entry name=\"Open\" type=\"PROGRAM\" program=\"3\"/>" +
                                 "</entry></menu></menus><form window=\"SDI_DOC\" frame=\"Y\" title=\"App\"/></task></xml>";
            // The {0} placeholder is the last word of OnContextCreation for context 2, N for the
            // parallel run and Y for the client run. The two menu-path queries ask from task 3 in
            // context 2 and from task 1.
            const string script = "user menu 1 File\\Open\nOnContextCreation 2 {0}\nSetCurrentContextID 2\nOpenTask 2 @t3.xml 0 0\nEvalGetMenuPath 1 0 3\nEvalGetMenuPath 1 0 1\n";
            string[] parallel = App.Run(Start.Replace("OpenTask 1 @child.xml 1 1\n", "") + string.Format(script, "N"), "main.xml", menus, "t3.xml", "<xml><task id=\"3\"></task></xml>");
            // In the parallel context, task 3 reports File\Open, the entry clicked in the global
            // context, while task 1 reports an empty path.
            Assert.Equal(new[] { "EvalGetMenuPath -> File\\Open", "EvalGetMenuPath -> \"\"" }, parallel.Where(l => l.StartsWith("EvalGetMenuPath")));
            string[] client = App.Run(Start.Replace("OpenTask 1 @child.xml 1 1\n", "") + string.Format(script, "Y"), "main.xml", menus, "t3.xml", "<xml><task id=\"3\"></task></xml>");
            // In the client context the answers swap, so the clicked path stays with task 1.
            Assert.Equal(new[] { "EvalGetMenuPath -> \"\"", "EvalGetMenuPath -> File\\Open" }, client.Where(l => l.StartsWith("EvalGetMenuPath")));
        }

        [Fact]
        public void IsClosingOnAnUnknownTaskLogsAWarning()
        {
            Run("IsClosing 9\n").Line("log: warning: Task 9 wasn't found.");
        }

        [Fact]
        public void SetTaskModeReachesTheFlowMonitor()
        {
            Run("SetTaskMode 2 M\n").Line("log: error: addTaskCngMode: //TODO: re-implement this stub");
        }

        [Fact]
        public void CloseTaskKeepsAnOrphanFormAndReturnsTheFocusToTheTriggeringTask()
        {
            // Closing task 2 with Y keeps form 2 open as an orphan, and the focus returns to form
            // 1. CloseForm then closes the orphan. After task 1 is closed, the status-bar update
            // finds no main program.
            string[] output = Run("OpenForm 2 0 0\nCloseTask 2 Y 1 N\nCloseForm 2\nCloseTask 1 N 0 N\nUpdateStatusBar 1 1 1 gone N N\n");
            output.Line("gui: SET_FOCUS form:1 0 true");
            output.Line("gui: ACTIVATE_FORM form:1 false App");
            output.Line("gui: CLOSE_FORM form:2");
            Assert.DoesNotContain("gui: SET_TEXT pane:1.1 0 gone 0", output); // the main program is gone
        }

        [Fact]
        public void KillingAContextAbortsItsFormsAndRemovesItsMainProgram()
        {
            // A second context opens main task 3 and its child task 4. Killing that context closes
            // form 4, and task 3 is then unknown.
            string[] output = Run("OnContextCreation 2 N\nSetCurrentContextID 2\nOpenTask 2 @main2.xml 0 0\nOpenForm 3 0 0\nOpenTask 2 @child3.xml 3 3\nOpenForm 4 0 0\n" +
                                  "OnContextKill 2 N\nIsClosing 3\n",
                                  "main2.xml", "<xml><task id=\"3\" ctl=\"0\" main=\"Y\"><form title=\"Two\"/></task></xml>",
                                  "child3.xml", "<xml><task id=\"4\"><form title=\"Four\"/></task></xml>");
            output.Line("gui: CLOSE_FORM form:4");
            output.Line("log: warning: Task 3 wasn't found.");
        }

        [Fact]
        public void TerminatingAnOLContextClosesItsOrphanFormsAndEndsItsContextSwitches()
        {
            // Terminating context 1 closes the orphan form 2. Activating form 1 afterwards raises
            // no context-switch events.
            string[] output = Run("OpenForm 2 0 0\nCloseTask 2 Y 1 N\nOnContextTermination 1 N\nuser activate form:1\n");
            output.Line("gui: CLOSE_FORM form:2");
            Assert.DoesNotContain(output, l => l.StartsWith("core: RaiseContextSwitchEvents"));
        }
    }
}
