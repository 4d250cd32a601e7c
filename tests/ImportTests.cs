using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DeviceDataLibrary;
using ModelBuilder;
using ModelBuilder.Data;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    /// <summary>
    /// The Import buttons of the Training Set and Reference Values tabs and the Transform menu, on
    /// files written here: F750ModelFileData does the reading, MainForm shows the result.
    /// </summary>
    [Collection("DeviceDataLibrary statics")]
    public class ImportTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "imp" + Guid.NewGuid().ToString("N"));

        public ImportTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// A training set before version 3: version 2, a two-byte specimen count, then three
        /// records per specimen 16383 bytes apart. Record k holds version, 1601-based ticks, a
        /// name, temperature, colour, first wavelength 300, 301 values, four floats, 10240 bytes
        /// and 4 bytes per value of header, then values k * 1000 + i. Blank specimens stay zero.
        /// </summary>
        string WritePre3TrainingSet(params bool[] blankSpecimens)
        {
            return WritePre3TrainingSet(-1, blankSpecimens);
        }

        /// <summary>
        /// As above, with record alertRecord one byte later and the byte before it nonzero, so its
        /// version byte (2) is at byte 2 of the record read.
        /// </summary>
        string WritePre3TrainingSet(int alertRecord, params bool[] blankSpecimens)
        {
            byte[] file = new byte[3 + blankSpecimens.Length * 3 * 16383];
            file[0] = 2;
            BitConverter.GetBytes((ushort)blankSpecimens.Length).CopyTo(file, 1);
            for (int k = 0; k < blankSpecimens.Length * 3; k++)
            {
                if (blankSpecimens[k / 3]) continue;
                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                w.Write((byte)2); w.Write(MeasurementFiles.Created.Ticks - new DateTime(1601, 1, 1).Ticks);
                w.Write((byte)3); w.Write(Encoding.ASCII.GetBytes("Set"));
                w.Write((ushort)22); w.Write((ushort)1); w.Write((ushort)300); w.Write((ushort)301);
                w.Write(300f); w.Write(3f); w.Write(0f); w.Write(0f);
                w.Write(new byte[10240 + 4 * 301]);
                for (int i = 0; i < 301; i++) w.Write(k * 1000f + i);
                w.Flush();
                ms.ToArray().CopyTo(file, 3 + k * 16383 + (k == alertRecord ? 1 : 0));
                if (k == alertRecord) file[2 + k * 16383] = 7;
            }
            string path = Path.Combine(dir, "old.f750ts");
            File.WriteAllBytes(path, file);
            return path;
        }

        [Fact]
        public void Pre3TrainingSetCountsEmptyRecordsAndImportsThreeRowsPerSpecimen()
        {
            string path = WritePre3TrainingSet(false, true);
            F750ModelFileData model = new F750ModelFileData();

            Assert.Equal(3, model.GetEmptyTrainingSetRowCount(path));

            model.ImportTrainingSet(path, true, true, 0, 10);
            Assert.Equal(new[] { "Min Temp", "Mid Temp", "Max Temp" }, model.TrainingSetRows.Select(r => r.Name));
            Assert.All(model.TrainingSetRows, r => Assert.Equal(11, r.SpecimenNumber));
            TrainingSetRow mid = model.TrainingSetRows[1];
            // 300 nm is index 5; indices below 20 (345 nm) are zeroed, 1200 nm is index 305.
            Assert.Equal(0f, mid.Spectra[19]);
            Assert.Equal(1015f, mid.Spectra[20]);
            Assert.Equal(1300f, mid.Spectra[305]);
            Assert.Equal(mid.Spectra, mid.SecondDerivativeSpectra);
            Assert.NotSame(mid.Spectra, mid.AbsorbanceSpectra);

            // Kept when the user declines: the blank specimen's rows come in all zero.
            model.ImportTrainingSet(path, true, false, 0, 0);
            Assert.Equal(6, model.TrainingSetRows.Count);
            Assert.Equal(2, model.TrainingSetRows[5].SpecimenNumber);
            Assert.All(model.TrainingSetRows[5].Spectra, v => Assert.Equal(0f, v));

            // A later record in that layout is read from the same start as the first record.
            model.ImportTrainingSet(WritePre3TrainingSet(2, false), true, false, 0, 0);
            Assert.Equal(2015f, model.TrainingSetRows[2].Spectra[20]);
        }

        [Fact]
        public void MeasurementsAndVersion3TrainingSetsFillTheChosenTransform()
        {
            string meas = MeasurementFiles.Write(Path.Combine(dir, "mango.f750dat"), "Mango", 300f, 300, 1f, 2f, 3f);
            F750ModelFileData model = new F750ModelFileData();

            // A single measurement keeps specimen number 0 whatever the number to start from.
            model.ImportTrainingSetV2(ExportDataUtils.ExportType.FirstDerivativeAbsorbanceSpectra, true, new[] { meas }, true, false, 1, 5);
            TrainingSetRow row = model.TrainingSetRows.Single();
            Assert.Equal("mango.f750dat", row.Name);
            Assert.Equal(0, row.SpecimenNumber);
            Assert.Same(row.FirstDerivativeSpectra, row.Spectra);
            Assert.Equal(new[] { 0f, 10f, 20f, 30f, 0f }, row.Spectra.Skip(4).Take(5));
            Assert.Equal(new[] { 1f, 2f, 3f }, row.AbsorbanceSpectra.Skip(5).Take(3));
            Assert.Equal(new[] { -1f, -2f, -3f }, row.SecondDerivativeSpectra.Skip(5).Take(3));

            string ts = MeasurementFiles.WriteTrainingSet(Path.Combine(dir, "new.f750ts"), 3, 300f, 300f, 300f, 300f, 300f, 300f);
            // Appended with specimen numbers counted on from the highest one there, here 2.
            model.ImportTrainingSetV2(ExportDataUtils.ExportType.AbsorbanceSpectra, false, new[] { ts }, false, false, 0, 2);
            Assert.Equal(7, model.TrainingSetRows.Count);
            Assert.Equal(new[] { "Min Temp", "Mid Temp", "Max Temp", "Min Temp", "Mid Temp", "Max Temp" }, model.TrainingSetRows.Skip(1).Select(r => r.Name));
            Assert.Equal(new[] { 3, 3, 3, 4, 4, 4 }, model.TrainingSetRows.Skip(1).Select(r => r.SpecimenNumber));
            Assert.Equal(new[] { 0f, 1f, 2f, 3f, 4f, 5f }, model.TrainingSetRows.Skip(1).Select(r => r.Spectra[5]));
        }

        [Fact]
        public void ReferenceValuesFillTheModelAndTheGrid()
        {
            string csv = Path.Combine(dir, "ref.csv");
            File.WriteAllText(csv, "Specimen #,Dry Matter,TSS\n7,3.1,5.6\n8,3.5,x\n");
            MainForm form = new MainForm();
            form.currentModel.ImportReferenceValues(csv, true, true);

            Assert.Equal(new[] { "Dry Matter", "TSS" }, form.currentModel.KnownValueColumns.Select(c => c.Title));
            // Specimens are numbered in file order; a value that does not parse becomes 0.
            Assert.Equal(new[] { 1, 2 }, form.currentModel.KnownValueRows.Select(r => r.SpecimenNumber));
            Assert.Equal(new[] { 3.5f, 0f }, form.currentModel.KnownValueRows[1].Values);

            // Appended, a header adds the columns it newly names after those there, and each
            // value lands under its own header's column; the others stay empty.
            File.WriteAllText(csv, "Specimen #,pH\n9,3.2\n");
            Assert.True(Task.Run(() => form.currentModel.ImportReferenceValues(csv, false, true)).Wait(20000));
            File.WriteAllText(csv, "Specimen #,TSS,Dry Matter\n9,6,4\n");
            form.currentModel.ImportReferenceValues(csv, false, true);
            Assert.Equal(new[] { "Dry Matter", "TSS", "pH" }, form.currentModel.KnownValueColumns.Select(c => c.Title));
            Assert.Equal(new[] { float.NaN, float.NaN, 3.2f }, form.currentModel.KnownValueRows[2].Values);
            Assert.Equal(new[] { 4f, 6f, float.NaN }, form.currentModel.KnownValueRows[3].Values);

            // Without a header the columns get numbered names.
            File.WriteAllText(csv, "1,4\n2,5\n");
            form.currentModel.ImportReferenceValues(csv, true, false);
            Assert.Equal("Reference Value #1", form.currentModel.KnownValueColumns.Single().Title);

            // Shown, read back (rows then carry a value per grid column) and shown again.
            Call(form, "SyncReferenceValuesGridWithModel");
            Call(form, "ApplyReferenceValueGridChanges");
            Call(form, "SyncReferenceValuesGridWithModel");
            DataGridView grid = Field<DataGridView>(form, "gridReferenceValues");
            Assert.Equal("4.00", grid.Rows[0].Cells[1].Value);
            Assert.Equal("2", grid.Rows[1].Cells[0].Value);
            form.Dispose();
        }

        [Fact]
        public void AReferenceValueTheFileLeavesOutStaysBlankThroughTheGrid()
        {
            string csv = Path.Combine(dir, "ref.csv");
            File.WriteAllText(csv, "Specimen #,Brix,Acid\n1,3,4\n2,5\n");
            MainForm form = new MainForm();
            form.currentModel.ImportReferenceValues(csv, true, true);
            Call(form, "SyncReferenceValuesGridWithModel");
            Call(form, "ApplyReferenceValueGridChanges");
            Assert.True(float.IsNaN(form.currentModel.KnownValueRows[1].Values[1]));

            // Read back, a row holds no value past the grid's columns that columns added later
            // would show.
            File.WriteAllText(csv, "Specimen #,pH,Moisture\n3,7,80\n");
            form.currentModel.ImportReferenceValues(csv, false, true);
            Assert.DoesNotContain(0f, form.currentModel.KnownValueRows[0].Values.Skip(2));
            form.Dispose();
        }

        [Fact]
        public void TypingIntoTheSpareReferenceValueColumnOfTheNewRowAddsAColumn()
        {
            string csv = Path.Combine(dir, "ref.csv");
            File.WriteAllText(csv, "Specimen #,Brix\n1,3.1\n");
            MainForm form = new MainForm();
            form.currentModel.ImportReferenceValues(csv, true, true);
            Call(form, "SyncReferenceValuesGridWithModel");
            DataGridView grid = Field<DataGridView>(form, "gridReferenceValues");
            Assert.NotEqual(IntPtr.Zero, grid.Handle);

            grid.CurrentCell = grid[2, grid.NewRowIndex];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "4.5";
            grid.NotifyCurrentCellDirty(true);
            grid.EndEdit();
            // The column is added by the FixColumns that CellEndEdit posts; every row, the new
            // (*) row too, needs a cell for it or painting the grid throws.
            Application.DoEvents();
            Assert.Equal(4, grid.Columns.Count);
            Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(4, r.Cells.Count));
            form.Dispose();
        }

        [Fact]
        public void TransformSwitchesEveryRowsSpectra()
        {
            string meas = MeasurementFiles.Write(Path.Combine(dir, "a.f750dat"), "Mango", 300f, 300, 1f, 2f, 3f);
            MainForm form = new MainForm();
            // An import first pushes the grid into the model; a new form's row has an empty Exclude cell.
            Call(form, "UpdateModelWithUI");
            form.currentModel.ImportTrainingSetV2(ExportDataUtils.ExportType.SecondDerivativeAbsorbanceSpectra, true, new[] { meas, meas }, true, false, 2, 0);
            // As after an import: the grid is rebuilt while the form is disabled.
            ShowModel(form);

            Call(form, "mnuTransformSpectra_Click", Field<ToolStripMenuItem>(form, "mnuTransform1DA"), null);
            Assert.Equal("FirstDerivative", form.currentModel.CurrentSpectraType);
            Assert.Equal(2, form.currentModel.TrainingSetRows.Count);
            Assert.All(form.currentModel.TrainingSetRows, r => Assert.Equal(new[] { 10f, 20f, 30f }, r.Spectra.Skip(5).Take(3)));

            Call(form, "mnuTransformSpectra_Click", Field<ToolStripMenuItem>(form, "mnuTransformABS"), null);
            Assert.Equal("Absorbance", form.currentModel.CurrentSpectraType);
            Assert.All(form.currentModel.TrainingSetRows, r => Assert.Equal(new[] { 1f, 2f, 3f }, r.Spectra.Skip(5).Take(3)));
            form.Dispose();
        }
    }
}
