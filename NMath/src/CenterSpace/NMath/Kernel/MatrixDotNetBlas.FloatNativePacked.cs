/*
 * Thin private wrappers over native BLAS and LAPACK routines: the complex generalized SVD (zggsvd,
 * cggsvd) and single-precision vector, band, tridiagonal and packed symmetric routines. Each
 * method checks NMathConfiguration.LogVerbose, logs the routine name if it is set, then passes its
 * pointer arguments unchanged to LapackNativeBindings. Arguments are pointers because the routines
 * take every argument by reference, so callers must pin or allocate the memory first. Factor
 * routines must run before their matching solve, condition-estimate or inverse routines, which
 * read the overwritten factors and pivot arrays.
 */
using System;
using System.Security;
using System.Runtime.CompilerServices;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using App.LinearAlgebra;

namespace CenterSpace.NMath.Kernel
{
  public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {
    #region Private methods

      /// <summary>
      /// Double-precision complex generalized SVD of the m-by-n matrix A and the p-by-n matrix B.
      /// On return k and l give the sizes of the decomposition blocks, and alpha and beta hold the
      /// n generalized singular value pairs. a and b are overwritten, and info reports failure
      /// through a nonzero value.
      /// </summary>
      private static unsafe void ComplexDoubleGeneralizedSvd(char *jobu, char *jobv, char *jobq, int *m, int *n, int *p, int *k, int *l, CenterSpace.NMath.Core.DoubleComplex *a, int *lda, CenterSpace.NMath.Core.DoubleComplex *b, int *ldb, double *alpha, double *beta, CenterSpace.NMath.Core.DoubleComplex *u, int *ldu, CenterSpace.NMath.Core.DoubleComplex *v, int *ldv, CenterSpace.NMath.Core.DoubleComplex *q, int *ldq, CenterSpace.NMath.Core.DoubleComplex *work, double *rwork, int *iwork, int *info)
      {
          // The flag is checked before calling Log, so no log call is made when verbose logging is
          // off.
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: zggsvd");
          }
          LapackNativeBindings.Zggsvd(jobu, jobv, jobq, m, n, p, k, l, a, lda, b, ldb, alpha, beta, u, ldu, v, ldv, q, ldq, work, rwork, iwork, info);
      }
      /// <summary>
      /// Same as the double version but in single precision, with FloatComplex data and float
      /// alpha, beta and rwork.
      /// </summary>
      private static unsafe void ComplexFloatGeneralizedSvd(char *jobu, char *jobv, char *jobq, int *m, int *n, int *p, int *k, int *l, CenterSpace.NMath.Core.FloatComplex *a, int *lda, CenterSpace.NMath.Core.FloatComplex *b, int *ldb, float *alpha, float *beta, CenterSpace.NMath.Core.FloatComplex *u, int *ldu, CenterSpace.NMath.Core.FloatComplex *v, int *ldv, CenterSpace.NMath.Core.FloatComplex *q, int *ldq, CenterSpace.NMath.Core.FloatComplex *work, float *rwork, int *iwork, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: cggsvd");
          }
          LapackNativeBindings.Cggsvd(jobu, jobv, jobq, m, n, p, k, l, a, lda, b, ldb, alpha, beta, u, ldu, v, ldv, q, ldq, work, rwork, iwork, info);
      }
      /// <summary>
      /// Computes y = alpha*x + y over n elements and overwrites y. For example, n=3 and incx=2
      /// read x[0], x[2] and x[4].
      /// </summary>
      private static unsafe void AddScaledVector(int *n, float *alpha, float *x, int *incx, float *y, int *incy)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: saxpy");
          }
          int res = LapackNativeBindings.Saxpy(n, alpha, x, incx, y, incy);
      }
      /// <summary>
      /// Computes y = alpha*A*x + beta*y, where A is symmetric and stored packed. With packed
      /// storage, ap holds n(n+1)/2 values, so n=3 needs 6. uplo tells whether those values are the
      /// upper or the lower triangle.
      /// </summary>
      private static unsafe void SymmetricPackedMatrixVectorMultiply(char *uplo, int *n, float *alpha, float *ap, float *x, int *incx, float *beta, float *y, int *incy)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: sspmv");
          }
          int res = LapackNativeBindings.Sspmv(uplo, n, alpha, ap, x, incx, beta, y, incy);
      }
      /// <summary>
      /// This is the only wrapper that hands a value back, the sum of x[i]*y[i] over n strided
      /// elements.
      /// </summary>
      private static unsafe System.Single DotProduct(int *n, float *x, int *incx, float *y, int *incy)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: sdot");
          }
          System.Single res = LapackNativeBindings.Sdot(n, x, incx, y, incy);
          return res;
      }
      /// <summary>
      /// General band multiply: y = alpha*op(A)*x + beta*y, with kl subdiagonals and ku
      /// superdiagonals in band storage. lda must be at least kl+ku+1, so kl=1 and ku=2 need lda of
      /// 4 or more.
      /// </summary>
      private static unsafe void GeneralBandMatrixVectorMultiply(char *trans, int *m, int *n, int *kl, int *ku, float *alpha, float *a, int *lda, float *x, int *incx, float *beta, float *y, int *incy)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: sgbmv");
          }
          int res = LapackNativeBindings.Sgbmv(trans, m, n, kl, ku, alpha, a, lda, x, incx, beta, y, incy);
      }
      /// <summary>
      /// Symmetric band multiply with k off-diagonals, so lda must be at least k+1.
      /// </summary>
      private static unsafe void SymmetricBandMatrixVectorMultiply(char *uplo, int *n, int *k, float *alpha, float *a, int *lda, float *x, int *incx, float *beta, float *y, int *incy)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: ssbmv");
          }
          int res = LapackNativeBindings.Ssbmv(uplo, n, k, alpha, a, lda, x, incx, beta, y, incy);
      }
      /// <summary>
      /// LU-factors a tridiagonal matrix with partial pivoting, overwriting dl (n-1), d (n) and du
      /// (n-1) and filling du2 (n-2) and ipiv. For n=5, dl has 4 entries and du2 has 3. A positive
      /// info means a zero pivot.
      /// </summary>
      private static unsafe void GeneralTridiagonalLuFactor(int *n, float *dl, float *d, float *du, float *du2, int *ipiv, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: sgttrf");
          }
          int res = LapackNativeBindings.Sgttrf(n, dl, d, du, du2, ipiv, info);
      }
      /// <summary>
      /// Solves using the factors and ipiv from GeneralTridiagonalLuFactor. Each of the nrhs
      /// columns of b is overwritten with its solution.
      /// </summary>
      private static unsafe void GeneralTridiagonalLuSolve(char *trans, int *n, int *nrhs, float *dl, float *d, float *du, float *du2, int *ipiv, float *b, int *ldb, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: sgttrs");
          }
          LapackNativeBindings.Sgttrs(trans, n, nrhs, dl, d, du, du2, ipiv, b, ldb, info);
      }
      /// <summary>
      /// Estimates the reciprocal condition number into rcond from the factored arrays. anorm must
      /// be the norm of the original matrix, so it has to be computed before factoring overwrites
      /// dl, d and du.
      /// </summary>
      private static unsafe void GeneralTridiagonalConditionEstimate(char *norm, int *n, float *dl, float *d, float *du, float *du2, int *ipiv, float *anorm, float *rcond, float *work, int *iwork, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: sgtcon");
          }
          LapackNativeBindings.Sgtcon(norm, n, dl, d, du, du2, ipiv, anorm, rcond, work, iwork, info);
      }
      /// <summary>
      /// Factors a symmetric positive definite tridiagonal matrix as L*D*L^T in place in d and e. A
      /// positive info marks a leading minor that is not positive definite.
      /// </summary>
      private static unsafe void SymmetricPositiveTridiagonalFactor(int *n, float *d, float *e, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: spttrf");
          }
          int res = LapackNativeBindings.Spttrf(n, d, e, info);
      }
      /// <summary>
      /// Expects d and e as already factored by SymmetricPositiveTridiagonalFactor, and overwrites
      /// b with the solution.
      /// </summary>
      private static unsafe void SymmetricPositiveTridiagonalSolve(int *n, int *nrhs, float *d, float *e, float *b, int *ldb, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: spttrs");
          }
          int res = LapackNativeBindings.Spttrs(n, nrhs, d, e, b, ldb, info);
      }
      /// <summary>
      /// Uses the factored d and e together with anorm, the 1-norm of the unfactored matrix. work
      /// needs n elements.
      /// </summary>
      private static unsafe void SymmetricPositiveTridiagonalConditionEstimate(int *n, float *d, float *e, float *anorm, float *rcond, float *work, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: sptcon");
          }
          int res = LapackNativeBindings.Sptcon(n, d, e, anorm, rcond, work, info);
      }
      /// <summary>
      /// Cholesky factorization in place in packed storage. A positive info means the matrix is not
      /// positive definite.
      /// </summary>
      private static unsafe void SymmetricPositivePackedFactor(char *uplo, int *n, float *ap, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: spptrf");
          }
          LapackNativeBindings.Spptrf(uplo, n, ap, info);
      }
      /// <summary>
      /// uplo must match the value used when ap was factored, otherwise the wrong triangle is read.
      /// </summary>
      private static unsafe void SymmetricPositivePackedSolve(char *uplo, int *n, int *nrhs, float *ap, float *b, int *ldb, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: spptrs");
          }
          int res = LapackNativeBindings.Spptrs(uplo, n, nrhs, ap, b, ldb, info);
      }
      /// <summary>
      /// Reads the Cholesky factor from SymmetricPositivePackedFactor. work needs 3n elements and
      /// iwork needs n.
      /// </summary>
      private static unsafe void SymmetricPositivePackedConditionEstimate(char *uplo, int *n, float *ap, float *anorm, float *rcond, float *work, int *iwork, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: sppcon");
          }
          int res = LapackNativeBindings.Sppcon(uplo, n, ap, anorm, rcond, work, iwork, info);
      }
      /// <summary>
      /// Symmetric indefinite packed factorization with pivots recorded in ipiv. A positive info
      /// means an exactly zero diagonal block, so the matrix cannot be inverted or solved.
      /// </summary>
      private static unsafe void SymmetricPackedFactor(char *uplo, int *n, float *ap, int *ipiv, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: ssptrf");
          }
          int res = LapackNativeBindings.Ssptrf(uplo, n, ap, ipiv, info);
      }
      /// <summary>
      /// Needs the ap and ipiv produced by SymmetricPackedFactor.
      /// </summary>
      private static unsafe void SymmetricPackedSolve(char *uplo, int *n, int *nrhs, float *ap, int *ipiv, float *b, int *ldb, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: ssptrs");
          }
          int res = LapackNativeBindings.Ssptrs(uplo, n, nrhs, ap, ipiv, b, ldb, info);
      }
      /// <summary>
      /// Overwrites the packed Cholesky factor with the inverse matrix, so ap must come from
      /// SymmetricPositivePackedFactor.
      /// </summary>
      private static unsafe void SymmetricPositivePackedInverse(char *uplo, int *n, float *ap, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: spptri");
          }
          LapackNativeBindings.Spptri(uplo, n, ap, info);
      }
      /// <summary>
      /// work needs 2n elements and iwork needs n. ipiv must come from SymmetricPackedFactor.
      /// </summary>
      private static unsafe void SymmetricPackedConditionEstimate(char *uplo, int *n, float *ap, int *ipiv, float *anorm, float *rcond, float *work, int *iwork, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: sspcon");
          }
          LapackNativeBindings.Sspcon(uplo, n, ap, ipiv, anorm, rcond, work, iwork, info);
      }
      /// <summary>
      /// Replaces the packed factor in ap with the inverse, using ipiv and an n-element work array.
      /// </summary>
      private static unsafe void SymmetricPackedInverse(char *uplo, int *n, float *ap, int *ipiv, float *work, int *info)
      {
          if (NMathConfiguration.LogVerbose)
          {
              NMathConfiguration.Log("Native call: ssptri");
          }
          int res = LapackNativeBindings.Ssptri(uplo, n, ap, ipiv, work, info);
      }
    #endregion

  } // end class
} // end namespace
