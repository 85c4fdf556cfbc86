/*
 * Drives the runtime with scripted engine commands and simulated user input, then checks which
 * event calls reach the engine (lines starting "core:") and which commands reach the GUI ("gui:").
 * Every run goes through Run, which creates context 1, opens task 5 with its form and opens help
 * task 6 over it. Control references such as ctrl:5.6 and form:5 therefore resolve against the
 * Main and Help layouts. Tests filter the output by prefix and compare single lines or the whole
 * ordered sequence of engine calls.
 */
using System.Linq;
using Xunit;

namespace com.torrimex.rte.tests
{
    public class EventsTests
    {
        // task 5: 1 text, 2 combo, 3 radio, 4 table, 5 column with 6 a text on a field, 7 column with 8 a text on none; task 6: a help window over form 5
        const string Main = "<xml><task id=\"5\" ctl=\"0\"><field name=\"A\" type=\"A\" size=\"9\"/><form title=\"E\"><control type=\"text\" field=\"1\"/>" +
                            "<control type=\"combo\" field=\"1\"/><control type=\"radio\"/><control type=\"table\"/><control type=\"column\" parent=\"4\"/>" +
                            "<control type=\"text\" field=\"1\" parent=\"5\"/><control type=\"column\" parent=\"4\"/><control type=\"text\" parent=\"7\"/></form></task></xml>";
        /// <summary>
        /// The help task has a modal form whose only control is a list, and Run opens it under task
        /// 5. That is why a key on ctrl:6.1 in the first test arrives as an action on task 5
        /// control 1.
        /// </summary>
        const string Help = "<xml><task id=\"6\" ctl=\"0\"><form window=\"MODAL\" help=\"Y\"><control type=\"list\"/></form></task></xml>";

        static string[] Run(string lines, string settings = "", params string[] files)
        {
            return App.Run(settings + "OnContextCreation 1 N\nSetCurrentContextID 1\nOpenTask 1 @main.xml 0 0\nOpenForm 5 0 0\nOpenTask 1 @help.xml 5 5\nOpenForm 6 0 0\n" + lines,
                           new[] { "main.xml", Main, "help.xml", Help }.Concat(files).ToArray());
        }

        [Fact]
        public void KeysReachTheEngineAndAKeyOnAHelpWindowIsHelpOnItsParentTask()
        {
            // Sends three keys: one on a text control with a character and three trailing numbers,
            // one on the form with no character, and one on the help window's list.
            string[] output = Run("user key ctrl:5.1 NOT_USED 65 a 0 1 13\nuser key form:5 CTRL_SHIFT 83\nuser key ctrl:6.1 NOT_USED 112\n");
            // The character key carries its text and its trailing numbers unchanged. The
            // form-level key below has no character, so it shows false, \0 and zeros for the
            // fields it omits.
            Assert.Contains("core: AddKeyboardEvent 1 NOT_USED 65 true a \"\" 0 1 13", output);
            Assert.Contains("core: AddKeyboardEvent 1 CTRL_SHIFT 83 false \\0 \"\" 0 0 0", output);
            // The help key is not a keyboard event on task 6. It reaches the engine as an action
            // on control 1 of task 5, the help window's parent.
            Assert.Contains("core: AddAction 1 5 1 14 0 112 false true false", output);
        }

        [Fact]
        public void ARuntimeActionChangesAComboAndSendsARadiosKey()
        {
            string[] output = Run("user choose ctrl:5.2 2\nuser choose ctrl:5.3 1 39\n");
            // The chosen index 2 of the combo appears after the action code. The radio line below
            // carries its value 1 and then its key 39 in the slot where the combo has false.
            Assert.Contains("core: AddAction 1 5 2 242 2 0 false true false", output);
            Assert.Contains("core: AddAction 1 5 3 461 1 0 39 false false", output);
        }

