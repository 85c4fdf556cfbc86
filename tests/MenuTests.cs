/*
 * Drives scripted runs of the application against a main task whose menu XML defines one File
 * entry of each action kind plus a Tools menu, and checks the gui, core and log lines the runtime
 * writes. Run prepends a fixed prelude that creates context 1, opens main task 1 with form 1 and
 * child task 2 with form 2, then appends the test's own lines. The two built-in name/content file
 * pairs come first and any extra files follow them. From trims the output to the first line with a
 * given prefix, so the prelude's lines don't reach the assertions, and Keys turns each argument
 * into one keyboard-menu line.
 */
using System.Linq;
using Xunit;

namespace com.torrimex.rte.tests
{
    public class MenuTests
    {
        /// <summary>
        /// Each entry's key attribute pairs a modifier with a character code, and the tests press
        /// it with form, code and a modifier number. The pairings in the first test are CTRL as 1,
        /// SHIFT as 2, ALT as 3 and CTRL_SHIFT as 4, so Cust is pressed as "2 67 1".
        /// </summary>
        const string Main = "<xml><task id=\"1\" main=\"Y\"><form window=\"SDI_DOC\" frame=\"Y\"/><menus>" +
            "<menu name=\"Main\" public=\"main\"><entry name=\"File\">" +
            "<entry name=\"Cust\" type=\"program\" program=\"3\" comp=\"1\" source=\"C\" return=\"2\" vars=\"1,Skip\" key=\"CTRL+67\"/>" +
            "<entry name=\"Pad\" type=\"os_command\" command=\"pad.exe\" wait=\"Y\" show=\"MAXIMIZE\" key=\"CTRL+78\"/>" +
            "<entry name=\"Zoom\" type=\"internal_event\" kbd=\"ALT+115\" key=\"ALT+90\"/>" +
            "<entry name=\"Hello\" type=\"user_event\" event=\"2\" comp=\"1\" vars=\"Skip\" dest=\"ctx\" key=\"SHIFT+72\"/>" +
            "<entry name=\"Print\" type=\"trigger_event\" event=\"17\" key=\"CTRL_SHIFT+80\"/></entry></menu>" +
            "<menu name=\"Tools\" public=\"tools\"><entry name=\"Calc\" type=\"os_command\" command=\"calc\" key=\"CTRL+75\"/></menu>" +
            "</menus></task></xml>";

        /// <summary>
        /// Builds a task of one form holding a single text control, and attrs is written into the
        /// form element, as help="Y" in the help test.
        /// </summary>
        static string Task(int id, string attrs = "") =>
            "<xml><task id=\"" + id + "\"><form window=\"SDI_DOC\" " + attrs + "><control type=\"text\"/></form></task></xml>";

        /// <summary>
        /// The prelude opens form 2 over the main task, so every later line that names form 2 finds
        /// the menus declared on task 1.
        /// </summary>
        static string[] Run(string lines, params string[] files) =>
            App.Run("OnContextCreation 1 N\nSetCurrentContextID 1\nOpenTask 1 @main.xml 0 0\nOpenForm 1 0 0\nOpenTask 1 @t2.xml 1 1\nOpenForm 2 0 0\n" + lines,
                new[] { "main.xml", Main, "t2.xml", Task(2) }.Concat(files).ToArray());

        /// <summary>
        /// If no line starts with the prefix, SkipWhile consumes everything and the result is
        /// empty, so the following assertion fails on length rather than throwing.
        /// </summary>
        static string[] From(string[] output, string start) => output.SkipWhile(l => !l.StartsWith(start)).ToArray();

        /// <summary>
        /// Keys("2 67 1", "2 78 1") yields two ExecuteMenuForKeyboard lines, each ending in a
        /// newline so it can be joined onto other script text.
        /// </summary>
        static string Keys(params string[] keys) => string.Concat(keys.Select(k => "ExecuteMenuForKeyboard " + k + "\n"));

