using System.Linq;
using System.Windows.Forms;
using ModelBuilder;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    /// <summary>
    /// The Training Set grid as the window shows it (SetupTrainingSetGrid has run at start):
    /// ApplyTrainingSetGridChanges reads it back into the model and the Exclude tick goes through
    /// gridTrainingSet_CellClick.
    /// </summary>
    public class TrainingSetGridTests
    {
        [Fact]
        public void ExcludeTick_MarksTheRowAndTheNewRowTakesItWithoutError()
        {
            MainForm form = NewForm();
            form.Show();
            Application.DoEvents();
            DataGridView grid = Field<DataGridView>(form, "gridTrainingSet");
            int typed = grid.Rows.Add();
            grid.Rows[typed].Cells[1].Value = "3";
            grid.Rows[typed].Cells[2].Value = "Grape";

            // A row typed in, whose Exclude cell was never ticked, reads as not excluded.
            Call(form, "ApplyTrainingSetGridChanges");
            Assert.False(form.currentModel.TrainingSetRows.Single().Exclude);

            // Shown again from the model, as after an import.
            Call(form, "UpdateUIWithModel");
            int row = grid.Rows.Cast<DataGridViewRow>().Single(r => !r.IsNewRow).Index;
            foreach (bool exclude in new[] { true, false })
            {
                grid.CurrentCell = grid.Rows[row].Cells[0];
                Call(form, "gridTrainingSet_CellClick", grid, new DataGridViewCellEventArgs(0, row));
                Assert.Equal(exclude, form.currentModel.TrainingSetRows.Single().Exclude);
            }

            // The new (*) row holds no specimen, so its tick adds nothing to the model.
            grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
            Call(form, "gridTrainingSet_CellClick", grid, new DataGridViewCellEventArgs(0, grid.NewRowIndex));
            Assert.Single(form.currentModel.TrainingSetRows);
            form.Close();
        }
    }
}
