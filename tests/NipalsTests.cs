/*
 * Checks the NIPALS model builder on twelve made-up specimens whose reference value is an exact
 * linear function of three wavelengths. Build makes the data and runs ExecuteNIPALS. The tests
 * then check which model is picked as best, how each component count's errors follow from its own
 * fit, what happens to counts the data cannot carry, and how cancelling works.
 */
using System;
using System.Linq;
using CenterSpace.NMath.Core;
using ModelBuilder.Utils;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one after another; NIPALSUtils.Cancel is static, so a
    /// test run alongside could abort this build.
    /// </summary>
    [Collection("NIPALSUtils")]
    public class NipalsTests
    {
        // 12 specimens over 3 wavelengths; the reference value is exactly 1 + 2a - b + 0.5c.
        static NIPALSUtils.NIPALSResults[] Build(out DoubleMatrix spectra, out DoubleVector reference, int maxPCs = 3)
        {
            spectra = new DoubleMatrix(12, 3);
            double[] y = new double[12];
            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 3; j++)
                    spectra[i, j] = Math.Sin(1.3 * i + 2.1 * j + 0.4 * i * j) + 2;
                // No noise is added, so three components can reproduce y exactly with intercept 1
                // and coefficients 2, -1, 0.5.
                y[i] = 1 + 2 * spectra[i, 0] - spectra[i, 1] + 0.5 * spectra[i, 2];
            }
            reference = new DoubleVector(y);
            // Every MainForm made by a test stays subscribed to the static progress event.
            Unhook();
            return NIPALSUtils.ExecuteNIPALS("Brix", 0, Enumerable.Range(1, 12).ToArray(),
                Enumerable.Range(1, 12).Select(i => "S" + i).ToArray(), spectra, reference, 1, maxPCs);
        }

        [Fact]
        public void ExecuteNIPALS_FitsKnownLinearRelation()
        {
            var results = Build(out DoubleMatrix x, out DoubleVector y);

            Assert.Equal(new[] { 1, 2, 3 }, results.Select(r => r.PrincipleComponents));
            var best = results.Single(r => r.IsBest);
            // The best model is the one with the lowest cross-validated error, not the lowest
            // calibration error.
            Assert.Equal(results.Min(r => r.RMSECV), best.RMSECV);
            Assert.Equal(3, best.PrincipleComponents);
            Assert.True(best.RMSEC < 1e-4 && best.RMSECV < 1e-4);
            for (int i = 0; i < 12; i++)
            {
                Assert.Equal(y[i], best.PredictedValues[i], 1e-3);
                Assert.Equal(y[i], best.CVPredictedValues[i], 1e-3);
            }
            // Rounding to three places lets the fitted coefficients be compared exactly with the
            // true ones.
            Assert.Equal(new[] { 2.0, -1.0, 0.5 }, best.RegressionCoefficients.ToArray().Select(b => Math.Round(b, 3)));
            Assert.Equal(1.0, best.InterceptCoefficient, 1e-3);
            Assert.Equal(new[] { 1, 2, 3 }, best.SpecimenIDs.Take(3));
            Assert.Equal(12, best.Scores.GetLength(0));
        }

        [Fact]
        public void CountsTheDataCannotCarry_KeepTheLastModel()
        {
            // Three wavelengths carry three components; the "# of PCs" list offers up to 13.
            var results = Build(out DoubleMatrix x, out DoubleVector y, 5);

            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, results.Select(r => r.PrincipleComponents));
            // results[2] holds three components and results[4] five, so equal predictions show
            // that counts past three repeat the three-component model.
            Assert.Equal(results[2].PredictedValues, results[4].PredictedValues);
        }

        [Fact]
        public void EveryComponentCount_IsConsistentWithItsOwnFit()
        {
            var results = Build(out DoubleMatrix x, out DoubleVector y);

            foreach (var r in results)
            {
                double press = 0;
                for (int i = 0; i < 12; i++)
                {
                    // The coefficients are those of the full fit, not of a cross-validation fold.
                    double p = r.InterceptCoefficient + r.RegressionCoefficients[0] * x[i, 0]
                        + r.RegressionCoefficients[1] * x[i, 1] + r.RegressionCoefficients[2] * x[i, 2];
                    Assert.Equal(p, r.PredictedValues[i], 1e-4);
                    press += Math.Pow(y[i] - r.PredictedValues[i], 2);
                    // Over a single row the root mean square error is just the absolute residual.
                    Assert.Equal(Math.Abs(y[i] - r.PredictedValues[i]), r.IndividualRMSEC[i], 1e-4);
                }
                Assert.Equal(press, r.PRESS, 1e-4);
                // With 12 rows, RMSEC = sqrt(PRESS / 12).
                Assert.Equal(Math.Sqrt(press / 12), r.RMSEC, 1e-4);
                // Each row is predicted by the fold that leaves it out.
                Assert.Equal(r.RMSECV, Math.Sqrt(r.CVPRESS / 12), 1e-4);
                Assert.Equal(1.0, r.RegressionCoefficientWeights.Sum(), 6);
            }
            // One component cannot fit the three-term relation, so each left-out row is predicted
            // worse than the full fit predicts it.
            Assert.True(results[0].CVPRESS > results[0].PRESS);
        }

        [Fact]
        public void Cancel_StopsTheBuildAndIsCleared()
        {
            NIPALSUtils.Cancel = true;
            Assert.Throws<OperationCanceledException>(() => Build(out DoubleMatrix x, out DoubleVector y));
            // The flag is cleared after the throw, so the next build runs normally.
            Assert.False(NIPALSUtils.Cancel);
        }
    }
}
