// MatrixDotNetBlas.DoubleComplex.cs

using System;
using System.Security;

using CenterSpace.NMath.Core;
using App.LinearAlgebra;

namespace CenterSpace.NMath.Kernel
{
	public partial class MatrixDotNetBlas : KernelBase, CenterSpace.NMath.Matrix.IMatrixKernel
	{
		#region Factorization and Related Computations for Symmetric Packed Matrices

		/// <summary>
		/// Computes the reciprocal condition number of a symmetric packed
		/// matrix.
		/// </summary>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="ap">Packed matrix factors.</param>
		/// <param name="ipiv">Pivoting vector.</param>
		/// <param name="anorm">Norm of the original matrix.</param>
		/// <returns>On entry, the norm (in the same norm as anorm) of
		/// the original matrix.  On exit, contains the reciprocal
		/// condition number.</returns>
		public unsafe double CondNumberFromSymFact( int n,
			DoubleComplexDataBlock ap,
			Int32[] ipiv,
			double anorm )
		{
			// This pins the data from ap.Offset onward, and the native routine reads n * (n + 1) /
			// 2 packed entries from there. The pivots in ipiv are passed as they are, with no
			// index adjustment, unlike the banded routines below.
			fixed( DoubleComplex* pap = &ap.Data[ ap.Offset ] )
			fixed( Int32* pipiv = &ipiv[ 0 ] )
			{
				// The factors in ap are always read as the upper triangle in packed form.
				char uplo = 'U';
				Int32 info = 0;
				double rcond = 0;

				EstimateComplexSymmetricPackedCondition(
					&uplo, &n, pap, pipiv, &anorm, &rcond, &info );

				// Only argument errors are reported, as a negative value. Because a reciprocal
				// condition number is never negative, callers can tell the two apart by sign. A
				// positive info is not checked, and rcond is returned.
				if ( info < 0 )
				{
					return ( double )info;
				}

				return rcond;
			}
		}


		/// <summary>
		/// Computes the inverse a symmetric packed matrix after factorization
		/// with SymmetricPackedFactorization.
		/// </summary>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="ap">Packed matrix factors.</param>
		/// <param name="ipiv">Pivoting vector.</param>
		/// <returns>0 if inverse is computed; a positive integer k if the
		/// kth diagonal entry of the factor is 0; a negative integer k
		/// if the kth argument has an illegal value.</returns>
		public unsafe Int32 InverseFromSymFact( int n,
			DoubleComplexDataBlock ap,
			Int32[] ipiv )
		{
			fixed( DoubleComplex* pap = &ap.Data[ ap.Offset ] )
			fixed( Int32* pipiv = &ipiv[ 0 ] )
			{
				char uplo = 'U';
				Int32 info = 0;

				InvertComplexSymmetricPacked(
					&uplo, &n, pap, pipiv, &info );

				return info;
			}
		}

		#endregion Factorization and Related Computations for Symmetric Packed Matrices


		#region Factorization and Related Computations for General Banded Matrices

		/// <summary>
		/// Computes the LU factorization of a banded matrix with partial
		/// pivoting.
		/// </summary>
		/// <param name="m">Number of rows of the matrix.</param>
		/// <param name="n">Number of columns of the matrix.</param>
		/// <param name="kl">The number of subdiagonals.</param>
		/// <param name="ku">Number of superdiagonals.</param>
		/// <param name="ab">Banded matrix data.</param>
		/// <param name="ldab">Leading first dimension of ab.</param>
		/// <param name="ipiv">Permutation of rows vector.</param>
		/// <returns>0 if it succeeds; a positive integer k if U( k, k ) is
		/// exactly zero; a negative integer k if the
		/// kth element argument has an illegal value.</returns>
		public unsafe Int32 BandedFact( Int32 m,
			Int32 n,
			Int32 kl,
			Int32 ku,
			DoubleComplexDataBlock ab,
			Int32 ldab,
			Int32[] ipiv )
		{
			// On exit ipiv holds n pivots for the factored matrix, so it must have at least min(m,
			// n) elements and at least one element to be pinned.
			fixed( DoubleComplex* pab = &ab.Data[ ab.Offset ] )
			fixed( Int32* pipiv = &ipiv[ 0 ] )
			{
				Int32 info = 0;

				// The native routine writes 1-based pivot rows. The adjustment below turns them
				// into 0-based indices for callers, and it happens before info is returned whether
				// or not the factorization succeeded.
				FactorComplexGeneralBanded(
					&m, &n, &kl, &ku, pab, &ldab, pipiv, &info );

				// AdjustIndicesDown makes results compliant to C-style
				DotNetBlas.AdjustIndicesDown( ipiv );
				return info;
			}
		}

