using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;
using Xunit;

namespace Tests
{
    public class KernelTests
    {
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
            Assert.Equal(0, blas.LUFactorization(2, 2, a.DataBlock, ipvt));
            Assert.Equal(0, blas.LUSolve(2, 1, a.DataBlock, 2, ipvt, b.DataBlock, 2));
            Assert.Equal(new double[] { 2, 1 }, b.ToArray());

            Assert.True(blas.LUFactorization(2, 2, Matrix(2, 2, 1, 2, 2, 4).DataBlock, new int[2]) > 0);
        }
    }
}
