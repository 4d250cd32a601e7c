/*
 * Thin private wrappers hand double-precision dense, triangular, packed and banded matrix problems
 * to native LAPACK and BLAS routines. The descriptively named wrappers check
 * NMathConfiguration.LogVerbose, log the routine name, then pass every pointer unchanged to
 * LapackNativeBindings. The three Dispatch methods forward to the current bridge kernel instead
 * and log nothing. Results, including the LAPACK info status, come back only through
 * caller-supplied pointers, so callers must keep every buffer pinned and sized until the call
 * returns.
 */
using System;
using System.Security;
using App.LinearAlgebra;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{
  public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {
#region Private Methods

    /// <summary>
    /// Estimates the reciprocal condition number of a symmetric positive definite matrix from its
    /// Cholesky factor in a_p. anorm_p must hold the 1-norm of the original, unfactored matrix.
    /// </summary>
    private static unsafe void EstimatePositiveDefiniteRcond( char* uplo_p , int* n_p , double* a_p , int* lda_p , double* anorm_p , double* rcond_p , double* work_p , int* iwork_p , int* info_p )
    {
      // The entry is written before the native call, so it names the routine about to run.
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dpocon" );
      int s = LapackNativeBindings.Dpocon( uplo_p , n_p , a_p , lda_p , anorm_p , rcond_p , work_p , iwork_p , info_p );
    }

    /// <summary>
    /// Overwrites the vector at x_p with triangular A times x, or A transposed times x. incx_p is
    /// the element stride, so 2 reads every other double.
    /// </summary>
    private static unsafe void MultiplyTriangularMatrixVector( char* uplo_p , char* trans_p , char* diag_p , int* n_p , double* a_p , int* lda_p , double* x_p , int* incx_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dtrmv" );
      int s = LapackNativeBindings.Dtrmv( uplo_p , trans_p , diag_p , n_p , a_p , lda_p , x_p , incx_p );
    }

    /// <summary>
    /// Forwards a plain QR factorization to the bridge kernel; the cast throws InvalidCastException
    /// if the current kernel is not a BridgeKernel. Per LAPACK, an lwork of -1 only queries the
    /// optimal workspace size.
    /// </summary>
    private static unsafe void DispatchBridgeKernelCallOne( int* m_p , int* n_p , double* A_p , int* lda_p , double* vt_p , double* tau_p , int* lwork_p , int* info_p )
    {
      ( (BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel ).Dgeqrf( m_p , n_p , A_p , lda_p , vt_p , tau_p , lwork_p , info_p );
    }

    /// <summary>
    /// On exit, jpvt_p holds the 1-based column permutation. A nonzero entry on input pins that
    /// column to the front.
    /// </summary>
    private static unsafe void PivotedQrFactorization( int* m_p , int* n_p , double* A_p , int* lda_p , int* jpvt_p , double* vt_p , double* tau_p , int* lwork_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dgeqp3" );
      int s = LapackNativeBindings.Dgeqp3( m_p , n_p , A_p , lda_p , jpvt_p , vt_p , tau_p , lwork_p , info_p );
    }

    /// <summary>
    /// select_p is a native callback consulted only when sort_p requests ordering, and sdim_p
    /// counts the eigenvalues it selected. Complex eigenvalues appear in wr_p/wi_p as consecutive
    /// conjugate pairs.
    /// </summary>
    private static unsafe void SchurDecomposition( char* jobvs_p , char* sort_p , void* select_p , int* n_p , double* a_p , int* lda_p , int* sdim_p , double* wr_p , double* wi_p , double* vs_p , int* ldvs_p , double* vt_p , int* lwork_p , int* bwork_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dgees" );
      int s = LapackNativeBindings.Dgees( jobvs_p , sort_p , select_p , n_p , a_p , lda_p , sdim_p , wr_p , wi_p , vs_p , ldvs_p , vt_p , lwork_p , bwork_p , info_p );
    }

    /// <summary>
    /// Applies Q, stored as reflectors in a_p and tau_p from a QR factorization, to c_p from the
    /// left or right. Those factor outputs must be passed in unchanged.
    /// </summary>
    private static unsafe void ApplyQFromQrFactorization( char* side_p , char* trans_p , int* m_p , int* n_p , int* k_p , double* a_p , int* lda_p , double* tau_p , double* c_p , int* ldc_p , double* vt_p , int* lwork_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dormqr" );
      int t = LapackNativeBindings.Dormqr( side_p , trans_p , m_p , n_p , k_p , a_p , lda_p , tau_p , c_p , ldc_p , vt_p , lwork_p , info_p );
    }

    /// <summary>
    /// Builds the explicit Q from k reflectors held in a_p, overwriting a_p; this requires m &gt;=
    /// n &gt;= k.
    /// </summary>
    private static unsafe void DispatchBridgeKernelCallTwo( int* m_p , int* n_p , int* k_p , double* a_p , int* lda_p , double* c_p , double* vt_p , int* lwork_p , int* info_p )
    {
      ( (BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel ).Dorgqr( m_p , n_p , k_p , a_p , lda_p , c_p , vt_p , lwork_p , info_p );
    }

    /// <summary>
    /// jobz_p chooses how much of U and VT to compute: all, the leading min(m,n) columns,
    /// overwriting A, or none. Singular values return in s_p in descending order.
    /// </summary>
    private static unsafe void SingularValueDecomposition( char* jobz_p , int* m_p , int* n_p , double* A_p , int* lda_p , double* s_p , double* U_p , int* ldu_p , double* VT_p , int* ldvt_p , double* vt_p , int* lwork_p , int* iwork_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dgesdd" );
      LapackNativeBindings.Dgesdd( jobz_p , m_p , n_p , A_p , lda_p , s_p , U_p , ldu_p , VT_p , ldvt_p , vt_p , lwork_p , iwork_p , info_p );
    }

    /// <summary>
    /// Unlike the divide-and-conquer version, this takes separate jobu and jobvt choices for U and
    /// VT.
    /// </summary>
    private static unsafe void DispatchBridgeKernelCallThree( char* jobu_p , char* jobvt_p , int* m_p , int* n_p , double* A_p , int* lda_p , double* s_p , double* U_p , int* ldu_p , double* VT_p , int* ldvt_p , double* work_p , int* lwork_p , int* info_p )
    {
      ( (BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel ).Dgesvd( jobu_p , jobvt_p , m_p , n_p , A_p , lda_p , s_p , U_p , ldu_p , VT_p , ldvt_p , work_p , lwork_p , info_p );
    }

    /// <summary>
    /// Overwrites the nrhs right-hand sides in b_p with the solution. The packed matrix holds
    /// n(n+1)/2 doubles, so n = 3 needs 6.
    /// </summary>
    private static unsafe void SolvePackedTriangularSystem( char* uplo_p , char* trans_p , char* diag_p , int* n_p , int* nrhs_p , double* AP_p , double* b_p , int* ldb_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dtptrs" );
      LapackNativeBindings.Dtptrs( uplo_p , trans_p , diag_p , n_p , nrhs_p , AP_p , b_p , ldb_p , info_p );
    }

    /// <summary>
    /// norm_p selects the 1-norm or the infinity-norm. No anorm is needed because the matrix itself
    /// is not a factor.
    /// </summary>
    private static unsafe void EstimatePackedTriangularRcond( char* norm_p , char* uplo_p , char* diag_p , int* n_p , double* AP_p , double* rcond_p , double* work_p , int* iwork_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dtpcon" );
      int s = LapackNativeBindings.Dtpcon( norm_p , uplo_p , diag_p , n_p , AP_p , rcond_p , work_p , iwork_p , info_p );
    }

    /// <summary>
    /// Inverts in place. A positive info reports an exactly zero diagonal element, and then no
    /// inverse is formed.
    /// </summary>
    private static unsafe void InvertPackedTriangularMatrix( char* uplo_p , char* diag_p , int* n_p , double* AP_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dtptri" );
      LapackNativeBindings.Dtptri( uplo_p , diag_p , n_p , AP_p , info_p );
    }

    /// <summary>
    /// Full-storage counterpart of the packed estimate; lda_p must be at least max(1, n).
    /// </summary>
    private static unsafe void EstimateTriangularRcond( char* norm_p , char* uplo_p , char* diag_p , int* n_p , double* a_p , int* lda_p , double* rcond_p , double* work_p , int* iwork_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dtrcon" );
      LapackNativeBindings.Dtrcon( norm_p , uplo_p , diag_p , n_p , a_p , lda_p , rcond_p , work_p , iwork_p , info_p );
    }

    /// <summary>
    /// AB_p holds the Cholesky factor in band storage, so ldab_p must be at least kd + 1, for
    /// example 2 when tridiagonal.
    /// </summary>
    private static unsafe void EstimateBandedPositiveDefiniteRcond( char* uplo_p , int* n_p , int* kd_p , double* AB_p , int* ldab_p , double* anorm_p , double* rcond_p , double* work_p , int* iwork_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dpbcon" );
      int s = LapackNativeBindings.Dpbcon( uplo_p , n_p , kd_p , AB_p , ldab_p , anorm_p , rcond_p , work_p , iwork_p , info_p );
    }

    /// <summary>
    /// Solves least squares for a full-rank A, overwriting a_p with its factorization. For m = 5, n
    /// = 3 without transpose, b_p needs at least 5 rows, and its first 3 rows receive the solution.
    /// </summary>
    private static unsafe void SolveLeastSquares( char* trans_p , int* m_p , int* n_p , int* nrhs_p , double* a_p , int* lda_p , double* work_p , int* lwork_p , double* b_p , int* ldb_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dgels" );
      int s = LapackNativeBindings.Dgels( trans_p , m_p , n_p , nrhs_p , a_p , lda_p , work_p , lwork_p , b_p , ldb_p , info_p );
    }

    /// <summary>
    /// balanc_p controls scaling and permutation, recorded in ilo_p, ihi_p and scale_p. sense_p
    /// requests reciprocal condition numbers for eigenvalues and eigenvectors.
    /// </summary>
    private static unsafe void EigenDecompositionExpert( char* balanc_p , char* jobvl_p , char* jobvr_p , char* sense_p , int* n_p , double* a_p , int* lda_p , double* wr_p , double* wi_p , double* vl_p , int* ldvl_p , double* vr_p , int* ldvr_p , int* ilo_p , int* ihi_p , double* scale_p , double* abnrm_p , double* rconde_p , double* rcondv_p , double* work_p , int* lwork_p , int* iwork_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dgeevx" );
      int s = LapackNativeBindings.Dgeevx( balanc_p , jobvl_p , jobvr_p , sense_p , n_p , a_p , lda_p , wr_p , wi_p , vl_p , ldvl_p , vr_p , ldvr_p , ilo_p , ihi_p , scale_p , abnrm_p , rconde_p , rcondv_p , work_p , lwork_p , iwork_p , info_p );
    }

    /// <summary>
    /// a_p is overwritten. Eigenvalues return split into real parts in wr_p and imaginary parts in
    /// wi_p.
    /// </summary>
    private static unsafe void EigenDecomposition( char* jobvl_p , char* jobvr_p , int* n_p , double* a_p , int* lda_p , double* wr_p , double* wi_p , double* vl_p , int* ldvl_p , double* vr_p , int* ldvr_p , double* work_p , int* lwork_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dgeev" );
      int s = LapackNativeBindings.Dgeev( jobvl_p , jobvr_p , n_p , a_p , lda_p , wr_p , wi_p , vl_p , ldvl_p , vr_p , ldvr_p , work_p , lwork_p , info_p );
    }

    /// <summary>
    /// Undoes balancing on m eigenvector columns using the ilo, ihi and scale values that balancing
    /// produced, such as those from the expert solver.
    /// </summary>
    private static unsafe void BackTransformBalancedEigenvectors( char* job_p , char* side_p , int* n_p , int* ilo_p , int* ihi_p , double* scale_p , int* m_p , double* v_p , int* ldv_p , int* info_p )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: dgebak" );
      int s = LapackNativeBindings.Dgebak( job_p , side_p , n_p , ilo_p , ihi_p , scale_p , m_p , v_p , ldv_p , info_p );
    }
#endregion
  }
}