        [Fact]
        public void EachAcceleratorKindReachesTheEngine()
        {
            // The last two presses are SHIFT+67, which matches no entry, and form 9, which isn't
            // open. Each of the first five reaches exactly one core call. Cust's vars "1,Skip"
            // arrive as [1,-1], and Zoom's kbd ALT+115 is replayed as a keyboard event. The
            // program and OS-command calls carry true as their last flag, which the click test
            // shows as false.
            string[] output = Run(Keys("2 67 1", "2 78 1", "2 90 3", "2 72 2", "2 80 4", "2 67 2", "9 67 1"));
            Assert.Equal(new[]
            {
                "core: HandleProgramMenuSelection 1 3 1 0 [1,-1] 2 C true form:1", "ExecuteMenuForKeyboard -> false",
                "core: HandleOSCommandMenuSelection 1 pad.exe true 2 true", "ExecuteMenuForKeyboard -> false",
                "core: AddKeyboardEvent 1 ALT 115 false \\0 \"\" 0 0 0", "ExecuteMenuForKeyboard -> true",
                "core: HandleUserEventMenuSelection 1 2 1 0 [-1] ctx", "ExecuteMenuForKeyboard -> true",
                "core: HandleInternalEventMenuSelection 1 17 null \"\"", "ExecuteMenuForKeyboard -> true",
                "ExecuteMenuForKeyboard -> true", "ExecuteMenuForKeyboard -> false"
            }, From(output, "core: HandleProgram").Take(12));
        }

        [Fact]
        public void EntriesByNameAreChangedWhenFoundAndHiddenOrDisabledOnesDoNotRun()
        {
            // The by-name operations look entries up under File on form 2, and the unknown name
            // "No" answers false without any gui line. After Pad is hidden and Cust disabled,
            // pressing their keys produces no core call, only the result line.
            string[] output = Run("EvalMenuCheckByName 2 Cust Y\nEvalMenuCheckByName 2 No Y\nEvalMenuShowByName 2 Pad N\nEvalMenuShowByName 2 No N\n" +
                                  "EvalMenuEnableByName 2 Cust N\nEvalMenuEnableByName 2 No N\nEvalMenuSetName 2 Zoom Big\nEvalMenuSetName 2 No x\n" +
                                  Keys("2 78 1", "2 67 1") + "RefreshMenusText 1\n");
            Assert.Equal(new[] { "gui: MENU_CHECK entry:File\\Cust true", "EvalMenuCheckByName -> true", "EvalMenuCheckByName -> false",
                "gui: MENU_SHOW entry:File\\Pad false", "EvalMenuShowByName -> true", "EvalMenuShowByName -> false",
                "gui: MENU_ENABLE entry:File\\Cust false", "EvalMenuEnableByName -> true", "EvalMenuEnableByName -> false",
                "gui: MENU_TEXT entry:File\\Zoom Big", "EvalMenuSetName -> true", "EvalMenuSetName -> false",
                "ExecuteMenuForKeyboard -> true", "ExecuteMenuForKeyboard -> true", "gui: MENU_TEXT entry:File File" },
                From(output, "gui: MENU_CHECK").Take(15));
            // One MENU_TEXT for Zoom comes from EvalMenuSetName and a second one from
            // RefreshMenusText, which resends the changed text along with File's.
            Assert.Equal(2, output.Count(l => l == "gui: MENU_TEXT entry:File\\Zoom Big"));
        }

