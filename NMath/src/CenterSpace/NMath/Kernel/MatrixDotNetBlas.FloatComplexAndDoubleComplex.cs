/*
 * Wraps native routines that factor, solve, invert, estimate the conditioning of, and decompose
 * complex matrices: FloatComplex routines come first and DoubleComplex routines follow. Each
 * wrapper pins its data blocks at their Offset with fixed, allocates any workspace the call needs,
 * passes every scalar by address, and returns the call's info or, for condition estimates, rcond
 * or the negative info. Band, pivoted QR and tridiagonal pivot arrays are passed through
 * DotNetBlas.AdjustIndicesDown after the native call. Solves and estimates adjust those arrays up
 * before their call and down after it, so a factor call must precede its solve. Most calls fix
 * uplo to 'U', so packed and band data are read as upper storage. A few helpers walk packed or
 * band storage directly to test, clear or conjugate imaginary parts.
 */
using System.Security;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{
  public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {
    /// <summary>
    /// Estimates rcond from a packed upper factor ap with pivots ipiv and anorm, the norm of the
    /// matrix before it was factored; ipiv is passed as given with no index adjustment.
    /// </summary>
    public unsafe float CondNumberFromSymFact(int n,
      FloatComplexDataBlock ap, int[] ipiv, float anorm)
    {
      // Pinning &Data[Offset] hands the native routine the block from its offset onward; an empty
      // ipiv makes &ipiv[0] throw IndexOutOfRangeException before anything runs.
      fixed (FloatComplex* aArray = &ap.Data[ap.Offset])
      fixed (int* ipivArray = &ipiv[0])
      {
        char uplo = 'U';
        int info;
        float rcond;
        HermitianConditionPacked( &uplo, &n, aArray,
          ipivArray, &anorm, &rcond, &info);
        // A negative info is returned in place of rcond, so a negative result marks a rejected
        // argument rather than an estimate.
        if ( info < 0 )
        {
          return (float) info;
        }
        return rcond;
      }
    }

    /// <summary>
    /// Overwrites ap in place, using the same packed upper factor and raw pivot form that
    /// CondNumberFromSymFact reads, and returns info.
    /// </summary>
    public unsafe int InverseFromSymFact(int n, FloatComplexDataBlock ap,
      int[] ipiv)
    {
      fixed (FloatComplex* aArray = &ap.Data[ap.Offset])
      fixed (int* ipivArray = &ipiv[0])
      {
        char uplo = 'U';
        int info;
        HermitianInvertPacked(&uplo, &n, aArray,
          ipivArray, &info);
        return info;
      }
    }

    /// <summary>
    /// Factors an m-by-n band matrix with kl sub- and ku super-diagonals held in ab with leading
    /// dimension ldab; the pivots left in ipiv are what SolveFromBandFact and
    /// CondNumberFromBandFact expect.
    /// </summary>
    public unsafe int BandedFact(int m, int n, int kl, int ku,
      FloatComplexDataBlock ab, int ldab, int[] ipiv)
    {
      fixed (FloatComplex* abArray = &ab.Data[ab.Offset])
      fixed (int* ipivArray = &ipiv[0])
      {
        int info;
        GeneralBandFactor(&m, &n, &kl, &ku, abArray, &ldab, ipivArray, &info);
        // Runs whatever info is, so ipiv always comes back in the adjusted form, even after a
        // failed factorization.
        DotNetBlas.AdjustIndicesDown(ipiv);
        return info;
      }
    }

    public unsafe int SolveFromBandFact(char trans, int n, int kl,
      int ku, int nrhs, FloatComplexDataBlock ab, int ldab,
      int[] ipiv, FloatComplexDataBlock b, int ldb)
    {
      DotNetBlas.AdjustIndicesUp(ipiv);
      fixed (FloatComplex* abArray = &ab.Data[ab.Offset])
      fixed (FloatComplex* bArray = &b.Data[b.Offset])
      fixed (int* ipivArray = &ipiv[0])
      {
        int info;
        // The nrhs right-hand sides in b, columns ldb apart, are overwritten by the call; trans is
        // passed through unchanged.
        GeneralBandSolve(&trans, &n, &kl, &ku, &nrhs,
          abArray, &ldab, ipivArray, bArray, &ldb, &info);
        DotNetBlas.AdjustIndicesDown(ipiv);
        return info;
      }
    }

    public unsafe float CondNumberFromBandFact( char norm, int n, int kl, int ku,
      FloatComplexDataBlock ab, int ldab, int[] ipiv, float anorm)
    {
      // Real workspace of n entries; with n = 0 the pin of &workArray[0] throws before the
      // estimate runs.
      float[] workArray = new float[n];
      DotNetBlas.AdjustIndicesUp(ipiv);
      fixed (FloatComplex* abArray = &ab.Data[ab.Offset])
      fixed (int* ipivArray = &ipiv[0])
      fixed (float* workPtr = &workArray[0])
      {
        float rcond;
        int info;
        GeneralBandCondition(&norm, &n, &kl, &ku, abArray, &ldab, ipivArray, 
          &anorm, &rcond, workPtr, &info);
        DotNetBlas.AdjustIndicesDown(ipiv);
        if ( info < 0 )
        {
          return (float) info;
        }
        return rcond;
      }
    }

    /// <summary>
    /// Factors a positive definite band matrix in upper band form with kd super-diagonals; the
    /// result replaces ab and is what the solve and condition methods below read.
    /// </summary>
    public unsafe int SymPDBandFact(int n, int kd, FloatComplexDataBlock ab, int ldab)
    {
      fixed (FloatComplex* abArray = &ab.Data[ab.Offset])
      {
        int info;
        char uplo = 'U';
        PositiveDefiniteBandFactor(&uplo, &n, &kd, abArray, &ldab, &info);
        return info;
      }
    }

    public unsafe int SolveFromSymPDBandFact(int n, int kd, int nrhs, 
      FloatComplexDataBlock ab, int ldab, FloatComplexDataBlock b, int ldb )
    {
      fixed (FloatComplex* abArray = &ab.Data[ab.Offset])
      fixed (FloatComplex* bArray = &b.Data[b.Offset])
      {
        int info;
        char uplo = 'U';

        // Every one of the nrhs columns of b is overwritten in place.
        PositiveDefiniteBandSolve(&uplo, &n, &kd, &nrhs, abArray, &ldab, bArray,
          &ldb, &info);
        return info;
      }
    }

    public unsafe float CondNumberFromSymPDBandFact(int n, int kd,
      FloatComplexDataBlock ab, int ldab, float anorm)
    {
      // n real workspace entries; the same empty-array rule as CondNumberFromBandFact applies when
      // n is 0.
      float[] workArray = new float[n];
      fixed (FloatComplex* abArray = &ab.Data[ab.Offset])
      fixed (float* workPtr = &workArray[0])
      {
        int info;
        float rcond;
 
        char uplo = 'U';
        PositiveDefiniteBandCondition(&uplo, &n, &kd,
          abArray, &ldab, &anorm, &rcond, workPtr, &info);
        if ( info < 0 )
        {
          return (float) info;
        }
        return rcond;
      }
    }

    /// <summary>
    /// Overwrites a with the factor and fills tau; both must be passed on to MultiplyByQFromQR or
    /// GetQFromQR.
    /// </summary>
    public unsafe int QRDecomp(int m, int n, FloatComplexDataBlock a,
      int lda, FloatComplexDataBlock tau)
    {
      fixed (FloatComplex* aArray = &a.Data[a.Offset])
      fixed (FloatComplex* tauArray = &tau.Data[tau.Offset])
      {
        int info;
        QRFactor (&m, &n, aArray, &lda, tauArray, &info);
        return info;
      }
    }

    public unsafe int QRDecompWithPivoting(int m, int n, FloatComplexDataBlock a,
      int lda, int[] jpvt, FloatComplexDataBlock tau)
    {
      // Real workspace of 2*n entries, so n = 3 allocates 6.
      float[] rworkArray = new float[2*n];
      fixed (FloatComplex* aArray = &a.Data[a.Offset])
      fixed (FloatComplex* tauArray = &tau.Data[tau.Offset])
      fixed (int* jpvtArray = &jpvt[0])
      fixed (float* rworkPtr = &rworkArray[0])
      {
        int info;
        PivotedQrFactorization ( &m, &n, aArray, &lda, jpvtArray, tauArray,
          rworkPtr, &info );
        // jpvt reaches the call as given but is rewritten by AdjustIndicesDown afterwards; a
        // caller feeding it back in must allow for that.
        DotNetBlas.AdjustIndicesDown(jpvt);
        return info;
      }
    }

    /// <summary>
    /// side, trans and k pass straight through; the product replaces c, and a and tau are read from
    /// the same QR call.
    /// </summary>
    public unsafe int MultiplyByQFromQR(char side, char trans, int m,
      int n, int k, FloatComplexDataBlock a, int lda, FloatComplexDataBlock tau,
      FloatComplexDataBlock c, int ldc)
    {
      fixed (FloatComplex* aArray = &a.Data[a.Offset])
      fixed (FloatComplex* cArray = &c.Data[c.Offset])
      fixed (FloatComplex* tauArray = &tau.Data[tau.Offset])
      {
        int info;
        ApplyComplexQFactor( &side, &trans, &m, &n, &k, aArray, &lda,
          tauArray, cArray, &ldc, &info);
        return info;
      }
    }

    public unsafe int GetQFromQR(int m, int n, int k, FloatComplexDataBlock a, int lda,
      FloatComplexDataBlock tau)
    {
      fixed (FloatComplex* aArray = &a.Data[a.Offset])
      fixed (FloatComplex* tauArray = &tau.Data[tau.Offset])
      {
        int info;
        // Overwrites a with the generated factor built from the first k columns of a and the k
        // entries of tau.
        GenerateQFromQR( &m, &n, &k, aArray, &lda, tauArray, &info);
        return info;
      }
    }

    public unsafe int SVDFromGeneralDC(char jobz, int m, int n, FloatComplexDataBlock a,
      int lda, FloatDataBlock s, FloatComplexDataBlock u, int ldu,
      FloatComplexDataBlock vt, int ldvt)
    {
      int info;
      int lwork1;
      int minmn = (m < n) ? m : n;
      // Real workspace size depends on whether singular vectors are wanted: 7*min(m,n) for values
      // only, otherwise min*max(5*min + 7, 2*max + 2*min + 1); with m=4, n=6 that is 28 or 108.
      if ((jobz == 'N') || (jobz == 'n'))
        lwork1 = 7 * minmn;
      else
        lwork1 = minmn * System.Math.Max(5 * minmn + 7, 2 * System.Math.Max(m, n) + 2 * minmn + 1);

      float[] rworkArray = new float[lwork1];
      // Integer workspace of 8*min(m,n); with m=4, n=6 that is 32.
      int[] workArray = new int[8 * minmn];

      fixed (FloatComplex* aArray = &a.Data[a.Offset])
      fixed (float* sArray = &s.Data[s.Offset])
      fixed (float* rworkPtr = &rworkArray[0])
      fixed (FloatComplex* vtArray = &vt.Data[vt.Offset])
      fixed (FloatComplex* uArray = &u.Data[u.Offset])
      fixed (int* workPtr = &workArray[0])
      {
        // For values only, ldu and ldvt are forced to 1 whatever the caller passed; u and vt are
        // still pinned above, so each block still needs an element at its offset.
        if ((jobz == 'N') || (jobz == 'n'))
        {
          ldu = 1;
          ldvt = 1;
        }

        SingularValueDecomposition ( &jobz, &m, &n, aArray, &lda, sArray,
          uArray, &ldu, vtArray, &ldvt, rworkPtr, workPtr, &info);
        return info;
      }
    }

    /// <summary>
    /// Works on plain arrays starting at index 0 rather than on data blocks; k and l come back
    /// through their ref parameters.
    /// </summary>
    public unsafe int GeneralizedSVD( char jobu, char jobv, char jobq, int m, int n,
      int p, FloatComplex[] a, FloatComplex[] b, int lda, int ldb, int ldu, int ldv,
      int ldq, ref int k, ref int l, float[] alpha, float[] beta, FloatComplex[] u,
      FloatComplex[] v, FloatComplex[] q )
    {
      int info;
      // Complex workspace of max(3n, m, p) + n entries; with m=4, n=3, p=2 that is max(9, 4) + 3 =
      // 12.
      FloatComplex[] workArray = new FloatComplex[System.Math.Max(3 * n,
          System.Math.Max(m, p)) + n];
      // Max(1, …) keeps these two arrays non-empty for n = 0 so their pins succeed; a, b, u, v, q,
      // alpha and beta get no such guard.
      int[] iworkArray = new int[System.Math.Max(1, n)];
      float[] rworkArray = new float[System.Math.Max(1, 2 * n)];

      fixed (FloatComplex* workPtr = &workArray[0])
      fixed (FloatComplex* aPtr = &a[0])
      fixed (FloatComplex* bPtr = &b[0])
      fixed (FloatComplex* uPtr = &u[0])
      fixed (FloatComplex* vPtr = &v[0])
      fixed (FloatComplex* qPtr = &q[0])
      fixed (int* iworkPtr = &iworkArray[0])
      fixed (float* rworkPtr = &rworkArray[0])
      fixed (float* alphaPtr = &alpha[0])
      fixed (float* betaPtr = &beta[0])
      fixed (int* kPtr = &k, lPtr = &l)
      {
        ComplexFloatGeneralizedSvd(&jobu, &jobv, &jobq, &m, &n, &p, kPtr, lPtr,
          aPtr, &lda, bPtr, &ldb, alphaPtr, betaPtr,
          uPtr, &ldu, vPtr, &ldv, qPtr, &ldq, workPtr, rworkPtr,
          iworkPtr, &info);
      }
      return info;
    }

    public unsafe int SolvePackedUpperTriSystem(int n, int nrhs,
      FloatComplexDataBlock ap, FloatComplexDataBlock b, int ldb)
    {
      fixed (FloatComplex* apArray = &ap.Data[ap.Offset])
      fixed (FloatComplex* bArray = &b.Data[b.Offset])
      {
        // No transpose and a non-unit diagonal; b's nrhs columns are overwritten with the
        // solutions.
        char uplo = 'U', trans = 'N', diag = 'N';
        int info;
        TriangularPackedSolve(&uplo, &trans, &diag, &n, &nrhs, apArray, bArray,
          &ldb, &info);
        return info;
      }
    }

    public unsafe int SolvePackedLowerTriSystem(int n, int nrhs,
      FloatComplexDataBlock ap, FloatComplexDataBlock b, int ldb)
    {
      // Here we take advantage of the fact that solving Lower^T x = b
      // is the same as solving the 'conjugate transpose' Upper x = b.
      fixed (FloatComplex* apArray = &ap.Data[ap.Offset])
      fixed (FloatComplex* bArray = &b.Data[b.Offset])
      {
        char uplo = 'U', trans = 'T', diag = 'N';
        int info;
        TriangularPackedSolve(&uplo, &trans, &diag, &n, &nrhs, apArray, bArray,
          &ldb, &info);
        return info;
      }
    }

    public unsafe int InverseOfPackedUpperTriSystem(int n, FloatComplexDataBlock ap)
    {
      fixed (FloatComplex* apArray = &ap.Data[ap.Offset])
      {
        char uplo = 'U', diag = 'N';
        int info;
        // Replaces ap in place with the inverse, treating the diagonal as non-unit, and returns
        // info.
        TriangularPackedInvert(&uplo, &diag, &n, apArray, &info);
        return info;
      }
    }

    public unsafe int InverseOfPackedLowerTriSystem(int n, FloatComplexDataBlock ap)
    {
      fixed (FloatComplex* apArray = &ap.Data[ap.Offset])
      {
        char uplo = 'U', diag = 'N';
        int info;
        TriangularPackedInvert(&uplo, &diag, &n, apArray, &info);
        return info;
      }
    }

    /// <summary>
    /// Estimates rcond of the packed triangle in the chosen norm with n real workspace entries and
    /// a non-unit diagonal.
    /// </summary>
    public unsafe float ConditionNumOfPackedLowerTriMat(char norm, int n,
      FloatComplexDataBlock ap)
    {
      float[] workArray = new float[n];
      fixed (FloatComplex* apArray = &ap.Data[ap.Offset])
      fixed (float* workPtr = &workArray[0])
      {
        float rcond;
        char uplo = 'U', diag = 'N';
        int info;
        TriangularPackedCondition(&norm, &uplo, &diag, &n, apArray, &rcond, workPtr,
          &info);
        if ( info < 0 )
        {
          return (float) -info;
        }
        return rcond;
      }
    }

    public unsafe float ConditionNumOfPackedUpperTriMat(char norm, int n,
      FloatComplexDataBlock ap)
    {
      float[] workArray = new float[n];
      fixed (FloatComplex* apArray = &ap.Data[ap.Offset])
      fixed (float* workPtr = &workArray[0])
      {
        float rcond;
        char uplo = 'U', diag = 'N';
        int info;
        TriangularPackedCondition(&norm, &uplo, &diag, &n, apArray, &rcond, workPtr,
          &info);
        if ( info < 0 )
        {
          return (float) -info;
        }
        return rcond;
      }
    }

    public unsafe int EigDecompNoPreCondition(char jobvl, char jobvr, int n,
      DoubleComplexDataBlock a, int lda, DoubleComplexDataBlock w, 
      DoubleComplexDataBlock vl, int ldvl, DoubleComplexDataBlock vr, int ldvr)
    {
      // Complex and real workspace of 2n+1 entries each, so n = 4 gives 9; lwork is passed by
      // address so the call sees the size.
      int lwork = 2 * n + 1;
      DoubleComplex[] workArray = new DoubleComplex[lwork];
      double[] rworkArray = new double[2 * n + 1];
      int info;

      fixed (DoubleComplex* aArray = &a.Data[a.Offset])
      fixed (DoubleComplex* wArray = &w.Data[w.Offset])
      fixed (DoubleComplex* vrArray = &vr.Data[vr.Offset])
      fixed (DoubleComplex* vlArray = &vl.Data[vl.Offset])
      fixed (DoubleComplex* workPtr = &workArray[0])
      fixed (double* rworkPtr = &rworkArray[0])
      {
        ComplexEigenBridge(&jobvl, &jobvr, &n, aArray, &lda, wArray,
          vlArray, &ldvl, vrArray, &ldvr, workPtr, &lwork, rworkPtr,
          &info);

        if ( info < 0 )
        {
          return info;
        }
        // A positive info turns the result into n - info; with n = 5 and info = 2 the method
        // returns 3, while 0 or negative info is returned as it came back.
        if ( info > 0 ) 
        {
          // eigenvalues info + 1 to n converged.
          int offset = info;
          int count = n - offset;

          int eigenValPtrOffset = w.Offset + offset;
          for ( int i = 0; i < count; i++ )
          {
            // The source and destination indices both include w.Offset, so the converged values
            // keep their positions within the block.
            w.Data[eigenValPtrOffset + i] = w.Data[w.Offset + offset + i];
          }
          return n - offset;
        }
        return info;
      }
    }

    public unsafe int GeneralEigDecomp(char balance, char jobvl, char jobvr,
      char sense, int n, DoubleComplexDataBlock a, int lda, DoubleComplexDataBlock w, 
      DoubleComplexDataBlock vl, int ldvl, DoubleComplexDataBlock vr, int ldvr,
      DoubleDataBlock rconde, DoubleDataBlock rcondv)
    {
      // Real workspace of 2(n+1) entries; n = 4 allocates 10. ilo, ihi, scale and abnrm are filled
      // by the call, and only ilo is read afterwards.
      int lwork = 2 * (n + 1);
      double[] rworkArray = new double[lwork];

      int ilo, ihi;
      double[] scale = new double[n];
      double abnrm;
      int info;

      fixed (DoubleComplex* aArray = &a.Data[a.Offset],
        wArray = &w.Data[w.Offset], vrArray = &vr.Data[vr.Offset],
        vlArray = &vl.Data[vl.Offset])
      fixed ( double* rconde_ptr = &rconde.Data[rconde.Offset],
        rcondv_ptr = &rcondv.Data[rcondv.Offset],
        rworkPtr = &rworkArray[0], scalePtr = &scale[0])
      {
        ComplexEigenDecomposition(&balance, &jobvl, &jobvr, &sense, &n, aArray,
          &lda, wArray, vlArray, &ldvl, vrArray, &ldvr, &ilo, &ihi, scalePtr,
          &abnrm, rconde_ptr, rcondv_ptr, rworkPtr, &info);

        if ( info < 0 )
        {
          return info;
        }

        // Trace: n = 5, ilo = 1, info = 2 copies w entries Offset+2..Offset+4 to
        // Offset+0..Offset+2 and returns 0 + 5 - 2 = 3.
        if ( info > 0 )
        {
          int offset = info;
          int eigenValPtrOffset = w.Offset + ilo - 1;

          for ( int i = 0; i < n - info; i++ )
          {
            w.Data[eigenValPtrOffset + i] = w.Data[w.Offset + offset + i];
          }
          return ilo - 1 + n - info;
        }
        return info;
      }
    }

    /// <summary>
    /// range picks which eigenvalues the call finds, by bounds vl..vu or indices il..iu, with
    /// abstol passed through; only info is returned.
    /// </summary>
    public unsafe int SymmetricPackedEigDecomp(char jobz, char range,
      int n, DoubleComplexDataBlock ap, double vl, double vu,
      int il, int iu, double abstol, DoubleDataBlock w, DoubleComplexDataBlock z,
      int ldz, int[] ifail)
    {
      char uplo = 'U';
      // Integer workspace of 5n and real workspace of 7n; n = 4 gives 20 and 28 entries.
      int[] iworkArray = new int[5 * n];
      double[] workArray = new double[7 * n];

      int m;
      int info;

      fixed ( DoubleComplex * apArray = &ap.Data[ap.Offset])
      fixed ( DoubleComplex * zArray = &z.Data[z.Offset])
      fixed ( double * wPtr = &w.Data[w.Offset])
      fixed ( double * workPtr = &workArray[0])
      fixed ( int * ifailPtr = &ifail[0])
      fixed ( int * iworkPtr = &iworkArray[0])
      {
        HermitianPackedEigen(&jobz, &range, &uplo, &n, apArray, &vl,
          &vu, &il, &iu, &abstol, &m, wPtr, zArray, &ldz,
          workPtr, iworkPtr, ifailPtr, &info);

        return info;
      }
    }

    /// <summary>
    /// In column-packed upper storage each diagonal lies (j+2)*incm past the previous one, so with
    /// incm = 1 the walk visits 0, 2, 5, 9; returns true when n &lt;= 0 because the loop never
    /// runs.
    /// </summary>
    public unsafe bool PackedIsDiagonalReal(int n, DoubleComplexDataBlock m,
      int incm)
    {
      fixed ( DoubleComplex * md = &m.Data[m.Offset])
      {
        DoubleComplex * del = md;
        for ( int j = 0; j < n; j++ )
        {
          if ( (*del).Imag != 0 )
          {
            return false;
          }
          del += ((j+2)*incm);
        }
        return true;
      }
    }

    /// <summary>
    /// Uses the same diagonal walk as PackedIsDiagonalReal and zeroes each diagonal's imaginary
    /// part in place, leaving off-diagonal entries untouched.
    /// </summary>
    public unsafe void PackedMakeDiagonalReal(int n, DoubleComplexDataBlock m,
      int incm)
    {
      fixed ( DoubleComplex * md = &m.Data[m.Offset])
      {
        DoubleComplex * del = md;
        for ( int j = 0; j < n; j++ )
        {
          (*del).Imag = 0;
          del += ((j+2)*incm);
        }
      }
    }

    /// <summary>
    /// The band layout puts the diagonal on row hb of each column of hb+1 rows, so the walk starts
    /// at hb*incm and steps (hb+1)*incm; hb = 2, incm = 1 visits 2, 5, 8.
    /// </summary>
    public unsafe void BandedMakeDiagonalReal(int n, DoubleComplexDataBlock m,
      int incm, int hb)
    {
      fixed ( DoubleComplex * md = &m.Data[m.Offset])
      {
        DoubleComplex * del = md;
        del += hb*incm;

        for ( int j = 0; j < n; j++ )
        {
          (*del).Imag = 0;
          del += ((hb+1)*incm);
        }
      }
    }

    /// <summary>
    /// Same walk as BandedMakeDiagonalReal, stopping at the first diagonal with a nonzero imaginary
    /// part; n &lt;= 0 returns true.
    /// </summary>
    public unsafe bool BandedIsDiagonalReal(int n, DoubleComplexDataBlock m,
      int incm, int hb)
    {
      fixed ( DoubleComplex * md = &m.Data[m.Offset])
      {
        DoubleComplex * del = md;
        del += hb*incm;

        for ( int j = 0; j < n; j++ )
        {
          if ( (*del).Imag != 0 )
          {
            return false;
          }
          del += ((hb+1)*incm);
        }
        return true;
      }
    }

    /// <summary>
    /// n counts packed elements, not the matrix dimension; m is read with stride incm, and t is
    /// written contiguously from its offset.
    /// </summary>
    public unsafe void Transpose(int n, DoubleComplexDataBlock m, int incm,
      DoubleComplexDataBlock t)
    {
      fixed ( DoubleComplex * td = &t.Data[t.Offset], md = &m.Data[m.Offset])
      {
        DoubleComplex * t0 = td;
        DoubleComplex * m0 = md;
        DoubleComplex z0;
        int dp = 0;
        int k = 0;

        for ( int i = 0; i < n; i++ )
        {
          z0 = (*m0);
          // dp holds the next diagonal position, starting at 0 and growing by k+2 to give 0, 2, 5,
          // 9. Diagonal entries are copied as they are and all others are conjugated, so i = 1
          // gets its imaginary part negated.
          if (i == dp)
          {
            dp += k + 2;
            k++;
          }
          else
          {
            z0.Imag = -(*m0).Imag;
          }
          (*t0) = z0;
          m0 += incm;
          t0++;
        }
      }
    }

    /// <summary>
    /// dl, d, du and du2 are all passed to the factor call, and ipvt is adjusted down afterwards
    /// just as in BandedFact.
    /// </summary>
    public unsafe int TriDiagLUFact(int n, DoubleComplexDataBlock dl, DoubleComplexDataBlock d,
      DoubleComplexDataBlock du, DoubleComplexDataBlock du2, int[] ipvt)
    {
      fixed ( DoubleComplex* dlDataPtr = &dl.Data[dl.Offset], dDataPtr = &d.Data[d.Offset],
        duOffsetPtr = &du.Data[du.Offset], du2OffsetPtr = &du2.Data[du2.Offset])
      fixed ( int * ipvtPtr = &ipvt[0])
      {
        int info;
        TridiagonalLUFactor ( &n, dlDataPtr, dDataPtr, duOffsetPtr, du2OffsetPtr, ipvtPtr, &info );
        DotNetBlas.AdjustIndicesDown(ipvt);
        return info;
      }
    }

    public unsafe int SolveTriDiagFromLUFact(int n, int nrhs, DoubleComplexDataBlock dl, DoubleComplexDataBlock d,
      DoubleComplexDataBlock du, DoubleComplexDataBlock du2, int[] ipvt, DoubleComplexDataBlock b, int ldb)
    {
      // Adjusts ipvt up for the call and back down after it, the same pairing SolveFromBandFact
      // uses.
      DotNetBlas.AdjustIndicesUp(ipvt);
      fixed ( DoubleComplex* dlDataPtr = &dl.Data[dl.Offset], dDataPtr = &d.Data[d.Offset],
        duOffsetPtr = &du.Data[du.Offset], du2OffsetPtr = &du2.Data[du2.Offset],
        bOffsetPtr = &b.Data[b.Offset])
      fixed (int * ipvtPtr = &ipvt[0])
      {
        int info;
        char trans = 'N';
        TridiagonalSolve ( &trans, &n, &nrhs, dlDataPtr, dDataPtr, duOffsetPtr, du2OffsetPtr, ipvtPtr, bOffsetPtr, &ldb, &info );
        DotNetBlas.AdjustIndicesDown(ipvt);
        return info;
      }
    }

    public unsafe double CondNumberFromTriDiagLU(char norm, int n, DoubleComplexDataBlock dl, DoubleComplexDataBlock d,
      DoubleComplexDataBlock du, DoubleComplexDataBlock du2, int[] ipvt, double anorm)
    {
      DotNetBlas.AdjustIndicesUp(ipvt);
      fixed ( DoubleComplex* dlDataPtr = &dl.Data[dl.Offset], dDataPtr = &d.Data[d.Offset],
        duOffsetPtr = &du.Data[du.Offset], du2OffsetPtr = &du2.Data[du2.Offset])
      fixed ( int * ipvtPtr = &ipvt[0])
      {
        int info;
        double rcond;
        TridiagonalConditionEstimate ( &norm, &n, dlDataPtr, dDataPtr,
          duOffsetPtr, du2OffsetPtr, ipvtPtr, &anorm, &rcond, &info);
        DotNetBlas.AdjustIndicesDown(ipvt);
        if ( info < 0 )
        {
          return (double) info;
        }
        return rcond;
      }
    }

    /// <summary>
    /// d holds the real diagonal and e the complex off-diagonal; both go to the factor call and
    /// then feed the solve and condition methods that follow.
    /// </summary>
    public unsafe int SymPDTriDiagFact(int n, DoubleDataBlock d,
      DoubleComplexDataBlock e)
    {
      fixed ( double * dPtr = &d.Data[d.Offset])
      fixed ( DoubleComplex* ePtr = &e.Data[e.Offset])
      {
        int info;
        PositiveDefiniteTridiagonalFactor(&n, dPtr, ePtr, &info);
        return info;
      }
    }

    public unsafe int SolveSymPDTriDiagFromFact(int n, int nrhs, DoubleDataBlock d,
      DoubleComplexDataBlock e, DoubleComplexDataBlock b, int ldb)
    {
      fixed ( double * dPtr = &d.Data[d.Offset])
      fixed ( DoubleComplex* ePtr = &e.Data[e.Offset],
        bPtr = &b.Data[b.Offset])
      {
        int info;
        // The solve uses uplo 'L', unlike the 'U' fixed by the packed routines in this class; e
        // must be in the form that choice expects.
        char uplo = 'L';
        PositiveDefiniteTridiagonalSolve(&uplo, &n, &nrhs, dPtr, ePtr, bPtr,
          &ldb, &info);
        return info;
      }
    }

    public unsafe double CondNumberFromSymPDTriDiagFact(int n, DoubleDataBlock d,
      DoubleComplexDataBlock e, double anorm)
    {
      // n real workspace entries, pinned in the same statement as d.
      double[] workArray = new double[n];
      fixed ( double * dPtr = &d.Data[d.Offset], workPtr = &workArray[0])
      fixed ( DoubleComplex* ePtr = &e.Data[e.Offset])
      {
        int info;
        double rcond;
        PositiveDefiniteTridiagonalConditionEstimate(&n, dPtr, ePtr, &anorm, &rcond, workPtr, &info);
        if ( info < 0 )
        {
          return (double) info;
        }
        return rcond;
      }
    }

    public unsafe int SymPDFact(int n, DoubleComplexDataBlock ap)
    {
      fixed ( DoubleComplex* apArray = &ap.Data[ap.Offset])
      {
        int info;
        char uplo = 'U';
        // The packed upper factor written here is what SolveSymPDFromFact, CondNumberFromSymPDFact
        // and InverseFromSymPDFact read.
        PackedCholeskyFactor(&uplo, &n, apArray, &info);
        return info;
      }
    }

    public unsafe int SolveSymPDFromFact(int n, int nrhs, DoubleComplexDataBlock ap,
      DoubleComplexDataBlock b, int ldb)
    {
      fixed ( DoubleComplex* apArray = &ap.Data[ap.Offset],
        bArray = &b.Data[b.Offset])
      {
        int info;
        char uplo = 'U';
        SolveComplexPackedCholesky(&uplo, &n, &nrhs, apArray, bArray, &ldb, &info);
        return info;
      }
    }

    public unsafe double CondNumberFromSymPDFact(int n, DoubleComplexDataBlock ap,
      double anorm)
    {
      double[] workArray = new double[n];

      fixed ( DoubleComplex* apArray = &ap.Data[ap.Offset])
      fixed ( double * workPtr = &workArray[0])
      {
        int info;
        double rcond;
        char uplo = 'U';
        EstimateComplexPackedCholeskyCondition(&uplo, &n, apArray, &anorm, &rcond,
         workPtr, &info);
         // As elsewhere, a negative info replaces rcond so callers can tell an error from an
         // estimate by its sign.
         if ( info < 0 )
         {
           return (double) info;
         }
        return rcond;
      }
    }

    public unsafe int InverseFromSymPDFact(int n, DoubleComplexDataBlock ap)
    {
      fixed ( DoubleComplex* apArray = &ap.Data[ap.Offset])
      {
        int info;
        char uplo = 'U';

        // ap must already hold the factor from SymPDFact; the inverse is written over it.
        InvertComplexPositiveDefinitePacked(&uplo, &n, apArray, &info);
        return info;
      }
    }

    /// <summary>
    /// ipiv goes to the call with no index adjustment, unlike the band and tridiagonal factors, so
    /// SolveSymFromFact must receive it exactly as this method left it.
    /// </summary>
    public unsafe int SymFact(int n, DoubleComplexDataBlock a, int[] ipiv)
    {
      fixed ( DoubleComplex* aArray = &a.Data[a.Offset])
      fixed ( int * ipivArray = &ipiv[0])
      {
        char uplo = 'U';
        int info;
        FactorComplexHermitianPacked(&uplo, &n, aArray, ipivArray, &info);
        return info;
      }
    }

    public unsafe int SolveSymFromFact(int n, int nrhs,
      DoubleComplexDataBlock ap, int[] ipiv,
      DoubleComplexDataBlock b, int ldb)
    {
      fixed ( DoubleComplex* apArray = &ap.Data[ap.Offset],
        bArray = &b.Data[b.Offset])
      fixed ( int * ipivArray = &ipiv[0])
      {
        char uplo = 'U';
        int info;
        // The packed factor and pivots come from SymFact; b's nrhs columns are overwritten with
        // the solutions.
        SolveComplexHermitianPacked(&uplo, &n, &nrhs, apArray, ipivArray,
          bArray, &ldb, &info);
        return info;
      }
    }
  }
}
