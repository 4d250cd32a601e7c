/*
 * Numeric helpers for spectra and plots. The squared Mahalanobis distance solves the covariance
 * system by Gaussian elimination instead of inverting it. The file also has a sample standard
 * deviation, a least-squares line fit with R-squared over an index range, and small helpers for
 * point distance and angle. The distance routine passes its difference vector to
 * SolveLinearSystem, which works on copies so the caller's matrix and vector stay unchanged.
 */
using System;
using System.Drawing;

namespace ModelBuilder.Utils
{
    /// <summary>
    /// Utility functions on math, such mahalonobis distance, degree calculation, etc.
    /// </summary>
    class MathUtils
    {
        /// <summary>
        /// </summary>
        private const float Rad2Deg = 57.295776f;
        /// <summary>
        /// </summary>
        private const float Deg2Rad = 0.017453292f;

        /// <summary>
        /// Calculates the squared mahalanobis distance
        /// </summary>
        /// <param name="aSpectra">Measured spectra</param>
        /// <param name="aReferenceValues">Reference values</param>
        /// <param name="aCovariance">Covariance matrix</param>
        /// <returns></returns>
        public static double SquareMahalanobis(double[] aSpectra, double[] aReferenceValues, double[,] aCovariance)
        {
            // aReferenceValues must be at least as long as aSpectra, and aCovariance must be
            // square with that size, because SolveLinearSystem takes its size from this difference
            // vector.
            double[] diff = new double[aSpectra.Length];

            for (int i = 0; i < aSpectra.Length; i++)
            {
                diff[i] = aSpectra[i] - aReferenceValues[i];
            }

            // t = inverse(covariance) * diff, solved without forming the inverse explicitly.
            double[] t = SolveLinearSystem(aCovariance, diff);

            double distance = 0;
            // Summing diff[i] × t[i] forms the quadratic form diffᵀ · C⁻¹ · diff from the solved
            // vector.
            for (int i = 0; i < diff.Length; i++)
            {
                distance += diff[i] * t[i];
            }

            return Math.Abs(distance);
        }

        private static double[] SolveLinearSystem(double[,] matrix, double[] rhs)
        {
            int n = rhs.Length;
            // Cloning keeps the elimination from overwriting the caller's covariance matrix and
            // difference vector.
            double[,] a = (double[,])matrix.Clone();
            double[] b = (double[])rhs.Clone();

            for (int col = 0; col < n; col++)
            {
                // Partial pivoting: the row with the largest magnitude in this column is swapped
                // up, together with its right-hand entry, so the division below uses the largest
                // available pivot.
                int pivot = col;
                for (int r = col + 1; r < n; r++)
                {
                    if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                    {
                        pivot = r;
                    }
                }
                for (int c = 0; c < n; c++)
                {
                    double tmp = a[col, c];
                    a[col, c] = a[pivot, c];
                    a[pivot, c] = tmp;
                }
                double tb = b[col];
                b[col] = b[pivot];
                b[pivot] = tb;

                for (int r = col + 1; r < n; r++)
                {
                    // A zero pivot here or in back substitution divides by zero, which for doubles
                    // gives infinity or NaN rather than an exception.
                    double f = a[r, col] / a[col, col];
                    for (int c = col; c < n; c++)
                    {
                        a[r, c] -= f * a[col, c];
                    }
                    b[r] -= f * b[col];
                }
            }

            double[] x = new double[n];
            // Back substitution on the upper-triangular result, from the last row upward, using
            // already solved entries of x.
            for (int r = n - 1; r >= 0; r--)
            {
                double s = b[r];
                for (int c = r + 1; c < n; c++)
                {
                    s -= a[r, c] * x[c];
                }
                x[r] = s / a[r, r];
            }

            return x;
        }

        private static double[] MultipleDoubleArrays(double[,] values)
        {
            // One entry per matrix row.
            double[] x = new double[values.GetLength(0)];

            for (int i = 0; i < x.Length; i++)
            {
                // Reads values[0, i], so the matrix needs at least as many columns as rows.
                x[i] = values[i, 0] * values[0, i];
            }

            return x;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="p1">Reference point 1</param>
        /// <param name="p2">Reference point 2</param>
        /// <returns></returns>
        public static double Euclidean(Point p1, Point p2)
        {
            return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <returns></returns>
        public static float Angle(float x1, float x2)
        {
            // Treats x1 − x2 as a rise over a run of 1 and converts the angle to degrees; for
            // example, a difference of 1 gives 45.
            return (float)Math.Atan2(x1 - x2, 1) * Rad2Deg;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static float StandardDeviation(float[] num)
        {
            double x = 0;
            double xSquared = 0;
    
            for (int i = 0; i < num.Length; i++)
            {
                x += num[i];
                xSquared += Math.Pow(num[i], 2);
            }

            // Computational form of the sample standard deviation, sqrt((nΣx² − (Σx)²) /
            // (n(n−1))); for example, {1, 2, 3} gives (42 − 36) / 6 = 1.
            double numerator = num.Length * xSquared - Math.Pow(x, 2);
            double denom = num.Length;

            return (float)Math.Sqrt(numerator / (denom * (denom - 1)));
        }

        /// <summary>
        /// </summary>
        /// <param name="xVals">X-axis values</param>
        /// <param name="yVals">Y-axis values</param>
        /// <param name="inclusiveStart">Start of trend</param>
        /// <param name="exclusiveEnd">Until where</param>
        /// <param name="rsquared">R-Squared</param>
        /// <param name="yintercept">Y-intercept</param>
        /// <param name="slope">Trend slope constant</param>
        public static void LinearRegression(double[] xVals, double[] yVals, int inclusiveStart, int exclusiveEnd, out double rsquared, out double yintercept, out double slope)
        {
            double sumOfX = 0;
            double sumOfY = 0;
            double sumOfXSq = 0;
            double sumOfYSq = 0;
            double ssX = 0;
            double ssY = 0;
            double sumCodeviates = 0;
            double sCo = 0;
            double count = exclusiveEnd - inclusiveStart;

            for (int ctr = inclusiveStart; ctr < exclusiveEnd; ctr++)
            {
                double x = xVals[ctr];
                double y = yVals[ctr];
                sumCodeviates += x * y;
                sumOfX += x;
                sumOfY += y;
                sumOfXSq += x * x;
                sumOfYSq += y * y;
            }
            // Example: x {1, 2, 3} and y {2, 4, 6} give ssX = 2 and sCo = 4, so slope 2 and
            // intercept 4 − 2 × 2 = 0. RNumerator 12 over sqrt(6 × 24) gives r = 1 and R-squared
            // 1.
            ssX = sumOfXSq - ((sumOfX * sumOfX) / count);
            double RNumerator = (count * sumCodeviates) - (sumOfX * sumOfY);
            double RDenom = (count * sumOfXSq - (sumOfX * sumOfX)) * (count * sumOfYSq - (sumOfY * sumOfY));
            sCo = sumCodeviates - ((sumOfX * sumOfY) / count);

            double meanX = sumOfX / count;
            double meanY = sumOfY / count;
            double dblR = RNumerator / Math.Sqrt(RDenom);
            rsquared = dblR * dblR;
            yintercept = meanY - ((sCo / ssX) * meanX);
            slope = sCo / ssX;
        }
    }
}
