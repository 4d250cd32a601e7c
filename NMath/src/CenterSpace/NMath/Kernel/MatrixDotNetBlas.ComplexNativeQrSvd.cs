/*
 * Complex QR factorization, pivoted QR, explicit Q generation, applying Q and divide-and-conquer
 * SVD are wrapped here as thin shims over LapackNativeBindings. The caller owns every pointer
 * argument and reads the results from a, tau, s, u, vt or c, with the status in info. Each wrapper
 * sizes lwork from the dimensions and WorkspaceBlockSize. The work array is pinned only for the
 * native call and released afterwards.
 */
using System;
using CenterSpace.NMath.Core;
using App.LinearAlgebra;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Complex QR and divide-and-conquer SVD wrappers that take no workspace from the caller: each
  /// allocates its own work array and passes its length as lwork, as ApplyComplexQFactor does.
  /// </summary>
  public partial class MatrixDotNetBlas
  {
    #region Single-precision complex

    private static unsafe void QRFactor( int* m, int* n, FloatComplex* a, int* lda,
      FloatComplex* tau, int* info )
    {
      // cgeqrf needs at least max(1, n) workspace entries, and WorkspaceBlockSize scales that
      // minimum. The Max keeps the array non-empty when n is 0, since fixing an empty array yields
      // a null pointer.
      int lwork = Math.Max( 1, *n ) * WorkspaceBlockSize;
      fixed( FloatComplex* work = new FloatComplex[ lwork ] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: cgeqrf" );
        LapackNativeBindings.Cgeqrf( m, n, a, lda, tau, work, &lwork, info );
      }
    }

    private static unsafe void PivotedQrFactorization( int* m, int* n, FloatComplex* a, int* lda,
      int* jpvt, FloatComplex* tau, float* rwork, int* info )
    {
      // cgeqp3 needs at least n+1 entries, so even n = 0 gets WorkspaceBlockSize entries; rwork
      // comes from the caller.
      int lwork = ( *n + 1 ) * WorkspaceBlockSize;
      fixed( FloatComplex* work = new FloatComplex[ lwork ] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: cgeqp3" );
        LapackNativeBindings.Cgeqp3( m, n, a, lda, jpvt, tau, work, &lwork, rwork, info );
      }
    }

    private static unsafe void ApplyComplexQFactor( char* side, char* trans, int* m, int* n,
      int* k, FloatComplex* a, int* lda, FloatComplex* tau, FloatComplex* c, int* ldc, int* info )
    {
      // As in the double version, the workspace follows the side: columns of C from the left,
      // rows from the right.
      int lwork = ( *side == (byte)'L' ) ? *n * WorkspaceBlockSize : *m * WorkspaceBlockSize;
      // The allocation has at least one element so fixed gets a real pointer, while the lwork
      // passed stays as computed. For example, side 'L' with m=100 and n=3 gives
      // 3*WorkspaceBlockSize.
      fixed( FloatComplex* work = new FloatComplex[ Math.Max( 1, lwork ) ] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: cunmqr" );
        LapackNativeBindings.Cunmqr( side, trans, m, n, k, a, lda, tau, c, ldc, work, &lwork, info );
      }
    }

    private static unsafe void GenerateQFromQR( int* m, int* n, int* k, FloatComplex* a,
      int* lda, FloatComplex* tau, int* info )
    {
      // cungqr is sized like the factorization, with max(1, n) times WorkspaceBlockSize.
      int lwork = Math.Max( 1, *n ) * WorkspaceBlockSize;
      fixed( FloatComplex* work = new FloatComplex[ lwork ] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: cungqr" );
        LapackNativeBindings.Cungqr( m, n, k, a, lda, tau, work, &lwork, info );
      }
    }

    /// <summary>
    /// The complex workspace covers the largest case LAPACK documents for cgesdd (jobz 'O'):
    /// 2*min^2 + 2*min + max.
    /// </summary>
    private static unsafe void SingularValueDecomposition( char* jobz, int* m, int* n,
      FloatComplex* a, int* lda, float* s, FloatComplex* u, int* ldu, FloatComplex* vt,
      int* ldvt, float* rwork, int* iwork, int* info )
    {
      int minmn = Math.Min( *m, *n );
      // Example: m=5 and n=3 give minmn=3, so 2*9 + 2*3 = 24 entries plus 5*WorkspaceBlockSize.
      // rwork and iwork are sized by the caller.
      int lwork = 2 * minmn * minmn + 2 * minmn + Math.Max( 1, Math.Max( *m, *n ) ) * WorkspaceBlockSize;
      fixed( FloatComplex* work = new FloatComplex[ lwork ] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: cgesdd" );
        LapackNativeBindings.Cgesdd( jobz, m, n, a, lda, s, u, ldu, vt, ldvt, work, &lwork, rwork,
          iwork, info );
      }
    }

    #endregion Single-precision complex

    #region Double-precision complex

    /// <summary>
    /// Double-precision counterpart of QRFactor, with the same workspace sizing.
    /// </summary>
    private static unsafe void ComplexQrFactorization( int* m, int* n, DoubleComplex* a,
      int* lda, DoubleComplex* tau, int* info )
    {
      int lwork = Math.Max( 1, *n ) * WorkspaceBlockSize;
      fixed( DoubleComplex* work = new DoubleComplex[ lwork ] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: zgeqrf" );
        LapackNativeBindings.Zgeqrf( m, n, a, lda, tau, work, &lwork, info );
      }
    }

    private static unsafe void PivotedComplexQrFactorization( int* m, int* n, DoubleComplex* a,
      int* lda, int* jpvt, DoubleComplex* tau, double* rwork, int* info )
    {
      // Same n+1 minimum as cgeqp3, scaled by WorkspaceBlockSize.
      int lwork = ( *n + 1 ) * WorkspaceBlockSize;
      fixed( DoubleComplex* work = new DoubleComplex[ lwork ] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: zgeqp3" );
        LapackNativeBindings.Zgeqp3( m, n, a, lda, jpvt, tau, work, &lwork, rwork, info );
      }
    }

    private static unsafe void GenerateComplexQ( int* m, int* n, int* k, DoubleComplex* a,
      int* lda, DoubleComplex* tau, int* info )
    {
      // Same max(1, n) sizing as GenerateQFromQR.
      int lwork = Math.Max( 1, *n ) * WorkspaceBlockSize;
      fixed( DoubleComplex* work = new DoubleComplex[ lwork ] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: zungqr" );
        LapackNativeBindings.Zungqr( m, n, k, a, lda, tau, work, &lwork, info );
      }
    }

    private static unsafe void ComplexDivideConquerSvd( char* jobz, int* m, int* n,
      DoubleComplex* a, int* lda, double* s, DoubleComplex* u, int* ldu, DoubleComplex* vt,
      int* ldvt, double* rwork, int* iwork, int* info )
    {
      int minmn = Math.Min( *m, *n );
      // Same formula as the single-precision SVD; for example, m = n = 4 gives 32 + 8 +
      // 4*WorkspaceBlockSize entries.
      int lwork = 2 * minmn * minmn + 2 * minmn + Math.Max( 1, Math.Max( *m, *n ) ) * WorkspaceBlockSize;
      fixed( DoubleComplex* work = new DoubleComplex[ lwork ] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: zgesdd" );
        LapackNativeBindings.Zgesdd( jobz, m, n, a, lda, s, u, ldu, vt, ldvt, work, &lwork, rwork,
          iwork, info );
      }
    }

    #endregion Double-precision complex
  }
}
