/*
 * Checks table handling on task 2, whose form has five rows and a table with two columns, plus a
 * text control outside the table. Run opens the main task and task 2's form, asserts that the
 * initial row count of 5 was sent, and then keeps only the lines after the form opened, without
 * the "-> done" results. Each test feeds table handlers to form 2 and compares the remaining gui
 * lines and answers.
 */
using System.Linq;
using Xunit;

namespace com.torrimex.rte.tests
{
    public class TableTests
    {
        // task 2: a table (1) of two columns (2, 4) with a control on a field each (3, 5); control 6 is outside the table
        const string Xml = "<xml><task id=\"2\"><field name=\"Item\" default=\"new\"/><field name=\"Qty\" type=\"N\" default=\"1\"/>" +
            "<form rows=\"5\"><control type=\"table\"/><control type=\"column\" parent=\"1\"/><control type=\"text\" field=\"1\" parent=\"2\"/>" +
            "<control type=\"column\" parent=\"1\" visible=\"{0}\"/><control type=\"text\" field=\"2\" parent=\"4\"/><control type=\"text\" field=\"2\"/></form></task></xml>";

        /// <summary>the lines after the task's form opened with a page of rows, less the plain "-> done" ones</summary>
        static string[] Run(string script, string column4Visible = "Y")
        {
            // Task 1 has no form, so the table form 2 is the only form the script opens.
            string[] output = App.Run("OnContextCreation 1 N\nSetCurrentContextID 1\nOpenTask 1 @m.xml 0 0\nOpenTask 1 @t.xml 1 1\nOpenForm 2 0 0\n" + script,
                "m.xml", "<xml><task id=\"1\" main=\"Y\"/></xml>", "t.xml", string.Format(Xml, column4Visible));
            Assert.Contains("gui: SET_TABLE_ITEMS_COUNT ctrl:2.1 5 true", output);
            // Lines up to "OpenForm -> done" are skipped, and that result line is itself dropped
            // by the Where clause.
            return output.SkipWhile(l => l != "OpenForm -> done").Where(l => !l.EndsWith("-> done")).ToArray();
        }

        [Fact]
        public void DisplayRowShowsTheEngineValuesAndRepeatableOnlyOnlyTheTables()
        {
            // Control 6 lies outside the table, so its value goes to row 0 rather than row 1. With
            // the third word Y, only table controls are sent, so 6=77 on the second call produces
            // no line.
            Assert.Equal(new[] { "gui: SET_VALUE ctrl:2.3 1 Pears", "gui: SET_VALUE ctrl:2.5 1 20", "gui: SET_VALUE ctrl:2.6 0 55", "gui: SET_VALUE ctrl:2.3 2 Plums" },
                Run("DisplayRow 2 1 N \"3=Pears;5=20;6=55\"\nDisplayRow 2 2 Y \"3=Plums;6=77\"\n"));
        }

        [Fact]
        public void SetRowToDefaultValuesShowsTheFieldsDefaultsOnTheRow()
        {
            // Row 3 gets each field's default, "new" for Item and 1 for Qty.
            Assert.Equal(new[] { "gui: SET_VALUE ctrl:2.3 3 new", "gui: SET_VALUE ctrl:2.5 3 1" }, Run("SetRowToDefaultValues 2 3\n"));
        }

        [Fact]
        public void HidingARowClearsItsTagDataWithTheAccessTestAndIsCounted()
        {
            // Hiding row 4 without the access test sends only the visibility change. With
            // AccessTest Y, hiding row 3 clears the row first. The hidden count goes from 2 to 1
            // when row 3 is shown again.
            Assert.Equal(new[] { "gui: SET_ROW_VISIBLE ctrl:2.1 4 false", "gui: CLEAR_ROW ctrl:2.1 3", "gui: SET_ROW_VISIBLE ctrl:2.1 3 false", "GetHiddenRowsCountInTable -> 2",
                                 "gui: SET_ROW_VISIBLE ctrl:2.1 3 true", "GetHiddenRowsCountInTable -> 1" },
                Run("SetTableRowVisibility 2 4 N\nset AccessTest Y\nSetTableRowVisibility 2 3 N\nGetHiddenRowsCountInTable 2\nSetTableRowVisibility 2 3 Y\nGetHiddenRowsCountInTable 2\n"));
        }

