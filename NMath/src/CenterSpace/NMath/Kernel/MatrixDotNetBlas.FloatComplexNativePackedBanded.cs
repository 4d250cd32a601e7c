/*
 * Thin wrappers send single-precision complex packed, banded and triangular matrix operations to
 * native LAPACK and BLAS routines through LapackNativeBindings, with one double-precision complex
 * balancing routine at the end. Each wrapper passes its pointer arguments through unchanged, and
 * first logs the routine name when verbose logging is on. Factor wrappers fill the packed or band
 * array and the pivot indices that the matching solve, condition and invert wrappers read, so the
 * factor call has to come first. Wrappers whose routine needs complex workspace allocate and pin
 * it themselves. Results and errors come back only through output pointers such as info and rcond.
 */
using System;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using App.LinearAlgebra;

namespace CenterSpace.NMath.Kernel
{
    public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
    {

        /// <summary>
        /// Solves A X = B in place in b. ap must already hold the packed Cholesky factor, in the
        /// triangle named by uplo. Packed storage of order n takes n*(n+1)/2 elements, so n = 4
        /// needs 10.
        /// </summary>
        private static unsafe void CholeskySolvePacked( char* uplo, int* n, int* nrhs, FloatComplex* ap, FloatComplex* b, int* ldb, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cpptrs" );

            LapackNativeBindings.Cpptrs( uplo, n, nrhs, ap, b, ldb, info );
        }

        /// <summary>
        /// Estimates the reciprocal condition number from the Cholesky factor in ap, using anorm,
        /// the caller-supplied norm of the original matrix. The workspace is sized 2*n as cppcon
        /// requires, so n = 5 gives 10 elements. fixed pins it so the collector cannot move it
        /// during the native call. A negative *n makes the allocation throw OverflowException
        /// before the native routine runs.
        /// </summary>
        private static unsafe void CholeskyConditionPacked( char* uplo, int* n, FloatComplex* ap, float* anorm, float* rcond, float* rwork, int* info )
        {
            fixed ( FloatComplex* _work = new FloatComplex[2*(*n)] )
            {
                if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cppcon" );

                LapackNativeBindings.Cppcon( uplo, n, ap, anorm, rcond, _work, rwork, info );
            }
        }

        /// <summary>
        /// ap and ipiv must be exactly as HermitianFactorPacked left them. rcond receives the
        /// estimate, and the 2*n workspace is pinned the same way as in the Cholesky condition
        /// wrapper.
        /// </summary>
        private static unsafe void HermitianConditionPacked( char* uplo, int* n, FloatComplex* ap, int* ipiv, float* anorm, float* rcond, int* info )
        {
            fixed ( FloatComplex* _work = new FloatComplex[2*(*n)] )
            {
                if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: chpcon" );

                int result = LapackNativeBindings.Chpcon( uplo, n, ap, ipiv, anorm, rcond, _work, info );
            }
        }

        /// <summary>
        /// Overwrites the factored ap with the packed inverse, so the factorization cannot be
        /// reused afterwards. chptri needs only n workspace elements, not 2*n.
        /// </summary>
        private static unsafe void HermitianInvertPacked( char* uplo, int* n, FloatComplex* ap, int* ipiv, int* info )
        {
            fixed ( FloatComplex* _work = new FloatComplex[*n] )
            {
                if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: chptri" );

                int result = LapackNativeBindings.Chptri( uplo, n, ap, ipiv, _work, info );
            }
        }

        /// <summary>
        /// Factors a complex symmetric (not Hermitian) packed matrix with pivoting and writes the
        /// pivots to ipiv for SymmetricSolvePacked. info &gt; 0 marks an exactly zero diagonal
        /// block, meaning the factor is singular.
        /// </summary>
        private static unsafe void SymmetricFactorPacked( char* uplo, int* n, FloatComplex* ap, int* ipiv, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: csptrf" );

            int result = LapackNativeBindings.Csptrf( uplo, n, ap, ipiv, info );
        }

        /// <summary>
        /// Must receive the ap and ipiv produced by SymmetricFactorPacked, not
        /// HermitianFactorPacked, because the two factorizations differ for complex data.
        /// </summary>
        private static unsafe void SymmetricSolvePacked( char* uplo, int* n, int* nrhs, FloatComplex* ap, int* ipiv, FloatComplex* b, int* ldb, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: csptrs" );

            int result = LapackNativeBindings.Csptrs( uplo, n, nrhs, ap, ipiv, b, ldb, info );
        }

        private static unsafe void CholeskyInvertPacked( char* uplo, int* n, FloatComplex* ap, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cpptri" );

            LapackNativeBindings.Cpptri( uplo, n, ap, info );
        }

        /// <summary>
        /// Computes y = alpha*A*x + beta*y for a Hermitian band matrix with k off-diagonals, stored
        /// in a with lda &gt;= k+1. incx and incy are element strides, so incx = 2 reads every
        /// other element of x.
        /// </summary>
        private static unsafe void HermitianBandMultiply( char* uplo, int* n, int* k, FloatComplex* alpha, FloatComplex* a, int* lda, FloatComplex* x, int* incx, FloatComplex* beta, FloatComplex* y, int* incy )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: chbmv" );

            int result = LapackNativeBindings.Chbmv( uplo, n, k, alpha, a, lda, x, incx, beta, y, incy );
        }