		/// <summary>
		/// Solves a banded system of linear equations.
		/// </summary>
		/// <param name="trans">If trans is 'N', solve for
		/// A * X = B. If trans is 'T', solve for
		/// A' * X = B. If trans is 'C', solve for
		/// conjg(A') * X = B.</param>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="kl">The number of subdiagonals.</param>
		/// <param name="ku">Number of superdiagonals.</param>
		/// <param name="nrhs">Number of right hand sides.</param>
		/// <param name="ab">Banded matrix factored using FactorBanded.
		/// </param>
		/// <param name="ldab">Leading first dimension of ab.</param>
		/// <param name="ipiv">Permutation of rows vector.</param>
		/// <param name="b">ldb by nrhs right-hand side matrix.</param>
		/// <param name="ldb">Leading first dimension of b</param>
		/// <returns>0 if the equation is solved; a negative integer k if
		/// the kth argument has an illegal value.</returns> 
		public unsafe Int32 SolveFromBandFact( char trans,
			Int32 n,
			Int32 kl,
			Int32 ku,
			Int32 nrhs,
			DoubleComplexDataBlock ab,
			Int32 ldab,
			Int32[] ipiv,
			DoubleComplexDataBlock b,
			Int32 ldb )
		{
			// AdjustIndicesUp makes 'C' style indexing into FORTRAN compatible
			DotNetBlas.AdjustIndicesUp( ipiv );

			fixed( DoubleComplex* pab = &ab.Data[ ab.Offset ] )
			fixed( DoubleComplex* pb = &b.Data[ b.Offset ] )
			fixed( Int32* pipiv = &ipiv[ 0 ] )
			{
				Int32 info = 0;

				SolveComplexGeneralBanded(
					&trans, &n, &kl, &ku, &nrhs, pab, &ldab,
					pipiv, pb, &ldb, &info );

				// AdjustIndicesDown makes results compliant to C-style
				DotNetBlas.AdjustIndicesDown( ipiv );
				return info;
			}
		}

		/// <summary>
		/// Computes the reciprocal condition number of a banded matrix.
		/// </summary>
		/// <param name="norm">norm = '1' or 'O' to compute 1-norm condition
		/// number; norm = 'I' to compute infinity-norm condition number.
		/// </param>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="kl">The number of subdiagonals.</param>
		/// <param name="ku">Number of superdiagonals.</param>
		/// <param name="ab">Banded matrix factored using FactorBanded.
		/// </param>
		/// <param name="ldab">Leading first dimension of ab.</param>
		/// <param name="ipiv">Permutation of rows vector.</param>
		/// <param name="anorm">Norm of the original matrix.</param>
		/// <returns>On entry, the norm of the original matrix. On
		/// exit, contains the reciprocal condition number.</returns>
		public unsafe double CondNumberFromBandFact( char norm,
			Int32 n,
			Int32 kl,
			Int32 ku,
			DoubleComplexDataBlock ab,
			Int32 ldab,
			Int32[] ipiv,
			double anorm )
		{
			// AdjustIndicesUp makes 'C' style indexing into FORTRAN compatible
			DotNetBlas.AdjustIndicesUp( ipiv );

			// The real workspace has n entries. n must be at least 1, because an empty array
			// cannot be pinned at element 0.
			Double[] work = new Double[ n ];
			fixed( DoubleComplex* dab = &ab.Data[ ab.Offset ] )
			fixed( Int32* pipiv = &ipiv[ 0 ] )
			fixed( Double* pwork = &work[ 0 ] )
			{
				double rcond;
				int info;

				EstimateComplexGeneralBandedCondition(
					&norm, &n, &kl, &ku, dab, &ldab, pipiv, &anorm, &rcond, pwork, &info );

				// AdjustIndicesDown makes results compliant to C-style
				DotNetBlas.AdjustIndicesDown( ipiv );

				// A negative info is returned as a double so callers can tell it apart from a
				// reciprocal condition number, which is never negative. ipiv has already been
				// restored by this point.
				if ( info < 0 )
				{
					return ( double )info;
				}

				return rcond;
			}
		}

		#endregion Factorization and Related Computations for General Banded Matrices


		#region Factorization and Related Computations for Symmetric Positive Definite Band Matrices

		/// <summary>
		/// Computes the Cholesky factorization of a symmetric (Hermitian)
		/// positive definite band matrix.
		/// </summary>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="kd">The number of superdiagonals.</param>
		/// <param name="ab">Banded matrix.</param>
		/// <param name="ldab">Leading first dimension of ab.</param>
		/// <returns>0 if the factorization is successful; a positive integer
		/// k if the kth leading minor is not positive definite; a
		/// negative integer k if the kth argument has an illegal
		/// value.</returns> 
		public unsafe Int32 SymPDBandFact( Int32 n,
			Int32 kd,
			DoubleComplexDataBlock ab,
			Int32 ldab )
		{
			fixed( DoubleComplex* pab = &ab.Data[ ab.Offset ] )
			{
				Int32 info = 0;
				// Only the upper band is used. ab must hold the kd superdiagonals and the
				// diagonal, in rows of length ldab, with ldab at least kd + 1.
				char uLo = 'U';

				FactorComplexPositiveDefiniteBanded( &uLo, &n, &kd, pab, &ldab, &info );

				return info;
			}
		}

