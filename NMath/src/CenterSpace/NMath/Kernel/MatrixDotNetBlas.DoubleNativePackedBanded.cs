/*
 * Gives the kernel private unsafe entry points into BLAS and LAPACK routines for packed, banded
 * and tridiagonal double-precision matrices. Each wrapper writes the routine name to the log when
 * NMathConfiguration.LogVerbose is set, then passes every pointer argument unchanged to
 * LapackNativeBindings. Arguments are pointers because the native routines take all parameters by
 * reference. For each storage kind, the factor routine's overwritten arrays and pivots are the
 * input that the matching solve, condition and inverse wrappers expect, so those wrappers only
 * give meaningful results when called after the factorization.
 */
using App.LinearAlgebra;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// BLAS/LAPACK Matrix library called through native bindings.
  /// </summary>
  public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {
    #region Wrapped Native Calls

    /// <summary>
    /// dspmv computes y := alpha*A*x + beta*y for a symmetric A stored packed. Ap holds only the
    /// triangle chosen by uplo, n*(n+1)/2 values, so n=3 needs 6 entries.
    /// </summary>
    private static unsafe void PackedSymmetricMatrixVector( char* uplo,
      int* n,
      double* alpha,
      double* Ap,
      double* x,
      int* incx,
      double* beta,
      double* y,
      int* incy
    )
    {
      // The check comes first so the routine name is recorded before control passes into native
      // code.
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dspmv" );
      }
      LapackNativeBindings.Dspmv( uplo, n, alpha, Ap, x, incx, beta, y, incy );
    }

    /// <summary>
    /// dgbmv computes y := alpha*op(A)*x + beta*y, with trans selecting op. A is in band storage
    /// with kl sub- and ku superdiagonals, so lda must be at least kl+ku+1; kl=1, ku=2 needs lda of
    /// at least 4.
    /// </summary>
    private static unsafe void GeneralBandMatrixVector( char* trans,
      int* m,
      int* n,
      int* kl,
      int* ku,
      double* alpha,
      double* a,
      int* lda,
      double* x,
      int* incx,
      double* beta,
      double* y,
      int* incy
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dgbmv" );
      }
      LapackNativeBindings.Dgbmv( trans, m, n, kl, ku, alpha, a, lda, x, incx, beta, y, incy );
    }

    /// <summary>
    /// Returns the sum of dx[i*incx]*dy[i*incy] over n elements. In BLAS, n of zero or less gives
    /// 0.
    /// </summary>
    private static unsafe double DotProduct( int* n,
      double* dx,
      int* incx,
      double* dy,
      int* incy
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: ddot" );
      }
      return LapackNativeBindings.Ddot( n, dx, incx, dy, incy );
    }

    /// <summary>
    /// dsbmv is the symmetric-band form of y := alpha*A*x + beta*y, with k off-diagonals in the
    /// triangle given by uplo and lda at least k+1.
    /// </summary>
    private static unsafe void SymmetricBandMatrixVector( char* uplo,
      int* n,
      int* k,
      double* alpha,
      double* A,
      int* lda,
      double* x,
      int* incx,
      double* beta,
      double* y,
      int* incy
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dsbmv" );
      }
      LapackNativeBindings.Dsbmv( uplo, n, k, alpha, A, lda, x, incx, beta, y, incy );
    }

    /// <summary>
    /// dgttrf LU-factors a tridiagonal matrix with partial pivoting. It overwrites DL, D and DU,
    /// and fills DU2 (n-2 fill-in entries) and IPIV. All five must reach GeneralTridiagonalSolve
    /// and GeneralTridiagonalCondition unchanged.
    /// </summary>
    private static unsafe void GeneralTridiagonalFactor( int* n,
      double* DL,
      double* D,
      double* DU,
      double* DU2,
      int* IPIV,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dgttrf" );
      }
      LapackNativeBindings.Dgttrf( n, DL, D, DU, DU2, IPIV, info );
    }

    /// <summary>
    /// dgttrs overwrites B, which has nrhs columns and leading dimension ldb, with the solution,
    /// using the factorization from GeneralTridiagonalFactor.
    /// </summary>
    private static unsafe void GeneralTridiagonalSolve( char* trans,
      int* n,
      int* nrhs,
      double* DL,
      double* D,
      double* DU,
      double* DU2,
      int* IPIV,
      double* B,
      int* ldb,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dgttrs" );
      }
      LapackNativeBindings.Dgttrs( trans, n, nrhs, DL, D, DU, DU2, IPIV, B, ldb, info );
    }

    /// <summary>
    /// dgtcon estimates the reciprocal condition number into rcond. anorm must be the norm of the
    /// original matrix, taken before factoring, because factoring overwrites DL, D and DU.
    /// </summary>
    private static unsafe void GeneralTridiagonalCondition( char* norm,
      int* n,
      double* DL,
      double* D,
      double* DU,
      double* DU2,
      int* IPIV,
      double* anorm,
      double* rcond,
      double* work,
      int* iwork,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dgtcon" );
      }
      LapackNativeBindings.Dgtcon( norm, n, DL, D, DU, DU2, IPIV, anorm, rcond, work, iwork, info );
    }

    /// <summary>
    /// dpttrf computes L*D*L^T in place in D and E. A positive info means a leading minor is not
    /// positive definite and the factorization did not complete.
    /// </summary>
    private static unsafe void PositiveTridiagonalFactor( int* n,
      double* D,
      double* E,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dpttrf" );
      }
      LapackNativeBindings.Dpttrf( n, D, E, info );
    }

    /// <summary>
    /// dpttrs overwrites B with the solution from the D and E produced by
    /// PositiveTridiagonalFactor.
    /// </summary>
    private static unsafe void PositiveTridiagonalSolve( int* n,
      int* nrhs,
      double* D,
      double* E,
      double* B,
      int* ldb,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dpttrs" );
      }
      LapackNativeBindings.Dpttrs( n, nrhs, D, E, B, ldb, info );
    }

    /// <summary>
    /// dptcon needs the 1-norm of the original matrix in anorm and returns the reciprocal condition
    /// estimate in rcond.
    /// </summary>
    private static unsafe void PositiveTridiagonalCondition( int* n,
      double* D,
      double* E,
      double* anorm,
      double* rcond,
      double* work,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dptcon" );
      }
      LapackNativeBindings.Dptcon( n, D, E, anorm, rcond, work, info );
    }

    /// <summary>
    /// dpptrf overwrites packed AP with its Cholesky factor. A positive info marks a matrix that is
    /// not positive definite.
    /// </summary>
    private static unsafe void PositiveDefinitePackedFactor( char* uplo,
      int* n,
      double* AP,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dpptrf" );
      }
      LapackNativeBindings.Dpptrf( uplo, n, AP, info );
    }

    /// <summary>
    /// dpptrs solves in place in B and must use the same uplo that was given to the factorization.
    /// </summary>
    private static unsafe void PositiveDefinitePackedSolve( char* uplo,
      int* n,
      int* nrhs,
      double* AP,
      double* B,
      int* ldb,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dpptrs" );
      }
      LapackNativeBindings.Dpptrs( uplo, n, nrhs, AP, B, ldb, info );
    }

    /// <summary>
    /// dppcon works from the Cholesky factor in AP plus the original matrix's norm in anorm.
    /// </summary>
    private static unsafe void PositiveDefinitePackedCondition( char* uplo,
      int* n,
      double* AP,
      double* anorm,
      double* rcond,
      double* work,
      int* iwork,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dppcon" );
      }
      LapackNativeBindings.Dppcon( uplo, n, AP, anorm, rcond, work, iwork, info );
    }

    /// <summary>
    /// dsptrf performs a Bunch–Kaufman factorization. IPIV records the pivoting and 1x1 or 2x2
    /// block structure that the solve, condition and inverse wrappers read.
    /// </summary>
    private static unsafe void SymmetricPackedFactor( char* uplo,
      int* n,
      double* AP,
      int* IPIV,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dsptrf" );
      }
      LapackNativeBindings.Dsptrf( uplo, n, AP, IPIV, info );
    }

    private static unsafe void SymmetricPackedSolve( char* uplo,
      int* n,
      int* nrhs,
      double* AP,
      int* IPIV,
      double* B,
      int* ldb,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dsptrs" );
      }
      LapackNativeBindings.Dsptrs( uplo, n, nrhs, AP, IPIV, B, ldb, info );
    }

    /// <summary>
    /// dpptri expects AP as left by PositiveDefinitePackedFactor and replaces it with the packed
    /// triangle of the inverse.
    /// </summary>
    private static unsafe void PositiveDefinitePackedInverse( char* uplo,
      int* n,
      double* AP,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dpptri" );
      }
      LapackNativeBindings.Dpptri( uplo, n, AP, info );
    }

    /// <summary>
    /// dspcon reads the factored ap and ipiv from SymmetricPackedFactor, with anorm as the original
    /// matrix's 1-norm.
    /// </summary>
    private static unsafe void SymmetricPackedCondition( char* uplo,
      int* n,
      double* ap,
      int* ipiv,
      double* anorm,
      double* rcond,
      double* work,
      int* iwork,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dspcon" );
      }
      LapackNativeBindings.Dspcon( uplo, n, ap, ipiv, anorm, rcond, work, iwork, info );
    }

    /// <summary>
    /// dsptri turns the factored ap into the packed inverse, using ipiv from the same factorization
    /// and work as scratch.
    /// </summary>
    private static unsafe void SymmetricPackedInverse( char* uplo,
      int* n,
      double* ap,
      int* ipiv,
      double* work,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dsptri" );
      }
      LapackNativeBindings.Dsptri( uplo, n, ap, ipiv, work, info );
    }

    /// <summary>
    /// dgbtrf needs ldab of at least 2*kl+ku+1, because pivoting adds up to kl extra
    /// superdiagonals; kl=1, ku=2 needs ldab of at least 5.
    /// </summary>
    private static unsafe void GeneralBandFactor( int* m,
      int* n,
      int* kl,
      int* ku,
      double* AB,
      int* ldab,
      int* ipiv,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dgbtrf" );
      }
      LapackNativeBindings.Dgbtrf( m, n, kl, ku, AB, ldab, ipiv, info );
    }

    /// <summary>
    /// dgbtrs must get the same kl, ku, ldab and ipiv that were given to and returned by
    /// GeneralBandFactor.
    /// </summary>
    private static unsafe void GeneralBandSolve( char* trans,
      int* n,
      int* kl,
      int* ku,
      int* nrhs,
      double* ab,
      int* ldab,
      int* ipiv,
      double* b,
      int* ldb,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dgbtrs" );
      }
      LapackNativeBindings.Dgbtrs( trans, n, kl, ku, nrhs, ab, ldab, ipiv, b, ldb, info );
    }

    /// <summary>
    /// dgbcon estimates rcond from the band LU factors, with anorm taken from the matrix before
    /// factoring.
    /// </summary>
    private static unsafe void GeneralBandCondition( char* norm,
      int* n,
      int* kl,
      int* ku,
      double* ab,
      int* ldab,
      int* ipiv,
      double* anorm,
      double* rcond,
      double* work,
      int* iwork,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dgbcon" );
      }
      LapackNativeBindings.Dgbcon( norm, n, kl, ku, ab, ldab, ipiv, anorm, rcond, work, iwork, info );
    }

    /// <summary>
    /// dpbtrf overwrites band storage AB, with kd off-diagonals and ldab at least kd+1, with its
    /// Cholesky factor.
    /// </summary>
    private static unsafe void PositiveDefiniteBandFactor( char* uplo,
      int* n,
      int* kd,
      double* AB,
      int* ldab,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dpbtrf" );
      }
      LapackNativeBindings.Dpbtrf( uplo, n, kd, AB, ldab, info );
    }

    /// <summary>
    /// dpbtrs solves in place in b using the factor from PositiveDefiniteBandFactor with matching
    /// uplo and kd.
    /// </summary>
    private static unsafe void PositiveDefiniteBandSolve( char* uplo,
      int* n,
      int* kd,
      int* nrhs,
      double* ab,
      int* ldab,
      double* b,
      int* ldb,
      int* info
    )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: dpbtrs" );
      }
      LapackNativeBindings.Dpbtrs( uplo, n, kd, nrhs, ab, ldab, b, ldb, info );
    }
    #endregion
  }
}
