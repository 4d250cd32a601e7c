/*
 * Thin static wrappers around native double-complex LAPACK and BLAS routines for eigenproblems,
 * packed and banded products, and tridiagonal and packed Cholesky factorisations. Each wrapper
 * forwards its pointer arguments unchanged. Before the native call it logs the routine name when
 * NMathConfiguration.LogVerbose is set. A few wrappers allocate workspace sized from *__n and pin
 * it with fixed, so the garbage collector cannot move it while native code writes to it. One
 * wrapper goes through the current bridge kernel instead of LapackNativeBindings.
 */
using System;
using App.LinearAlgebra;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  public unsafe partial class MatrixDotNetBlas : KernelBase, Matrix.IMatrixKernel
  {
    /// <summary>
    /// Computes eigenvectors of an upper triangular complex matrix T through ztrevc. T typically
    /// comes from the Schur form produced by ComplexSchurDecomposition. Success or failure is
    /// reported through *__info, not by an exception.
    /// </summary>
    private static unsafe void TriangularEigenvectors(
      char* __side,
      char* __howmny,
      IntPtr __select,
      int* __n,
      DoubleComplex* __t,
      int* __ldt,
      DoubleComplex* __vl,
      int* __ldvl,
      DoubleComplex* __vr,
      int* __ldvr,
      int* __mm,
      int* __m,
      int* __info)
    {
      // Workspace is sized from n. For n = 4 this gives 4 real entries in rworkArray and 8 complex
      // entries in workArray.
      double[] rworkArray = new double[*__n]; // n
      DoubleComplex[] workArray = new DoubleComplex[2 * *__n]; // 2 * n
      // If *__n is 0, both arrays are empty and taking &rworkArray[0] throws
      // IndexOutOfRangeException before any native call is made.
      fixed (double* rwork = &rworkArray[0])
      {
        fixed (DoubleComplex* work = &workArray[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: ztrevc");
          }

          int result = LapackNativeBindings.Ztrevc(__side, __howmny, __select, __n, __t, __ldt, __vl, __ldvl, __vr, __ldvr, __mm, __m, work, rwork, __info);

        }
      }
    }

    /// <summary>
    /// Passes everything straight to zgees, including the workspace and its length *__lwork. The
    /// caller must size __work, __rwork and __bwork itself. __select_bits is only consulted when
    /// *__sort requests ordering of eigenvalues.
    /// </summary>
    private static unsafe void ComplexSchurDecomposition(
      char* __jobvs,
      char* __sort,
      void* __select_bits,
      int* __n,
      DoubleComplex* __a,
      int* __lda,
      int* __sdim,
      DoubleComplex* __w,
      DoubleComplex* __vs,
      int* __ldvs,
      DoubleComplex* __work,
      int* __lwork,
      double* __rwork,
      int* __bwork,
      int* __info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zgees");
      }

      int result = LapackNativeBindings.Zgees(__jobvs, __sort, __select_bits, __n, __a, __lda, __sdim, __w, __vs,
        __ldvs, __work, __lwork, __rwork, __bwork, __info);

    }

    /// <summary>
    /// Runs the expert eigen-solver zgeevx, which can balance the matrix and return condition
    /// numbers, eigenvalues and left or right eigenvectors. The complex workspace is allocated
    /// here, while the caller supplies the real workspace.
    /// </summary>
    private static unsafe void ComplexEigenDecomposition(
      char* __balanc,
      char* __jobvl,
      char* __jobvr,
      char* __sense,
      int* __n,
      DoubleComplex* __a,
      int* __lda,
      DoubleComplex* __w,
      DoubleComplex* __vl,
      int* __ldvl,
      DoubleComplex* __vr,
      int* __ldvr,
      int* __ilo,
      int* __ihi,
      double* __scale,
      double* __abnrm,
      double* __rconde,
      double* __rcondv,
      double* __work,
      int* __info)
    {
      // Complex workspace length is n*(n+4); for n = 3 that is 3*7 = 21. Its address is passed as
      // the lwork argument, so the native routine reads the length from this local.
      int nWork = *__n * (*__n + 4);
      fixed (DoubleComplex* tempWork = &(new DoubleComplex[nWork])[0])
      {
        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: zgeevx");
        }

        // The caller's double* __work goes into the real-workspace position after &nWork, not into
        // the complex workspace slot.
        int result = LapackNativeBindings.Zgeevx(__balanc, __jobvl, __jobvr, __sense, __n, __a, __lda, __w, __vl,
          __ldvl, __vr, __ldvr, __ilo, __ihi, __scale, __abnrm, __rconde, __rcondv, tempWork, &nWork, __work, __info);
      }
    }

    /// <summary>
    /// Runs zgeev through whatever kernel BridgeManager currently holds, rather than through
    /// LapackNativeBindings, and logs nothing.
    /// </summary>
    private static unsafe void ComplexEigenBridge(char* __jobvl, char* __jobvr, int* __n, DoubleComplex* __a,
      int* __lda, DoubleComplex* __w, DoubleComplex* __vl, int* __ldvl, DoubleComplex* __vr, int* __ldvr,
      DoubleComplex* __work, int* __lwork, double* __rwork, int* __info)
    {
      // The cast throws InvalidCastException if the current bridge kernel is not a BridgeKernel.
      BridgeKernel bridgeKernel = (BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel;
      int result = bridgeKernel.Zgeev(__jobvl, __jobvr, __n, __a, __lda, __w, __vl, __ldvl, __vr, __ldvr, __work, __lwork, __rwork, __info);
    }

    /// <summary>
    /// Applies zgebak to undo balancing on computed eigenvectors in place. *__ilo, *__ihi and
    /// __scale must be the outputs of the same balancing that produced the eigenvectors, such as
    /// those returned by ComplexEigenDecomposition.
    /// </summary>
    private static unsafe void BackTransformComplexEigenvectors(
      char* __job,
      char* __side,
      int* __n,
      int* __ilo,
      int* __ihi,
      double* __scale,
      int* __m,
      DoubleComplex* __v,
      int* __ldv,
      int* __info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zgebak");
      }

      LapackNativeBindings.Zgebak(__job, __side, __n, __ilo, __ihi, __scale, __m, __v, __ldv, __info);
    }

    /// <summary>
    /// Selected eigenvalues, and optionally eigenvectors, of a Hermitian matrix in packed storage
    /// via zhpevx. *__range chooses between all values, the interval (*__vl, *__vu] or the index
    /// range *__il..*__iu. The number found is written to *__m.
    /// </summary>
    private static unsafe void HermitianPackedEigen(
      char* __jobz,
      char* __range,
      char* __uplo,
      int* __n,
      DoubleComplex* __ap,
      double* __vl,
      double* __vu,
      int* __il,
      int* __iu,
      double* __abstol,
      int* __m,
      double* __w,
      DoubleComplex* __z,
      int* __ldz,
      double* __rwork,
      int* __iwork,
      int* __ifail,
      int* __info)
    {
      // Only the complex workspace of 2n is allocated here; __rwork, __iwork and __ifail come from
      // the caller. As above, n = 0 throws on &array[0].
      fixed (DoubleComplex* work = &(new DoubleComplex[2 * *__n])[0])
      {
        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: zhpevx");
        }

        int result = LapackNativeBindings.Zhpevx(__jobz, __range, __uplo, __n, __ap, __vl, __vu, __il, __iu,
          __abstol, __m, __w, __z, __ldz, work, __rwork, __iwork, __ifail, __info);
      }
    }

    /// <summary>
    /// Overwrites __x in place with the product of the packed triangular matrix, or its transpose
    /// or conjugate transpose, and x.
    /// </summary>
    private static unsafe void TriangularPackedMultiply(
      char* __uplo,
      char* __trans,
      char* __diag,
      int* __n,
      DoubleComplex* __ap,
      DoubleComplex* __x,
      int* __incx)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: ztpmv");
      }

      LapackNativeBindings.Ztpmv(__uplo, __trans, __diag, __n, __ap, __x, __incx);

    }

    /// <summary>
    /// Overwrites y with alpha*x + y, stepping through x and y by *__incx and *__incy.
    /// </summary>
    private static unsafe void ScaledVectorAdd(
      int* __n,
      DoubleComplex* __alpha,
      DoubleComplex* __x,
      int* __incx,
      DoubleComplex* __y,
      int* __incy)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zaxpy");
      }

      int result = LapackNativeBindings.Zaxpy(__n, __alpha, __x, __incx, __y, __incy);

    }

    /// <summary>
    /// Computes y = alpha*A*x + beta*y for a complex symmetric (not Hermitian) matrix A in packed
    /// storage, overwriting __y.
    /// </summary>
    private static unsafe void SymmetricPackedMultiply(
      char* __uplo,
      int* __n,
      DoubleComplex* __alpha,
      DoubleComplex* __ap,
      DoubleComplex* __x,
      int* __incx,
      DoubleComplex* __beta,
      DoubleComplex* __y,
      int* __incy)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zspmv");
      }

      int result = LapackNativeBindings.Zspmv(__uplo, __n, __alpha, __ap, __x, __incx, __beta, __y, __incy);

    }

    /// <summary>
    /// Computes y = alpha*op(A)*x + beta*y for a band matrix with *__kl sub-diagonals and *__ku
    /// super-diagonals in band storage. *__lda must be at least kl + ku + 1.
    /// </summary>
    private static unsafe void BandedMatrixMultiply(
      char* __trans,
      int* __m,
      int* __n,
      int* __kl,
      int* __ku,
      DoubleComplex* __alpha,
      DoubleComplex* __a,
      int* __lda,
      DoubleComplex* __x,
      int* __incx,
      DoubleComplex* __beta,
      DoubleComplex* __y,
      int* __incy)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zgbmv");
      }

      LapackNativeBindings.Zgbmv(__trans, __m, __n, __kl, __ku, __alpha, __a, __lda, __x, __incx, __beta, __y, __incy);

    }

    /// <summary>
    /// Writes the unconjugated dot product into *__zdotu rather than returning it.
    /// </summary>
    private static unsafe void DotProduct(
      DoubleComplex* __zdotu,
      int* __n,
      DoubleComplex* __zx,
      int* __incx,
      DoubleComplex* __zy,
      int* __incy)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zdotu");
      }

      LapackNativeBindings.Zdotu(__zdotu, __n, __zx, __incx, __zy, __incy);

    }

    /// <summary>
    /// Runs zgttrf to compute the LU factors of a tridiagonal matrix in place, overwriting dl, d
    /// and du and filling du2 and ipiv. TridiagonalSolve and TridiagonalConditionEstimate both
    /// expect these outputs unchanged.
    /// </summary>
    private static unsafe void TridiagonalLUFactor(
      int* __n,
      DoubleComplex* __dl,
      DoubleComplex* __d,
      DoubleComplex* __du,
      DoubleComplex* __du2,
      int* __ipiv,
      int* __info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zgttrf");
      }

      LapackNativeBindings.Zgttrf(__n, __dl, __d, __du, __du2, __ipiv, __info);

    }

    /// <summary>
    /// Runs zgttrs to solve with the factors from TridiagonalLUFactor, overwriting __b with the
    /// solution for *__nrhs right-hand sides.
    /// </summary>
    private static unsafe void TridiagonalSolve(
      char* __trans,
      int* __n,
      int* __nrhs,
      DoubleComplex* __dl,
      DoubleComplex* __d,
      DoubleComplex* __du,
      DoubleComplex* __du2,
      int* __ipiv,
      DoubleComplex* __b,
      int* __ldb,
      int* __info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zgttrs");
      }

      int result = LapackNativeBindings.Zgttrs(__trans, __n, __nrhs, __dl, __d, __du, __du2, __ipiv, __b, __ldb, __info);

    }

    /// <summary>
    /// Runs zgtcon to estimate the reciprocal condition number from the TridiagonalLUFactor output.
    /// *__anorm must be the norm of the original, unfactored matrix, of the kind named by *__norm.
    /// </summary>
    private static unsafe void TridiagonalConditionEstimate(
      char* __norm,
      int* __n,
      DoubleComplex* __dl,
      DoubleComplex* __d,
      DoubleComplex* __du,
      DoubleComplex* __du2,
      int* __ipiv,
      double* __anorm,
      double* __rcond,
      int* __info)
    {
      // Allocates a complex workspace of 2n; for n = 5 that is 10 entries.
      fixed (DoubleComplex* work = &(new DoubleComplex[*__n * 2])[0])
      {
        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: zgtcon");
        }

        LapackNativeBindings.Zgtcon(__norm, __n, __dl, __d, __du, __du2, __ipiv, __anorm, __rcond, work, __info);
      }
    }

    /// <summary>
    /// Runs zpttrf to factor a Hermitian positive definite tridiagonal matrix in place. The real
    /// diagonal __d and complex off-diagonal __e are overwritten. A nonzero *__info means the
    /// matrix is not positive definite.
    /// </summary>
    private static unsafe void PositiveDefiniteTridiagonalFactor(
      int* __n,
      double* __d,
      DoubleComplex* __e,
      int* __info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zpttrf");
      }

      int result = LapackNativeBindings.Zpttrf(__n, __d, __e, __info);

    }

    /// <summary>
    /// Runs zpttrs to solve using the d and e produced by PositiveDefiniteTridiagonalFactor,
    /// overwriting __b.
    /// </summary>
    private static unsafe void PositiveDefiniteTridiagonalSolve(
      char* __uplo,
      int* __n,
      int* __nrhs,
      double* __d,
      DoubleComplex* __e,
      DoubleComplex* __b,
      int* __ldb,
      int* __info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zpttrs");
      }

      int result = LapackNativeBindings.Zpttrs(__uplo, __n, __nrhs, __d, __e, __b, __ldb, __info);

    }

    /// <summary>
    /// Estimates the reciprocal condition number from the factored d and e via zptcon, using the
    /// caller's real workspace.
    /// </summary>
    private static unsafe void PositiveDefiniteTridiagonalConditionEstimate(
      int* __n,
      double* __d,
      DoubleComplex* __trans,
      double* __anorm,
      double* __rcond,
      double* __work,
      int* __info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zptcon");
      }

      int result = LapackNativeBindings.Zptcon(__n, __d, __trans, __anorm, __rcond, __work, __info);
    }

    /// <summary>
    /// Runs zpptrf to overwrite the packed Hermitian matrix __ap with its Cholesky factor. The
    /// triangle used is chosen by *__uplo.
    /// </summary>
    private static unsafe void PackedCholeskyFactor(
      char* __uplo,
      int* __n,
      DoubleComplex* __ap,
      int* __info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: zpptrf");
      }

      int result = LapackNativeBindings.Zpptrf(__uplo, __n, __ap, __info);

    }
  }
}
