/*
 * Checks how ShiftsForm's grid turns edits into changes to the file. Two shifts are typed into the
 * new row and saved, and clearing both names deletes them with no message box. The delete menu
 * then asks for confirmation and removes a row whose shift is already gone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace RAM.Tests
{
    using static MainWindow;

    public class ShiftsFormTests
    {
        [Fact]
        public void NamesClearedInTwoRowsAreDeletedAndAClearedRowIsRemoved()
        {
            TestFile.Create();
            var boxes = new List<string>();
            // MessageBoxes answers any box with its first button and records its text, so an empty
            // list proves that no box appeared.
            using (new MessageBoxes(boxes))
            using (var form = new ShiftsForm())
            {
                form.Show();
                var grid = Field<DataGridView>(form, "ShiftsDataGrid");
                // Each edit goes into the grid's new row, so every name becomes a new shift.
                Edit(grid, grid.NewRowIndex, "ENG", c => c.Text = "Day");
                Edit(grid, grid.NewRowIndex, "ENG", c => c.Text = "Night");
                Assert.Equal(2, DBHandler.readShifts("ENG").Count);

                // The second cleared name is no duplicate of the first.
                Edit(grid, 0, "ENG", c => c.Text = "");
                // Deleting the first cleared row leaves the second's empty name, which is not a
                // duplicate and is deleted as well.
                Edit(grid, 1, "ENG", c => c.Text = "");
                Assert.Empty(DBHandler.readShifts("ENG"));
                Assert.Empty(boxes);

                // The delete menu asks first, and removes the row whose name is gone.
                grid.CurrentCell = grid["ENG", 0];
                Call(form, "MenuDeleteHandler", null, EventArgs.Empty);
                // The single recorded text is message 30; answering it with the first button lets
                // the delete go ahead.
                Assert.Equal(new[] { Utils.AppMessage("30") }, boxes);
                // The new-row placeholder is left out of the count when the grid allows adding
                // rows.
                Assert.Equal(1, grid.Rows.Count - (grid.AllowUserToAddRows ? 1 : 0));
            }
        }
    }
}