        /// <summary>
        /// Pivoted factorization of a Hermitian packed matrix. Its ap and ipiv feed
        /// HermitianSolvePacked, HermitianConditionPacked and HermitianInvertPacked.
        /// </summary>
        private static unsafe void HermitianFactorPacked( char* uplo, int* n, FloatComplex* ap, int* ipiv, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: chptrf" );

            int result = LapackNativeBindings.Chptrf( uplo, n, ap, ipiv, info );
        }

        /// <summary>
        /// Performs the same update as HermitianBandMultiply, but reads the whole Hermitian matrix
        /// from packed ap instead of a band.
        /// </summary>
        private static unsafe void HermitianPackedMultiply( char* uplo, int* n, FloatComplex* alpha, FloatComplex* ap, FloatComplex* x, int* incx, FloatComplex* beta, FloatComplex* y, int* incy )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: chpmv" );

            LapackNativeBindings.Chpmv( uplo, n, alpha, ap, x, incx, beta, y, incy );
        }

        private static unsafe void HermitianSolvePacked( char* uplo, int* n, int* nrhs, FloatComplex* ap, int* ipiv, FloatComplex* b, int* ldb, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: chptrs" );

            LapackNativeBindings.Chptrs( uplo, n, nrhs, ap, ipiv, b, ldb, info );
        }

        /// <summary>
        /// LU-factors an m-by-n band matrix with kl subdiagonals and ku superdiagonals. ab needs
        /// ldab &gt;= 2*kl+ku+1, because row interchanges create kl extra superdiagonals of fill;
        /// for example kl = 1 and ku = 2 need ldab of at least 5.
        /// </summary>
        private static unsafe void GeneralBandFactor( int* m, int* n, int* kl, int* ku, FloatComplex* ab, int* ldab, int* ipiv, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cgbtrf" );

            int result = LapackNativeBindings.Cgbtrf( m, n, kl, ku, ab, ldab, ipiv, info );
        }

        /// <summary>
        /// trans selects A, its transpose or its conjugate transpose. ab and ipiv must come from
        /// GeneralBandFactor.
        /// </summary>
        private static unsafe void GeneralBandSolve( char* trans, int* n, int* kl, int* ku, int* nrhs, FloatComplex* ab, int* ldab, int* ipiv, FloatComplex* b, int* ldb, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cgbtrs" );

            int result = LapackNativeBindings.Cgbtrs( trans, n, kl, ku, nrhs, ab, ldab, ipiv, b, ldb, info );
        }

        /// <summary>
        /// norm selects the 1-norm or the infinity norm, and anorm must be that same norm of the
        /// original, unfactored band matrix.
        /// </summary>
        private static unsafe void GeneralBandCondition( char* norm, int* n, int* kl, int* ku, FloatComplex* ab, int* ldab, int* ipiv, float* anorm, float* rcond, float* rwork, int* info )
        {
            fixed ( FloatComplex* _work = new FloatComplex[2*(*n)] )
            {
                if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cgbcon" );

                int result = LapackNativeBindings.Cgbcon( norm, n, kl, ku, ab, ldab, ipiv, anorm, rcond, _work, rwork, info );
            }
        }

        /// <summary>
        /// Cholesky-factors a Hermitian positive definite band matrix with kd off-diagonals and
        /// ldab &gt;= kd+1. info &gt; 0 gives the order of the first leading minor that is not
        /// positive definite.
        /// </summary>
        private static unsafe void PositiveDefiniteBandFactor( char* uplo, int* n, int* kd, FloatComplex* ab, int* ldab, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cpbtrf" );

            int result = LapackNativeBindings.Cpbtrf( uplo, n, kd, ab, ldab, info );
        }

        private static unsafe void PositiveDefiniteBandSolve( char* uplo, int* n, int* kd, int* nrhs, FloatComplex* ab, int* ldab, FloatComplex* b, int* ldb, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cpbtrs" );

            int result = LapackNativeBindings.Cpbtrs( uplo, n, kd, nrhs, ab, ldab, b, ldb, info );
        }

        /// <summary>
        /// Overwrites x with the product. diag 'U' treats the diagonal as ones without reading it.
        /// No info is returned.
        /// </summary>
        private static unsafe void TriangularMultiply( char* uplo, char* trans, char* diag, int* n, FloatComplex* a, int* lda, FloatComplex* x, int* incx )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: ctrmv" );

            int result = LapackNativeBindings.Ctrmv( uplo, trans, diag, n, a, lda, x, incx );
        }

        /// <summary>
        /// info &gt; 0 reports a zero diagonal element: the matrix is singular and no solution is
        /// computed.
        /// </summary>
        private static unsafe void TriangularPackedSolve( char* uplo, char* trans, char* diag, int* n, int* nrhs, FloatComplex* ap, FloatComplex* b, int* ldb, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: ctptrs" );

            int result = LapackNativeBindings.Ctptrs( uplo, trans, diag, n, nrhs, ap, b, ldb, info );
        }

        /// <summary>
        /// Works directly on the triangular matrix, so no factorization step precedes it.
        /// </summary>
        private static unsafe void TriangularPackedCondition( char* norm, char* uplo, char* diag, int* n, FloatComplex* ap, float* rcond, float* rwork, int* info )
        {
            fixed ( FloatComplex* _work = new FloatComplex[2*(*n)] )
            {
                if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: ctpcon" );

                int result = LapackNativeBindings.Ctpcon( norm, uplo, diag, n, ap, rcond, _work, rwork, info );
            }
        }

        private static unsafe void TriangularPackedInvert( char* uplo, char* diag, int* n, FloatComplex* ap, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: ctptri" );

            LapackNativeBindings.Ctptri( uplo, diag, n, ap, info );
        }

        /// <summary>
        /// ab must hold the factor from PositiveDefiniteBandFactor, and anorm the norm of the
        /// original matrix.
        /// </summary>
        private static unsafe void PositiveDefiniteBandCondition( char* uplo, int* n, int* kd, FloatComplex* ab, int* ldab, float* anorm, float* rcond, float* rwork, int* info )
        {
            fixed ( FloatComplex* _work = new FloatComplex[2*(*n)] )
            {
                if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cpbcon" );

                LapackNativeBindings.Cpbcon( uplo, n, kd, ab, ldab, anorm, rcond, _work, rwork, info );
            }
        }

        /// <summary>
        /// Unlike the other wrappers, this one takes double-precision complex data. It permutes and
        /// scales a in place. ilo and ihi bound the part left after permutation, and scale records
        /// the permutations and scaling factors.
        /// </summary>
        private static unsafe void BalanceComplexMatrix( char* job, int* n, DoubleComplex* a, int* lda, int* ilo, int* ihi, double* scale, int* info )
        {
            if( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: zgebal" );

            int result = LapackNativeBindings.Zgebal( job, n, a, lda, ilo, ihi, scale, info );
        }
    }
}
