using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DeviceDataLibrary;
using ModelBuilder;
using ModelBuilder.Data;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    /// <summary>
    /// The Training Set grid as the window shows it (SetupTrainingSetGrid has run at start):
    /// ApplyTrainingSetGridChanges reads it back into the model and the Exclude tick goes through
    /// gridTrainingSet_CellClick; and the spectra graph drawn from it.
    /// </summary>
    [Collection("DeviceDataLibrary statics")]
    public class TrainingSetGridTests
    {
        static MainForm ShownForm(out DataGridView grid)
        {
            MainForm form = NewForm();
            form.Show();
            Application.DoEvents();
            grid = Field<DataGridView>(form, "gridTrainingSet");
            return form;
        }

        /// <summary>
        /// Clicks the grid as the mouse does: Mono raises CellClick on the press and toggles the
        /// check box's editor on the click that follows.
        /// </summary>
        static void MouseClick(DataGridView grid, int column, int row)
        {
            Rectangle cell = grid.GetCellDisplayRectangle(column, row, false);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            foreach (string on in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(DataGridView).GetMethod(on, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { e });
        }

        [Fact]
        public void UntickByMouseStaysUntickedWhenTheGridIsReadBack()
        {
            MainForm form = ShownForm(out DataGridView grid);
            float[] spectra = Enumerable.Range(1, form.currentModel.ModelWavelengths.Length).Select(i => (float)i).Concat(new float[2]).ToArray();
            form.currentModel.TrainingSetRows.Add(new TrainingSetRow(form.currentModel) { SpecimenNumber = 1, Name = "Grape", Spectra = spectra, Exclude = true });
            ShowModel(form);

            MouseClick(grid, 0, 0);
            grid.EndEdit();
            Assert.Equal(false, grid.Rows[0].Cells[0].Value);
            Call(form, "ApplyTrainingSetGridChanges");
            Assert.False(form.currentModel.TrainingSetRows.Single().Exclude);
            // Every wavelength's cell is read back, the last one too, into an array as long as an
            // import makes it.
            Assert.Equal(spectra, form.currentModel.TrainingSetRows.Single().Spectra);
            Assert.False(Field<bool>(form, "trainingSetGridChanged"));

            // A value edited in place marks the grid as changed.
            grid[4, 0].Value = "7";
            Call(form, "ApplyTrainingSetGridChanges");
            Assert.True(Field<bool>(form, "trainingSetGridChanged"));
            form.Close();
        }

        [Fact]
        public void TextThatIsNoNumberIsRefusedInASpectrumCell()
        {
            MainForm form = ShownForm(out DataGridView grid);
            grid.CurrentCell = grid[3, 0];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "abc";
            grid.NotifyCurrentCellDirty(true);
            Assert.False(grid.EndEdit());
            grid.CancelEdit();
            Assert.NotEqual("abc", grid[3, 0].Value);
            form.Close();
        }

        /// <summary>
        /// Ctrl+click on the spectra graph selects the row of the curve under the pointer, not of
        /// a curve whose area under it holds the point.
        /// </summary>
        [Fact]
        public void CtrlClickOnACurveSelectsItsRow()
        {
            MainForm form = ShownForm(out DataGridView grid);
            string dir = Path.Combine(Path.GetTempPath(), "curve" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string[] files = new[] { 1f, 2f, 3f }.Select(level => MeasurementFiles.Write(Path.Combine(dir, level + ".f750dat"), "Grape", 300f, 285, Enumerable.Repeat(level, 306).ToArray())).ToArray();
            form.currentModel.ImportTrainingSetV2(ExportDataUtils.ExportType.AbsorbanceSpectra, true, files, true, false, 0, 0);
            Directory.Delete(dir, true);
            ShowModel(form);
            form.RenderSpectraGraph();
            MultitouchCanvas graph = Field<MultitouchCanvas>(form, "picSpectraGraph");
            float[] minMax = (float[])Call(form, "getPointsMinMax");
            PointF[] curve = (PointF[])Call(form, "getPointsFromValues", (float)(graph.BackgroundImage.Width * graph.Zoom), minMax[0], minMax[1], (float)(graph.BackgroundImage.Height * graph.Zoom), form.currentModel.TrainingSetRows[0].Spectra);
            PointF on = curve[150];

            FieldInfo keys = Type.GetType("System.Windows.Forms.X11Keyboard, System.Windows.Forms").GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic);
            byte[] state = (byte[])keys.GetValue(Type.GetType("System.Windows.Forms.XplatUIX11, System.Windows.Forms").GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            state[0x11] = 0x80;
            try
            {
                Call(form, "picSpectraGraph_MouseUp", graph, new MouseEventArgs(MouseButtons.Left, 1, (int)Math.Round(on.X + graph.currentX * graph.Zoom), (int)Math.Round(on.Y + graph.currentY * graph.Zoom), 0));
            }
            finally { state[0x11] = 0; }
            Assert.Equal(new[] { 0 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));
            form.Close();
        }

        /// <summary>
        /// A wavelength picked from the Spectra Window lists redraws the graph; one set from code
        /// does not.
        /// </summary>
        [Fact]
        public void PickingTheEndWavelengthRedrawsTheGraph()
        {
            MainForm form = ShownForm(out DataGridView grid);
            MultitouchCanvas graph = Field<MultitouchCanvas>(form, "picSpectraGraph");
            ToolStripComboBox end = Field<ToolStripComboBox>(form, "lstEndWavelength");
            Image before = graph.BackgroundImage;
            end.SelectedIndex = 1;
            Assert.Same(before, graph.BackgroundImage);

            end.DroppedDown = true;
            end.SelectedIndex = 7;
            end.DroppedDown = false;
            Assert.NotSame(before, graph.BackgroundImage);
            form.Close();
        }

        [Fact]
        public void ExcludeTick_MarksTheRowAndTheNewRowTakesItWithoutError()
        {
            MainForm form = ShownForm(out DataGridView grid);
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