        [Fact]
        public void EachClickFormReachesTheEngineAndOnlyATableChildKeepsItsLine()
        {
            string[] output = Run("user click ctrl:5.1 3 4\nuser click ctrl:5.6 3 4\nuser click ctrl:5.1 409 4 SHIFT\nuser click ctrl:5.1 3 0 multimark\n" +
                                  "user click ctrl:5.6 3 2 KEYBOARD\nuser click form:5 20\nuser click form:5 20 multimark\nuser click form:5 20 FOCUS_CHANGE\n");
            // A click with action 3 on control 6, the text inside table column 5, keeps its line
            // (4, then 2), while the same click on control 1 outside the table reports 0. Form
            // clicks use -1 as the control, multimark sets the last flag, and KEYBOARD or
            // FOCUS_CHANGE take the place of NONE.
            Assert.Equal(new[]
            {
                "core: AddAction 1 5 1 3 -1 0 false true NONE false", "core: AddAction 1 5 6 3 -1 4 false true NONE false",
                "core: AddAction 1 5 1 409 2 4 false false false", "core: AddAction 1 5 1 3 -1 0 false true NONE true",
                "core: AddAction 1 5 6 3 -1 2 false true KEYBOARD false", "core: AddAction 1 5 -1 20 0 0 true false false",
                "core: AddAction 1 5 -1 20 0 0 true false true", "core: AddAction 1 5 -1 20 0 0 0 true false FOCUS_CHANGE false"
            }, output.Where(l => l.StartsWith("core:")));
        }

        [Fact]
        public void OnlyATimeoutInternalEventReachesTheEngine()
        {
            string[] output = Run("user internal ctrl:5.1 59 HIGH\nuser internal ctrl:5.1 60 LOW\n");
            // Of the two internal codes only 59 is forwarded, whatever priority word follows it.
            // The whole core output is held to that single line.
            Assert.Equal(new[] { "core: AddAction 1 5 1 59 0 0 false true false" }, output.Where(l => l.StartsWith("core:")));
        }

        [Fact]
        public void ColumnClickAndFilterReachTheEngineOnlyForAColumnWhoseChildHasAField()
        {
            // Column 5's child 6 has a field and column 7's child 8 has none, so only the first
            // click and the first filter are sent. Both name control 6, not the column.
            string[] output = Run("user columnclick ctrl:5.5 1 A\nuser columnfilter ctrl:5.5 A 10 20 100 18\nuser columnclick ctrl:5.7 1 B\nuser columnfilter ctrl:5.7 B 1 2 3 4\n");
            Assert.Equal(new[] { "core: AddColumnClickEvent 1 5 6 1 5 A", "core: AddColumnFilterEvent 1 5 6 A 1 10 20 100 18" },
                         output.Where(l => l.StartsWith("core:")));
        }

        [Fact]
        public void TheEventTimeIsOneOnlyWhenTheEngineIsNotWaiting()
        {
            string[] output = Run("user eventtime\nset Waiting Y\nuser eventtime\n");
            // The same query reports 1 before Waiting is set and 0 after, so the value follows the
            // waiting flag at the time of the query.
            Assert.Equal(new[] { "gui: EVENT_TIME 1", "gui: EVENT_TIME 0" }, output.Where(l => l.StartsWith("gui: EVENT_TIME")));
        }

        [Fact]
        public void TheLibraryRaisesOnlyEnabledActionsAndChecksPasteOnFocus()
        {
            // Only action 30 is enabled, so action 31 produces no engine call. Focus on a control
            // and focus on the form each produce an EnablePaste check; the form case passes null
            // and -1.
            string[] output = Run("set ActionEnabled.30 Y\nuser action ctrl:5.1 30\nuser action ctrl:5.1 31\nuser action form:5 30\nuser focus ctrl:5.1\nuser focus form:5\n");
            Assert.Equal(new[]
            {
                "core: AddAction 1 5 1 30 -1 0 false true NONE false", "core: AddAction 1 5 -1 30 0 0 true false false",
                "core: EnablePaste 1 5 1 false", "core: EnablePaste 1 null -1 false"
            }, output.Where(l => l.StartsWith("core:")));
        }

