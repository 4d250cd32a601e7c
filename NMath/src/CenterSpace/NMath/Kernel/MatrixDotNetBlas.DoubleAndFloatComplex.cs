/*
 * Wraps native LAPACK-style routines for double matrices and single-precision complex matrices
 * held in DataBlock arrays. It covers factorizations, solves from those factors, condition
 * estimates, inverses, QR multiplication, a generalized SVD and eigen decompositions, in
 * tridiagonal, packed, banded and general storage. Most methods pin each block's Data array at its
 * Offset with fixed, allocate the workspace the native call needs, pass every scalar by address,
 * and return the native status code or estimate. Methods form chains over caller-owned arrays: a
 * Fact call overwrites the matrix block, and sometimes a pivot array, in place. The matching
 * Solve, CondNumber or Inverse call must then receive that same factored block and pivot array.
 */
using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  public partial class MatrixDotNetBlas : KernelBase, CenterSpace.NMath.Matrix.IMatrixKernel
  {
// double version
    public double CondNumberFromTriDiagLU(
      System.Char norm, System.Int32 n, CenterSpace.NMath.Core.DoubleDataBlock dl,
      CenterSpace.NMath.Core.DoubleDataBlock d, CenterSpace.NMath.Core.DoubleDataBlock du,
      CenterSpace.NMath.Core.DoubleDataBlock du2, System.Int32[] ipvt, System.Double anorm)
    {
      // Workspace is 2n doubles and n ints, e.g. 8 and 4 for n = 4; with n of 0, taking &work[0]
      // below throws IndexOutOfRangeException, so n must be at least 1.
      double[] work = new double[2 * n];
      int[] iwork = new int[n];

      // ipvt is shifted up for the native routine and shifted back down after the call, so the
      // caller's array leaves this method in the form it came in.
      DotNetBlas.AdjustIndicesUp( ipvt );

      unsafe
      {
        // fixed pins each managed array so the garbage collector cannot move it while the native
        // routine holds raw pointers; each pointer starts at the block's Offset, not at index 0.
        fixed (int* __ipvt = &(ipvt[0]),  __iwork = &(iwork[0]) )
        fixed (double* __dl = &dl.Data[dl.Offset],
                       __d = &d.Data[d.Offset],
                       __du = &du.Data[du.Offset],
                       __du2 = &du2.Data[du2.Offset],
                       __work = &(work[0]) )
        {
          int info;
          double ret;
          GeneralTridiagonalCondition( &norm, &n, __dl, __d, __du, __du2, __ipvt, &anorm, &ret, __work, __iwork, &info );

          // Pivots are restored before info is checked, so the early error return also hands back
          // the caller's pivots in their original form.
          DotNetBlas.AdjustIndicesDown( ipvt );

          // A negative info is returned as a double in place of the estimate, so a negative result
          // marks an argument error rather than an estimate.
          if (info < 0)
          {
            return info;
          }
          else
          {
            return ret;
          }
        }
      }
    }

    /// <summary>
    /// Factors the tridiagonal matrix with diagonal d and off-diagonal e in place; the overwritten
    /// d and e are what SolveSymPDTriDiagFromFact and CondNumberFromSymPDTriDiagFact expect, and
    /// the native status is returned unchanged.
    /// </summary>
    public int SymPDTriDiagFact(
      System.Int32 n, CenterSpace.NMath.Core.DoubleDataBlock d,
      CenterSpace.NMath.Core.DoubleDataBlock e)
    {
      unsafe
      {
        fixed (double* __d = &d.Data[d.Offset], __e = &e.Data[e.Offset])
        {
          int ret;
          PositiveTridiagonalFactor( &n, __d, __e, &ret );
          return ret;
        }
      }
    }

    public int SolveSymPDTriDiagFromFact(
      System.Int32 n, System.Int32 nrhs, CenterSpace.NMath.Core.DoubleDataBlock d,
      CenterSpace.NMath.Core.DoubleDataBlock e, CenterSpace.NMath.Core.DoubleDataBlock b,
      System.Int32 ldb)
    {
      unsafe
      {
        fixed (double* __d = &d.Data[d.Offset], __e = &e.Data[e.Offset],
                       __b = &b.Data[b.Offset])
        {
          int ret;
          // b holds nrhs right-hand-side columns with leading dimension ldb and is overwritten
          // with the solutions.
          PositiveTridiagonalSolve( &n, &nrhs, __d, __e, __b, &ldb, &ret );
          return ret;
        }
      }
    }

    public double CondNumberFromSymPDTriDiagFact(
      System.Int32 n, CenterSpace.NMath.Core.DoubleDataBlock d, CenterSpace.NMath.Core.DoubleDataBlock e,
      System.Double anorm)
    {
      // n doubles of workspace; no pivot array takes part in this factorization.
      double[] work = new double[n];
      unsafe
      {
        fixed (double* __d = &d.Data[d.Offset], __e = &e.Data[e.Offset],
                       __work = &(work[0]) )
        {
          int info;
          double ret;
          PositiveTridiagonalCondition( &n, __d, __e, &anorm, &ret, __work, &info );

          if (info < 0)
          {
            return info;
          }
          else
          {
            return ret;
          }
        }
      }
    }


    /// <summary>
    /// ap holds the matrix in packed upper-triangle storage, n(n+1)/2 entries, e.g. 6 for n = 3; it
    /// is factored in place and must be passed as-is to the other SymPD packed methods, which also
    /// pass 'U'.
    /// </summary>
    public int SymPDFact(
      System.Int32 n, CenterSpace.NMath.Core.DoubleDataBlock ap)
    {
      unsafe
      {
        fixed (double* __ap = &ap.Data[ap.Offset])
        {
          int ret;
          char uplo = 'U';
          PositiveDefinitePackedFactor( &uplo, &n, __ap, &ret );
          return ret;
        }
      }
    }

    public int SolveSymPDFromFact(
      System.Int32 n, System.Int32 nrhs, CenterSpace.NMath.Core.DoubleDataBlock ap,
      CenterSpace.NMath.Core.DoubleDataBlock b, System.Int32 ldb)
    {
      unsafe
      {
        fixed (double* __ap = &ap.Data[ap.Offset],
                       __b = &b.Data[b.Offset])
        {
          int ret;
          char uplo = 'U';
          PositiveDefinitePackedSolve( &uplo, &n, &nrhs, __ap, __b, &ldb, &ret );
          return ret;
        }
      }
    }

    /// <summary>
    /// 3n doubles and n ints of workspace for the estimator; the return follows the same
    /// negative-info convention as the other CondNumber methods.
    /// </summary>
    public double CondNumberFromSymPDFact(
      System.Int32 n, CenterSpace.NMath.Core.DoubleDataBlock ap, System.Double anorm)
    {
      double[] work = new double[3*n];
      int[] iwork = new int[n];

      unsafe
      {
        fixed (double* __ap = &ap.Data[ap.Offset],
                       __work = &(work[0]) )
        fixed (int* __iwork = &(iwork[0]) )
        {
          int info;
          double ret;
          char uplo = 'U';
          PositiveDefinitePackedCondition( &uplo, &n, __ap, &anorm, &ret, __work, __iwork, &info );

          if (info < 0)
          {
            return info;
          }
          else
          {
            return ret;
          }
        }
      }
    }

    /// <summary>
    /// Overwrites the packed factor in ap with the packed inverse, so the factor is gone
    /// afterwards; run any solve or condition estimate on it first.
    /// </summary>
    public int InverseFromSymPDFact( System.Int32 n, CenterSpace.NMath.Core.DoubleDataBlock ap )
    {
      unsafe
      {
        fixed (double* __ap = &ap.Data[ap.Offset])
        {
          int ret;
          char uplo = 'U';
          PositiveDefinitePackedInverse( &uplo, &n, __ap, &ret );
          return ret;
        }
      }
    }

    /// <summary>
    /// Unlike the tridiagonal LU and banded factorizations, ipiv goes to the native routine and
    /// back to the caller with no index adjustment, and the other symmetric packed methods pass it
    /// on unadjusted as well.
    /// </summary>
    public int SymFact(
      System.Int32 n, CenterSpace.NMath.Core.DoubleDataBlock a, System.Int32[] ipiv)
    {
      unsafe
      {
        fixed (double* __a = &a.Data[a.Offset])
        fixed (int* __ipiv = &( ipiv[0] ) )
        {
          char uplo = 'U';
          int ret;
          SymmetricPackedFactor( &uplo, &n, __a, __ipiv, &ret );

          return ret;
        }
      }
    }

    public int SolveSymFromFact(
      System.Int32 n, System.Int32 nrhs, CenterSpace.NMath.Core.DoubleDataBlock ap,
      System.Int32[] ipiv, CenterSpace.NMath.Core.DoubleDataBlock b, System.Int32 ldb)
    {
      unsafe
      {
        fixed (double* __ap = &ap.Data[ap.Offset],
                       __b = &b.Data[b.Offset])
        fixed (int* __ipiv = &( ipiv[0] ) )
        {
          int ret;
          char uplo = 'U';
          SymmetricPackedSolve( &uplo, &n, &nrhs, __ap, __ipiv, __b, &ldb, &ret );

          return ret;
        }
      }
    }

    public double CondNumberFromSymFact(
      System.Int32 n, CenterSpace.NMath.Core.DoubleDataBlock ap, System.Int32[] ipiv,
      System.Double anorm)
    {
      double[] work = new double[2 * n];
      int[] iwork = new int[n];

      unsafe
      {
        fixed (double* __ap = &ap.Data[ap.Offset], __work = &(work[0]) )
        fixed (int* __ipiv = &( ipiv[0] ), __iwork = &( iwork[0] ) )
        {
          int info;
          double ret;
          char uplo = 'U';
          SymmetricPackedCondition( &uplo, &n, __ap, __ipiv, &anorm, &ret, __work, __iwork, &info );

          if (info < 0)
          {
            return info;
          }
          else
          {
            return ret;
          }
        }
      }
    }

    /// <summary>
    /// n doubles of workspace; ap must still hold the factor from SymFact together with its ipiv,
    /// and it receives the packed inverse.
    /// </summary>
    public int InverseFromSymFact(
      System.Int32 n, CenterSpace.NMath.Core.DoubleDataBlock ap,
      System.Int32[] ipiv)
    {
      double[] work = new double[n];

      unsafe
      {
        fixed (double* __ap = &ap.Data[ap.Offset], __work = &(work[0]) )
        fixed (int* __ipiv = &(ipiv[0]) )
        {
          int ret;
          char uplo = 'U';
          SymmetricPackedInverse( &uplo, &n, __ap, __ipiv, __work, &ret );

          return ret;
        }
      }
    }

    /// <summary>
    /// ab is band storage with leading dimension ldab, and kl and ku give the counts of sub- and
    /// super-diagonals.
    /// </summary>
    public int BandedFact(System.Int32 m, System.Int32 n, System.Int32 kl,
      System.Int32 ku, CenterSpace.NMath.Core.DoubleDataBlock ab, System.Int32 ldab,
      System.Int32[] ipiv)
    {
      unsafe
      {
        fixed (double* __ab = &(ab.Data[ab.Offset]) )
        fixed (int* __ipiv = &(ipiv[0]) )
        {
          int ret;
          GeneralBandFactor( &m, &n, &kl, &ku, __ab, &ldab, __ipiv, &ret );

          // Pivots are adjusted down after factoring; SolveFromBandFact and CondNumberFromBandFact
          // adjust them back up before their own native calls.
          DotNetBlas.AdjustIndicesDown( ipiv );

          return ret;
        }
      }
    }

    public int SolveFromBandFact(System.Char trans, System.Int32 n, System.Int32 kl,
      System.Int32 ku, System.Int32 nrhs, CenterSpace.NMath.Core.DoubleDataBlock ab,
      System.Int32 ldab, System.Int32[] ipiv, CenterSpace.NMath.Core.DoubleDataBlock b,
      System.Int32 ldb)
    {
      // Shifted up before the call and down after it, so ipiv leaves as it came in; trans is
      // passed straight through to select the form of the system.
      DotNetBlas.AdjustIndicesUp( ipiv );

      unsafe
      {
        fixed (double* __ab = &ab.Data[ab.Offset] )
        fixed (double* __b = &b.Data[b.Offset])
        fixed (int* __ipiv = &(ipiv[0]) )
        {
          int ret;
          GeneralBandSolve( &trans, &n, &kl, &ku, &nrhs, __ab, &ldab, __ipiv, __b, &ldb, &ret );

          DotNetBlas.AdjustIndicesDown( ipiv );

          return ret;
        }
      }
    }

    public double CondNumberFromBandFact(System.Char norm, System.Int32 n,
      System.Int32 kl, System.Int32 ku, CenterSpace.NMath.Core.DoubleDataBlock ab,
      System.Int32 ldab, System.Int32[] ipiv, System.Double anorm)
    {
      // 3n doubles and n ints of workspace, e.g. 12 and 4 for n = 4.
      double[] work = new double[3 * n];
      int[] iwork = new int[n];

      DotNetBlas.AdjustIndicesUp( ipiv );

      unsafe
      {
        fixed (double* __ab = &ab.Data[ab.Offset], __work = &(work[0]) )
        fixed (int* __ipiv = &ipiv[0], __iwork = &(iwork[0]) )
        {
          double ret;
          int info;
          GeneralBandCondition( &norm, &n, &kl, &ku, __ab, &ldab, __ipiv, &anorm, &ret, __work, __iwork, &info );

          DotNetBlas.AdjustIndicesDown( ipiv );

          if (info < 0)
          {
            return info;
          }
          else
          {
            return ret;
          }
        }
      }
    }

    /// <summary>
    /// Factors the upper band with kd super-diagonals stored in ab; the matching solve and
    /// condition estimate also pass 'U', and all three must share kd and ldab.
    /// </summary>
    public int SymPDBandFact(Int32 n, Int32 kd, CenterSpace.NMath.Core.DoubleDataBlock ab, int ldab)
    {
      unsafe
      {
        fixed (double* __ab = &ab.Data[ab.Offset])
        {
          int ret;
          char uplo = 'U';
          PositiveDefiniteBandFactor(&uplo, &n, &kd, __ab, &ldab, &ret);
          return ret;
        }
      }
    }

    public int SolveFromSymPDBandFact(Int32 n, Int32 kd, Int32 nrhs,
      DoubleDataBlock ab, int ldab, DoubleDataBlock b, int ldb)
    {
      unsafe
      {
        fixed (double* __ab = &ab.Data[ab.Offset], __b = &b.Data[b.Offset])
        {
          int ret;
          char uplo = 'U';
          PositiveDefiniteBandSolve(&uplo, &n, &kd, &nrhs, __ab, &ldab, __b, &ldb, &ret);
          return ret;
        }
      }
    }

    public double CondNumberFromSymPDBandFact(Int32 n, Int32 kd, Core.DoubleDataBlock ab, Int32 ldab, Double anorm)
    {
      double[] work = new double[3 * n];
      int[] iwork = new int[n];

      unsafe
      {
        fixed (double* __ab = &ab.Data[ab.Offset], __work = &(work[0]))
        fixed (int* __iwork = &(iwork[0]))
        {
          int info;
          double ret;
          char uplo = 'U';
          EstimateBandedPositiveDefiniteRcond(&uplo, &n, &kd, __ab, &ldab, &anorm, &ret, __work, __iwork, &info);

          if (info < 0)
          {
            return info;
          }
          else
          {
            return ret;
          }
        }
      }
    }


    /// <summary>
    /// Multiply by Q from Householder QR factorization.
    /// </summary>
    /// <param name="side">Apply Q from the left or the right</param>
    /// <param name="trans">Transpose Q</param>
    /// <param name="m"> Number of rows of c</param>
    /// <param name="n">Number of columns of c</param>
    /// <param name="k">Number of elementary reflectors whose product defines Q</param>
    /// <param name="a">See Householder QR in LAPACK docs</param>
    /// <param name="lda">Leading dimension of a</param>
    /// <param name="tau">See Householder QR in LAPACK docs</param>
    /// <param name="c">Vector/matrix to multiply by Q or Q^T</param>
    /// <param name="ldc">Leading dimension of c</param>
    public int MultiplyByQFromQR(
      System.Char side, System.Char trans, System.Int32 m, System.Int32 n,
      System.Int32 k, CenterSpace.NMath.Core.DoubleDataBlock a, System.Int32 lda,
      CenterSpace.NMath.Core.DoubleDataBlock tau, CenterSpace.NMath.Core.DoubleDataBlock c,
      System.Int32 ldc)
    {
      // Workspace grows with the larger dimension of c times WorkspaceBlockSize, and lwork is
      // passed along so the native routine knows how much room it has.
      int lwork = Math.Max( m, n ) * WorkspaceBlockSize;
      double[] work = new double[lwork];

      unsafe
      {
        fixed (double* __a = &a.Data[a.Offset], __tau = &tau.Data[tau.Offset],
                       __c = &c.Data[c.Offset] )
        fixed (double* __work = &( work[0] ) )
        {
          int ret;
          ApplyQFromQrFactorization( &side, &trans, &m, &n, &k, __a, &lda, __tau, __c, &ldc, __work, &lwork,
              &ret);

          return ret;
        }
      }
    }

    /// <summary>
    /// Arrays are raw double[] rather than DataBlocks, so pointers start at index 0; k and l are
    /// ref and are pinned so the native routine writes the two output dimensions straight into the
    /// caller's variables.
    /// </summary>
    public int GeneralizedSVD(char jobu, char jobv, char jobq, int m, int n,
      int p, double[] a, double[] b, int lda, int ldb, int ldu, int ldv, int ldq,
      ref int k, ref int l, double[] alpha, double[] beta, double[] u, double[] v,
      double[] q)
    {
      // Workspace is max(3n, m, p) + n doubles, e.g. m = 5, n = 3, p = 2 gives max(9, 5, 2) + 3 =
      // 12; iwork gets at least one entry so &iwork[0] stays valid when n is 0.
      double[] work = new double[Math.Max( 3 * n, Math.Max(m, p) ) + n];
      int[] iwork = new int[Math.Max( 1, n )];

      unsafe
      {
        // All eight arrays need at least one element for &x[0] to be taken, so u, v and q are
        // required even when the job flags leave them unused.
        fixed (double* __work = &(work[0]), __a = &(a[0]), __b = &(b[0]),
          __u = &(u[0]), __v = &(v[0]), __q = &(q[0]), __alpha = &(alpha[0]),
          __beta = &(beta[0]) )
        {
          int info = 0;
          fixed (int* __k = &k, __l = &l, __iwork = &(iwork[0]))
          {
            DggsvdNative( &jobu, &jobv, &jobq, &m, &n, &p, __k, __l, __a, &lda, __b, &ldb,
              __alpha, __beta, __u, &ldu, __v, &ldv, __q, &ldq, __work, __iwork,
              &info );
          }
          // Only info is returned; results come back through the arrays and through k and l.
          return info;
        }
      }
    }

	/// <summary>
	/// ap is a packed upper triangle; trans 'N' and diag 'N' solve with that triangle itself, using
	/// its stored diagonal, and b is overwritten with the solution.
	/// </summary>
	public int SolvePackedUpperTriSystem(System.Int32 n, System.Int32 nrhs,
		CenterSpace.NMath.Core.DoubleDataBlock  ap, CenterSpace.NMath.Core.DoubleDataBlock  b,
		System.Int32 ldb)
	{
		unsafe
		{
			fixed ( Double* __ap = &ap.Data[ap.Offset], __b = &b.Data[b.Offset] )
			{
				char __uplo = 'U';
				char __trans = 'N';
				char __diag = 'N';

				int ret;

				SolvePackedTriangularSystem( &__uplo, &__trans, &__diag, &n, &nrhs, __ap, __b, &ldb,
				  &ret );

				return ret;
			}
		}
	}

	/// <summary>
	/// Passes the same upper-packed flag as the upper solve but with trans 'T', so it solves with
	/// the transpose of the stored upper triangle, which is lower triangular.
	/// </summary>
	public int SolvePackedLowerTriSystem(System.Int32 n, System.Int32 nrhs,
		CenterSpace.NMath.Core.DoubleDataBlock  ap, CenterSpace.NMath.Core.DoubleDataBlock  b,
		System.Int32 ldb)
	{
		unsafe
		{
			fixed ( Double* __ap = &ap.Data[ap.Offset], __b = &b.Data[b.Offset] )
			{
				char __uplo = 'U';
				char __trans = 'T';
				char __diag = 'N';
				int ret;

				SolvePackedTriangularSystem( &__uplo, &__trans, &__diag, &n, &nrhs, __ap, __b, &ldb,
				  &ret );

				return ret;
			}
		}
	}

	/// <summary>
	/// Overwrites ap with the inverse of the packed upper triangle.
	/// </summary>
	public int InverseOfPackedUpperTriSystem(System.Int32 n,
		CenterSpace.NMath.Core.DoubleDataBlock  ap)
	{
		unsafe
		{
			fixed ( Double* __ap = &ap.Data[ap.Offset] )
			{
				char __uplo = 'U';
				char __diag = 'N';
				int ret;

					InvertPackedTriangularMatrix( &__uplo, &__diag, &n, __ap, &ret );

				return ret;
			}
		}
	}

	public int InverseOfPackedLowerTriSystem(System.Int32 n,
		CenterSpace.NMath.Core.DoubleDataBlock  ap)
	{
		unsafe
		{
			fixed ( Double* __ap = &ap.Data[ap.Offset] )
			{
				char __uplo = 'U';
				char __diag = 'N';
				int ret;

				InvertPackedTriangularMatrix( &__uplo, &__diag, &n, __ap, &ret );

				return ret;
			}
		}
	}

	/// <summary>
	/// 3n doubles and n ints of workspace; norm selects the norm used by the estimate and is passed
	/// straight through.
	/// </summary>
	public Double ConditionNumOfPackedLowerTriMat(System.Char norm, System.Int32 n,
		CenterSpace.NMath.Core.DoubleDataBlock  ap)
	{
		double[] work = new double[3*n];
		int[] iwork = new int[n];
		unsafe
		{
			fixed ( Double* __ap = &ap.Data[ap.Offset], __work = &(work[0]) )
			fixed (int* __iwork = &(iwork[0]) )
			{
				char __uplo = 'U';
				char __diag = 'N';
				int info;
				double ret;
				EstimatePackedTriangularRcond( &norm, &__uplo, &__diag, &n, __ap, &ret, __work, __iwork,
				  &info );

				if (info < 0)
				{
					return -info;
				}
				else
				{
					return ret;
				}
			}
		}
	}

	public Double ConditionNumOfPackedUpperTriMat(System.Char norm, System.Int32 n,
		CenterSpace.NMath.Core.DoubleDataBlock  ap)
	{
		double[] work = new double[3*n];
		int[] iwork = new int[n];
		unsafe
		{
			fixed ( Double* __ap = &ap.Data[ap.Offset], __work = &(work[0]) )
			fixed (int* __iwork = &(iwork[0]) )
			{
				char __uplo = 'U';
				char __diag = 'N';
				int info;
				double ret;
				EstimatePackedTriangularRcond( &norm, &__uplo, &__diag, &n, __ap, &ret, __work, __iwork,
				  &info );

				if (info < 0)
				{
					return -info;
				}
				else
				{
					return ret;
				}
			}
		}
	}

	/// <summary>
	/// Complex eigenvalue path with no balancing: lwork is 2n + 1 complex entries, e.g. 11 for n =
	/// 5, and rwork holds the same count of floats.
	/// </summary>
	public int EigDecompNoPreCondition(System.Char jobvl, System.Char jobvr,
		System.Int32 n, CenterSpace.NMath.Core.FloatComplexDataBlock  a, System.Int32 lda,
		CenterSpace.NMath.Core.FloatComplexDataBlock  w, CenterSpace.NMath.Core.FloatComplexDataBlock  vl,
		System.Int32 ldvl, CenterSpace.NMath.Core.FloatComplexDataBlock  vr, System.Int32 ldvr)
	{
		int work_size = 2* n +1;

		FloatComplex[] work = new FloatComplex[work_size];
		float[] rwork = new float[2* n +1];
		int info;

		unsafe
		{
			fixed ( FloatComplex* __a = &a.Data[a.Offset], __w = &w.Data[w.Offset], __vr
			  = &vr.Data[vr.Offset], __vl = &vl.Data[vl.Offset] )
			fixed (FloatComplex* __work = &(work[0]) )
			fixed (float* __rwork = &(rwork[0]))
			{
				ComplexGeneralSolveViaBridge( &jobvl, &jobvr, &n, __a, &lda, __w, __vl, &ldvl, __vr, &ldvr,
				  __work, &work_size, __rwork, &info );
				if (info < 0)
				{
					return info;
				}
				else
				{
					// A positive info makes the method return n - info, e.g. n = 5 and info = 2
					// return 3; zero and negative info are returned as they are.
					if (info > 0)
					{
						int ioffset = info;
						int n_w = n - ioffset;
						int w_offset = w.Offset + ioffset;
						for (int i=0; i < n_w; ++i)
						{
							// Both indices are shifted by w.Offset, where the native routine
							// places its output.
							w.Data[w_offset + i] = w.Data[w.Offset + ioffset + i];
						}
						return n_w;
					}
					else
					{
						return info;
					}
				}
			}
		}
	}

	/// <summary>
	/// scale, ilo, ihi and abnrm are native outputs kept only in locals; of these, only ilo is
	/// read, and only when info is positive.
	/// </summary>
	public int GeneralEigDecomp(System.Char balance, System.Char jobvl, System.Char jobvr,
		System.Char sense, System.Int32 n, CenterSpace.NMath.Core.FloatComplexDataBlock  a,
		System.Int32 lda, CenterSpace.NMath.Core.FloatComplexDataBlock  w,
		CenterSpace.NMath.Core.FloatComplexDataBlock  vl, System.Int32 ldvl,
		CenterSpace.NMath.Core.FloatComplexDataBlock  vr, System.Int32 ldvr,
		CenterSpace.NMath.Core.FloatDataBlock  rconde,
		CenterSpace.NMath.Core.FloatDataBlock  rcondv)
	{
		float[] work_array = new float[2*(n+1)];
		int ilo;
		int ihi;
		float[] scale = new float[n];
		float abnrm;
		int info;

		unsafe
		{
			fixed (FloatComplex* __a = &a.Data[a.Offset], __w = &w.Data[w.Offset], __vr
			  = &vr.Data[vr.Offset], __vl = &vl.Data[vl.Offset] )
			fixed (float* __rconde = &rconde.Data[rconde.Offset], __rcondv =
			  &rcondv.Data[rcondv.Offset], __work = &work_array[0],
			  __scale = &scale[0] )			{
				ComplexGeneralEigenExpert( &balance, &jobvl, &jobvr, &sense, &n, __a, &lda, __w, __vl, &ldvl,
				  __vr, &ldvr, &ilo, &ihi, __scale, &abnrm, __rconde, __rcondv, __work,
				  &info );

				if (info < 0)
				{
					return info;
				}
				else
				{
					// For positive info, the n - info entries starting at w.Offset + info move
					// down to start at w.Offset + ilo - 1, and ilo - 1 + n - info is returned: n =
					// 6, ilo = 3, info = 4 moves entries 4 and 5 (relative to Offset) to 2 and 3
					// and returns 4.
					if (info > 0)
					{
						int ioffset = info;
						int n_w = n - info;
						int w_offset = w.Offset + ilo - 1;
						for (int i=0; i < n_w; ++i)
						{
							w.Data[w_offset + i] = w.Data[w.Offset + ioffset + i];
						}
						return ilo - 1 + n - info;
					}
					else
					{
						return info;
					}
				}
			}
		}
	}

// column major symmetric packed matrix

	public int SymmetricPackedEigDecomp(Char jobz, Char range, Int32 n, FloatComplexDataBlock ap,
    Single vl, Single vu, Int32 il, Int32 iu, Single abstol,
		FloatDataBlock w, FloatComplexDataBlock z, Int32 ldz, Int32[] ifail)
	{
		// iwork has 5n and rwork 7n entries; ifail needs at least one element so it can be pinned.
		int[] iwork = new Int32[5*n];
		float[] rwork = new Single[7*n];
		int info;
		int m;
    char uplo = 'U';

		unsafe
		{
			fixed ( FloatComplex* __ap = &ap.Data[ap.Offset], __z = &z.Data[z.Offset] )
			fixed (Single* __w = &(w.Data[w.Offset]), __rwork = &(rwork[0]))
			fixed (Int32* __ifail = &(ifail[0]), __iwork = &(iwork[0]))
			{
				HermitianPackedEigenExpert( &jobz, &range, &uplo, &n, __ap,  &vl, &vu, &il, &iu, &abstol,
                  &m, __w, __z, &ldz, __rwork, __iwork, __ifail, &info);
				// Only info is returned; the number of eigenvalues found, which the native routine
				// writes to m, is not passed back to the caller.
				return info;
			}
		}
	}


	/// <summary>
	/// Walks the diagonal of an upper-packed column-major matrix, where each column's diagonal
	/// entry lies d + 2 entries after the previous one: n = 3 and incm = 1 visit offsets 0, 2 and
	/// 5; n of 0 visits nothing and returns true.
	/// </summary>
	public Boolean PackedIsDiagonalReal(System.Int32 n,
		CenterSpace.NMath.Core.FloatComplexDataBlock  m, System.Int32 incm)
	{
		unsafe
		{
			fixed ( FloatComplex* __m = &m.Data[m.Offset] )
			{
				FloatComplex* s = __m;
				for ( int d = 0; d < n; ++d )
				{
					if (s->Imag != 0.0f)
					{
						return false;
					}

					s += (d + 2)*incm;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Uses the same walk as PackedIsDiagonalReal but sets each diagonal imaginary part to zero in
	/// place.
	/// </summary>
	public void PackedMakeDiagonalReal(System.Int32 n,
		CenterSpace.NMath.Core.FloatComplexDataBlock  m, System.Int32 incm)
	{
		unsafe
		{
			fixed ( FloatComplex* __m = &m.Data[m.Offset] )
			{
				FloatComplex* s = __m;
				for (int d = 0; d < n; ++d)
				{
					s->Imag = 0.0f;
					s += (d + 2) * incm;
				}
			}
		}
	}

	/// <summary>
	/// In band storage the diagonal is row hb of each column, so the walk starts hb entries in and
	/// steps hb + 1 entries, scaled by incm: hb = 1 and incm = 1 visit 1, 3, 5 and so on.
	/// </summary>
	public void BandedMakeDiagonalReal(System.Int32 n,
		CenterSpace.NMath.Core.FloatComplexDataBlock  m, System.Int32 incm, int hb)
	{
		unsafe
		{
			fixed ( FloatComplex* __m = &m.Data[m.Offset] )
			{
				FloatComplex* s = __m;
				s += hb*incm;
				for ( int d = 0; d < n; ++d )
				{
					s->Imag = 0.0f;
					s += (hb + 1)*incm;
				}
			}
		}
	}

	/// <summary>
	/// Uses the same walk as BandedMakeDiagonalReal and returns false at the first diagonal entry
	/// whose imaginary part is nonzero.
	/// </summary>
	public Boolean BandedIsDiagonalReal(System.Int32 n, FloatComplexDataBlock  m,
	  System.Int32 incm, int hb)
	{
		unsafe
		{
			fixed ( FloatComplex* __m = &m.Data[m.Offset] )
			{
				FloatComplex* s = __m;
				s += hb*incm;
				for ( int d = 0; d < n; ++d )
				{
					if (s->Imag != 0.0f)
					{
						return false;
					}
            
					s += (hb + 1)*incm;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Complex tridiagonal LU in place: dl, d and du are overwritten and du2 and ipvt receive
	/// further factor data; ipvt is adjusted down afterwards, and the solve and condition methods
	/// adjust it back up.
	/// </summary>
	public int TriDiagLUFact(Int32 n, FloatComplexDataBlock dl, FloatComplexDataBlock d,
		FloatComplexDataBlock du, FloatComplexDataBlock du2, Int32[] ipvt)
	{
		unsafe
		{
			fixed (FloatComplex*  __dl = &dl.Data[dl.Offset],
			                      __d = &d.Data[d.Offset],
			                      __du = &du.Data[du.Offset],
                            __du2 = &du2.Data[du2.Offset])
			fixed (Int32* __ipvt = &ipvt[0])
			{
        int ret;
        ComplexTridiagonalFactor( &n, __dl, __d, __du, __du2, __ipvt, &ret );

				DotNetBlas.AdjustIndicesDown( ipvt );

 			  return ret;
			}
		}
	}

	public int SolveTriDiagFromLUFact(System.Int32 n, System.Int32 nrhs,  FloatComplexDataBlock  dl,
    FloatComplexDataBlock d, FloatComplexDataBlock du, FloatComplexDataBlock du2,
    Int32[] ipvt, FloatComplexDataBlock b, System.Int32 ldb)
	{
		// ipvt is shifted up for the native solve and restored afterwards, so the caller's array
		// is unchanged; trans is fixed at 'N'.
		DotNetBlas.AdjustIndicesUp( ipvt );

		unsafe
		{
			fixed (FloatComplex*  __dl = &dl.Data[dl.Offset],
			                      __d = &d.Data[d.Offset],
			                      __du = &du.Data[du.Offset],
                            __du2 = &du2.Data[du2.Offset],
                            __b = &b.Data[b.Offset])
			fixed (Int32* __ipvt = &ipvt[0])
			{
        int ret;
        char trans = 'N';
        ComplexTridiagonalSolve( &trans, &n, &nrhs, __dl, __d, __du, __du2, __ipvt, __b, &ldb, &ret );

				DotNetBlas.AdjustIndicesDown( ipvt );

        return ret;
			}
		}
	}

	public float CondNumberFromTriDiagLU(System.Char norm, System.Int32 n, FloatComplexDataBlock  dl,
    FloatComplexDataBlock  d, FloatComplexDataBlock  du,
		FloatComplexDataBlock  du2, System.Int32[] ipvt, System.Single anorm)
	{
		// Unlike the double overload, this native estimate receives no workspace arrays.
		DotNetBlas.AdjustIndicesUp( ipvt );

		unsafe
		{
			fixed (int* __ipvt = &(ipvt[0]))
			fixed (FloatComplex*  __dl = &dl.Data[dl.Offset],
			                      __d = &d.Data[d.Offset],
			                      __du = &du.Data[du.Offset],
                            __du2 = &du2.Data[du2.Offset] )
			{
				int ret;
				Single rcond;

				ComplexTridiagonalConditionEstimate( &norm, &n, __dl, __d, __du, __du2, __ipvt, &anorm, &rcond,
				  &ret );

				DotNetBlas.AdjustIndicesDown( ipvt );

				if (ret < 0)
				{
					return ret;
				}
				else
				{
					return rcond;
				}
			}
		}
	}

  /// <summary>
  /// In this complex positive definite tridiagonal case the diagonal d is real floats and only e is
  /// complex.
  /// </summary>
  public int SymPDTriDiagFact(Int32 n, FloatDataBlock d, FloatComplexDataBlock e)
  {
    unsafe
    {
      fixed (Single* __d = &d.Data[d.Offset])
      fixed (FloatComplex* __e = &e.Data[e.Offset])
      {
        int ret;
        PositiveDefiniteTridiagonalFactor( &n, __d, __e, &ret );
        return ret;
      }
    }
  }

  public int SolveSymPDTriDiagFromFact(Int32 n, Int32 nrhs, FloatDataBlock d, FloatComplexDataBlock e, FloatComplexDataBlock b, Int32 ldb)
  {
    unsafe
    {
      fixed (Single* __d = &d.Data[d.Offset])
      fixed (FloatComplex* __e = &e.Data[e.Offset],
                           __b = &b.Data[b.Offset])
      {
        int ret;
        // Passes uplo 'L' here, while the complex packed routines below pass 'U'.
        char uplo='L';
        PositiveDefiniteTridiagonalSolve( &uplo, &n, &nrhs, __d, __e, __b, &ldb, &ret );
        return ret;
      }
    }
  }

  public float CondNumberFromSymPDTriDiagFact(Int32 n, FloatDataBlock d, FloatComplexDataBlock e, Single anorm)
  {
    // n floats of workspace.
    float[] work = new float[n];

    unsafe
    {
      fixed (float* __d = &d.Data[d.Offset], __work = &(work[0]))
      fixed (FloatComplex* __e = &e.Data[e.Offset])
      {
        int info;
        Single ret;
        PositiveDefiniteTridiagonalConditionEstimate( &n, __d, __e, &anorm, &ret, __work, &info );

        if (info < 0)
        {
          return info;
        }
        else
        {
          return ret;
        }
      }
    }
  }


  /// <summary>
  /// Packed upper Cholesky factor of the complex matrix, computed in place in ap; the solve,
  /// condition and inverse overloads below all pass 'U' on that same block.
  /// </summary>
  public int SymPDFact(Int32 n, FloatComplexDataBlock ap)
  {
    unsafe
    {
      fixed (FloatComplex* __ap = &ap.Data[ap.Offset])
      {
        int ret;
		char uplo='U';
        PositiveDefinitePackedCholesky( &uplo, &n, __ap, &ret );
        return ret;
      }
    }
  }

  public int SolveSymPDFromFact(Int32 n, Int32 nrhs, FloatComplexDataBlock ap, FloatComplexDataBlock b, Int32 ldb)
  {
    unsafe
    {
      fixed (FloatComplex* __ap = &ap.Data[ap.Offset],
                           __b = &b.Data[b.Offset])
      {
        int ret;
		char uplo='U';
        CholeskySolvePacked( &uplo, &n, &nrhs, __ap, __b, &ldb, &ret );
        return ret;
      }
    }
  }

  /// <summary>
  /// Takes only n floats of workspace and no integer workspace, unlike the double packed estimate.
  /// </summary>
  public float CondNumberFromSymPDFact(Int32 n, FloatComplexDataBlock ap, Single anorm)
  {
    float[] work = new float[n];

    unsafe
    {
      fixed (float* __work = &(work[0]))
      fixed (FloatComplex* __ap = &ap.Data[ap.Offset])
      {
        int info;
        Single ret;
		char uplo='U';
        CholeskyConditionPacked( &uplo, &n, __ap, &anorm, &ret, __work, &info );

        if (info < 0)
        {
          return info;
        }
        else
        {
          return ret;
        }
      }
    }
  }

  /// <summary>
  /// Replaces the factor in ap with the packed inverse.
  /// </summary>
  public int InverseFromSymPDFact(Int32 n, FloatComplexDataBlock ap)
  {
    unsafe
    {
      fixed (FloatComplex* __ap = &ap.Data[ap.Offset])
      {
        int ret;
		char uplo='U';
        CholeskyInvertPacked( &uplo, &n, __ap, &ret );
        return ret;
      }
    }
  }

  /// <summary>
  /// ipiv is filled by the native routine and returned unadjusted, matching SolveSymFromFact, which
  /// passes it back unchanged.
  /// </summary>
  public int SymFact(Int32 n, FloatComplexDataBlock a, Int32[] ipiv)
  {
    unsafe
    {
      fixed (FloatComplex* __a = &a.Data[a.Offset])
      fixed (int* __ipiv = &(ipiv[0]))
      {
        char uplo='U';
        int ret;
        HermitianFactorPacked( &uplo, &n, __a, __ipiv, &ret );
        return ret;
      }
    }
  }

  public int SolveSymFromFact(Int32 n, Int32 nrhs, FloatComplexDataBlock ap, Int32[] ipiv, FloatComplexDataBlock b, Int32 ldb)
  {
    unsafe
    {
      fixed (FloatComplex* __ap = &ap.Data[ap.Offset],
                           __b = &b.Data[b.Offset])
      fixed (int* __ipiv = &(ipiv[0]))
      {
        int ret;
        char uplo='U';
        // b is overwritten with the nrhs solution columns.
        HermitianSolvePacked( &uplo, &n, &nrhs, __ap, __ipiv, __b, &ldb, &ret );
        return ret;
      }
    }
  }


  }
}