		/// <summary>
		/// Solves a symmetric (Hermitian) positive definite banded system of
		/// linear equations.
		/// </summary>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="kd">The number of superdiagonals.</param>
		/// <param name="nrhs">Number of right hand sides.</param>
		/// <param name="ab">Cholesky factored banded matrix, as returned
		/// by SymPDBandFact.</param>
		/// <param name="ldab">Leading first dimension of ab.</param>
		/// <param name="b">ldb by nrhs right-hand side matrix.</param>
		/// <param name="ldb">Leading first dimension of b.</param>
		/// <returns>0 if the equation is solved; a negative integer k if
		/// the kth argument has an illegal value.</returns> 
		public unsafe Int32 SolveFromSymPDBandFact( Int32 n,
			Int32 kd,
			Int32 nrhs,
			DoubleComplexDataBlock ab,
			Int32 ldab,
			DoubleComplexDataBlock b,
			Int32 ldb )
		{
			fixed( DoubleComplex* pab = &ab.Data[ ab.Offset ] )
			fixed( DoubleComplex* pb = &b.Data[ b.Offset ] )
			{
				Int32 info = 0;
				char uLo = 'U';

				SolveComplexPositiveDefiniteBanded(
					&uLo, &n, &kd, &nrhs, pab, &ldab, pb, &ldb, &info );

				return info;
			}
		}

		/// <summary>
		/// Computes the reciprocal condition number of a symmetric (Hermitian)
		/// positive definite band matrix given its factorization,
		/// as returned by SymPDBandFact.
		/// </summary>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="kd">The number of superdiagonals.</param>
		/// <param name="ab">Factorized banded matrix, as returned
		/// by SymPDBandFact.</param>
		/// <param name="ldab">Leading first dimension of ab.</param>
		/// <param name="anorm">Norm of the original matrix.</param>
		/// <returns>On entry, the norm (in the same norm as anorm) of
		/// the original matrix.  On exit, contains the reciprocal
		/// condition number.</returns>  
		public unsafe double CondNumberFromSymPDBandFact( Int32 n,
			Int32 kd,
			DoubleComplexDataBlock ab,
			Int32 ldab,
			double anorm )
		{
			// The real workspace has n entries, so n must be at least 1 for the pin to succeed.
			Double[] work = new Double[ n ];
			fixed( DoubleComplex* dab = &ab.Data[ ab.Offset ] )
			fixed( double* pwork = &work[ 0 ] )
			{
				Int32 info = 0;
				double rcond = 0;
				char uLo = 'U';

				EstimateConditionPositiveBandedComplex(
					&uLo, &n, &kd, dab, &ldab, &anorm, &rcond, pwork, &info );

				// Negative info values come back as negative doubles. Anything else returns rcond,
				// which is in the range 0 to 1.
				if ( info < 0 )
				{
					return ( double )info;
				}

				return rcond;
			}
		}

		#endregion Factorization and Related Computations for Symmetric Positive Definite Band Matrices


		#region Factorization and Related Computations for General Matrices

		/// <summary>
		/// Performs a QR decomposition of a general matrix, A.
		/// </summary>
		/// <param name="m">Number of rows.</param>
		/// <param name="n">Number of columns.</param>
		/// <param name="a">equals a of length max( 1, lda * n ).</param>
		/// <param name="lda">Leading first dimension of a.</param>
		/// <param name="tau">unitary scale factors.</param>
		/// <returns>0 if the execution is successful, a negative integer
		/// if the ith argument has an illegal value.</returns>
		public unsafe Int32 QRDecomp( Int32 m,
			Int32 n,
			DoubleComplexDataBlock a,
			Int32 lda,
			DoubleComplexDataBlock tau )
		{
			fixed( DoubleComplex* pa = &a.Data[ a.Offset ] )
			fixed( DoubleComplex* ptau = &tau.Data[ tau.Offset ] )
			{
				Int32 info = 0;

				ComplexQrFactorization(
					&m, &n, pa, &lda, ptau, &info );

				return info;
			}
		}