        [Fact]
        public void TheLibraryReadsTheEngineSettingsThroughTheEnvironment()
        {
            // The second argument is settings, so the engine values sit ahead of the env queries.
            // Code page 1252 comes back as the encoding name Windows-1252, while 99999 in the last
            // call yields null.
            string[] output = Run("user env GetDecimal\nuser env GetCentury 0\nuser env Language\nuser env GetLocalFlag X\nuser env GetEncoding\n",
                                  "set Decimal ,\nset Century 1930\nset Language F\nset LocalMagicFlag.X 1\nset CodePage 1252\n");
            Assert.Equal(new[] { "gui: ENV GetDecimal ,", "gui: ENV GetCentury 1930", "gui: ENV Language F", "gui: ENV GetLocalFlag true", "gui: ENV GetEncoding Windows-1252" },
                         output.Where(l => l.StartsWith("gui: ENV")));
            Assert.Contains("gui: ENV GetEncoding null", Run("user env GetEncoding\n", "set CodePage 99999\n"));
        }

        [Fact]
        public void TheEngineFillsTheFontsAndColoursTables()
        {
            // Fonts are numbered from 1 and each line is name, size and styles. Several styles are
            // joined with a comma, a line without styles reports Regular, and colour hex values
            // come back in upper case.
            string[] output = Run("FillFontsTable @f.txt\nFillColorsTable @c.txt\n", "", "f.txt", "Arial,10,Bold,Italic\nCourier New,8.5\n", "c.txt", "000000,ffffff\n");
            Assert.Equal(new[] { "gui: FONT 1 Arial 10 Bold, Italic", "gui: FONT 2 Courier New 8.5 Regular", "gui: COLOR 1 000000 FFFFFF" },
                         output.Where(l => l.StartsWith("gui: FONT") || l.StartsWith("gui: COLOR")));
        }

        [Fact]
        public void UpToThreeExtraErasAreAddedUpToTheFirstEmptyOneOnlyInJapanese()
        {
            // Calls App.Run directly, without the task setup. Of the four eras set, only the first
            // three are passed.
            Assert.Contains("gui: UtilDateJpn addExtraGengo A;B;C", App.Run("set Language J\nset ExtraGengo.0 A\nset ExtraGengo.1 B\nset ExtraGengo.2 C\nset ExtraGengo.3 D\n"));
            // The gap at index 1 stops the list, so C at index 2 is never added.
            Assert.Contains("gui: UtilDateJpn addExtraGengo A", App.Run("set Language J\nset ExtraGengo.0 A\nset ExtraGengo.2 C\n"));
            Assert.DoesNotContain(App.Run("set Language E\nset ExtraGengo.0 A\nIsGuiThread\n"), l => l.Contains("Gengo"));
        }

        [Fact]
        public void ATimerTicksToTheEngineFromStartTillItsStopAndAnUnknownOneIsNotStopped()
        {
            // Timer 1 ticks once to the engine and is then stopped. Its second stop, and the stop
            // whose second argument 9 matches no started timer, send nothing more, so there is a
            // single SET_TIMER_STATE. The later tick on timer 1 yields no line at all, while timer
            // 2 still ticks through.
            string[] output = Run("StartTimer 1 7 100\nStartTimer 2 7 200\nuser tick timer:1\nStopTimer 1 7\nStopTimer 1 7\nStopTimer 1 9\nuser tick timer:1\nuser tick timer:2\n");
            Assert.Equal(new[] { "gui: RTETIMER_START timer:1", "gui: RTETIMER_START timer:2", "gui: TIMER_TICK timer:1", "core: AddTimerEvent 1 7",
                                 "gui: SET_TIMER_STATE timer:1", "gui: TIMER_TICK timer:2", "core: AddTimerEvent 2 7" },
                         output.Where(l => l.Contains("TIMER") || l.StartsWith("core:")));
        }
    }
}
