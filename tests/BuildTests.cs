using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ModelBuilder;
using ModelBuilder.Data;
using ModelBuilder.Utils;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    [Collection("NIPALSUtils")]
    public class BuildTests
    {
        // Brix follows pixels 10, 11 and 20, Acid pixels 30-32, as 1 + 2a - b + 0.5c; the other
        // pixels are noise and specimen 4, excluded, has its reference values far off.
        static readonly int[][] pixels = { new[] { 10, 11, 20 }, new[] { 30, 31, 32 } };

        static MainForm TrainedForm()
        {
            // Only this form hears the static progress event (every MainForm made subscribes).
            Unhook();
            MainForm form = new MainForm();
            IntPtr handle = form.Handle;
            F750ModelFileData model = form.currentModel;
            Random noise = new Random(3);
            foreach (string title in new[] { "Brix", "Acid" })
            {
                KnownValueColumn column = new KnownValueColumn(model, title);
                model.KnownValueColumns.Add(column);
                model.SpectraRangeRows.Add(new SpectraRangeRow(model, column.ID));
            }
            model.SpectraRangeRows[0].SpectraRanges.Add(new SpectraRange { FirstPixel = 10, LastPixel = 11 });
            model.SpectraRangeRows[0].SpectraRanges.Add(new SpectraRange { FirstPixel = 20, LastPixel = 20 });
            model.SpectraRangeRows[1].SpectraRanges.Add(new SpectraRange { FirstPixel = 30, LastPixel = 32 });
            for (int s = 1; s <= 10; s++)
            {
                float[] spectra = Enumerable.Range(0, 306).Select(j => (float)noise.NextDouble()).ToArray();
                float[] y = pixels.Select(p => s == 4 ? 1000f : 1 + 2 * spectra[p[0]] - spectra[p[1]] + 0.5f * spectra[p[2]]).ToArray();
                model.TrainingSetRows.Add(new TrainingSetRow(model) { SpecimenNumber = s, Name = "S" + s, Spectra = spectra, Exclude = s == 4 });
                model.KnownValueRows.Add(new KnownValueRow(model, y, s));
            }
            return form;
        }

        /// <summary>
        /// BuildModel as the Build worker runs it: per reference value, the included training rows
        /// over that value's spectra ranges. Wavelengths outside the ranges or the excluded
        /// specimen leaking in would spoil the fit.
        /// </summary>
        [Fact]
        public void BuildModel_FitsIncludedRowsOverEachReferenceValuesRanges()
        {
            MainForm form = TrainedForm();
            F750ModelFileData model = form.currentModel;
            var results = (NIPALSUtils.NIPALSResults[][])Call(form, "BuildModel");

            for (int k = 0; k < 2; k++)
            {
                var best = results[k].Single(r => r.IsBest);
                Assert.Equal(pixels[k].Select(p => model.ModelWavelengths[p]), best.Wavelengths);
                Assert.Equal(new[] { 1, 2, 3, 5, 6, 7, 8, 9, 10 }, best.SpecimenIDs);
                Assert.True(best.RMSEC < 1e-4);
                Assert.Equal(new[] { 2.0, -1.0, 0.5 }, best.RegressionCoefficients.ToArray().Select(b => Math.Round(b, 3)));
                // The per-component coefficients add up to the model's.
                for (int j = 0; j < 3; j++)
                    Assert.Equal(best.RegressionCoefficients[j], best.PrincipleComponentRegressionCoefficients.Sum(c => c[j]), 9);
            }
            form.Dispose();
        }

        /// <summary>
        /// The analysis tab after a build, as the Build worker hands it the results: the RMSE
        /// chart holds one point per PC count with the build's errors, and a click on a point
        /// chooses that count.
        /// </summary>
        [Fact]
        public void RmseChart_ShowsEachPcCountAndAClickChoosesIt()
        {
            MainForm form = TrainedForm();
            var results = (NIPALSUtils.NIPALSResults[][])Call(form, "BuildModel");
            // Loading reads the colour ramps the charts use.
            form.Show();
            Set(form, "results", results);
            Set(form, "userSelectedPCs", new[] { -1, -1 });
            ComboBox referenceValues = Field<ComboBox>(form, "cboAnalysisReferenceValues");
            referenceValues.Items.Clear();
            referenceValues.Items.AddRange(new[] { "Brix", "Acid" });
            referenceValues.SelectedIndex = 1;
            Field<ComboBox>(form, "cboAnalysisGraph").SelectedIndex = 1;

            Chart chart = Field<Chart>(form, "chartRMSE");
            Series rmsecv = chart.Series[2];
            Assert.Equal(results[1].Select(r => (double)(float)r.RMSECV), rmsecv.Points.Select(p => p.YValues[0]));
            Assert.Equal(Enumerable.Range(1, results[1].Length).Select(pc => (double)pc), rmsecv.Points.Select(p => p.XValue));

            int chosen = results[1].Single(r => r.IsBest).PrincipleComponents == 1 ? 2 : 1;
            DataPoint point = rmsecv.Points[chosen - 1];
            int x = (int)chart.ChartAreas[0].AxisX.ValueToPixelPosition(point.XValue);
            int y = (int)chart.ChartAreas[0].AxisY.ValueToPixelPosition(point.YValues[0]);
            Call(form, "chartPCGraphsCommon_MouseDown", chart, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            Assert.Equal(new[] { -1, chosen }, Field<int[]>(form, "userSelectedPCs"));

            // On the scores plot, the pointer on a point names its specimen in the title too.
            Field<ComboBox>(form, "cboAnalysisGraph").SelectedIndex = 6;
            Chart scores = Field<Chart>(form, "chartScores");
            point = scores.Series[0].Points[0];
            x = (int)scores.ChartAreas[0].AxisX.ValueToPixelPosition(point.XValue);
            y = (int)scores.ChartAreas[0].AxisY.ValueToPixelPosition(point.YValues[0]);
            Call(form, "chartScores_MouseMove", scores, new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            Assert.StartsWith("Specimen #1 (S1) \n", form.Text);
            form.Dispose();
        }
    }
}
