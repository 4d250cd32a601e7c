/*
 * Checks the numeric kernels under NMath one call at a time, each against a value worked out by
 * hand: the BLAS dot product and matrix product, LU solve, MKL random streams, vector exp, sparse
 * matrix-vector product, the trust-region solver, FFT descriptors and special functions. Matrices
 * are built with Matrix from values listed row by row, and each result is read back from the raw
 * data block or output array. Tests marked X64Fact are skipped off amd64, while those marked Fact
 * run everywhere.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;
using Xunit;

namespace Tests
{
    /// <summary>A Fact for the kernel's MKL jobs: Intel MKL is served for amd64 only, so elsewhere it is skipped.</summary>
    public sealed class X64FactAttribute : FactAttribute
    {
        public X64FactAttribute()
        {
            // Setting Skip in the constructor makes xUnit report each test with this attribute as
            // skipped instead of running it.
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                Skip = "Intel MKL (nmath_native_x64.dll) is served for amd64 only";
        }
    }

    public class KernelTests
    {
        /// <summary>
        /// Takes the values row by row, so a call reads like the matrix written out, whatever order
        /// DoubleMatrix stores them in.
        /// </summary>
        static DoubleMatrix Matrix(int rows, int cols, params double[] rowMajor)
        {
            DoubleMatrix m = new DoubleMatrix(rows, cols);
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    m[i, j] = rowMajor[i * cols + j];
            return m;
        }

        [Fact]
        public void DotGoesThroughBlas()
        {
            DoubleVector x = new DoubleVector(new double[] { 1, 2, 3 });
            DoubleVector y = new DoubleVector(new double[] { 4, 5, 6 });
            // 1*4 + 2*5 + 3*6 = 32, with stride 1 over all three elements.
            Assert.Equal(32.0, new DotNetBlas().dot(3, x.DataBlock, 1, y.DataBlock, 1));
        }

        [Theory]
        [InlineData('N')]
        [InlineData('T')]
        public void MatrixProductGoesThroughGemm(char transa)
        {
            // op(A) = [1 2 3; 4 5 6] either stored as is or stored transposed (3 x 2).
            DoubleMatrix a = transa == 'N' ? Matrix(2, 3, 1, 2, 3, 4, 5, 6) : Matrix(3, 2, 1, 4, 2, 5, 3, 6);
            DoubleMatrix b = Matrix(3, 2, 7, 8, 9, 10, 11, 12);
            DoubleMatrix c = new DoubleMatrix(2, 2);
            new DotNetBlas().GeneralMatrixMultiply(transa, 'N', 2, 2, 3, a, b, c);
            // The data block comes back column by column: c[0,0] = 1*7+2*9+3*11 = 58, c[1,0] =
            // 4*7+5*9+6*11 = 139, then the second column 64 and 154.
            Assert.Equal(new double[] { 58, 139, 64, 154 }, c.DataBlock.Data);
        }

        [Fact]
        public void LuSolvePivotsAndReportsSingularity()
        {
            // [0 1; 2 3] x = [1; 7] needs a row swap; x = [2; 1].
            DotNetBlas blas = new DotNetBlas();
            DoubleMatrix a = Matrix(2, 2, 0, 1, 2, 3);
            DoubleVector b = new DoubleVector(new double[] { 1, 7 });
            int[] ipvt = new int[2];
            // Zero marks a successful factorization; a and ipvt then hold the factors and pivots
            // that LUSolve consumes, and b is overwritten with the solution.
            Assert.Equal(0, blas.LUFactorization(2, 2, a.DataBlock, ipvt));
            Assert.Equal(0, blas.LUSolve(2, 1, a.DataBlock, 2, ipvt, b.DataBlock, 2));
            Assert.Equal(new double[] { 2, 1 }, b.ToArray());

            // [1 2; 2 4] has a second row twice the first, so the factorization reports a positive
            // code rather than throwing.
            Assert.True(blas.LUFactorization(2, 2, Matrix(2, 2, 1, 2, 2, 4).DataBlock, new int[2]) > 0);
        }

        /// <summary>
        /// Opens a stream, draws 100 doubles in [2, 3] and deletes the stream, so calls made with
        /// the same seed start from the same state.
        /// </summary>
        static double[] Uniform(int seed)
        {
            RandGenKernel rng = new RandGenKernel();
            IntPtr stream = IntPtr.Zero;
            double[] r = new double[100];
            Assert.Equal(RandomNumberStream.StreamStatus.OK, rng.NewBasicRngStream(ref stream, 0x500000, seed)); // MT19937
            Assert.Equal(0, rng.DoubleUniform(0, stream, 100, 0, r, 2, 3));
            rng.DeleteBasicRngStream(ref stream);
            return r;
        }

        [X64Fact]
        public void SeededStreamRepeatsUniformValuesInTheInterval()
        {
            double[] r = Uniform(12345);
            Assert.All(r, v => Assert.InRange(v, 2, 3));
            // Rules out a stream that returns one repeated value, which would still pass the range
            // check.
            Assert.True(r.Distinct().Count() > 90);
            Assert.Equal(r, Uniform(12345));
            Assert.NotEqual(r, Uniform(54321));
        }

        [X64Fact]
        public void GaussianMVDrawsAroundItsMeanVector()
        {
            RandGenKernel rng = new RandGenKernel();
            IntPtr stream = IntPtr.Zero;
            double[] r = new double[2 * 2000];
            Assert.Equal(RandomNumberStream.StreamStatus.OK, rng.NewBasicRngStream(ref stream, 0x500000, 7)); // MT19937
            // Mean (1, -2); the covariance factor diag(0.5, 0.5) in full storage (0).
            Assert.Equal(0, rng.DoubleGaussianMV(0, stream, 2000, 0, r, 2, 0, new double[] { 1, -2 }, new double[] { 0.5, 0, 0, 0.5 }));
            rng.DeleteBasicRngStream(ref stream);
            // Draws are interleaved, even indices holding the first coordinate and odd indices the
            // second; with a standard deviation of 0.5 over 2000 draws, the mean lies well within
            // one decimal place.
            Assert.Equal(1, Enumerable.Range(0, 2000).Average(i => r[2 * i]), 1);
            Assert.Equal(-2, Enumerable.Range(0, 2000).Average(i => r[2 * i + 1]), 1);
        }

        [X64Fact]
        public void VectorExp()
        {
            double[] y = new double[3];
            new VectorMathFunctions().Exp(3, 1, 0, new double[] { 0, 1, 2 }, 1, 0, y);
            // exp(0) is exactly 1, so no precision is given here.
            Assert.Equal(1, y[0]);
            Assert.Equal(Math.E, y[1], 14);
            Assert.Equal(Math.E * Math.E, y[2], 14);
        }

        [X64Fact]
        public void SparseCsrMatrixVectorProduct()
        {
            // [1 2 0; 0 3 4] in zero-based CSR times (1 2 3), plus 0.5 y.
            double[] y = { 2, 2 };
            // Row 0 gives 1*1 + 2*2 + 0.5*2 = 6, and row 1 gives 3*2 + 4*3 + 0.5*2 = 19; the row
            // pointers {0, 2, 4} split the four values two per row.
            new LevelTwoSparseBlas().csrmv('N', 2, 3, 1.0, "G  C".ToCharArray(), new double[] { 1, 2, 3, 4 },
                new[] { 0, 1, 1, 2 }, new[] { 0, 2, 4 }, new double[] { 1, 2, 3 }, 0, 0.5, y);
            Assert.Equal(new double[] { 6, 19 }, y);
        }

        [X64Fact]
        public void TrustRegionFindsTheRootOfALinearSystem()
        {
            // 2x + y = 3, x + 3y = 5: root (0.8, 1.4).
            double[] x = { 0, 0 };
            int iterations = 0, stop = 0;
            double r0 = 0, r1 = 0;
            // The system is linear, so the solver should reach the root to within the 1e-10
            // tolerances, leaving the final residual r1 below 1e-8.
            new TrustRegionKernel().Solve(2, 2, p => new[] { 2 * p[0] + p[1] - 3, p[0] + 3 * p[1] - 5 }, x, 0, null,
                Enumerable.Repeat(1e-10, 6).ToArray(), 1000, 100, 1, ref iterations, ref stop, ref r0, ref r1);
            Assert.Equal(0.8, x[0], 8);
            Assert.Equal(1.4, x[1], 8);
            Assert.True(iterations > 0 && r1 < 1e-8);
        }

        [X64Fact]
        public void FftDescriptorCommitsAndRefusesLengthZero()
        {
            FFTManager fft = new FFTManager();
            fft.ConfigureFFTManager(FFTPrecision.Double, FFTDomain.Complex, new[] { 8 }, 1);
            fft.CommitConfiguration();
            Assert.NotEqual(IntPtr.Zero, fft.DescriptorHandle);
            // A zero length is refused while configuring, before any commit is tried.
            Assert.Throws<FFTKernelException>(() =>
                new FFTManager().ConfigureFFTManager(FFTPrecision.Double, FFTDomain.Complex, new[] { 0 }, 1));
        }

        [Fact]
        public void SpecialFunctionsGiveTheirClosedForms()
        {
            SpecialFunctionsKernel sf = new SpecialFunctionsKernel();
            double sn, cn, dn, phi, zeta2 = Math.PI * Math.PI / 6;
            // Gamma(5) = 4! = 24, and Beta(2, 3) = Gamma(2)Gamma(3)/Gamma(5) = 2/24.
            Assert.Equal(24, sf.Gamma(5), 12);
            Assert.Equal(1.0 / 12, sf.Beta(2, 3), 14);
            Assert.Equal(0.75, sf.BetaIncomplete(0.5, 1, 2), 14);      // I_x(1, 2) = 1 - (1 - x)^2
            // With a = 1 the complemented incomplete gamma is exp(-x), so the inverse of exp(-2)
            // is 2.
            Assert.Equal(2, sf.GammaInverseIncompleteComplemented(1, Math.Exp(-2)), 12);
            Assert.Equal(1, sf.J0(0));
            Assert.Equal(1.8951178163559368, sf.Ei(1), 14);
            Assert.Equal(zeta2, sf.Zeta(2), 14);
            // The complete elliptic integral at parameter 0 reduces to the integral of 1 over [0,
            // pi/2].
            Assert.Equal(Math.PI / 2, sf.Ellpk(0), 14);
            // Polylog(2, 1) is the series of 1/n^2, which is zeta(2).
            Assert.Equal(zeta2, sf.Polylog(2, 1), 14);
            Assert.Equal(-0.75 * 1.2020569031595942, sf.Polylog(3, -1), 14); // -3/4 zeta(3)
            sf.Ellpj(4, 0, out sn, out cn, out dn, out phi);                   // m = 0: sin, cos, 1, amplitude u
            Assert.Equal(Math.Sin(4), sn, 12);
            Assert.Equal(Math.Cos(4), cn, 12);
            Assert.Equal(4, phi, 12);
        }

        [Fact]
        public void SpecialFunctionDomainErrorsComeBackAsNaN()
        {
            SpecialFunctionsKernel sf = new SpecialFunctionsKernel();
            Assert.True(double.IsNaN(sf.GammaLog(-2)));                       // the wrapper's own check
            Assert.True(double.IsNaN(sf.Beta(-2, 0.5)));
            // Gamma(-0.5) = -2 sqrt(pi), and the log of its magnitude is log(2 sqrt(pi)).
            Assert.Equal(Math.Log(2 * Math.Sqrt(Math.PI)), sf.GammaLog(-0.5), 12); // not an integer: passed on
            Assert.True(double.IsNaN(sf.Gamma(-1)));                          // GSL's domain error, not an abort
        }
    }
}
