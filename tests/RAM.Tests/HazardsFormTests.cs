/*
 * Drives the three grids of HazardsForm (hazards, their factors and their measures) the way a user
 * edits them, then reads the stored records back through DBHandler. Every test calls Open first,
 * which starts collecting message boxes, creates the test file, seeds measure categories 1 and 2,
 * and shows the form. Dispose then closes the form and stops the collecting, in that order. The
 * texts of the boxes shown during a test stay in boxes, so a test can check how many were raised
 * and which ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RAM.Tests
{
    using static MainWindow;

    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so these fields never
    /// carry over from one test to another.
    /// </summary>
    public class HazardsFormTests : IDisposable
    {

        /// <summary>The texts of the message boxes shown, each answered with its first button.</summary>
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// Created in Open before anything else and disposed last, so boxes raised at any point of
        /// the test are caught.
        /// </summary>
        MessageBoxes answered;
        /// <summary>
        /// Null until Open runs, and Dispose calls Close on it unconditionally, so every test has
        /// to call Open.
        /// </summary>
        HazardsForm form;

        public void Dispose()
        {
            // The form closes while the boxes are still being collected, so a box raised on
            // closing is caught too.
            form.Close();
            answered.Dispose();
        }

        void Open()
        {
            answered = new MessageBoxes(boxes);
            TestFile.Create();
            int lm;
            // The ids matter: the tests expect CategoryId 1 for "Technical" and 2 for
            // "Organisational". The lm output is not read.
            DBHandler.insertMeasureCategory(1, "ENG", "Technical", out lm);
            DBHandler.insertMeasureCategory(2, "ENG", "Organisational", out lm);
            form = new HazardsForm();
            form.Show();
        }

        /// <summary>Types into a cell as a user does: the cell becomes current, its edit begins, its value changes.</summary>
        void Type(DataGridView grid, int row, string column, string value)
        {
            // Making the cell current also makes its row current, and the tests rely on that, for
            // example when they read hazards.CurrentRow for the new hazard's id.
            grid.CurrentCell = grid[column, row];
            // The begin-edit handler is private, so it is invoked through Call with the column
            // index and row the grid would pass. Setting Value next raises the grid's
            // CellValueChanged event, and the DBHandler reads after each Type show that this is
            // where the record gets stored.
            Call(form, "DataGridView_CellBeginEdit", grid, new DataGridViewCellCancelEventArgs(grid.Columns[column].Index, row));
            grid[column, row].Value = value;
        }

        [Fact]
        public void AddsRenamesAndDeletesAHazardWithItsFactorAndMeasure()
        {
            Open();
            var hazards = Field<DataGridView>(form, "HazardsDataGrid");
            var factors = Field<DataGridView>(form, "FactorsDataGrid");
            var measures = Field<DataGridView>(form, "MeasuresDataGrid");

            // Rows.Add returns the new row's index. Once a name is typed into its ENG cell, the
            // row's HazardId cell holds the stored hazard's id.
            Type(hazards, hazards.Rows.Add(), "ENG", "Noise");
            int hazardId = (int)hazards.CurrentRow.Cells["HazardId"].Value;
            // No hazard id is passed here. The factor still lands under the current hazard, as
            // readHazardFactors(hazardId) shows below.
            Type(factors, factors.Rows.Add(), "ENG", "Loud machinery");
            // One measure row gets its category, its legislation and then its name. The assert
            // expects CategoryId 1, which comes from "Technical".
            int m = measures.Rows.Add();
            Type(measures, m, "Category", "Technical");
            Type(measures, m, "LegislationENG", "Noise directive");
            Type(measures, m, "ENG", "Ear protection");
            // What the assessment panels read
            Assert.Equal("Noise", DBHandler.readHazards("ENG").Single(h => h.HazardId == hazardId).Name);
            Assert.Equal("Loud machinery", DBHandler.readHazardFactors(hazardId, "ENG").Single().Name);
            var measure = DBHandler.readHazardMeasures(hazardId, "ENG").Single();
            Assert.Equal(new object[] { "Ear protection", 1, "Noise directive" }, new object[] { measure.Name, measure.CategoryId, measure.Legislation });

            // The second pass edits the same rows in place. Row 0 of the factor and measure grids
            // holds the entries added above, and switching to "Organisational" changes CategoryId
            // to 2.
            Type(hazards, hazards.CurrentRow.Index, "ENG", "Loud noise");
            Type(factors, 0, "ENG", "Compressor");
            Type(measures, 0, "ENG", "Ear muffs");
            Type(measures, 0, "Category", "Organisational");
            Assert.Equal("Loud noise", DBHandler.readHazards("ENG").Single(h => h.HazardId == hazardId).Name);
            Assert.Equal("Compressor", DBHandler.readHazardFactors(hazardId, "ENG").Single().Name);
            measure = DBHandler.readHazardMeasures(hazardId, "ENG").Single();
            Assert.Equal(new object[] { "Ear muffs", 2 }, new object[] { measure.Name, measure.CategoryId });

            // An emptied factor name removes the factor, and no box is shown for it.
            Type(factors, 0, "ENG", "");
            Assert.Empty(DBHandler.readHazardFactors(hazardId, "ENG"));
            Assert.Empty(boxes);
            // The delete menu asks first; the hazard's measure goes with it.
            Call(form, "MenuDeleteHandler", new ToolStripMenuItem { Tag = hazards }, EventArgs.Empty);
            Assert.Single(boxes);
            Assert.DoesNotContain(DBHandler.readHazards("ENG"), h => h.HazardId == hazardId);
            Assert.Empty(DBHandler.readAllHazardMeasures(hazardId));
        }

        /// <summary>
        /// Here the cells are typed through Edit on the grid's new row rather than on rows added in
        /// code.
        /// </summary>
        [Fact]
        public void EntriesTypedIntoTheNewRowsAndACategoryPickedInItsCellAreStored()
        {
            Open();
            var hazards = Field<DataGridView>(form, "HazardsDataGrid");
            var factors = Field<DataGridView>(form, "FactorsDataGrid");
            var measures = Field<DataGridView>(form, "MeasuresDataGrid");

            Edit(hazards, hazards.NewRowIndex, "ENG", c => c.Text = "Noise");
            // NewRowIndex is read again, after the first entry has become a row of its own. Both
            // names are stored, and they are compared in sorted order.
            Edit(hazards, hazards.NewRowIndex, "ENG", c => c.Text = "Fire");
            Assert.Equal(new[] { "Fire", "Noise" }, DBHandler.readHazards("ENG").Select(h => h.Name).OrderBy(n => n));
            // Selecting row 0 makes its hazard current, so the factor and measure typed next
            // belong to it. Which name sits in row 0 does not matter, because the id is read from
            // that same row.
            hazards.CurrentCell = hazards["ENG", 0];
            int hazardId = (int)hazards["HazardId", 0].Value;
            Edit(factors, factors.NewRowIndex, "ENG", c => c.Text = "Loud machinery");
            Edit(measures, measures.NewRowIndex, "ENG", c => c.Text = "Ear protection");
            // The category is picked through the cell's editing control as a ComboBox.
            // "Organisational" gives CategoryId 2 below.
            Edit(measures, 0, "Category", c => ((ComboBox)c).SelectedItem = "Organisational");
            Assert.Equal("Loud machinery", DBHandler.readHazardFactors(hazardId, "ENG").Single().Name);
            var measure = DBHandler.readHazardMeasures(hazardId, "ENG").Single();
            Assert.Equal(new object[] { "Ear protection", 2 }, new object[] { measure.Name, measure.CategoryId });
            Assert.Empty(boxes);
        }

        /// <summary>
        /// Once a risk assessment references the hazard, both ways of deleting it are refused: the
        /// menu and an emptied name.
        /// </summary>
        [Fact]
        public void DeletingAHazardThatAnRAUsesIsRefused()
        {
            Open();
            var hazards = Field<DataGridView>(form, "HazardsDataGrid");
            int row = hazards.Rows.Add();
            Type(hazards, row, "ENG", "Falls");
            int hazardId = (int)hazards["HazardId", row].Value;
            // An assessment of task Welding in section Workshop assesses the hazard.
            int lm = 0;
            // Nodes 2 to 4 form a system, subsystem and section chain under node 1, and the
            // assessment is placed at section 4.
            DBHandler.insertCompanyNode(2, "ENG", "Plant", 1, RAMTypes.StructureLevelType.System, out lm);
            DBHandler.insertCompanyNode(3, "ENG", "Line", 2, RAMTypes.StructureLevelType.Subsystem, out lm);
            DBHandler.insertCompanyNode(4, "ENG", "Workshop", 3, RAMTypes.StructureLevelType.Section, out lm);
            DBHandler.insertTask(1, "ENG", "Welding", out lm);
            DBHandler.insertRA(new RAMTypes.RAType(-1, 4, 0, new DateTime(2024, 3, 1), new DateTime(2025, 3, 1), "Ann", "Bob", 1, "Safety", 1, 3, "ENG"));
            // getRA fetches the assessment just inserted, and its Id is what links the hazard to
            // it. The insert has to succeed, or the refusal below would prove nothing.
            Assert.Equal(RAMTypes.RecordUpdateStateType.Successful, DBHandler.insertRAHazard(DBHandler.getRA(-1, "ENG", 4, 1).Id, hazardId, ref lm, true));

            Call(form, "MenuDeleteHandler", new ToolStripMenuItem { Tag = hazards }, EventArgs.Empty);
            // An emptied name is refused as well. The cell goes back to "Falls", and the same
            // message is raised again.
            Type(hazards, row, "ENG", "");
            Assert.Equal(new[] { Utils.AppMessage("42"), Utils.AppMessage("42") }, boxes);
            Assert.Contains(DBHandler.readHazards("ENG"), h => h.HazardId == hazardId);
            Assert.Equal("Falls", hazards["ENG", row].Value);
        }
    }
}