		/// <summary>
		/// Performs a QR decomposition with column pivoting.
		/// </summary>
		/// <param name="m">Number of rows.</param>
		/// <param name="n">Number of columns.</param>
		/// <param name="a">equals a of length max( 1, lda * n).</param>
		/// <param name="lda">Leading first dimension of a.</param>
		/// <param name="jpvt">Permutation of columns vector.</param>
		/// <param name="tau">unitary scale factors.</param>
		/// <returns>0 if the execution is successful; a negative integer i if
		/// the ith argument has an illegal value.</returns>
		public unsafe Int32 QRDecompWithPivoting( Int32 m,
			Int32 n,
			DoubleComplexDataBlock a,
			Int32 lda,
			Int32[] jpvt,
			DoubleComplexDataBlock tau )
		{
			// Worked example: n = 4 gives 8 real workspace entries. jpvt must hold at least n
			// entries.
			Double[] rwork = new Double[ 2 * n ];
			fixed( DoubleComplex* pa = &a.Data[ a.Offset ] )
			fixed( DoubleComplex* ptau = &tau.Data[ tau.Offset ] )
			fixed( Int32* pjpvt = &jpvt[ 0 ] )
			fixed( Double* prwork = &rwork[ 0 ] )
			{
				Int32 info = 0;

				PivotedComplexQrFactorization(
					&m, &n, pa, &lda, pjpvt, ptau, prwork, &info );

				// AdjustIndicesDown makes results compliant to C-style
				DotNetBlas.AdjustIndicesDown( jpvt );
				return info;
			}
		}

		/// <summary>
		/// Generates or multiplies the matrix Q following a call to QRDecomposition.
		/// </summary>
		/// <param name="side">If side is 'L', apply Q or Q' from the left.  If side is 'R',
		/// apply Q or Q' from the right.</param>
		/// <param name="trans">If trans is 'N', apply Q. If trans is 'C', apply Q'.</param>
		/// <param name="m">Number of rows.</param>
		/// <param name="n">Number of columns.</param>
		/// <param name="k">Number of elementary reflectors.</param>
		/// <param name="a">equals a of length max( 1, lda * n).</param>
		/// <param name="lda">Leading first dimension of a.</param>
		/// <param name="tau">unitary scale factors.</param>
		/// <param name="c">c is a of length of length max( 1, ldc * n ).</param>
		/// <param name="ldc">Leading first dimension of c.</param>
		/// <returns>0 if the execution is successful; a negative integer
		/// k if the kth argument has an illegal value.</returns>
		public unsafe Int32 MultiplyByQFromQR( char side,
			char trans,
			Int32 m,
			Int32 n,
			Int32 k,
			DoubleComplexDataBlock a,
			Int32 lda,
			DoubleComplexDataBlock tau,
			DoubleComplexDataBlock c,
			Int32 ldc )
		{
			fixed( DoubleComplex* pa = &a.Data[ a.Offset ] )
			fixed( DoubleComplex* pc = &c.Data[ c.Offset ] )
			fixed( DoubleComplex* ptau = &tau.Data[ tau.Offset ] )
			{
				Int32 info = 0;

				// k must not exceed m when side is 'L', or n when side is 'R'. a and tau must be
				// the output of QRDecomp for the same reflectors.
				ApplyComplexQFactor(
					&side, &trans, &m, &n, &k, pa, &lda, ptau, pc, &ldc, &info );

				return info;
			}
		}

		/// <summary>
		/// Generates the matrix Q following a call to QRDecomposition.
		/// </summary>
		/// <param name="m">Number of rows.</param>
		/// <param name="n">Number of columns.</param>
		/// <param name="k">Number of elementary reflectors.</param>
		/// <param name="a">equals a of length max( 1, lda * n).</param>
		/// <param name="lda">Leading first dimension of a.</param>
		/// <param name="tau">unitary scale factors.</param>
		/// <returns>0 if the execution is successful; a negative integer
		/// k if the kth argument has an illegal value.</returns>
		public unsafe Int32 GetQFromQR( Int32 m,
			Int32 n,
			Int32 k,
			DoubleComplexDataBlock a,
			Int32 lda,
			DoubleComplexDataBlock tau )
		{
			fixed( DoubleComplex* pa = &a.Data[ a.Offset ] )
			fixed( DoubleComplex* ptau = &tau.Data[ tau.Offset ] )
			{
				Int32 info = 0;

				// a is overwritten in place with the first n columns of Q, built from k
				// reflectors. The condition m >= n >= k must hold.
				GenerateComplexQ(
					&m, &n, &k, pa, &lda, ptau, &info );

				return info;
			}
		}

		#endregion Factorization and Related Computations for General Matrices


		#region Singular Value Computations

