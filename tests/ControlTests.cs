using System.Linq;
using Xunit;

namespace com.torrimex.rte.tests
{
    public class ControlTests
    {
        const string Main = "<xml><task id='1' main='Y'><form title='Shop'/></task></xml>", Sub = "<xml><task id='6'><form><control type='text'/></form></task></xml>";
        const string T5 = "<xml><task id='5'><field type='A' size='10'/><field type='N' picture='##/##/####'/><field type='A'/><field type='A'/><form window='MODAL'>" +
            "<control type='text' field='1'/><control type='text' field='2'/><control type='text' visible='N'/><control type='text' parkable='N'/>" +
            "<control type='combo' field='3' visible='exp:1'/><control type='button' field='1'/><control type='label'/>" +
            "<control type='tab' enabled='exp:2' recompute_when_hidden='Y'/><control type='text' parent='8' allow_sort='Y'/><control type='subform' recompute_when_hidden='Y'/><control type='list' field='4'/>" +
            "</form></task></xml>";

        static string[] Run(string lines)
        {
            return App.Run("OnContextCreation 1 N\nSetCurrentContextID 1\nOpenTask 1 @m.xml 0 0\nOpenForm 1 0 0\nset Field.5.1 Smith\nset Field.5.2 12252024\n" +
                           "set Field.5.3 G\nset Expression.5.1 Y\nset Expression.5.2 Y\nOpenTask 1 @t5.xml 1 1\nOpenForm 5 0 0\n" + lines,
                           "m.xml", X(Main), "t5.xml", X(T5), "t6.xml", X(Sub));
        }

        static string X(string xml) { return xml.Replace('\'', '"'); }

        /// <summary>the lines (separated by '|') are in the output in this order</summary>
        static void Seq(string[] o, string lines)
        {
            string[] expected = lines.Split('|');
            int i = 0;
            foreach (string line in o)
                if (i < expected.Length && line == expected[i])
                    i++;
            Assert.True(i == expected.Length, "no '" + expected[System.Math.Min(i, expected.Length - 1)] + "' in order in:\n" + string.Join("\n", o));
        }

        static string Results(string[] o) { return string.Join(" ", o.Where(l => l.StartsWith("Is") || l.StartsWith("Was")).Select(l => l.Split(' ')[2])); }

        [Fact]
        public void FocusParksOnceAndCountsTheCaretPastMaskCharacters()
        {
            string[] o = Run("SetFocus 5 1 0 0 Y\nSetFocus 5 1 0 0 Y\nSetFocus 5 2 0 3 Y\nSetFocus 5 6 0 0 Y\nSetFocus 5 1 0 2 N\n" +
                             "SetFocus 5 0 0 0 N\nSetCaret 5 Y\nSetCurrentEditingControl 5 0\n");
            Seq(o, "gui: CONTROL_SET_FOCUS ctrl:5.1 0 1|gui: SET_SELECTION ctrl:5.1 0 0 5 0|SetFocus -> done|gui: SET_SELECTION ctrl:5.1 0 0 5 0|SetFocus -> done|" +
                   "gui: CONTROL_SET_FOCUS ctrl:5.2 0 1|gui: SET_SELECTION ctrl:5.2 0 4 4 4|gui: SET_DEFAULT_BUTTON form:5 ctrl:5.6|gui: CONTROL_SET_FOCUS ctrl:5.6 0 1|" +
                   "gui: SET_DEFAULT_BUTTON form:5 null|gui: SET_SELECTION ctrl:5.1 0 2 2 2|gui: SET_FOCUS form:5 0 false|SetCurrentEditingControl -> done|gui: SET_CARET form:5 true");
            Assert.Single(o, "gui: CONTROL_SET_FOCUS ctrl:5.1 0 1");
        }

        [Fact]
        public void EnterRefreshesADynamicComboLeaveUnselectsAndRefreshesAButton()
        {
            string[] o = Run("set Field.5.3 B\nset Field.5.1 Jones\nEnterControl 5 1\nEnterControl 5 5\nLeaveControl 5 1\nLeaveControl 5 6\n");
            Seq(o, "EnterControl -> done|gui: SET_VALUE ctrl:5.5 0 B|gui: SET_SELECTION ctrl:5.1 0 0 0 0|LeaveControl -> done|gui: SET_SELECTION ctrl:5.6 0 0 0 0|gui: SET_VALUE ctrl:5.6 0 Jones");
            Assert.DoesNotContain("gui: SET_VALUE ctrl:5.1 0 Jones", o);
        }

        [Fact]
        public void StateQueriesAnswerFromTheComputedProperties()
        {
            string[] o = Run("IsVisible 5 3\nset Expression.5.1 N\nIsParkable 5 5\n" +
                             "IsEnabled 5 1\nset Expression.5.2 N\nRefreshControlPropsWithExpressions 5 8\nIsEnabled 5 8\n" +
                             "IsControlFocusable 5 1\nWasControlModifiedByUser 5 5\n");
            Assert.Equal("false false true false true false", Results(o));
        }

