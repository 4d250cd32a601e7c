/*
 * Checks NMath's PLS1 NIPALS fit, its ANOVA and its leave-one-out cross-validation on six rows
 * whose third column is the sum of the first two and whose Y is exactly linear in them. Matrix
 * picks rows of that table, so a test can refit with one row left out and compare that against the
 * cross-validation's error for the row. The component count decides the outcome: two give an exact
 * fit, one an approximate fit, and three or more are not good.
 */
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;
using Xunit;

namespace Tests
{
    public class PlsTests
    {
        // x3 = x1 + x2, so the centred data carry two components; y = 3 + 2 x1 - x2 exactly.
        static readonly double[,] Rows = { { 1, 2, 3 }, { 2, 1, 3 }, { 3, 4, 7 }, { 4, 3, 7 }, { 5, 6, 11 }, { 6, 2, 8 } };
        static readonly DoubleVector Y = new DoubleVector(new double[] { 3, 6, 5, 8, 7, 13 });

        /// <summary>
        /// Builds a matrix from the listed indices of Rows, in the order given; Matrix(2), for
        /// example, is the single row {3, 4, 7}.
        /// </summary>
        static DoubleMatrix Matrix(params int[] rows)
        {
            DoubleMatrix m = new DoubleMatrix(rows.Length, 3);
            for (int i = 0; i < rows.Length; i++)
                for (int j = 0; j < 3; j++)
                    m[i, j] = Rows[rows[i], j];
            return m;
        }

        static readonly DoubleMatrix X = Matrix(0, 1, 2, 3, 4, 5);

        [Fact]
        public void ExactRelationIsFittedWithEnoughComponents()
        {
            PLS1NipalsAlgorithm algorithm = new PLS1NipalsAlgorithm();
            PLS1 pls = new PLS1(algorithm);
            // The exact fits are (2 - t, -1 - t, t) because x3 = x1 + x2, and the shortest of
            // them, at t = 1/3, is the vector asserted below.
            pls.Calculate(X, Y, 2);

            // The fit lies in the row space of the centred data: the shortest exact coefficients.
            Assert.Equal(new[] { 5.0 / 3, -4.0 / 3, 1.0 / 3 }, algorithm.RegressionVector.ToArray(), new Close());
            Assert.Equal(Y.ToArray(), algorithm.Predict(X).ToArray(), new Close());
            PLS1Anova anova = new PLS1Anova(pls);
            Assert.Equal(0, anova.RootMeanSqrErrorPrediction, 9);
            Assert.Equal(1, anova.CoefficientOfDetermination, 9);
        }

        [Fact]
        public void LeaveOneOutGivesEachRowsErrorInRowOrder()
        {
            PLS1CrossValidation xv = new PLS1CrossValidation(new PLS1NipalsAlgorithm(), new LeaveOneOutSubsets());
            xv.DoCrossValidation(X, Y, 1);
            Assert.True(xv.IsGood);
            Assert.Equal(6, xv.Results.Length);

            // Row 2 left out: fit on the other rows and predict it.
            PLS1NipalsAlgorithm without2 = new PLS1NipalsAlgorithm();
            new PLS1(without2).Calculate(Matrix(0, 1, 3, 4, 5), new DoubleVector(new double[] { 3, 6, 8, 7, 13 }), 1);
            double error = 5 - without2.Predict(Matrix(2))[0];
            Assert.Equal(error * error, xv.Results[2].MeanSqrError, 9);
            // One component cannot fit these rows exactly, so a non-zero error shows the check
            // above is not just 0 against 0.
            Assert.True(error * error > 1e-3);
            double sum = 0;
            foreach (PLS1CrossValidationResult r in xv.Results)
                sum += r.MeanSqrError;
            Assert.Equal(sum / 6, xv.AverageMeanSqrError, 9);

            // With two components, each five-row fit still carries the exact relation, so every
            // left-out row is predicted without error.
            xv.DoCrossValidation(X, Y, 2);
            Assert.True(xv.IsGood);
            Assert.Equal(0, xv.AverageMeanSqrError, 9);
            Assert.Equal(Y[2], xv.Calculator.Predict(Matrix(2))[0], 9);
        }

        [Theory]
        [InlineData(3)] // more than the rank: the weight vanishes
        [InlineData(4)] // more than the columns
        public void ComponentsTheDataCannotCarryAreNotGood(int k)
        {
            PLS1CrossValidation xv = new PLS1CrossValidation(new PLS1NipalsAlgorithm(), new LeaveOneOutSubsets());
            xv.DoCrossValidation(X, Y, k);
            Assert.False(xv.IsGood);
        }

        /// <summary>
        /// Compares doubles within 1e-9; the constant hash leaves every decision to Equals.
        /// </summary>
        class Close : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return System.Math.Abs(a - b) < 1e-9; }
            public int GetHashCode(double a) { return 0; }
        }
    }
}
