/*
 * Forwards pointer arguments unchanged to native LAPACK and BLAS routines for complex packed
 * triangular, banded Hermitian positive-definite and packed Hermitian matrices, logging the
 * routine name first when verbose logging is on. The two condition estimators allocate and pin
 * their own complex workspace of 2n elements. The caller supplies the real workspace and reads
 * results back through rcond, info or the updated array.
 */
using System;
using App.LinearAlgebra;
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Kernel
{
    public partial class MatrixDotNetBlas : KernelBase, CenterSpace.NMath.Matrix.IMatrixKernel
    {
        private static unsafe void EstimateConditionTriangularPackedComplex(char* norm, char* uplo, char* diag, int* n, DoubleComplex* ap, double* rcond, double* rwork, int* info)
        {
            // ztpcon needs 2n complex workspace elements. Pinning stops the managed array from
            // moving while native code writes into it.
            fixed (DoubleComplex* work = new DoubleComplex[*n * 2])
            {
                if (NMathConfiguration.LogVerbose)
                    NMathConfiguration.Log("Native call: ztpcon");
                int result = LapackNativeBindings.Ztpcon(norm, uplo, diag, n, ap, rcond, work, rwork, info);
            }
        }

        private static unsafe void InvertTriangularPackedComplex(char* uplo, char* diag, int* n, DoubleComplex* ap, int* info)
        {
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log("Native call: ztptri");
            // The packed matrix in ap is overwritten by its inverse. A positive info marks an
            // exactly zero diagonal element.
            int result = LapackNativeBindings.Ztptri(uplo, diag, n, ap, info);
        }

        private static unsafe void EstimateConditionPositiveBandedComplex(char* uplo, int* n, int* kd, DoubleComplex* ab, int* ldab, double* anorm, double* rcond, double* rwork, int* info)
        {
            // zpbcon uses the same 2n-element workspace. anorm must already hold the matrix's
            // 1-norm.
            fixed (DoubleComplex* work = new DoubleComplex[*n * 2])
            {
                if (NMathConfiguration.LogVerbose)
                    NMathConfiguration.Log("Native call: zpbcon");
                int result = LapackNativeBindings.Zpbcon(uplo, n, kd, ab, ldab, anorm, rcond, work, rwork, info);
            }
        }

        private static unsafe void RankOneUpdateHermitianPackedSingle(char* uplo, int* n, float* alpha, FloatComplex* x, int* incx, FloatComplex* ap)
        {
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log("Native call: chpr");
            // Computes A := alpha·x·x^H + A in packed storage. Because alpha is real, the result
            // stays Hermitian.
            LapackNativeBindings.Chpr(uplo, n, alpha, x, incx, ap);
        }

        private static unsafe void RankOneUpdateHermitianPackedDouble(char* uplo, int* n, double* alpha, DoubleComplex* x, int* incx, DoubleComplex* ap)
        {
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log("Native call: zhpr");
            LapackNativeBindings.Zhpr(uplo, n, alpha, x, incx, ap);
        }

    }
}