		/// <summary>
		/// Computes the singular value decomposition(SVD) of a general matrix
		/// using a divide and conquer algorithm.
		/// </summary>
		/// <param name="jobz">Specifies options for computing all or part of the matrix u and/or vt.
		/// = 'A':  all m columns of U and all n rows of V**H are returned
		///          in the arrays U and VT;
		/// = 'S':  the first min(M,N) columns of U and the first
		///          min(M,N) rows of V**H are returned in the arrays U
		///          and VT;
		/// = 'O':  If M >= N, the first N columns of U are overwritten
		///          on the array A and all rows of V**H are returned in
		///          the array VT;
		///          otherwise, all columns of U are returned in the
		///          array U and the first M rows of V**H are overwritten
		///          in the array VT;
		/// = 'N':  no columns of U or rows of V**H are computed.</param>
		/// <param name="m">Number of rows of the matrix.</param>
		/// <param name="n">Number of columns of the matrix.</param>
		/// <param name="a">Matrix data.</param>
		/// <param name="lda">Leading first dimension of a.</param>
		/// <param name="s">Singular values.</param>
		/// <param name="u">Left singular vectors.</param>
		/// <param name="ldu">Leading first dimension of u.</param>
		/// <param name="vt">Transpose of right singular vectors.</param>
		/// <param name="ldvt">Leading first dimension of vt.</param>
		/// <returns>0 if the execution is successful; a positive integer
		/// i if bidiagonalization did not converge; a negative
		/// integer i if the ith argument has an illegal value.</returns>
		public unsafe Int32 SVDFromGeneralDC( char jobz,
			Int32 m,
			Int32 n,
			DoubleComplexDataBlock a,
			Int32 lda,
			DoubleDataBlock s,
			DoubleComplexDataBlock u,
			Int32 ldu,
			DoubleComplexDataBlock vt,
			Int32 ldvt )
		{
			Int32 info = 0;
			Int32 minmn = m < n ? m : n;

			Double[] rwork;
			// Both cases of jobz are accepted. The real workspace is much smaller when no singular
			// vectors are computed.
			if ( jobz == 'N' || jobz == 'n' )
			{
				rwork = new Double[ 7 * minmn ];
			}
			else
			{
				// Worked example: m = n = 3 gives 3 * max(5 * 3 + 7, 2 * 3 + 2 * 3 + 1) = 66 doubles
				// when vectors are requested, against 7 * 3 = 21 for jobz 'N'. The size grows with
				// min(m, n) times max(m, n), so large matrices allocate much more when vectors are wanted.
				rwork = new Double[ minmn * Math.Max( 5 * minmn + 7, 2 * Math.Max( m, n ) + 2 * minmn + 1 ) ];
			}

			// The integer workspace is 8 * min(m, n) whatever jobz is, so minmn = 3 gives 24
			// entries. If m or n is zero, this and rwork are empty, and pinning element 0 below
			// throws.
			Int32[] iwork = new Int32[ 8 * minmn ];
			fixed( DoubleComplex* pa = &a.Data[ a.Offset ] )
			fixed( DoubleComplex* pu = &u.Data[ u.Offset ] )
			fixed( DoubleComplex* pvt = &vt.Data[ vt.Offset ] )
			fixed( Double* ps = &s.Data[ s.Offset ] )
			fixed( Double* prwork = &rwork[ 0 ] )
			fixed( Int32* piwork = &iwork[ 0 ] )
			{
				// As per LAPACK documentation
				// ldu and ldvt cannot be zero even if not used.
				if ( jobz == 'N' || jobz == 'n' )
				{
					ldu = 1;
					ldvt = 1;
				}

				ComplexDivideConquerSvd(
					&jobz, &m, &n, pa, &lda, ps, pu, &ldu, pvt, &ldvt,
					prwork, piwork, &info );

				return info;
			}
		}

