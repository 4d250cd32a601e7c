/*
 * Wraps native LAPACK- and BLAS-style routines for the matrix kernel in single and double
 * precision: eigen decompositions, tridiagonal, packed symmetric, banded and packed triangular
 * factorizations with their solves, inverses and condition estimates, a Q multiply, a generalized
 * SVD and a packed symmetric matrix-vector product. Each method sizes any managed workspace from
 * n, pins every data block at its Offset with fixed, passes scalars by address and returns the
 * native info, or rcond for condition estimates. Factor methods leave their results in the
 * caller's blocks and pivot arrays, which the matching solve, condition and inverse methods then
 * read, so the factorization must run first on the same storage with the same uplo. Tridiagonal
 * and banded pivot arrays pass through DotNetBlas.AdjustIndicesDown after factoring and
 * AdjustIndicesUp before each later native use.
 */
using System;
using System.Security;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  [ SuppressUnmanagedCodeSecurity ]
  public partial class MatrixDotNetBlas : KernelBase, Matrix.IMatrixKernel
  {
    /// <summary>
    /// The constructor sets nothing, and the methods shown keep no per-instance state: each works
    /// on its arguments, locals and the static block size below.
    /// </summary>
    public MatrixDotNetBlas()
    { 
    }

    #region EigDecomp

    /// <summary>
    /// Multiplier for the QR-multiply workspace, which is Math.Max(m, n) times this value: m = 100,
    /// n = 10 gives 6400 floats. It is static and not readonly, so a change to it reaches every
    /// instance.
    /// </summary>
    private static int WorkspaceBlockSize = 64;

    /// <summary>
    /// Single-precision nonsymmetric eigen solve with jobvl and jobvr passed straight through. It
    /// returns a negative info for a bad argument, 0 on success, or the count of converged
    /// eigenvalues when the iteration stops early.
    /// </summary>
    unsafe public int EigDecompNoPreCondition( char jobvl, char jobvr,
      int n, FloatDataBlock a, int lda, FloatDataBlock wr,
      FloatDataBlock wi, FloatDataBlock vl, int ldvl, FloatDataBlock vr,
      int ldvr )
    {
      // allocate workspace
      int lwork;
      // Workspace length depends on whether either side asks for eigenvectors: n = 5 gives 20
      // floats with a 'V', otherwise 16.
      if ( jobvl == 'V' || jobvr == 'V' )
        lwork = 4 * n;
      else
        lwork = 3 * n + 1;
      float[] work = new float[lwork];

      int info;
      // vl and vr are pinned even when their job flag is not 'V', so each needs an Offset inside
      // its Data array; taking the address of an element past the end throws
      // IndexOutOfRangeException before the native call.
      fixed ( float* a_ptr = &( a.Data[a.Offset] ) )
      fixed ( float* wr_ptr = &( wr.Data[wr.Offset] ) )
      fixed ( float* wi_ptr = &( wi.Data[wi.Offset] ) )
      fixed ( float* vr_ptr = &( vr.Data[vr.Offset] ) )
      fixed ( float* vl_ptr = &( vl.Data[vl.Offset] ) )
      fixed ( float* pWork = &( work[0] ) )
        SgeevxViaBridge( &jobvl, &jobvr, &n, a_ptr, &lda,
          wr_ptr, wi_ptr, vl_ptr, &ldvl, vr_ptr, &ldvr , pWork, &lwork, &info );


      // LAPACK info value is < 0 if argument i is invalid on return.
      if ( info < 0 ) return info;

      // LAPACK info value is > 0 if the QR algorithm failed to compute
      // all the eigenvalues. Return the index of the smallest eigenvalue of
      // a[info+1, ..., n]
      if ( info > 0 )
      {
        // Converged count: n = 6 and info = 2 give 4, which is also the value returned.
        int converged = n - info;
        int wrStart = wr.Offset + info;
        int wiStart = wi.Offset + info;
        for ( int i = 0; i < converged; i++ )
        {
          // The source and destination indices both include the block offsets, so each value is
          // copied onto itself.
          wr.Data[wrStart + i] = wr.Data[wr.Offset + info + i];
          wi.Data[wiStart + i] = wi.Data[wi.Offset + info + i];
        }
        return converged;
      }
      else return info;
    }

    /// <summary>
    /// Expert single-precision eigen solve that also receives reciprocal condition numbers in
    /// rconde and rcondv. ilo, ihi, scale and abnrm are native outputs kept in locals; only ilo is
    /// used afterwards, to place and count the converged eigenvalues on failure.
    /// </summary>
    unsafe public int GeneralEigDecomp( char balance, char jobvl, char jobvr,
      char sense, int n, FloatDataBlock a, int lda, FloatDataBlock wr,
      FloatDataBlock wi, FloatDataBlock vl, int ldvl, FloatDataBlock vr,
      int ldvr, FloatDataBlock rconde, FloatDataBlock rcondv )
    {
      // allocate workspace
      int lwork = n * ( n + 8 );
      // lwork = n(n + 8) floats, e.g. 65 for n = 5; iwork gets 2n ints and scale n floats.
      float[] work = new float[lwork];

      // allocate region of workspace for integers
      int[] iwork = new int[2 * n];

      // allocate region of workspace for scalers
      float[] scale = new float[n];

      int info;
      int ilo, ihi;
      float abnrm;
      fixed ( float* a_ptr = &( a.Data[a.Offset] ) )
      fixed ( float* wr_ptr = &( wr.Data[wr.Offset] ) )
      fixed ( float* wi_ptr = &( wi.Data[wi.Offset] ) )
      fixed ( float* vr_ptr = &( vr.Data[vr.Offset] ) )
      fixed ( float* vl_ptr = &( vl.Data[vl.Offset] ) )
      fixed ( float* rconde_ptr = &( rconde.Data[rconde.Offset] ) )
      fixed ( float* rcondv_ptr = &( rcondv.Data[rcondv.Offset] ) )
      fixed ( float* work_ptr = &( work[0] ) )
      fixed ( float* scale_ptr = &( scale[0] ) )
      fixed ( int* iwork_ptr = &( iwork[0] ) )
        SgeevxNative( &balance, &jobvl, &jobvr, &sense, &n,
          a_ptr, &lda, wr_ptr, wi_ptr, vl_ptr, &ldvl, vr_ptr, &ldvr, &ilo,
          &ihi, scale_ptr, &abnrm, rconde_ptr, rcondv_ptr, work_ptr, &lwork,
          iwork_ptr, &info );

      // LAPACK info value is < 0 if argument i is invalid on return.
      if ( info < 0 ) return info;

      // LAPACK info value is > 0 if the QR algorithm failed before finding
      // all the eigenvalues. ilo specifies the last eigenvalue converged.
      // Return the index of the smallest eigenvalue of a[info, ..., n]
      if ( info > 0 )
      {
        // On failure the n - info converged values start at index info past each offset and are
        // moved to the start of the balanced range, ilo - 1 past each offset.
        for ( int i = 0, src = info, j = wr.Offset + ilo - 1, k = wi.Offset + ilo - 1;
          i < n - info; i++ )
        {
          wr.Data[j + i] = wr.Data[wr.Offset + src + i];
          wi.Data[k + i] = wi.Data[wi.Offset + src + i];
        }

        // Example: n = 6, info = 2, ilo = 1 moves entries 2..5 of wr and wi down to 0..3 and
        // returns 0 + 6 - 2 = 4.
        return ilo - 1 + n - info;
      }

      return info;
    }

    /// <summary>
    /// Computes selected eigenvalues, and eigenvectors when jobz asks, of a symmetric matrix in
    /// upper packed storage, with range choosing between the value bounds vl/vu and the index
    /// bounds il/iu. The count m written by the native routine stays local, so callers get only
    /// info; ifail is handed back without any AdjustIndicesDown step, unlike the pivot arrays
    /// below.
    /// </summary>
    unsafe public int SymmetricPackedEigDecomp( char jobz, char range, int n,
      FloatDataBlock ap, float vl, float vu, int il, int iu, float abstol,
      FloatDataBlock w, FloatDataBlock z, int ldz, int[] ifail )
    {
      // Workspace of 8n floats and 5n ints, e.g. 40 and 25 for n = 5.
      float[] work = new float[8 * n];
      int[] iwork = new int[5 * n];
      int info, m;
      // ap is read as the upper triangle in packed column order, n(n + 1)/2 values, so 6 for n =
      // 3.
      char uplo = 'U';

      fixed ( float* ap_ptr = &( ap.Data[ap.Offset] ) )
      fixed ( float* w_ptr = &( w.Data[w.Offset] ) )
      fixed ( float* z_ptr = &( z.Data[z.Offset] ) )
      fixed ( float* work_ptr = &( work[0] ) )
      fixed ( int* ifail_ptr = &( ifail[0] ) )
      fixed ( int* iwork_ptr = &( iwork[0] ) )
      {
        SspevxNative( &jobz, &range, &uplo, &n, ap_ptr, &vl,
          &vu, &il, &iu, &abstol, &m, w_ptr, z_ptr, &ldz, work_ptr,
          iwork_ptr, ifail_ptr, &info );
      }
      return info;
    }

    #endregion// EigDecomp

    #region Factorizations

	/// <summary>
	/// Factors the tridiagonal matrix held in dl, d and du in place; du2 and ipvt are further
	/// outputs that SolveTriDiagFromLUFact and CondNumberFromTriDiagLU read back, so all five
	/// arrays must reach them unchanged.
	/// </summary>
	unsafe public int TriDiagLUFact(int n, FloatDataBlock dl,
		FloatDataBlock d, FloatDataBlock du, FloatDataBlock du2,
		int[] ipvt)
	{
		fixed(float* dl_ptr = &(dl.Data[dl.Offset]))
		fixed(float* d_ptr = &(d.Data[d.Offset]))
		fixed(float* du_ptr = &(du.Data[du.Offset]))
		fixed(float* du2_ptr = &(du2.Data[du2.Offset]))
		fixed(int* ipvt_ptr = &(ipvt[0]))
		{
		  int info;
		  GeneralTridiagonalLuFactor( &n, dl_ptr, d_ptr,
			du_ptr, du2_ptr, ipvt_ptr, &info);

		  // Pairs with the AdjustIndicesUp calls in the solve and condition methods; the pivots
		  // the caller holds between calls are in the shifted-down form, and each consumer shifts
		  // them up again before the native call.
		  DotNetBlas.AdjustIndicesDown(ipvt);
		  return info;
		}
	}



	/// <summary>
	/// Solves with the factors from TriDiagLUFact, overwriting b with the solution for nrhs
	/// right-hand sides; trans is fixed to 'N', so no transposed solve is offered here.
	/// </summary>
	unsafe public int SolveTriDiagFromLUFact(int n, int nrhs,
		FloatDataBlock dl, FloatDataBlock d, FloatDataBlock du,
		FloatDataBlock du2, int[] ipvt, FloatDataBlock b, int ldb)
	{
		// ipvt is changed in place for the call and shifted back after it, so the caller's array
		// ends in the form TriDiagLUFact left it.
		DotNetBlas.AdjustIndicesUp(ipvt);
		fixed(float* dl_ptr = &(dl.Data[dl.Offset]))
		fixed(float* d_ptr = &(d.Data[d.Offset]))
		fixed(float* du_ptr = &(du.Data[du.Offset]))
		fixed(float* du2_ptr = &(du2.Data[du2.Offset]))
		fixed(float* b_ptr = &(b.Data[b.Offset]))
		fixed(int* ipvt_ptr = &(ipvt[0]))
		{
		int info;
		char trans = 'N';
		GeneralTridiagonalLuSolve(&trans, &n, &nrhs, dl_ptr, d_ptr,
			du_ptr, du2_ptr, ipvt_ptr, b_ptr, &ldb, &info);
		DotNetBlas.AdjustIndicesDown(ipvt);
		return info;
		}
    }
    #endregion

    #region Templated Functions

    //CondNumber*************************************************************

    unsafe public float CondNumberFromTriDiagLU(char norm, int n, FloatDataBlock dl,
    FloatDataBlock d, FloatDataBlock du, FloatDataBlock du2,
    int[] ipvt, float anorm)
    {
      DotNetBlas.AdjustIndicesUp(ipvt);
      float[] work = new float[2 * n];
      int[] iwork = new int[n];
      int info;
      float rcond;

      fixed ( int* ipvt_ptr = &ipvt[0] )
      fixed ( int* iwork_ptr = &iwork[0] )
      fixed ( float* dl_ptr = &( dl.Data[dl.Offset] ) )
      fixed ( float* d_ptr  = &( d.Data[d.Offset] ) )
      fixed ( float* du_ptr = &( du.Data[du.Offset] ) )
      fixed ( float* du2_ptr = &( du2.Data[du2.Offset] ) )
      fixed ( float* work_ptr = &( work[0] ) )
        GeneralTridiagonalConditionEstimate( &norm, &n, dl_ptr,
          d_ptr, du_ptr, du2_ptr, ipvt_ptr, &anorm, &rcond, work_ptr,
          iwork_ptr, &info );

      DotNetBlas.AdjustIndicesDown(ipvt);

      // A negative info comes back as a float in place of rcond, e.g. -3.0f for info = -3, so
      // callers tell errors from estimates by sign.
      if (info < 0) return info; // error

      return rcond;
    }

    //***** SymPDTriDiagFact ****************************************************


    unsafe public int SymPDTriDiagFact(int n, FloatDataBlock d, FloatDataBlock e)
    {
      fixed ( float* d_ptr = &( d.Data[d.Offset] ) )
      fixed ( float* e_ptr = &( e.Data[e.Offset] ) )
      {
        int info;
        SymmetricPositiveTridiagonalFactor( &n, d_ptr, e_ptr, &info );
        return info;
      }
    }

    //***** SolveSymPDTriDiagFromFact *******************************************

    unsafe public int SolveSymPDTriDiagFromFact(int n, int nrhs, FloatDataBlock d,
      FloatDataBlock e, FloatDataBlock b, int ldb)
    {
      fixed (float* d_ptr = &(d.Data[d.Offset]))
	  fixed (float* e_ptr = &(e.Data[e.Offset]))
	  fixed (float* b_ptr = &(b.Data[b.Offset]))
      {
        int info;
        SymmetricPositiveTridiagonalSolve( &n, &nrhs, d_ptr, e_ptr, b_ptr, &ldb, &info );
        return info;
      }
    }

    //***** CondNumberFromSymPDTriDiagFact *************************************

    unsafe public float CondNumberFromSymPDTriDiagFact(int n, FloatDataBlock d,
      FloatDataBlock e, float anorm)
    {
      // The estimator gets n floats of workspace and no integer workspace.
      float[] work = new float[n];
      fixed ( float* d_ptr = &( d.Data[d.Offset] ) )
      fixed ( float* e_ptr = &( e.Data[e.Offset] ) )
      fixed ( float* pWork = &( work[0] ) )
      {
        int info;
        float rcond;
        SymmetricPositiveTridiagonalConditionEstimate( &n, d_ptr, e_ptr, &anorm,
          &rcond, pWork, &info );
        if ( info < 0 ) return info;
        return rcond;
      }
    }


    #endregion // Templated Functions

    #region Templated Functions - Nonsingular Cholesky factorization


    //***** SymPDFact ***********************************************************

    unsafe public int SymPDFact(int n, FloatDataBlock ap)
    {
      fixed ( float* pAp = &( ap.Data[ap.Offset] ) )
      {
        int info;
        // Each packed symmetric method here fixes uplo to 'U', so the triangle written by the
        // factorization is the one read by the solve, condition and inverse calls.
        char uplo = 'U';
        SymmetricPositivePackedFactor( &uplo, &n, pAp, &info );
        return info;
      }
    }

    //***** SolveSymPDFromFact **************************************************

    unsafe public int SolveSymPDFromFact(int n, int nrhs, FloatDataBlock ap,
      FloatDataBlock b, int ldb)
    {
      fixed ( float* pAp = &( ap.Data[ap.Offset] ) )
      fixed ( float* pB  = &( b.Data[b.Offset] ) )
      {
        int info;
        char uplo = 'U';
        SymmetricPositivePackedSolve( &uplo, &n, &nrhs, pAp, pB, &ldb,
          &info );
        return info;
      }
    }

    //***** CondNumberFromSymPDFact ********************************************

    unsafe public float CondNumberFromSymPDFact(int n, FloatDataBlock ap, float anorm)
    {
      int info;
      float rcond;
      char uplo = 'U';
      // Workspace of 3n floats and n ints, e.g. 15 and 5 for n = 5.
      float[] work = new float[3 * n];
      int[] iwork = new int[n];
      fixed ( float* pAp = &( ap.Data[ap.Offset] ) )
      fixed ( float* pWork = &( work[0] ) )
      fixed ( int* pIwork = &( iwork[0] ) )
      {
        SymmetricPositivePackedConditionEstimate( &uplo, &n, pAp, &anorm, &rcond,
          pWork, pIwork, &info );
        if ( info < 0 ) return info;
        return rcond;
      }
    }


    //***** InverseFromSymPDFact ***********************************************

    unsafe public int InverseFromSymPDFact(int n, FloatDataBlock ap)
    {
      fixed ( float* pAp = &( ap.Data[ap.Offset] ) )
      {
        int info;
        char uplo = 'U';
        SymmetricPositivePackedInverse( &uplo, &n, pAp, &info );
        return info;
      }
    }




    //*****SymFact**************************************************************
    unsafe public int SymFact( int n, FloatDataBlock a, int[] ipiv )
    {
      fixed ( float* pA = &( a.Data[a.Offset] ) )
      fixed ( int* pIpiv = &( ipiv[0] ) )
      {
        char uplo = 'U';
        int info;
        SymmetricPackedFactor( &uplo, &n, pA, pIpiv, &info );
        return info;
      }
    }

    //*** SolveSymFromFact *****************************************************

    unsafe public int SolveSymFromFact( int n, int nrhs, FloatDataBlock ap,
      int[] ipiv, FloatDataBlock b, int ldb)
    {
      fixed( float* pAp  = &( ap.Data[ap.Offset] ) )
      fixed( float* pB   = &( b.Data[b.Offset] ) )
      fixed( int*   pIpiv = &( ipiv[0] ) )
      {
        char uplo = 'U';
        int info;
        SymmetricPackedSolve( &uplo, &n, &nrhs, pAp, pIpiv, pB,
          &ldb, &info );
        return info;
      }
    }

    //*** CondNumberFromSymFact ************************************************

    unsafe public float CondNumberFromSymFact(int n, FloatDataBlock ap, int[] ipiv,
      float anorm)
    {
      char uplo = 'U';
      int info;
      float rcond;
      // Workspace of 2n floats and n ints; a negative info is again returned as a float in place
      // of rcond.
      float[] work = new float[2 * n];
      int[] iwork = new int[n];
      fixed ( float* pAp = &( ap.Data[ap.Offset] ) )
      fixed ( int* pIpiv = &( ipiv[0] ) )
      fixed ( float* pWork = &( work[0] ) )
      fixed ( int* pIwork = &( iwork[0] ) )
      {
        SymmetricPackedConditionEstimate( &uplo, &n, pAp, pIpiv, &anorm,
          &rcond, pWork, pIwork, &info );
        if ( info < 0 ) return info;
        return rcond;
      }
    }




    //***** InverseFromSymFact *************************************************

    unsafe public int InverseFromSymFact(int n, FloatDataBlock ap, int[] ipiv)
    {
      // Inverts in place from the factor and pivots of SymFact, using n floats of workspace.
      float[] work = new float[n];
      fixed ( float* pAp = &( ap.Data[ap.Offset] ) )
      fixed ( float* pWork = &( work[0] ) )
      fixed ( int* pIpiv = &ipiv[0] )
      {
        char uplo = 'U';
        int info;
        SymmetricPackedInverse( &uplo, &n, pAp, pIpiv,
          pWork, &info );
        return info;
      }

    }

    #endregion // Templated Functions - Nonsingular Cholesky factorization

    #region Templated Functions - Banded matrix factorization





    /// <summary>
    /// LU-factors an m x n band matrix with kl sub- and ku superdiagonals stored in ab with leading
    /// dimension ldab, then shifts ipiv down for the consumers below.
    /// </summary>
    unsafe public int BandedFact(int m, int n, int kl, int ku,
      FloatDataBlock  ab, int ldab, int[] ipiv)
    {
      fixed ( float* pAb = &( ab.Data[ab.Offset] ) )
      fixed ( int*   pIpiv = &( ipiv[0] ) )
      {
        int info;
        FactorGeneralBand( &m, &n, &kl, &ku, pAb, &ldab,
          pIpiv, &info );
        DotNetBlas.AdjustIndicesDown( ipiv );
        return info;
      }
    }



        /// <summary>
        /// Unlike the tridiagonal solve, trans comes from the caller; ipiv is shifted up for the
        /// call and back down after it, and b is overwritten with the solution.
        /// </summary>
        unsafe public int SolveFromBandFact(char trans, int n, int kl, int ku,
              int nrhs, FloatDataBlock ab, int ldab, int[] ipiv,
              FloatDataBlock b, int ldb )
        {
            DotNetBlas.AdjustIndicesUp( ipiv );
            fixed ( float* pAb = &( ab.Data[ab.Offset] ) )
            fixed ( int* pIpiv = &( ipiv[0] ) )
            fixed ( float* pB = &( b.Data[b.Offset] ) )
            {
                int info;
                SolveGeneralBand( &trans, &n, &kl, &ku, &nrhs, pAb, &ldab,
                  pIpiv, pB, &ldb, &info );

                DotNetBlas.AdjustIndicesDown( ipiv );

                return info;
            }
        }



    unsafe public float CondNumberFromBandFact(char norm, int n, int kl,
      int ku, FloatDataBlock ab, int ldab, int[] ipiv,
      float anorm)
    {
      float[] work = new float[3 * n];
      int[] iwork = new int[n];
      DotNetBlas.AdjustIndicesUp( ipiv );
      fixed ( float* pAb   = &( ab.Data[ab.Offset] ) )
      fixed ( int* pIwork = &( iwork[0] ) )
      fixed ( int* pIpiv   = &( ipiv[0] ) )
      fixed ( float* pWork = &( work[0] ) )
      {
        float rcond;
        int info;

        EstimateGeneralBandCondition( &norm, &n, &kl, &ku, pAb, &ldab,
          pIpiv, &anorm, &rcond, pWork, pIwork, &info );
        DotNetBlas.AdjustIndicesDown( ipiv );
        if ( info < 0 )
          return info;

        return rcond;
      }
    }


    /// <summary>
    /// Band Cholesky factorization in place, with uplo fixed to 'U' and kd the number of stored
    /// superdiagonals; SolveFromSymPDBandFact and CondNumberFromSymPDBandFact use the same uplo to
    /// read it.
    /// </summary>
    unsafe public int SymPDBandFact(int n, int kd, FloatDataBlock ab, int ldab)

	{
		fixed(float* ab_ptr = &(ab.Data[ab.Offset]))
		{
		  int info;
		  char uplo = 'U';
		  FactorPositiveBand( &uplo, &n, &kd, ab_ptr,
			&ldab, &info );
		  return info;
		}
	}



    unsafe public int SolveFromSymPDBandFact(int n, int kd, int nrhs,
      FloatDataBlock ab, int ldab, FloatDataBlock b, int ldb)
    {
      fixed ( float* ab_ptr = &( ab.Data[ab.Offset] ) )
      fixed ( float* b_ptr  = &( b.Data[b.Offset] ) )
      {
        int info;
        char uplo = 'U';
        SolvePositiveBand( &uplo, &n, &kd, &nrhs, ab_ptr,
          &ldab, b_ptr, &ldb, &info);
        return info;
      }
    }


    /// <summary>
    /// Workspace of 3n floats and n ints; a negative info is returned as a float, otherwise rcond.
    /// </summary>
    unsafe public float CondNumberFromSymPDBandFact( int n, int kd,
      FloatDataBlock ab, int ldab,
      float anorm )
    {
      float[] work = new float[3 * n];
      int[] iwork = new int[n];

      fixed ( float* ab_ptr = &( ab.Data[ab.Offset] ) )
      fixed ( float* work_ptr = &( work[0] ) )
      fixed ( int*   iwork_ptr = &( iwork[0] ) )
      {
        float rcond;
        int info;
        char uplo = 'U';

        EstimatePositiveBandCondition( &uplo, &n, &kd, ab_ptr, &ldab,
          &anorm, &rcond, work_ptr, iwork_ptr, &info );

        if ( info < 0 )
          return info;

        return rcond;
      }
    }

    #endregion // Templated Functions - Banded matrix factorization

    #region Templated Functions - Matrix vector functions


        /// <summary>
        /// Passes side, trans, the shape m x n of c, k and the QR data in a and tau to
        /// ApplyQToMatrix, which works on c in place, and returns its info.
        /// </summary>
        unsafe public int MultiplyByQFromQR(char side, char trans, int m, int n,
          int k, FloatDataBlock a, int lda, FloatDataBlock tau,
          FloatDataBlock c, int ldc)
        {
            // Create workspace
            int lWorkspace = Math.Max(m, n) * WorkspaceBlockSize;
            // Workspace length example: m = 100, n = 10 gives Math.Max(100, 10) * 64 = 6400
            // floats, passed with its length so the native routine knows the space available.
            float[] workspace = new float[lWorkspace];
            float[] dummy = new float[1];

            fixed ( float* a_ptr = &( a.Data[a.Offset] ) )
            fixed ( float* tau_ptr = &( tau.Data[tau.Offset] ) )
            fixed ( float* c_ptr = &( c.Data[c.Offset] ) )
            fixed ( float* work_ptr = &( workspace[0] ) )
            {
                int info;
                ApplyQToMatrix( &side, &trans, &m, &n, &k, a_ptr, &lda,
                    tau_ptr, c_ptr, &ldc, work_ptr, &lWorkspace, &info );
                return info;
            }
        }


        /// <summary>
        /// Takes plain arrays instead of data blocks, so every buffer is pinned from index 0; k and
        /// l are ref outputs, pinned through fixed so the native routine writes straight into the
        /// caller's variables.
        /// </summary>
        unsafe public int GeneralizedSVD(char jobu, char jobv, char jobq, int m,
           int n, int p, float[] a, float[] b, int lda, int ldb, int ldu,
           int ldv, int ldq, ref int k, ref int l, float[] alpha,
           float[] beta, float[] u, float[] v, float[] q)
        {
            // LWORK >= MAX(3*N,M,P)+N on exit.
            int lWorkspace = Math.Max(3 * n, Math.Max(m, p)) + n;
            // Example: m = 5, n = 3, p = 4 gives Math.Max(9, 5) + 3 = 12 floats.
            float[] workspace = new float[lWorkspace];

            // IWORK is INTEGER array, dimension (N)
            int[] iwork = new int[Math.Max(1, n)];

            // Math.Max(1, n) above keeps iwork non-empty, so &iwork[0] can still be pinned when n
            // is zero.
            fixed ( float* pWorkspace = &( workspace[0] ) )
            fixed ( float* a_ptr = &a[0] )
            fixed ( float* b_ptr = &b[0] )
            fixed ( float* u_ptr = &u[0] )
            fixed ( float* v_ptr = &v[0] )
            fixed ( float* q_ptr = &q[0] )
            fixed ( float* pAlpha = &alpha[0] )
            fixed ( float* pBeta = &beta[0] )
            {
                int info = 0;
                fixed ( int* pk = &k, pl = &l, piwork = &iwork[0] )
                {
                    SggsvdNative( &jobu, &jobv, &jobq, &m, &n, &p, pk, pl, a_ptr,
                      &lda, b_ptr, &ldb, pAlpha, pBeta, u_ptr, &ldu, v_ptr, &ldv, q_ptr,
                      &ldq, pWorkspace, piwork, &info );
                }
                return info;
            }
        }









    /// <summary>
    /// Solves U X = B with U the upper packed triangle in ap and a non-unit diagonal, overwriting
    /// b.
    /// </summary>
    unsafe public int SolvePackedUpperTriSystem(int n, int nrhs,
      FloatDataBlock ap, FloatDataBlock b, int ldb)
	{
	fixed(float* ap_ptr = &(ap.Data[ap.Offset]))
	fixed(float* b_ptr = &(b.Data[b.Offset]))
	{
	  int info;
	  char uplo = 'U', trans = 'N', diag = 'N';
	  SolvePackedTriangular(&uplo, &trans, &diag, &n, &nrhs, ap_ptr, b_ptr, &ldb, &info);
	  return info;
	}
	}




    /// <summary>
    /// Reads ap as an upper packed U and uses trans = 'T', so the system solved is Uᵀ X = B, which
    /// is lower triangular; b is overwritten.
    /// </summary>
    unsafe public int SolvePackedLowerTriSystem(int n, int nrhs,
            FloatDataBlock ap, FloatDataBlock b, int ldb)
    {
        fixed ( float* ap_ptr = &( ap.Data[ap.Offset] ) )
        fixed ( float* b_ptr  = &( b.Data[b.Offset] ) )
        {
            int info;
            char uplo = 'U', trans = 'T', diag = 'N';
            SolvePackedTriangular( &uplo, &trans, &diag, &n, &nrhs, ap_ptr, b_ptr, &ldb, &info );
            return info;
        }
    }


    /// <summary>
    /// Inverts the upper packed triangle in ap in place with a non-unit diagonal and no workspace.
    /// </summary>
    unsafe public int InverseOfPackedUpperTriSystem(int n, FloatDataBlock ap)
    {
      fixed ( float* ap_ptr = &( ap.Data[ap.Offset] ) )
      {
        int info;
        char uplo = 'U', diag = 'N';

        InvertPackedTriangular( &uplo, &diag, &n, ap_ptr, &info );

        return info;
      }
    }



    /// <summary>
    /// Inverts ap in place and returns info; no workspace is allocated.
    /// </summary>
    unsafe public int InverseOfPackedLowerTriSystem( int n, FloatDataBlock ap )
	{
		fixed(float* ap_ptr = &(ap.Data[ap.Offset]))
		{
		  int info;
		  char uplo = 'U', diag = 'N';

		  InvertPackedTriangular(&uplo, &diag, &n, ap_ptr, &info);

		  return info;
		}
	}


    /// <summary>
    /// Estimates rcond of the packed triangle for the norm the caller names, with 3n floats and n
    /// ints of workspace.
    /// </summary>
    unsafe public float ConditionNumOfPackedLowerTriMat(char norm, int n,
      FloatDataBlock ap)

	{
		float[] work = new float[3 * n];
		int[] iwork = new int[n];
		fixed(float* ap_ptr = &(ap.Data[ap.Offset]))
		fixed(float* work_ptr = &(work[0]))
		fixed(int* iwork_ptr = &(iwork[0]))
		{
			int info;
			float rcond;

			char uplo = 'U', diag = 'N';
			EstimatePackedTriangularCondition(&norm, &uplo, &diag, &n, ap_ptr, &rcond,
					work_ptr, iwork_ptr, &info);

			// LAPACK doesn't return a negative info val, so our interface layer
			// changes the sign of the return value to indicate that the rank
			// of the matrix is < n.
			if (info < 0)
				return -info;

			// Example of the sign change above: info = -2 returns 2.0f, so this method's error
			// results are positive.
			return rcond;
		}
	}



    /// <summary>
    /// Same call and workspace as ConditionNumOfPackedLowerTriMat, with the negated info returned
    /// on failure.
    /// </summary>
    unsafe public float ConditionNumOfPackedUpperTriMat( char norm, int n,
      FloatDataBlock ap )
	{
		float[] work = new float[3 * n];
		int[] iwork = new int[n];

		fixed(float* ap_ptr = &(ap.Data[ap.Offset]))
		fixed(float* work_ptr = &(work[0]))
		fixed(int* iwork_ptr = &(iwork[0]))
		{
			int info;
			float rcond;
			char uplo = 'U', diag = 'N';

			EstimatePackedTriangularCondition(&norm, &uplo, &diag, &n, ap_ptr, &rcond,
					work_ptr, iwork_ptr, &info);

			// LAPACK doesn't return a negative info val, so our interface
			// layer changes the sign of the return value to indicate that
			// the rank of the matrix is < n.
			if (info < 0) return -info;

			return rcond;
		}
	}


    #endregion // Templated Functions - Matrix vector functions

    #region EigDecomp

    /// <summary>
    /// Double-precision counterpart of the float EigDecompNoPreCondition. The native call goes
    /// through BridgeManager.Instance.CurrentBridgeKernel, and the cast to
    /// App.LinearAlgebra.BridgeKernel throws InvalidCastException if the current kernel is of
    /// another type.
    /// </summary>
    unsafe public int EigDecompNoPreCondition( char jobvl, char jobvr,
      int n, DoubleDataBlock a, int lda, DoubleDataBlock wr,
      DoubleDataBlock wi, DoubleDataBlock vl, int ldvl, DoubleDataBlock vr,
      int ldvr )
    {
      // allocate workspace (MKL: always allocate maximum size (4*n))
      int lwork = 4 * n;
      // lwork is 4n whatever the job flags, so 20 doubles for n = 5.
      double[] work = new double[lwork];

      int info;
      fixed ( double* a_ptr = &( a.Data[a.Offset] ) )
      fixed ( double* wr_ptr = &( wr.Data[wr.Offset] ) )
      fixed ( double* wi_ptr = &( wi.Data[wi.Offset] ) )
      fixed ( double* vr_ptr = &( vr.Data[vr.Offset] ) )
      fixed ( double* vl_ptr = &( vl.Data[vl.Offset] ) )
      fixed ( double* pWork = &( work[0] ) )
        ((App.LinearAlgebra.BridgeKernel)CenterSpace.NMath.Core.BridgeManager.Instance.CurrentBridgeKernel).Dgeev(&jobvl, &jobvr,
          &n, a_ptr, &lda, wr_ptr, wi_ptr, vl_ptr, &ldvl, vr_ptr, &ldvr ,
          pWork, &lwork, &info );

      // LAPACK info value is < 0 if argument i is invalid on return.
      if ( info < 0 )
      {
        return info;
      }

      // LAPACK info value is > 0 if the QR algorithm failed to compute
      // all the eigenvalues. Return the index of the smallest eigenvalue of
      // a[info+1, ..., n]
      if ( info > 0 )
      {
        // Same result rule as the float version: n = 6, info = 2 gives 4.
        int converged = n - info;
        int wrStart = wr.Offset + info;
        int wiStart = wi.Offset + info;
        for ( int i = 0; i < converged; i++ )
        {
          wr.Data[wrStart + i] = wr.Data[wr.Offset + info + i];
          wi.Data[wiStart + i] = wi.Data[wi.Offset + info + i];
        }
        return converged;
      }
      else
        return info;
    }

    /// <summary>
    /// Double-precision counterpart of the float GeneralEigDecomp, with the same workspace sizes
    /// and the same shifting of converged eigenvalues to ilo - 1 on failure.
    /// </summary>
    unsafe public int GeneralEigDecomp( char balance, char jobvl, char jobvr,
      char sense, int n, DoubleDataBlock a, int lda, DoubleDataBlock wr,
      DoubleDataBlock wi, DoubleDataBlock vl, int ldvl, DoubleDataBlock vr,
      int ldvr, DoubleDataBlock rconde, DoubleDataBlock rcondv )
    {
      // allocate workspace
      int lwork = n * ( n + 8 );
      double[] work = new double[lwork];

      // allocate region of workspace for integers
      int[] iwork = new int[2 * n];

      // allocate region of workspace for scalers
      double[] scale = new double[n];

      int info;
      int ilo, ihi;
      double abnrm;
      fixed ( double* a_ptr = &( a.Data[a.Offset] ) )
      fixed ( double* wr_ptr = &( wr.Data[wr.Offset] ) )
      fixed ( double* wi_ptr = &( wi.Data[wi.Offset] ) )
      fixed ( double* vr_ptr = &( vr.Data[vr.Offset] ) )
      fixed ( double* vl_ptr = &( vl.Data[vl.Offset] ) )
      fixed ( double* rconde_ptr = &( rconde.Data[rconde.Offset] ) )
      fixed ( double* rcondv_ptr = &( rcondv.Data[rcondv.Offset] ) )
      fixed ( double* work_ptr = &( work[0] ) )
      fixed ( double* scale_ptr = &( scale[0] ) )
      fixed ( int* iwork_ptr = &( iwork[0] ) )
        EigenDecompositionExpert(&balance, &jobvl,
          &jobvr, &sense, &n, a_ptr, &lda, wr_ptr, wi_ptr, vl_ptr, &ldvl,
          vr_ptr, &ldvr, &ilo, &ihi, scale_ptr, &abnrm,
          rconde_ptr, rcondv_ptr, work_ptr, &lwork, iwork_ptr, &info );

      if ( info < 0 )
        return info; // error

      // QR algorithm failed to compute all the eigenvalues
      if ( info > 0 )
      {
        for ( int i = 0, src = info, j = wr.Offset + ilo - 1, k = wi.Offset + ilo - 1;
          i < n - info; i++ )
        {
          wr.Data[j + i] = wr.Data[wr.Offset + src + i];
          wi.Data[k + i] = wi.Data[wi.Offset + src + i];
        }

        // Count of converged values plus the ilo - 1 leading slots: ilo = 2, n = 6, info = 3 gives
        // 1 + 3 = 4.
        return ilo - 1 + n - info;
      }

      return info;
    }

    /// <summary>
    /// Double-precision counterpart of the float SymmetricPackedEigDecomp: 8n doubles and 5n ints
    /// of workspace, the count m kept local, ifail left unshifted.
    /// </summary>
    unsafe public int SymmetricPackedEigDecomp( char jobz, char range, int n,
      DoubleDataBlock ap, double vl, double vu, int il, int iu, double abstol,
      DoubleDataBlock w, DoubleDataBlock z, int ldz, int[] ifail )
    {
      double[] work = new double[8 * n];
      int[] iwork = new int[5 * n];
      int info, m;
      char uplo = 'U';

      fixed ( double* ap_ptr = &( ap.Data[ap.Offset] ) )
      fixed ( double* w_ptr = &( w.Data[w.Offset] ) )
      fixed ( double* z_ptr = &( z.Data[z.Offset] ) )
      fixed ( double* work_ptr = &( work[0] ) )
      fixed ( int* ifail_ptr = &( ifail[0] ) )
      fixed ( int* iwork_ptr = &( iwork[0] ) )
      {
        SymmetricPackedEigenExpert( &jobz, &range, &uplo, &n, ap_ptr, &vl,
          &vu, &il, &iu, &abstol, &m, w_ptr, z_ptr, &ldz, work_ptr,
          iwork_ptr, ifail_ptr, &info );
      }
      return info;
    }

    #endregion// EigDecomp

    #region SymmetricProduct

    /// <summary>
    /// Computes y = M x for the symmetric matrix M in upper packed storage. With alpha = 1 and beta
    /// = 0, y's prior contents do not enter the result; x is read with stride incx and y written
    /// with stride 1.
    /// </summary>
    unsafe public void SymmetricProduct(
      int n, DoubleDataBlock m,
      DoubleDataBlock x, int incx, DoubleDataBlock y)

	{
		char uplo = 'U';
		// x and y are pinned at offsets DotNetBlas.AdjustVectorOffset derives from n, the
		// increment and the block offset, not at the raw block offsets.
		int actualXOffset = DotNetBlas.AdjustVectorOffset(n, incx, x.Offset);
		int incy = 1;
		int actualYOffset = DotNetBlas.AdjustVectorOffset(n, incy, y.Offset);

		double alpha = 1.0;
		double beta  = 0.0;
		fixed(double* m_ptr = &(m.Data[m.Offset]))
		fixed(double* x_ptr = &(x.Data[actualXOffset]))
		fixed(double* y_ptr = &(y.Data[actualYOffset]))
		{
		  PackedSymmetricMatrixVector(&uplo, &n, &alpha, m_ptr, x_ptr,
			&incx, &beta, y_ptr, &incy);
		}
	}
    #endregion

    #region Factorizations

	/// <summary>
	/// Double-precision tridiagonal LU factorization; ipvt is shifted down afterwards, like the
	/// float version, for SolveTriDiagFromLUFact below.
	/// </summary>
	unsafe public int TriDiagLUFact(int n, DoubleDataBlock dl,
		DoubleDataBlock d, DoubleDataBlock du, DoubleDataBlock du2,
		int[] ipvt)
	{
		fixed(double* dl_ptr = &(dl.Data[dl.Offset]))
		fixed(double* d_ptr = &(d.Data[d.Offset]))
		fixed(double* du_ptr = &(du.Data[du.Offset]))
		fixed(double* du2_ptr = &(du2.Data[du2.Offset]))
		fixed(int* ipvt_ptr = &(ipvt[0]))
		{
		  int info;
		  GeneralTridiagonalFactor( &n, dl_ptr, d_ptr,
			du_ptr, du2_ptr, ipvt_ptr, &info);

		  DotNetBlas.AdjustIndicesDown(ipvt);
		  return info;
		}
	}



	/// <summary>
	/// Double-precision solve from TriDiagLUFact with trans fixed to 'N'; ipvt is shifted up for
	/// the native call and back down after it, and b receives the solution.
	/// </summary>
	unsafe public int SolveTriDiagFromLUFact(int n, int nrhs,
		DoubleDataBlock dl, DoubleDataBlock d, DoubleDataBlock du,
		DoubleDataBlock du2, int[] ipvt, DoubleDataBlock b, int ldb)
	{
		DotNetBlas.AdjustIndicesUp(ipvt);
		fixed(double* dl_ptr = &(dl.Data[dl.Offset]))
		fixed(double* d_ptr = &(d.Data[d.Offset]))
		fixed(double* du_ptr = &(du.Data[du.Offset]))
		fixed(double* du2_ptr = &(du2.Data[du2.Offset]))
		fixed(double* b_ptr = &(b.Data[b.Offset]))
		fixed(int* ipvt_ptr = &(ipvt[0]))
		{
		int info;
		char trans = 'N';
		GeneralTridiagonalSolve(&trans, &n, &nrhs, dl_ptr, d_ptr,
			du_ptr, du2_ptr, ipvt_ptr, b_ptr, &ldb, &info);
		DotNetBlas.AdjustIndicesDown(ipvt);
		return info;
		}
    }
    #endregion
  }
}