        [Fact]
        public void TheEngineSetsTheNumberOfRowsAlsoOnAnOrphanForm()
        {
            // After CloseTask leaves form 2 behind as an orphan, setting 4 rows still reaches its
            // table, with the same false flag as before.
            string[] output = Run("GetNumberOfRowsInTable 2\nSetNumberOfRowsInTable 2 3\nGetNumberOfRowsInTable 2\nCloseTask 2 Y 1 N\nSetNumberOfRowsInTable 2 4\n");
            Assert.Equal(new[] { "GetNumberOfRowsInTable -> 5", "gui: SET_TABLE_ITEMS_COUNT ctrl:2.1 3 false", "GetNumberOfRowsInTable -> 3" }, output.Take(3));
            Assert.Contains("gui: SET_TABLE_ITEMS_COUNT ctrl:2.1 4 false", output);
        }

        [Fact]
        public void RowsAreSelectedOrNoneAndMarkedAndTheHighlightStateSent()
        {
            // Row -1 is sent as "none", and each selection is followed by a refresh with false.
            Assert.Equal(new[] { "gui: SELECT_ROW ctrl:2.1 1 false", "gui: REFRESH_TABLE ctrl:2.1 false", "gui: SELECT_ROW ctrl:2.1 none false",
                                 "gui: REFRESH_TABLE ctrl:2.1 false", "gui: MARK_ROW ctrl:2.1 2 true", "gui: SET_ACTIVE_ROW_STATE ctrl:2.1 false" },
                Run("SelectRow 2 1\nSelectRow 2 -1\nSetMultiMarkState 2 2 Y\nSetActiveRowState 2 N\n"));
        }

        [Fact]
        public void TheTableIsClearedRefreshedAndItsPaintSuspended()
        {
            Assert.Equal(new[] { "gui: CLEAR_TABLE ctrl:2.1", "gui: REFRESH_TABLE ctrl:2.1 true", "gui: SUSPEND_PAINT ctrl:2.1", "gui: RESUME_PAINT ctrl:2.1" },
                Run("ClearTable 2\nRefreshTable 2 Y\nSuspendPaint 2 1\nResumePaint 2 1\n"));
        }

        [Fact]
        public void ScrollingMovesRowsAndTogglesTheColourOnAnOddScrollFromTheFirstRow()
        {
            // The trace runs as follows. Scrolling by 1 from row 0 toggles the alternate colour,
            // inserts one row at 0 and removes one at 5, and the hidden count drops to 0.
            // Scrolling by -1 from row 1 removes at 1 and inserts at 4 without a toggle. Scrolling
            // by 2 from row 1 inserts two at 1 and removes two at 5, again without a toggle.
            Assert.Equal(new[] { "gui: SET_ROW_VISIBLE ctrl:2.1 4 false", "gui: TOGGLE_ALTERNATE_COLOR_FOR_FIRST_ROW ctrl:2.1", "gui: INSERT_ROWS ctrl:2.1 0 1 false",
                                 "gui: REMOVE_ROWS ctrl:2.1 5 1 false", "gui: REFRESH_TABLE ctrl:2.1 true", "GetHiddenRowsCountInTable -> 0",
                                 "gui: REMOVE_ROWS ctrl:2.1 1 1 false", "gui: INSERT_ROWS ctrl:2.1 4 1 false", "gui: REFRESH_TABLE ctrl:2.1 true",
                                 "gui: INSERT_ROWS ctrl:2.1 1 2 false", "gui: REMOVE_ROWS ctrl:2.1 5 2 false", "gui: REFRESH_TABLE ctrl:2.1 true" },
                Run("SetTableRowVisibility 2 4 N\nScrollTable 2 0 1 Y N\nGetHiddenRowsCountInTable 2\nScrollTable 2 1 -1 Y N\nScrollTable 2 1 2 Y N\n"));
        }