		/// <summary>
		/// Computes the generalized singular value decomposition(SVD) of a pair
		/// of general matrices.
		/// </summary>
		/// <param name="jobu">0 = do not compute u; 1 = compute u.</param>
		/// <param name="jobv">0 = do not compute v; 1 = compute v.</param>
		/// <param name="jobq">0 = do not compute q; 1 = compute q.</param>
		/// <param name="m">Number of rows of the matrix.</param>
		/// <param name="n">Number of columns of the matrix.</param>
		/// <param name="p">Number of rows of the matrix.</param>
		/// <param name="k">Order of square subblocks.</param>
		/// <param name="l">Order of square subblocks.</param>
		/// <param name="a">Matrix data.</param>
		/// <param name="b">Matrix data.</param>
		/// <param name="lda">Leading first dimension of a.</param>
		/// <param name="ldb">Leading first dimension of b.</param>
		/// <param name="ldu">Leading first dimension of u.</param>
		/// <param name="ldv">Leading first dimension of v.</param>
		/// <param name="ldq">Leading first dimension of q.</param>
		/// <param name="alpha">alpha[ i ] will hold the generalized
		/// singular values of A and B(I.E. ALPHA[ i ] / BETA[ i ]).
		/// ALPHA[ i ], i = k+1, ..., k+l, will the nonzero singular
		/// values of R.  On exit, alpha[ i ], i = 0, ..., k-1, contains
		/// the C matrix.</param>
		/// <param name="beta">D sub matrix.</param>
		/// <param name="u">U matrix.</param>
		/// <param name="v">V matrix.</param>
		/// <param name="q">Transform matrix Q.</param>
		/// <returns>0 if the execution is successful; a negative integer
		/// i if the ith argument has an illegal value; a positive
		/// integer i if the Jacobi-type procedure failed to
		/// converge.  For further details, see subroutine zTGSJA.</returns>
		public unsafe Int32 GeneralizedSVD( Char jobu,
			Char jobv,
			Char jobq,
			Int32 m,
			Int32 n,
			Int32 p,
			DoubleComplex[] a,
			DoubleComplex[] b,
			Int32 lda,
			Int32 ldb,
			Int32 ldu,
			Int32 ldv,
			Int32 ldq,
			ref Int32 k,
			ref Int32 l,
			Double[] alpha,
			Double[] beta,
			DoubleComplex[] u,
			DoubleComplex[] v,
			DoubleComplex[] q )
		{
			// Worked example: m = 4, n = 3, p = 2 gives max(3 * 3, 4, 2) + 3 = 12 complex workspace
			// entries.
			Int32 lwork = Math.Max( 3 * n, Math.Max( m, p ) ) + n;

			DoubleComplex[] work = new DoubleComplex[ lwork ];
			// The integer and real workspaces are sized at least 1, so they stay pinnable when n
			// is zero. The caller's arrays a, b, u, v, q, alpha and beta get no such guard: each
			// must have at least one element, or pinning element 0 throws.
			Int32[] iwork = new Int32[ Math.Max( 1, n ) ];
			Double[] tempRWork = new Double[ Math.Max( 1, 2 * n ) ];

			fixed( DoubleComplex* pwork = &work[ 0 ] )
			fixed( DoubleComplex* pa = &a[ 0 ] )
			fixed( DoubleComplex* pb = &b[ 0 ] )
			fixed( DoubleComplex* pu = &u[ 0 ] )
			fixed( DoubleComplex* pv = &v[ 0 ] )
			fixed( DoubleComplex* pq = &q[ 0 ] )
			fixed( Double* palpha = &alpha[ 0 ] )
			fixed( Double* pbeta = &beta[ 0 ] )
			fixed( Double* ptemprwork = &tempRWork[ 0 ] )
			fixed( Int32* k2 = &k, l2 = &l )
			fixed( Int32* piwork = &iwork[ 0 ] )
			{
				Int32 info = 0;

				ComplexDoubleGeneralizedSvd(
					&jobu, &jobv, &jobq, &m, &n, &p, k2, l2, pa, &lda, pb, &ldb,
					palpha, pbeta, pu, &ldu, pv, &ldv, pq, &ldq, pwork, ptemprwork,
					piwork, &info );
                                        
				return info;
			}
		}

		#endregion Singular Value Computations


		#region Matrix Inversion Computations

		/// <summary>
		/// Computes the solution to a triangular system of equations
		/// where the triangular matrix is in packed format.
		/// </summary>
		/// <param name="n">Order of the matrix</param>
		/// <param name="nrhs">Number of right hand side vectors</param>
		/// <param name="ap">Packed matrix data</param>
		/// <param name="b">Right hand side matrix/On exit, the solution.</param>
		/// <param name="ldb">Leading first dimension of b.</param>
		/// <returns>0 if the execution is successful; a negative integer i
		/// of the ith argument has an illegal value; a positive integer k,
		/// if the kth diagonal entry of A is zero.</returns>
		public unsafe Int32 SolvePackedUpperTriSystem( Int32 n,
			Int32 nrhs,
			DoubleComplexDataBlock ap,
			DoubleComplexDataBlock b,
			Int32 ldb )
		{
			fixed( DoubleComplex* pap = &ap.Data[ ap.Offset ] )
			fixed( DoubleComplex* pb = &b.Data[ b.Offset ] )
			{
				// The packed matrix is read as upper triangular with a non-unit diagonal, and b is
				// overwritten with the solution.
				char uplo = 'U';
				char trans = 'N';
				char diag = 'N';
				Int32 info = 0;

				SolveComplexTriangularPacked(
					&uplo, &trans, &diag, &n, &nrhs, pap,
					pb, &ldb, &info );

				return info;
			}
		}

		/// <summary>
		/// Computes the solution to a triangular system of equations
		/// where the triangular matrix is in packed format.
		/// </summary>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="nrhs">Number of right hand side vectors.</param>
		/// <param name="ap">Packed matrix data.</param>
		/// <param name="b">Right hand side matrix/On exit, the solution.</param>
		/// <param name="ldb">Leading first dimension of b.</param>
		/// <returns>0 if the execution is successful; a negative integer i
		/// of the ith argument has an illegal value; a positive integer k,
		/// if the kth diagonal entry of A is zero.</returns>
		public unsafe Int32 SolvePackedLowerTriSystem( Int32 n,
			Int32 nrhs,
			DoubleComplexDataBlock ap,
			DoubleComplexDataBlock b,
			Int32 ldb )
		{
			fixed( DoubleComplex* pap = &ap.Data[ ap.Offset ] )
			fixed( DoubleComplex* pb = &b.Data[ b.Offset ] )
			{
				char uplo = 'U';
				// Here A' * X = B is solved, reading the same upper packed storage.
				char trans = 'T';
				char diag = 'N';
				Int32 info = 0;

				SolveComplexTriangularPacked(
					&uplo, &trans, &diag, &n, &nrhs, pap,
					pb, &ldb, &info );

				return info;
			}
		}

