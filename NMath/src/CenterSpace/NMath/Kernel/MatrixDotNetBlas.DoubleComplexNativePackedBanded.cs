/*
 * Thin unsafe wrappers that pass pointer arguments unchanged to native LAPACK and BLAS routines
 * for double-complex packed, banded and triangular matrices. Each method writes the native
 * routine's name to the NMath log when verbose logging is on, then makes one native call. Results
 * come back only through the output pointers, including info, which no method here inspects, so
 * callers must check it. Methods that need scratch space allocate a fresh managed array on every
 * call and pin it with fixed, so the native code sees a stable address. Factor methods must run
 * first: the matching solve, invert and condition methods read the factored storage and pivot
 * array they leave behind.
 */
using System;
using App.LinearAlgebra;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{
  public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {
      /// <summary>
      /// Solves A·X = B in place in b, with numCols right-hand sides. apFactored must already hold
      /// the packed Cholesky factor, and uplo must match the triangle used when it was factored.
      /// </summary>
      static unsafe void SolveComplexPackedCholesky( char* uplo, int* order, int* numCols, DoubleComplex* apFactored, DoubleComplex* b, int* ldb, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zpptrs");
      }
      int __ret_code__ = LapackNativeBindings.Zpptrs(uplo, order, numCols, apFactored, b, ldb, info);
    }
    /// <summary>
    /// anorm must be the norm of the original, unfactored matrix, so it has to be computed before
    /// factoring overwrites a. The reciprocal condition estimate is written to rcond.
    /// </summary>
    static unsafe void EstimateComplexPackedCholeskyCondition( char* uplo, int* order, DoubleComplex* a, double* anorm, double* rcond, double* rwork, int* info )
    {
      // The complex workspace is 2·order elements, the size zppcon requires. The caller supplies
      // rwork separately.
      fixed( DoubleComplex* work_ = new DoubleComplex[ *order * 2 ] )
      {
        if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zppcon");
      }
      int __ret_code__ = LapackNativeBindings.Zppcon(uplo, order, a, anorm, rcond, work_, rwork, info);
      }
    }
    /// <summary>
    /// Needs the ap and ipiv produced by FactorComplexHermitianPacked. The 2·order workspace is
    /// created here, so the caller passes no work array.
    /// </summary>
    static unsafe void EstimateComplexHermitianPackedCondition( char* uplo, int* order, DoubleComplex* a, int* ipiv, double* anorm, double* rcond, int* info )
    {
      fixed( DoubleComplex* work_ = new DoubleComplex[ *order * 2 ] )
      {
        if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zhpcon");
      }
      int __ret_code__ = LapackNativeBindings.Zhpcon(uplo, order, a, ipiv, anorm, rcond, work_, info);
      }
    }
    /// <summary>
    /// Overwrites the packed factor in ap with the inverse. Only the triangle named by uplo is
    /// meaningful afterward.
    /// </summary>
    static unsafe void InvertComplexHermitianPacked( char* uplo, int* order, DoubleComplex* ap, int* ipiv, int* info )
    {
      // zhptri needs only order workspace elements, half the size used by the condition
      // estimators.
      fixed( DoubleComplex* work_ = new DoubleComplex[ *order ] )
      {
        if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zhptri");
      }
      int __ret_code__ = LapackNativeBindings.Zhptri(uplo, order, ap, ipiv, work_, info);
      }
    }
    /// <summary>
    /// Unlike the Hermitian variant, this uses plain transposition, not conjugation. Its ipiv
    /// output pairs only with the symmetric solve, invert and condition methods.
    /// </summary>
    static unsafe void FactorComplexSymmetricPacked( char* uplo, int* order, DoubleComplex* ap, int* ipiv, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zsptrf");
      }
      LapackNativeBindings.Zsptrf(uplo, order, ap, ipiv, info);
    }
    static unsafe void SolveComplexSymmetricPacked( char* uplo, int* order, int* numCols, DoubleComplex* factored, int* ipiv, DoubleComplex* b, int* ldb, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zsptrs");
      }
      LapackNativeBindings.Zsptrs(uplo, order, numCols, factored, ipiv, b, ldb, info);
    }
    /// <summary>
    /// factored must hold a packed Cholesky factor and is replaced in place by the inverse.
    /// </summary>
    static unsafe void InvertComplexPositiveDefinitePacked( char* uplo, int* order, DoubleComplex* factored, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zpptri");
      }
      LapackNativeBindings.Zpptri(uplo, order, factored, info);
    }
    /// <summary>
    /// Computes y := alpha·A·x + beta·y for a Hermitian band matrix with numSuperDiags
    /// superdiagonals. lda must be at least numSuperDiags + 1, and y is overwritten.
    /// </summary>
    static unsafe void MultiplyComplexHermitianBanded( char* uplo, int* order, int* numSuperDiags, DoubleComplex* alpha, DoubleComplex* a, int* lda, DoubleComplex* x, int* incx, DoubleComplex* beta, DoubleComplex* y, int* incy )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zhbmv");
      }
      int __ret_code__ = LapackNativeBindings.Zhbmv(uplo, order, numSuperDiags, alpha, a, lda, x, incx, beta, y, incy);
    }
    static unsafe void FactorComplexHermitianPacked( char* uplo, int* order, DoubleComplex* ap, int* ipiv, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zhptrf");
      }
      int __ret_code__ = LapackNativeBindings.Zhptrf(uplo, order, ap, ipiv, info);
    }
    /// <summary>
    /// Same update as the banded multiply, but A is in packed triangular storage, so there is no
    /// leading-dimension argument.
    /// </summary>
    static unsafe void MultiplyComplexHermitianPacked( char* uplo, int* order, DoubleComplex* alpha, DoubleComplex* ap, DoubleComplex* x, int* incx, DoubleComplex* beta, DoubleComplex* y, int* incy )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zhpmv");
      }
      LapackNativeBindings.Zhpmv(uplo, order, alpha, ap, x, incx, beta, y, incy);
    }
    static unsafe void SolveComplexHermitianPacked( char* uplo, int* order, int* numCols, DoubleComplex* factored, int* ipiv, DoubleComplex* b, int* ldb, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zhptrs");
      }
      int __ret_code__ = LapackNativeBindings.Zhptrs(uplo, order, numCols, factored, ipiv, b, ldb, info);
    }
    static unsafe void EstimateComplexSymmetricPackedCondition( char* uplo, int* order, DoubleComplex* factored, int* ipiv, double* norm, double* rcond, int* info )
    {
      fixed( DoubleComplex* work_ = new DoubleComplex[ *order * 2 ] )
      {
        if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zspcon");
      }
      int __ret_code__ = LapackNativeBindings.Zspcon(uplo, order, factored, ipiv, norm, rcond, work_, info);
      }
    }
    static unsafe void InvertComplexSymmetricPacked( char* uplo, int* order, DoubleComplex* factored, int* ipiv, int* info )
    {
      fixed( DoubleComplex* work_ = new DoubleComplex[ *order ] )
      {
        if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zsptri");
      }
      int __ret_code__ = LapackNativeBindings.Zsptri(uplo, order, factored, ipiv, work_, info);
      }
    }
    /// <summary>
    /// LU-factors an m-by-n band matrix with partial pivoting. The leading dimension id must leave
    /// room for numSubDiags extra rows of fill-in, at least 2·kl + ku + 1. The resulting factored
    /// and ipiv feed the banded solve and condition methods.
    /// </summary>
    static unsafe void FactorComplexGeneralBanded( int* numRows, int* order, int* numSuperDiags, int* numSubDiags, DoubleComplex* factored, int* id, int* ipiv, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zgbtrf");
      }
      int __ret_code__ = LapackNativeBindings.Zgbtrf(numRows, order, numSuperDiags, numSubDiags, factored, id, ipiv, info);
    }
    static unsafe void SolveComplexGeneralBanded( char* trans, int* order, int* numSuperDiags, int* numSubDiags, int* numCols, DoubleComplex* factored, int* id, int* ipiv, DoubleComplex* b, int* ldb, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zgbtrs");
      }
      int __ret_code__ = LapackNativeBindings.Zgbtrs(trans, order, numSuperDiags, numSubDiags, numCols, factored, id, ipiv, b, ldb, info);
    }
    /// <summary>
    /// norm selects the one-norm or infinity-norm estimate, and anorm must be that norm of the
    /// original band matrix. The caller provides rwork, while the 2·order complex workspace is
    /// allocated here.
    /// </summary>
    static unsafe void EstimateComplexGeneralBandedCondition( char* norm, int* order, int* numSuperDiags, int* numSubDiags, DoubleComplex* factored, int* id, int* ipiv, double* anorm, double* rcond, double* rwork, int* info )
    {
      fixed( DoubleComplex* work_ = new DoubleComplex[ *order * 2 ] )
      {
        if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zgbcon");
      }
      LapackNativeBindings.Zgbcon(norm, order, numSuperDiags, numSubDiags, factored, id, ipiv, anorm, rcond, work_, rwork, info);
      }
    }
    /// <summary>
    /// Cholesky-factors a Hermitian positive definite band matrix in place. A positive info means
    /// the matrix is not positive definite, and SolveComplexPositiveDefiniteBanded must not then be
    /// used.
    /// </summary>
    static unsafe void FactorComplexPositiveDefiniteBanded( char* uplo, int* order, int* numSuperDiags, DoubleComplex* factored, int* id, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zpbtrf");
      }
      int __ret_code__ = LapackNativeBindings.Zpbtrf(uplo, order, numSuperDiags, factored, id, info);
    }
    static unsafe void SolveComplexPositiveDefiniteBanded( char* uplo, int* order, int* numSuperDiags, int* numCols, DoubleComplex* factored, int* id, DoubleComplex* b, int* ldb, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zpbtrs");
      }
      LapackNativeBindings.Zpbtrs(uplo, order, numSuperDiags, numCols, factored, id, b, ldb, info);
    }
    /// <summary>
    /// Computes x := op(A)·x in place with no info output. diag set to unit makes the routine
    /// ignore A's stored diagonal.
    /// </summary>
    static unsafe void MultiplyComplexTriangular( char* uplo, char* trans, char* diag, int* order, DoubleComplex* a, int* lda, DoubleComplex* x, int* incx )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: ztrmv");
      }
      LapackNativeBindings.Ztrmv(uplo, trans, diag, order, a, lda, x, incx);
    }
    /// <summary>
    /// Multiplies work2 by Q or its conjugate transpose from a QR factorization. work1 holds the
    /// reflectors and tau their scalars.
    /// </summary>
    static unsafe void ApplyComplexQFactor( char* side, char* trans, int* numRows, int* numCols, int* order, DoubleComplex* work1, int* ld1, DoubleComplex* tau, DoubleComplex* work2, int* ld2, int* info )
    {
      int lwork = -1;

      // The workspace scales with the dimension of C that is not touched by Q: columns when Q is
      // applied from the left, rows from the right. For example, numCols = 10 with side 'L' gives
      // 10·WorkspaceBlockSize elements.
      if (*side == (byte)'L')
      {
        lwork = *numCols*WorkspaceBlockSize;
      }
      else
      {
        lwork = *numRows*WorkspaceBlockSize;
      }
      fixed( DoubleComplex* work = new DoubleComplex[ lwork ] )
      {
        if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: zunmqr");
      }
      // lwork is passed by address because zunmqr takes it as an in/out argument, and it must not
      // be -1 here or the call would only query the size.
      int __ret_code__ = LapackNativeBindings.Zunmqr(side, trans, numRows, numCols, order, work1, ld1, tau, work2, ld2, work, &lwork, info);
      }
    }
    /// <summary>
    /// Solves a packed triangular system in place in b. Before solving, the routine checks for a
    /// zero diagonal entry and reports its position through info.
    /// </summary>
    static unsafe void SolveComplexTriangularPacked( char* uplo, char* trans, char* diag, int* order, int* numCols, DoubleComplex* ap, DoubleComplex* b, int* ldb, int* info )
    {
      if (NMathConfiguration.LogVerbose)
      {
          NMathConfiguration.Log("Native call: ztptrs");
      }
      int __ret_code__ = LapackNativeBindings.Ztptrs(uplo, trans, diag, order, numCols, ap, b, ldb, info);
    }
	}
}