        [Fact]
        public void MenusAreFoundAddedRemovedAndReset()
        {
            // The trace runs as follows. Looking up the public name tools with Y gives 2 and with
            // N gives 0. Adding to menu index 9, or under the unknown entry "No", fails. Adding
            // under File succeeds, after which CTRL+75 runs Calc. A second remove of Calc fails
            // because it is already gone. File is then hidden, and the reset restores the menu so
            // CTRL+78 reaches Pad again.
            string[] output = Run("EvalGetMenuIdx 1 0 tools Y\nEvalGetMenuIdx 1 0 tools N\nEvalMenuAdd 1 0 2 9 File\nEvalMenuAdd 1 0 2 2 No\n" +
                                  "EvalMenuAdd 1 0 2 2 File\nExecuteMenuForKeyboard 2 75 1\nEvalMenuRemove 1 0 2 2 File\nEvalMenuRemove 1 0 2 2 File\n" +
                                  "EvalMenuShowByName 2 File N\nEvalMenuReset 1 0 2\nExecuteMenuForKeyboard 2 78 1\n");
            // Calc has no wait or show attribute and arrives as "false 1", while Pad's wait="Y"
            // and MAXIMIZE arrive as "true 2".
            Assert.Equal(new[] { "EvalGetMenuIdx -> 2", "EvalGetMenuIdx -> 0", "EvalMenuAdd -> false", "EvalMenuAdd -> false",
                "gui: MENU_ADD entry:File\\Calc", "EvalMenuAdd -> true", "core: HandleOSCommandMenuSelection 1 calc false 1 true",
                "ExecuteMenuForKeyboard -> false", "gui: MENU_REMOVE entry:File\\Calc", "EvalMenuRemove -> true", "EvalMenuRemove -> false" },
                From(output, "EvalGetMenuIdx").Take(11));
            Assert.Equal(new[] { "gui: MENU_RESET menu:Main", "EvalMenuReset -> true", "core: HandleOSCommandMenuSelection 1 pad.exe true 2 true",
                "ExecuteMenuForKeyboard -> false" }, output.Skip(output.Length - 4));
        }

        [Fact]
        public void AChangedMenuIsRebuiltAndTheSameOneChangesNothing()
        {
            // The same file is loaded twice, but the menus are destroyed and rebuilt only once.
            // The new menu's CTRL+81 then reaches the engine, and the old Cust key no longer does.
            string[] output = Run("ReloadMenus 1 0 @m.xml\nReloadMenus 1 0 @m.xml\n" + Keys("2 81 1", "2 67 1"),
                "m.xml", "<menus><menu name=\"M\"><entry name=\"Q\" type=\"trigger_event\" event=\"5\" key=\"CTRL+81\"/></menu></menus>");
            Assert.Single(output, l => l == "gui: MENU_DESTROY form:1");
            Assert.Single(output, l => l == "gui: MENU_INIT form:1");
            output.Line("core: HandleInternalEventMenuSelection 1 5 null");
            Assert.DoesNotContain(output, l => l.StartsWith("core: HandleProgram"));
        }

        [Fact]
        public void EachClickedEntryKindReachesTheEngineNotFromTheKeyboard()
        {
            // Clicking goes by the entry path under form 2 and gives the same core calls as the
            // accelerators. The only difference is that the program and OS-command calls end in
            // false instead of true.
            string[] output = Run("user menu 2 File\\Cust\nuser menu 2 File\\Pad\nuser menu 2 File\\Zoom\nuser menu 2 File\\Hello\nuser menu 2 File\\Print\n");
            Assert.Equal(new[]
            {
                "core: HandleProgramMenuSelection 1 3 1 0 [1,-1] 2 C false form:1", "core: HandleOSCommandMenuSelection 1 pad.exe true 2 false",
                "core: AddKeyboardEvent 1 ALT 115 false \\0 \"\" 0 0 0", "core: HandleUserEventMenuSelection 1 2 1 0 [-1] ctx",
                "core: HandleInternalEventMenuSelection 1 17 null \"\""
            }, output.Where(l => l.StartsWith("core:")));
        }

        [Fact]
        public void TheClickedEntryGivesItsPathAndActionEntriesFollowTheEngine()
        {
            // Print is a trigger_event for 17, and only disabling action 17 sends an enable line
            // for it. Enabling it while it is already enabled sends nothing. ShowContextMenu with
            // control 1 names ctrl:2.1, and with 0 names no control.
            string[] output = Run("user menu 2 File\\Hello\nEvalGetMenuPath 1 0 2\nset ActionEnabled.17 Y\nRefreshPulldownMenuActions 2\n" +
                                  "set ActionEnabled.17 N\nRefreshPulldownMenuActions 2\nShowContextMenu 2 1 5 6 0\nShowContextMenu 2 0 5 6 0\n");
            output.Line("EvalGetMenuPath -> File\\Hello");
            Assert.Single(output, l => l.StartsWith("gui: MENU_ENABLE"));
            output.Line("gui: MENU_ENABLE entry:File\\Print false");
            output.Line("gui: SHOW_CONTEXT_MENU ctrl:2.1 form:2 5 6 0");
            output.Line("gui: SHOW_CONTEXT_MENU null form:2 5 6 0");
        }