		/// <summary>
		/// Computes the inverse of an upper triangular matrix.
		/// </summary>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="ap">Packed matrix data.</param>
		/// <returns>0 if the execution is successful; a negative integer i
		/// of the ith argument has an illegal value; a positive integer k,
		/// if the kth diagonal entry of A is zero.</returns>
		public unsafe Int32 InverseOfPackedUpperTriSystem( Int32 n,
			DoubleComplexDataBlock ap )
		{
			// The matrix is inverted in place, so the factor in ap is lost on return.
			fixed( DoubleComplex* pap = &ap.Data[ ap.Offset ] )
			{
				char uplo = 'U';
				char diag = 'N';
				Int32 info = 0;

				InvertTriangularPackedComplex(
					&uplo, &diag, &n, pap, &info );

				return info;
			}
		}

		/// <summary>
		/// Computes the inverse of a lower triangular matrix.
		/// </summary>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="ap">Packed matrix data.</param>
		/// <returns>0 if the execution is successful; a negative integer i
		/// of the ith argument has an illegal value; a positive integer k,
		/// if the kth diagonal entry of A is zero.</returns>
		public unsafe Int32 InverseOfPackedLowerTriSystem( Int32 n,
			DoubleComplexDataBlock ap )
		{
			fixed( DoubleComplex* pap = &ap.Data[ ap.Offset ] )
			{
				char uplo = 'U';
				char diag = 'N';
				Int32 info = 0;

				InvertTriangularPackedComplex(
					&uplo, &diag, &n, pap, &info );

				return info;
			}
		}

		/// <summary>
		/// Calculates the condition number of a packed lower
		/// triangular matrix.
		/// </summary>
		/// <param name="norm">norm = 'O' or '1'.</param>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="ap">Packed matrix data.</param>
		/// <returns>The negative of the position of the offending 
		/// argument if negative; otherwise the reciprocal condition number.
		/// </returns>
		public unsafe double ConditionNumOfPackedLowerTriMat( char norm,
			Int32 n,
			DoubleComplexDataBlock ap )
		{
			// The real workspace has n entries, so n must be at least 1.
			Double[] rwork = new Double[ n ];
			fixed( DoubleComplex* pap = &ap.Data[ ap.Offset ] )
			fixed( Double* prwork = &rwork[ 0 ] )
			{
				char uplo = 'U';
				char diag = 'N';
				Int32 info = 0;
				double rcond = 0.0F;

				EstimateConditionTriangularPackedComplex(
					&norm, &uplo, &diag, &n, pap, &rcond,
					prwork, &info );

				// Here the sign of info is flipped, so an argument error comes back as a positive
				// number. Callers cannot tell it from rcond by sign alone.
				if ( info < 0 )
				{
					return ( double )( -info );
				}

				return rcond;
			}
		}

		/// <summary>
		/// Calculates the condition number of a packed upper
		/// triangular matrix.
		/// </summary>
		/// <param name="norm">norm = 'O' or '1'.</param>
		/// <param name="n">Order of the matrix.</param>
		/// <param name="ap">Packed matrix data.</param>
		/// <returns>The negative of the position of the offending 
		/// argument if negative; otherwise the reciprocal condition number.
		/// </returns>
		public unsafe double ConditionNumOfPackedUpperTriMat( char norm,
			Int32 n,
			DoubleComplexDataBlock ap )
		{
			Double[] rwork = new Double[ n ];
			fixed( DoubleComplex* pap = &ap.Data[ ap.Offset ] )
			fixed( Double* prwork = &rwork[ 0 ] )
			{
				char uplo = 'U';
				char diag = 'N';
				Int32 info = 0;
				double rcond = 0.0F;

				EstimateConditionTriangularPackedComplex(
					&norm, &uplo, &diag, &n, pap, &rcond,
					prwork, &info );

				// As in the lower case, an argument error comes back as the positive position of
				// the bad argument.
				if ( info < 0 )
				{
					return ( double )( -info );
				}

				return rcond;
			}
		}

		#endregion Matrix Inversion Computations


		#region Native Calls

		/// <summary>
		/// Pointers are passed to the native binding unchanged. Logging happens only when verbose
		/// logging is on, and always before the call.
		/// </summary>
		private static unsafe void SgeevxNative( char* balanc,
			char* jobvl,
			char* jobvr,
			char* sense,
			Int32* n,
			float* a,
			Int32* lda,
			float* wr,
			float* wi,
			float* vl,
			Int32* ldvl,
			float* vr,
			Int32* ldvr,
			Int32* ilo,
			Int32* ihi,
			float* scale,
			float* abnrm,
			float* rconde,
			float* rcondv,
			float* work,
			Int32* lwork,
			Int32* iwork,
			Int32* info )
		{
			if ( NMathConfiguration.LogVerbose )
			{
				NMathConfiguration.Log( "Native call: sgeevx" );
			}

			LapackNativeBindings.Sgeevx(
				balanc, jobvl, jobvr, sense, n, a, lda, wr, wi, vl, ldvl, vr, ldvr,
				ilo, ihi, scale, abnrm, rconde, rcondv, work, lwork, iwork, info );
		}

