using System;
using System.Linq;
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
        /// <summary>
        /// BuildModel as the Build worker runs it: per reference value, the included training rows
        /// over that value's spectra ranges. Wavelengths outside the ranges are noise and the
        /// excluded specimen's reference value is far off, so either one leaking in spoils the fit.
        /// </summary>
        [Fact]
        public void BuildModel_FitsIncludedRowsOverEachReferenceValuesRanges()
        {
            // Only this form hears the static progress event (every MainForm made subscribes).
            Unhook();
            MainForm form = new MainForm();
            IntPtr handle = form.Handle;
            F750ModelFileData model = form.currentModel;
            Random noise = new Random(3);
            int[][] pixels = { new[] { 10, 11, 20 }, new[] { 30, 31, 32 } };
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
    }
}