        [Fact]
        public void ABatchTaskMakesTheMenusModal()
        {
            // While the non-interactive task 6 is open, the CTRL+67 press reaches no core call.
            // The single HandleProgram line comes after CloseTask, as the third-last line shows.
            string[] output = Run("OpenTask 1 @b.xml 2 2\nExecuteMenuForKeyboard 2 67 1\nCloseTask 6 N 2 N\nExecuteMenuForKeyboard 2 67 1\n",
                "b.xml", "<xml><task id=\"6\" interactive=\"N\"></task></xml>");
            Assert.Single(output, l => l.StartsWith("core: HandleProgram"));
            Assert.Equal("CloseTask -> done", output[output.Length - 3]);
        }

        [Fact]
        public void TheWindowListWalksTheOpenForms()
        {
            // Forms 1, 2 and 3 are open, so the count is 3. Closing form 2 leaves 2, and
            // CloseAllWindow closes 1 and 3, leaving 0. The Where clause drops the "-> done"
            // result lines so only gui lines and counts remain.
            string[] output = Run("OpenTask 1 @t3.xml 1 1\nOpenForm 3 0 0\nGetWindowListCount\nActivateWindowFromWindowList Y 0\nActivateWindowFromWindowList Y 7\n" +
                                  "ActivateWindowFromWindowList N 0\nCloseForm 2\nGetWindowListCount\nCloseAllWindow\nGetWindowListCount\n", "t3.xml", Task(3));
            Assert.Equal(new[] { "GetWindowListCount -> 3", "gui: ACTIVATE form:1", "gui: ACTIVATE form:2", "gui: ACTIVATE form:1", "gui: CLOSE_FORM form:2",
                "GetWindowListCount -> 2", "gui: CLOSE_FORM form:1", "gui: CLOSE_FORM form:3", "GetWindowListCount -> 0" },
                From(output, "GetWindowListCount").Where(l => !l.EndsWith("done")));
        }

        [Fact]
        public void HelpIsShownAndClosed()
        {
            // The logical name H resolves to app.chm, which is one of the supplied files. ShowHelp
            // sends a KEY lookup and ShowHelpForMenu sends a CONTEXT id, while the unknown no.chm
            // is only logged. Tasks 5 and 7 each open a form marked help="Y" that CloseHelp
            // closes.
            string[] output = Run("set LogicalName.H app.chm\nShowHelp H 1 Cust\nShowHelpForMenu app.chm 12\nShowHelp no.chm 0 x\n" +
                                  "OpenTask 1 @h.xml 2 2\nOpenForm 5 0 0\nSetFocus 2 1 0 0 Y\nCloseHelp 2\nOpenTask 1 @h7.xml 1 1\nOpenForm 7 0 0\nSetFocus 2 1 0 0 Y\nCloseHelp 2\nCloseHelp 2\n",
                "app.chm", "help", "h.xml", Task(5, "help=\"Y\""), "h7.xml", Task(7, "help=\"Y\""));
            output.Line("gui: SHOW_HELP app.chm KEY Cust");
            output.Line("gui: SHOW_HELP app.chm CONTEXT 12");
            output.Line("log: error: no help file no.chm");
            // Skip(1) passes over the SetFocus result line, so the two lines after it show
            // CloseHelp closing help form 5.
            Assert.Equal(new[] { "gui: CLOSE_FORM form:5", "CloseHelp -> done" }, From(output, "SetFocus").Skip(1).Take(2));
            // The final CloseHelp finds no help form open, so it answers done without closing
            // anything.
            Assert.Equal(new[] { "gui: CLOSE_FORM form:7", "CloseHelp -> done", "CloseHelp -> done" }, output.Skip(output.Length - 3));
        }
    }
}
