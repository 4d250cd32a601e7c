using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CenterSpace.NMath.Core;
using ModelBuilder;
using ModelBuilder.Data;
using ModelBuilder.DeviceView;
using ModelBuilder.Utils;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    /// <summary>
    /// Model files as File > Save, Open and Export use them: SaveModel (plug-in compile, the binary
    /// model of Export, F750ModelFileData.Save), LoadFilePath and ExportCSV, on files in a temp
    /// folder. The Device View compile runs through the stand-in cmd.exe beside the program.
    /// </summary>
    public class ModelFileTests
    {
        static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ModelFileTests")).FullName;

        /// <summary>
        /// Specimens 1 and 2 (training rows and reference values for Brix and Acid), and specimen
        /// 3, a training row without a name or reference values.
        /// </summary>
        static F750ModelFileData Model(int specimens)
        {
            F750ModelFileData model = new F750ModelFileData();
            model.KnownValueColumns.Add(new KnownValueColumn(model, "Brix"));
            model.KnownValueColumns.Add(new KnownValueColumn(model, "Acid"));
            for (int s = 1; s <= specimens; s++)
            {
                TrainingSetRow row = new TrainingSetRow(model) { SpecimenNumber = s, Name = s < 3 ? "Grape " + s : "" };
                // The grid reads back all but the last wavelength, so that one stays 0.
                row.Spectra = Enumerable.Range(0, 306).Select(i => i < 305 ? s + i * 0.25f : 0).ToArray();
                row.SecondDerivativeSpectra = row.Spectra;
                model.TrainingSetRows.Add(row);
                if (s < 3)
                    model.KnownValueRows.Add(new KnownValueRow(model, new[] { 10 + s * 2.5f, s * 0.25f }, s));
            }
            return model;
        }

        [Fact]
        public void SaveThenOpen_KeepsRowsValuesRangesAndScreenElements()
        {
            string path = Path.Combine(Folder, "Grapes.modelBuilder");
            MainForm form = NewForm();
            F750ModelFileData model = form.currentModel = Model(2);
            foreach (KnownValueColumn column in model.KnownValueColumns)
                model.SpectraRangeRows.Add(new SpectraRangeRow(model, column.ID));
            model.SpectraRangeRows[0].SpectraRanges.Add(new SpectraRange(model.SpectraRangeRows[0]) { FirstPixel = 65, LastPixel = 255 });
            model.SpectraRangeRows[1].SpectraRanges.Add(new SpectraRange(model.SpectraRangeRows[1]) { FirstPixel = 5, LastPixel = 10 });
            model.SpectraRangeRows[1].SpectraRanges.Add(new SpectraRange(model.SpectraRangeRows[1]) { FirstPixel = 100, LastPixel = 120 });
            ScreenRule rule = new ScreenRule { Name = "Rule", Variable = ProgramVariableLabel.ProgramVariableType.Prediction1, Condition = ScreenRule.ScreenRuleConditionType.LessThan, Value = "4" };
            model.ScreenElements.AddRange(new ScreenElement[] {
                new SimulatedEnvironment { Name = "Simulated Device State", Prediction1 = "7.5" },
                new StaticTextLabel { Name = "Title", Text = "Sugar", Location = new Point(8, 8) },
                new ProgramVariableLabel { Name = "Value", Variable = ProgramVariableLabel.ProgramVariableType.Prediction1, Format = "D2", Location = new Point(8, 30), FontSize = FontType.Large },
                new RatioIndexLabel { Name = "Ratio", Formula = "(A[600] / A[900])", Prefix = "R ", Location = new Point(390, 120), Alignment = AlignmentType.Right },
                new Macro { Name = "Macro1", Location = new Point(8, 200) },
                rule });
            // Disabled while the grids are filled, as LoadBlankModel and File > Open do: the
            // training grid writes itself back to the model when rows go on an enabled form.
            form.Enabled = false;
            Call(form, "UpdateUIWithModel");
            Call(form, "RefreshScreenElementsList");
            // SaveModel shows a message box when the plug-in does not build; fail here instead.
            Assert.True((bool)Call(form, "CompileModelCode"), CompilerUtils.compilerResponse);

            Assert.True((bool)Call(form, "SaveModel", path));

            form = NewForm();
            form.Enabled = false;
            Call(form, "LoadFilePath", path);
            model = form.currentModel;

            Assert.Equal(new[] { 1, 2 }, model.TrainingSetRows.Select(r => r.SpecimenNumber));
            Assert.Equal(new[] { "Grape 1", "Grape 2" }, model.TrainingSetRows.Select(r => r.Name));
            Assert.Equal(Model(2).TrainingSetRows[1].Spectra, model.TrainingSetRows[1].Spectra.Take(306));
            // The empty absorbance and first derivative arrays are not written; they load as the
            // stored spectra, as a model from before those arrays does.
            Assert.Equal(model.TrainingSetRows[1].Spectra, model.TrainingSetRows[1].FirstDerivativeSpectra);
            Assert.Equal(new[] { "Brix", "Acid" }, model.KnownValueColumns.Select(c => c.Title));
            Assert.Equal(new[] { 12.5f, 0.25f, 15f, 0.5f }, model.KnownValueRows.SelectMany(r => r.Values.Take(2)));
            Assert.Equal("480nm - 1050nm", model.SpectraRangeRows[0].SpectraRanges.Single().Range);
            Assert.Equal(new[] { "300nm - 315nm", "585nm - 645nm" }, model.SpectraRangeRows[1].SpectraRanges.Select(r => r.Range));
            Assert.Equal(model.KnownValueColumns[1].ID, model.SpectraRangeRows[1].KnownValueID);

            // Rebuilt in the order LoadFilePath gives: rules, environment, static, variable and
            // ratio-index labels, macros.
            Assert.Equal(new[] { "Rule", "Simulated Device State", "Title", "Value", "Ratio", "Macro1" }, model.ScreenElements.Select(e => e.Name));
            Assert.Equal(ScreenRule.ScreenRuleConditionType.LessThan, ((ScreenRule)model.ScreenElements[0]).Condition);
            Assert.Equal("7.5", ((SimulatedEnvironment)model.ScreenElements[1]).Prediction1);
            Assert.Equal("Sugar", ((StaticTextLabel)model.ScreenElements[2]).Text);
            Assert.Equal("D2", ((ProgramVariableLabel)model.ScreenElements[3]).Format);
            RatioIndexLabel ratio = (RatioIndexLabel)model.ScreenElements[4];
            Assert.Equal(new object[] { "(A[600] / A[900])", "R ", new Point(390, 120), AlignmentType.Right }, new object[] { ratio.Formula, ratio.Prefix, ratio.Location, ratio.Alignment });
            Assert.Equal(new Point(8, 200), ((Macro)model.ScreenElements[5]).Location);
        }

        /// <summary>
        /// A built model as BuildModel stores it: Brix on pixels 10-13 (315-324 nm) with the best
        /// component count, Acid on pixels 12-15 (321-330 nm) with one component chosen by the user.
        /// </summary>
        [Fact]
        public void Export_WritesTheBinaryModelInItsLayout()
        {
            MainForm form = NewForm();
            F750ModelFileData model = Model(0);
            DoubleMatrix[] spectra = { new DoubleMatrix(6, 4), new DoubleMatrix(6, 4) };
            NIPALSUtils.NIPALSResults[][] results = new NIPALSUtils.NIPALSResults[2][];
            // The forms' progress handlers need a shown window; the build is not what is tested.
            Unhook();
            for (int a = 0; a < 2; a++)
            {
                double[] y = new double[6];
                for (int i = 0; i < 6; i++)
                {
                    for (int j = 0; j < 4; j++)
                        spectra[a][i, j] = Math.Sin(1.3 * i + 2.1 * j + 0.4 * i * j + a) + 2;
                    y[i] = 1 + 2 * spectra[a][i, 0] - spectra[a][i, 1 + a];
                }
                results[a] = NIPALSUtils.ExecuteNIPALS(model.KnownValueColumns[a].Title, a, new[] { 1, 2, 3, 4, 5, 6 }, new[] { "a", "b", "c", "d", "e", "f" }, spectra[a], new DoubleVector(y), 1, 2);
                foreach (NIPALSUtils.NIPALSResults r in results[a])
                    r.Wavelengths = model.ModelWavelengths.Skip(10 + 2 * a).Take(4).ToArray();
            }
            Set(form, "results", results);
            Set(form, "userSelectedPCs", new[] { -1, 1 });
            NIPALSUtils.NIPALSResults brix = results[0].Single(r => r.IsBest), acid = results[1][0];
            string path = Path.Combine(Folder, "model.bin");

            Call(form, "Export", model, path, "Grape, Brixü long model");

            BinaryReader reader = new BinaryReader(new MemoryStream(File.ReadAllBytes(path)));
            Assert.Equal(2, reader.ReadByte());
            Assert.Equal("Grape Brix long mode", new string(reader.ReadChars(reader.ReadByte())));
            Assert.Equal(2, reader.ReadByte());
            foreach (NIPALSUtils.NIPALSResults r in new[] { brix, acid })
            {
                Assert.Equal(r == brix ? "Brix" : "Acid", new string(reader.ReadChars(reader.ReadByte())));
                Assert.Equal((float)r.InterceptCoefficient, reader.ReadSingle());
            }
            // Six wavelengths, 315 to 330 nm, each with one coefficient per analyte (0 where the
            // analyte does not use it).
            Assert.Equal(6, reader.ReadInt32());
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal(model.ModelWavelengths[10 + i], reader.ReadSingle());
                Assert.Equal(i < 4 ? (float)brix.RegressionCoefficients[i] : 0, reader.ReadSingle());
                Assert.Equal(i > 1 ? (float)acid.RegressionCoefficients[i - 2] : 0, reader.ReadSingle());
            }
            // Version 2: per analyte its minimums, maximums and weights on the same six wavelengths.
            foreach (NIPALSUtils.NIPALSResults r in new[] { brix, acid })
                foreach (double[] values in new[] { r.SpectraPixelMinimums, r.SpectraPixelMaximums, r.RegressionCoefficientWeights })
                    for (int i = 0; i < 6; i++)
                    {
                        int own = r == brix ? i : i - 2;
                        Assert.Equal(own >= 0 && own < 4 ? (float)values[own] : 0, reader.ReadSingle());
                    }
            Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
        }

        [Fact]
        public void ExportCSV_WritesHeaderAndOneLinePerTrainingRow()
        {
            MainForm form = NewForm();
            F750ModelFileData model = Model(3);
            string path = Path.Combine(Folder, "export.csv");

            Call(form, "ExportCSV", model, path, "export");

            string[] lines = File.ReadAllText(path).Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Equal("Specimen, Name, Brix, Acid, " + string.Join(", ", model.ModelWavelengths), lines[0]);
            Assert.Equal("2,#2 - Grape 2, 15, 0.5, " + string.Join(", ", model.TrainingSetRows[1].Spectra), lines[2]);
            // Specimen 3 has no name and no reference values: no value or spectrum columns.
            Assert.Equal("3,Untitled", lines[3]);
            Assert.Equal(5, lines.Length);
        }

        [Fact]
        public void OpeningAFileThatIsNotAModel_ThrowsAndKeepsTheCurrentModel()
        {
            string path = Path.Combine(Folder, "notes.modelBuilder");
            File.WriteAllText(path, "These are notes, not a model.");
            MainForm form = NewForm();
            F750ModelFileData before = form.currentModel;

            TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => Call(form, "LoadFilePath", path));

            Assert.IsType<InvalidOperationException>(e.InnerException);
            Assert.Same(before, form.currentModel);
        }
    

        /// <summary>
        /// The Save dialog's file name check: a path of this machine (folders separated by its own
        /// separator) passes, a name with a diacritic is refused with a warning (closed by a timer).
        /// </summary>
        [Fact]
        public void SaveCheck_AcceptsAPathHereAndRefusesADiacritic()
        {
            MainForm form = NewForm();
            SaveFileDialog dialog = Field<SaveFileDialog>(form, "saveModelDialog");
            System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
            string warning = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, a) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray())
                {
                    warning = open.Text;
                    open.Close();
                }
            };
            timer.Start();

            dialog.FileName = Path.Combine(Folder, "Brix model-2.modelBuilder");
            Call(form, "saveModelDialog_FileOk", dialog, e);
            Assert.False(e.Cancel);
            Assert.Null(warning);

            dialog.FileName = Path.Combine(Folder, "Café.modelBuilder");
            Call(form, "saveModelDialog_FileOk", dialog, e);
            timer.Stop();
            Assert.True(e.Cancel);
            Assert.Equal(dialog.Title, warning);
        }
    }
}