        [Fact]
        public void RefreshWhenHiddenAsksSubformParentsSortAsksAnOrphanForm()
        {
            string[] o = Run("OpenTask 1 @t6.xml 5 5\nOpenForm 6 5 10\nIsRefreshWhenHidden 5 8\nIsRefreshWhenHidden 5 1\nIsRefreshWhenHidden 6 1\n" +
                             "IsColumnSortable 5 9 N\nIsColumnSortable 5 1 N\nCloseTask 5 Y 1 N\nIsColumnSortable 5 9 Y\n");
            Assert.Equal("true false true true false true", Results(o));
        }

        [Fact]
        public void ValuesAndPropertiesFollowTheEngine()
        {
            string[] o = Run("set Field.5.1 Jones\nComputeAndRefreshControlValue 5 1\nset Expression.5.1 N\nRefreshControlPropsWithExpressions 5 5\n" +
                             "RefreshControlPropsWithExpressions 5 5\nset Expression.5.2 N\nComputeAndRefreshControlValue 5 8\nSetCtrlModifiable 5 1 Y\n" +
                             "set Field.5.1 Brown\nSetControlPrevValue 5 1 -1\nCloseTask 5 Y 1 N\nset Field.5.1 Gray\nSetControlPrevValue 5 1 -1\n");
            Seq(o, "gui: SET_VALUE ctrl:5.1 0 Jones|gui: SET_VISIBLE ctrl:5.5 false|gui: SET_ENABLE ctrl:5.9 false|SetControlPrevValue -> done|" +
                   "gui: SET_PROPERTY ctrl:5.1 modifiable 0|gui: SET_VALUE ctrl:5.1 0 Brown|SetControlPrevValue -> done|gui: SET_VALUE ctrl:5.1 0 Brown");
            Assert.Single(o, "gui: SET_VISIBLE ctrl:5.5 false");
            Assert.DoesNotContain("gui: SET_VALUE ctrl:5.1 0 Gray", o);
        }

        [Fact]
        public void AComboAnswersFromTheLatestDcValues()
        {
            string[] o = Run("PushDcValues 5 5 A 0 Red,Green,Blue R,G,B 000\nSetDCValIdOnControl 5 5 5 Y\nGetChoiceCount 5 5\nGetChoiceControlItemsList 5 5\n" +
                             "GetChoiceControlDisplayList 5 5\nGetCurrentChoiceIndex 5 5\nPushDcValues 5 5 A 0 Cyan,None null 01\nProcessComboDroppingDown 5 5 0\n" +
                             "GetChoiceCount 5 5\nGetChoiceControlItemsList 5 5\nGetCurrentChoiceIndex 5 5\nSetDCValIdOnControl 5 11 5 N\nGetCurrentChoiceIndex 5 11\n");
            Seq(o, "gui: SET_ITEMS ctrl:5.5 0 [Red,Green,Blue]|gui: SET_VALUE ctrl:5.5 0 G|GetChoiceCount -> 3|GetChoiceControlItemsList -> R,G,B|" +
                   "GetChoiceControlDisplayList -> Red,Green,Blue|GetCurrentChoiceIndex -> 1|gui: SET_ITEMS ctrl:5.5 0 [Cyan,None]|GetChoiceCount -> 2|" +
                   "GetChoiceControlItemsList -> Cyan,None|GetCurrentChoiceIndex -> -1|GetCurrentChoiceIndex -> 1");
        }

        [Fact]
        public void ThePersonsChoiceAndTheEnginesSuggestionSelect()
        {
            string[] o = Run("PushDcValues 5 5 A 0 Red,Green,Blue R,G,B null\nSetDCValIdOnControl 5 5 5 N\nGetSelectedIndices 5 5\nEnterControlModifyHandler 5 5\n" +
                             "EnterControlModifyHandler 5 1\nuser choose ctrl:5.5 2\nWasControlModifiedByUser 5 5\nGetSelectedIndices 5 5\nSetSuggestedValueOfChoiceCtrl 5 5 0\n" +
                             "GetSelectedIndices 5 5\nLeaveControlModifyHandler 5 5\nSetFocus 5 5 0 0 Y\nWasControlModifiedByUser 5 5\n");
            Seq(o, "GetSelectedIndices -> 1|gui: GET_SUGGESTED_VALUE ctrl:5.5 0 true|core: AddAction 1 5 5 242 2 0 false true false|WasControlModifiedByUser -> true|" +
                   "GetSelectedIndices -> 2|gui: SET_SUGGESTED_VALUE ctrl:5.5 0|GetSelectedIndices -> 0|gui: GET_SUGGESTED_VALUE ctrl:5.5 0 false|WasControlModifiedByUser -> false");
            Assert.DoesNotContain(o, l => l.StartsWith("gui: GET_SUGGESTED_VALUE ctrl:5.1"));
        }
    }
}