        [Fact]
        public void TheScrollbarGetsOnlyChangedValuesAndItsPageSize()
        {
            // Each repeated value sends nothing the second time, while the page size is sent once.
            Assert.Equal(new[] { "gui: SET_VSCROLL_THUMB_POS ctrl:2.1 3", "gui: SET_VIRTUAL_ITEMS_COUNT ctrl:2.1 40", "gui: SET_VSCROLL_PAGE_SIZE ctrl:2.1 5" },
                Run("SetVScrollThumbPos 2 3\nSetVScrollThumbPos 2 3\nSetMaxVScrollValue 2 40\nSetMaxVScrollValue 2 40\nSetVScrollPageSize 2 5\n"));
        }

        [Fact]
        public void TheSortMarkGoesOnlyToAVisibleColumnOfAControlWithAField()
        {
            // 3: in a visible column; 5: in a hidden column; 2: a column (no field); 6: in no column
            string[] output = Run("SetColumnSortMark 2 3 1\nSetColumnSortMark 2 5 1\nSetColumnSortMark 2 2 1\nSetColumnSortMark 2 6 1\n", "N");
            // Only control 3 gets the mark, and it is sent on its column control 2.2, not on the
            // control itself.
            Assert.Equal(new[] { "gui: FORM_SET_COLUMN_SORT_MARK ctrl:2.2 1 false" }, output.Where(l => l.Contains("SORT_MARK")));
        }

        [Fact]
        public void TheDataViewControlLoadsInsertsComputesRejectsAndDeletesRows()
        {
            // Each insert takes its position from DVControlPosition and its values from the
            // current fields. A, 1 at 101 and B, 1 at 102 make the load end with 2 rows. Computing
            // Qty sends 9 to row 1, and rejecting 102 restores 1. Deleting row 0 leaves 102 at
            // index 0. C is inserted with Qty still 9. When both rows are deleted, the answer is
            // nextPosIsn=0 and nextRowIdx=-1.
            string[] output = Run("InitiateLoadingDataTable 2\nset Field.2.1 A\nset Field.2.2 1\nset DVControlPosition.2 101\nInsertRowInDataViewControl 2\n" +
                "set Field.2.1 B\nset DVControlPosition.2 102\nInsertRowInDataViewControl 2\nTerminateLoadingDataTable 2\n" +
                "set Field.2.2 9\nComputeAndRefreshDataViewColumnValue 2 2\nRejectDataViewControlChanges 2 102 2\nDeleteRowFromDataViewControl 2 0 0 0\n" +
                "set Field.2.1 C\nset DVControlPosition.2 103\nInsertRowInDataViewControl 2\nDeleteRowFromDataViewControl 2 1 0 0\nDeleteRowFromDataViewControl 2 0 0 0\n");
            Assert.Equal(new[] { "gui: DV_LOAD_BEGIN form:2 [pos,Item,Qty]", "gui: DV_INSERT_ROW form:2 0 [101,A,1]", "InsertRowInDataViewControl -> 101",
                                 "gui: DV_INSERT_ROW form:2 1 [102,B,1]", "InsertRowInDataViewControl -> 102", "gui: DV_LOAD_END form:2 2",
                                 "gui: DV_SET_VALUE form:2 1 Qty 9", "gui: DV_SET_VALUE form:2 1 Qty 1", "gui: DV_DELETE_ROW form:2 0", "DeleteRowFromDataViewControl -> done nextPosIsn=102 nextRowIdx=0",
                                 "gui: DV_INSERT_ROW form:2 1 [103,C,9]", "InsertRowInDataViewControl -> 103",
                                 "gui: DV_DELETE_ROW form:2 1", "DeleteRowFromDataViewControl -> done nextPosIsn=102 nextRowIdx=0",
                                 "gui: DV_DELETE_ROW form:2 0", "DeleteRowFromDataViewControl -> done nextPosIsn=0 nextRowIdx=-1" }, output);
        }
    }
}