		/// <summary>
		/// The cast throws InvalidCastException if the current bridge kernel is not a BridgeKernel.
		/// This path forwards to Sgeev, which takes no balancing, sensitivity, scale or condition
		/// arguments.
		/// </summary>
		private static unsafe void SgeevxViaBridge( char* jobvl,
			char* jobvr,
			Int32* n,
			float* a,
			Int32* lda,
			float* wr,
			float* wi,
			float* vl,
			Int32* ldvl,
			float* vr,
			Int32* ldvr,
			float* work,
			Int32* lwork,
			Int32* info )
		{
			( ( BridgeKernel )BridgeManager.Instance.CurrentBridgeKernel ).Sgeev(
				jobvl, jobvr, n, a, lda, wr, wi, vl, ldvl, vr, ldvr, work, lwork, info );
		}

		/// <summary>
		/// The balancing data in ilo, ihi and scale is expected to come from the same balancing
		/// step as the vectors in v.
		/// </summary>
		private static unsafe void SgebakNative( char* job,
			char* side,
			Int32* n,
			Int32* ilo,
			Int32* ihi,
			float* scale,
			Int32* m,
			float* v,
			Int32* ldv,
			Int32* info )
		{
			if ( NMathConfiguration.LogVerbose )
			{
				NMathConfiguration.Log( "Native call: sgebak" );
			}

			LapackNativeBindings.Sgebak(
				job, side, n, ilo, ihi, scale, m, v, ldv, info );
		}

		private static unsafe void SspevxNative( char* jobz,
			char* range,
			char* uplo,
			Int32* n,
			float* ap,
			float* vl,
			float* vu,
			Int32* il,
			Int32* iu,
			float* abstol,
			Int32* m,
			float* w,
			float* z,
			Int32* ldz,
			float* work,
			Int32* iwork,
			Int32* ifail,
			Int32* info )
		{
			if ( NMathConfiguration.LogVerbose )
			{
				NMathConfiguration.Log( "Native call: sspevx" );
			}

			LapackNativeBindings.Sspevx(
				jobz, range, uplo, n, ap, vl, vu, il, iu, abstol, m, w, z, ldz,
				work, iwork, ifail, info );
		}

		private static unsafe void StpmvNative( char* uplo,
			char* trans,
			char* diag,
			Int32* n,
			float* ap,
			float* x,
			Int32* incx )
		{
			if ( NMathConfiguration.LogVerbose )
			{
				NMathConfiguration.Log( "Native call: stpmv" );
			}

			LapackNativeBindings.Stpmv(
				uplo, trans, diag, n, ap, x, incx );
		}

		/// <summary>
		/// Single- and double-precision generalized SVD calls share one argument order. They differ
		/// only in element type and in the logged name.
		/// </summary>
		private static unsafe void SggsvdNative( char* jobu,
			char* jobv,
			char* jobq,
			Int32* m,
			Int32* n,
			Int32* p,
			Int32* k,
			Int32* l,
			float* a,
			Int32* lda,
			float* b,
			Int32* ldb,
			float* alpha,
			float* beta,
			float* u,
			Int32* ldu,
			float* v,
			Int32* ldv,
			float* q,
			Int32* ldq,
			float* work,
			Int32* iwork,
			Int32* info )
		{
			if ( NMathConfiguration.LogVerbose )
			{
				NMathConfiguration.Log( "Native call: sggsvd" );
			}

			LapackNativeBindings.Sggsvd(
				jobu, jobv, jobq, m, n, p, k, l, a, lda, b, ldb, alpha, beta,
				u, ldu, v, ldv, q, ldq, work, iwork, info );
		}

		private static unsafe void DggsvdNative( char* jobu,
			char* jobv,
			char* jobq,
			Int32* m,
			Int32* n,
			Int32* p,
			Int32* k,
			Int32* l,
			double* a,
			Int32* lda,
			double* b,
			Int32* ldb,
			double* alpha,
			double* beta,
			double* u,
			Int32* ldu,
			double* v,
			Int32* ldv,
			double* q,
			Int32* ldq,
			double* work,
			Int32* iwork,
			Int32* info )
		{
			if ( NMathConfiguration.LogVerbose )
			{
				NMathConfiguration.Log( "Native call: dggsvd" );
			}

			LapackNativeBindings.Dggsvd(
				jobu, jobv, jobq, m, n, p, k, l, a, lda, b, ldb, alpha, beta,
				u, ldu, v, ldv, q, ldq, work, iwork, info );
		}

		#endregion Native Calls
	}
}
