/*
 * Declares managed entry points into a native BLAS and LAPACK library, so other code can do dense,
 * banded, tridiagonal, packed and triangular linear algebra in single, double, single-complex and
 * double-complex precision. Each declaration maps one Fortran-style symbol, named with a trailing
 * underscore, to a static extern method. Every argument is a pointer, because Fortran passes
 * scalars as well as arrays by reference. Callers pin their buffers, pass the addresses of
 * dimension, option and status variables, and read results back from the same memory after the
 * call. Routines form families, such as a factorization followed by a solve, inverse or condition
 * estimate that reuses its output, so the order of calls matters.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using CenterSpace.NMath.Core;

namespace App.LinearAlgebra
{
  /// <summary>
  /// Groups the bindings as internal static methods on a sealed type derived from KernelBase. The
  /// attribute drops the unmanaged-code permission stack walk that the .NET Framework would
  /// otherwise run on each call. The methods take raw pointers, so the direction attributes on
  /// parameters cause no copying: the native routine reads and writes the pointed-to memory
  /// directly. Any buffer it fills must therefore be writable, large enough and pinned until the
  /// call returns, whatever attribute it carries.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  internal sealed class LapackNativeBindings : CenterSpace.NMath.Kernel.KernelBase
  {
    /// <summary>
    /// Computes y := alpha*x + y over n single-complex elements, stepping through x by incx and y
    /// by incy; with n = 3 and incx = 2 it reads x[0], x[2] and x[4]. The result overwrites y in
    /// place, and n of zero or less leaves y unchanged.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "caxpy_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Caxpy([In]Int32* n,[In]FloatComplex* alpha,[In]FloatComplex* x,[In]Int32* incx,[In, Out]FloatComplex* y,[In]Int32* incy);

    /// <summary>
    /// Delivers the unconjugated dot product by writing it through the first pointer instead of
    /// returning it, so the caller supplies storage for one FloatComplex; since nothing is
    /// conjugated, x = (i) and y = (i) give i*i = -1, not 1.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cdotu_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern void Cdotu([In, Out]FloatComplex* result,[In]Int32* n,[In]FloatComplex* x,[In]Int32* incx,[In]FloatComplex* y,[In]Int32* incy);

    /// <summary>
    /// Estimates the reciprocal condition number of a band matrix from the LU factors that Cgbtrf
    /// left in ab and ipiv, so it must run after that factorization on its unchanged output. anorm
    /// must be the norm named by the norm flag, taken from the original matrix before factoring;
    /// rcond near zero signals a nearly singular system.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgbcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgbcon([In]char* norm,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]FloatComplex* ab,[In]Int32* ldab,[In]Int32* ipiv,[In]Single* anorm,[In]Single* rcond,[In]FloatComplex* work,[In]Single* rwork,[In]Int32* info);

    /// <summary>
    /// Computes y := alpha*op(A)*x + beta*y for a general band matrix in band storage, where trans
    /// picks A, its transpose or its conjugate transpose; lda must be at least kl + ku + 1, so kl =
    /// 1 and ku = 2 give 4 stored rows per column with the diagonal at row ku.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgbmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgbmv([In]char* trans,[In]Int32* m,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]FloatComplex* alpha,[In]FloatComplex* a,[In]Int32* lda,[In]FloatComplex* x,[In]Int32* incx,[In]FloatComplex* beta,[In, Out]FloatComplex* y,[In]Int32* incy);

    /// <summary>
    /// Factors a band matrix in place as P*L*U with partial pivoting. Pivoting adds kl extra
    /// superdiagonals of fill, so ldab must be at least 2*kl + ku + 1, with the matrix placed from
    /// row kl onward; kl = 1 and ku = 2 give ldab = 5. ipiv receives 1-based row indices that
    /// Cgbtrs and Cgbcon read.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgbtrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgbtrf([In]Int32* m,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In, Out]FloatComplex* ab,[In]Int32* ldab,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Solves with the Cgbtrf factors and overwrites the nrhs right-hand-side columns of b with the
    /// solution; kl, ku, ldab and ipiv must be exactly the values used when factoring, or the
    /// stored band is misread.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgbtrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgbtrs([In]char* trans,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]Int32* nrhs,[In]FloatComplex* ab,[In]Int32* ldab,[In]Int32* ipiv,[In, Out]FloatComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Undoes balancing on computed eigenvectors: the m vectors of length n in v are rescaled and
    /// row-permuted using ilo, ihi and scale, so those three values must all come from balancing
    /// the same matrix. side selects left or right vectors, which are scaled inversely to each
    /// other.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgebak_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgebak([In]char* job,[In]char* side,[In]Int32* n,[In]Int32* ilo,[In]Int32* ihi,[In]Single* scale,[In]Int32* m,[In, Out]FloatComplex* v,[In]Int32* ldv,[In]Int32* info);

    /// <summary>
    /// Computes a Schur factorization A = Z*T*Z^H, overwriting a with the upper triangular T and
    /// writing eigenvalues to w and, when jobvs asks, Schur vectors to vs. select is a native
    /// function pointer consulted only when sort requests ordering; sdim then counts the
    /// eigenvalues it accepted. A delegate turned into this pointer must stay alive until the call
    /// returns.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgees_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgees([In]char* jobvs,[In]char* sort,[In]void* select,[In]Int32* n,[In, Out]FloatComplex* a,[In]Int32* lda,[In]Int32* sdim,[In]FloatComplex* w,[In]FloatComplex* vs,[In]Int32* ldvs,[In]FloatComplex* work,[In]Int32* lwork,[In]Single* rwork,[In]Int32* bwork,[In]Int32* info);

    /// <summary>
    /// Expert eigen solver: besides eigenvalues in w and optional left and right eigenvectors, it
    /// balances as balanc says and reports ilo, ihi, the per-row scale factors and the 1-norm of
    /// the balanced matrix in abnrm. sense selects whether rconde and rcondv get reciprocal
    /// condition numbers; asking for them requires both eigenvector sets to be computed.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgeevx_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgeevx([In]char* balanc,[In]char* jobvl,[In]char* jobvr,[In]char* sense,[In]Int32* n,[In, Out]FloatComplex* a,[In]Int32* lda,[Out]FloatComplex* w,[Out]FloatComplex* vl,[In]Int32* ldvl,[Out]FloatComplex* vr,[In]Int32* ldvr,[Out]Int32* ilo,[Out]Int32* ihi,[Out]Single* scale,[Out]Single* abnrm,[Out]Single* rconde,[Out]Single* rcondv,[Out]FloatComplex* work,[In]Int32* lwork,[Out]Single* rwork,[In]Int32* info);

    /// <summary>
    /// Computes eigenvalues into w and, as jobvl and jobvr request, left and right eigenvectors of
    /// unit Euclidean norm. a is overwritten, so a caller that needs the matrix afterwards must
    /// pass a copy. rwork needs 2*n reals, 10 Singles for n = 5.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgeev_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgeev([In]char* jobvl,[In]char* jobvr,[In]Int32* n,[In, Out]FloatComplex* a,[In]Int32* lda,[In]FloatComplex* w,[In]FloatComplex* vl,[In]Int32* ldvl,[In]FloatComplex* vr,[In]Int32* ldvr,[In]FloatComplex* work,[In]Int32* lwork,[In]Single* rwork,[In]Int32* info);

    /// <summary>
    /// QR factorization with column pivoting. On entry a nonzero jpvt[j] moves column j to the
    /// front and zero leaves it free; on exit jpvt[j] = k means column j of A*P was column k of A,
    /// 1-based. R occupies the upper triangle of a, the reflectors lie below it and their scalars
    /// go to tau.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgeqp3_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgeqp3([In]Int32* m,[In]Int32* n,[In, Out]FloatComplex* a,[In]Int32* lda,[In, Out]Int32* jpvt,[Out]FloatComplex* tau,[In]FloatComplex* work,[In]Int32* lwork,[In]Single* rwork,[In]Int32* info);

    /// <summary>
    /// Unpivoted QR: R overwrites the upper triangle and the Householder vectors fill the part
    /// below, with min(m, n) scalars in tau. Passing lwork = -1 makes the routine only write the
    /// optimal workspace size into work[0], so a caller can query first and then allocate.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgeqrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgeqrf([In]Int32* m,[In]Int32* n,[In, Out]FloatComplex* a,[In]Int32* lda,[Out]FloatComplex* tau,[In]FloatComplex* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Singular value decomposition by divide and conquer; s receives min(m, n) singular values in
    /// descending order, and jobz chooses no, leading, all or overwritten singular vectors in u and
    /// vt. The integer workspace needs 8*min(m, n) entries, 32 for m = 6 and n = 4.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgesdd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgesdd([In]char* jobz,[In]Int32* m,[In]Int32* n,[In, Out]FloatComplex* a,[In]Int32* lda,[Out]Single* s,[Out]FloatComplex* u,[In]Int32* ldu,[Out]FloatComplex* vt,[In]Int32* ldvt,[In]FloatComplex* work,[In]Int32* lwork,[In]Single* rwork,[In]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// SVD in which jobu and jobvt choose the left and right vectors independently; vt receives
    /// V^H, so row i of vt is the conjugate of the i-th right singular vector. If the iteration
    /// fails to converge, info is positive and rwork holds the unconverged superdiagonal.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgesvd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgesvd([In]char* jobu,[In]char* jobvt,[In]Int32* m,[In]Int32* n,[In, Out]FloatComplex* a,[In]Int32* lda,[Out]Single* s,[Out]FloatComplex* u,[In]Int32* ldu,[Out]FloatComplex* vt,[In]Int32* ldvt,[In]FloatComplex* work,[In]Int32* lwork,[In]Single* rwork,[In]Int32* info);

    /// <summary>
    /// Condition estimate for a tridiagonal matrix from the four diagonals and ipiv that Cgttrf
    /// produced; dl has n - 1 entries, d has n, du has n - 1 and du2 has n - 2, so n = 5 needs 4,
    /// 5, 4 and 3 elements.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgtcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgtcon([In]char* norm,[In]Int32* n,[In]FloatComplex* dl,[In]FloatComplex* d,[In]FloatComplex* du,[In]FloatComplex* du2,[In]Int32* ipiv,[In]Single* anorm,[In]Single* rcond,[In]FloatComplex* work,[In]Int32* info);

    /// <summary>
    /// Computes C := alpha*op(A)*op(B) + beta*C with op chosen per operand by transa and transb. m
    /// and n are the dimensions of C and k the shared inner one: a 3x4 C from a 3x2 op(A) and a 2x4
    /// op(B) takes m = 3, n = 4, k = 2. When beta is zero, C need not be set on input.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgemm_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgemm([In]char* transa,[In]char* transb,[In]Int32* m,[In]Int32* n,[In]Int32* k,[In]FloatComplex* alpha,[In]FloatComplex* a,[In]Int32* lda,[In]FloatComplex* b,[In]Int32* ldb,[In]FloatComplex* beta,[In, Out]FloatComplex* c,[In]Int32* ldc);

    /// <summary>
    /// LU factorization with partial pivoting, A = P*L*U, in place; L has a unit diagonal that is
    /// not stored. ipiv[i] is the 1-based row swapped with row i + 1, so its C# index is ipiv[i] -
    /// 1. A positive info means an exactly zero pivot: the factors are complete, but U is singular
    /// and must not be used to solve.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgetrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgetrf([In]Int32* m,[In]Int32* n,[In, Out]FloatComplex* a,[In]Int32* lda,[Out]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Solves A*X = B, A^T*X = B or A^H*X = B from the Cgetrf factors and pivots, replacing b with
    /// X; a and ipiv must be passed exactly as the factorization left them.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgetrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgetrs([In]char* trans,[In]Int32* n,[In]Int32* nrhs,[In]FloatComplex* a,[In]Int32* lda,[In]Int32* ipiv,[In, Out]FloatComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Factors a tridiagonal matrix in place, leaving L and U in dl, d and du. The extra array du2
    /// receives the second superdiagonal that row interchanges create, so it must be allocated even
    /// though it carries no input.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgttrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgttrf([In]Int32* n,[In, Out]FloatComplex* dl,[In, Out]FloatComplex* d,[In, Out]FloatComplex* du,[In, Out]FloatComplex* du2,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Solves with all four diagonals and ipiv from Cgttrf; b is ldb by nrhs and is overwritten by
    /// the solution.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cgttrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cgttrs([In]char* trans,[In]Int32* n,[In]Int32* nrhs,[In]FloatComplex* dl,[In]FloatComplex* d,[In]FloatComplex* du,[In]FloatComplex* du2,[In]Int32* ipiv,[In, Out]FloatComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Hermitian band product y := alpha*A*x + beta*y that reads only the triangle named by uplo,
    /// with k off-diagonals; lda must be at least k + 1, and imaginary parts of diagonal entries
    /// are taken as zero.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "chbmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Chbmv([In]char* uplo,[In]Int32* n,[In]Int32* k,[In]FloatComplex* alpha,[In]FloatComplex* a,[In]Int32* lda,[In]FloatComplex* x,[In]Int32* incx,[In]FloatComplex* beta,[In, Out]FloatComplex* y,[In]Int32* incy);

    /// <summary>
    /// Condition estimate for a Hermitian packed matrix from the Chptrf factors; uplo must match
    /// the factorization, and only the norm of the original matrix is passed, not the matrix
    /// itself.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "chpcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Chpcon([In]char* uplo,[In]Int32* n,[In]FloatComplex* ap,[In]Int32* ipiv,[In]Single* anorm,[In]Single* rcond,[In]FloatComplex* work,[In]Int32* info);

    /// <summary>
    /// Selected eigenvalues and optional eigenvectors of a Hermitian packed matrix. range picks all
    /// of them, those in the half-open interval (vl, vu], or those with 1-based indices il through
    /// iu; m returns how many were found, so w and z must be sized for the worst case. ifail lists
    /// eigenvectors that did not converge, and ap is destroyed.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "chpevx_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Chpevx([In]char* jobz,[In]char* range,[In]char* uplo,[In]Int32* n,[In, Out]FloatComplex* ap,[In]Single* vl,[In]Single* vu,[In]Int32* il,[In]Int32* iu,[In]Single* abstol,[Out]Int32* m,[Out]Single* w,[Out]FloatComplex* z,[Out]Int32* ldz,[Out]FloatComplex* work,[Out]Single* rwork,[Out]Int32* iwork,[Out]Int32* ifail,[Out]Int32* info);

    /// <summary>
    /// Hermitian packed product; ap holds one triangle column by column in n*(n + 1)/2 elements, so
    /// n = 4 needs 10.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "chpmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Chpmv([In]char* uplo,[In]Int32* n,[In]FloatComplex* alpha,[In]FloatComplex* ap,[In]FloatComplex* x,[In]Int32* incx,[In]FloatComplex* beta,[In, Out]FloatComplex* y,[In]Int32* incy);

    /// <summary>
    /// Hermitian rank-one update A := alpha*x*x^H + A on packed storage; alpha is a real Single
    /// rather than a complex value, which keeps the updated matrix Hermitian.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "chpr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Chpr([In]char* uplo,[In]Int32* n,[In]Single* alpha,[In]FloatComplex* x,[In]Int32* incx,[In, Out]FloatComplex* ap);

    /// <summary>
    /// Bunch-Kaufman factorization of a Hermitian packed matrix in place. ipiv encodes the block
    /// structure: a positive entry marks a 1x1 block with its interchange, and two equal negative
    /// entries mark a 2x2 block, so ipiv cannot be read as a plain permutation.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "chptrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Chptrf([In]char* uplo,[In]Int32* n,[In, Out]FloatComplex* ap,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Inverts a Hermitian matrix from the Chptrf output, writing the inverse into the same packed
    /// triangle of ap; work needs n elements.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "chptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Chptri([In]char* uplo,[In]Int32* n,[In, Out]FloatComplex* ap,[In]Int32* ipiv,[Out]FloatComplex* work,[In]Int32* info);

    /// <summary>
    /// Solves A*X = B from the Chptrf factors; uplo must be the letter used when factoring.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "chptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Chptrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]FloatComplex* ap,[In]Int32* ipiv,[In, Out]FloatComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Condition estimate for a Hermitian positive definite band matrix, run after Cpbtrf has
    /// replaced ab with its Cholesky factor.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cpbcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cpbcon([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In]FloatComplex* ab,[In]Int32* ldab,[In]Single* anorm,[In]Single* rcond,[In]FloatComplex* work,[In]Single* rwork,[In]Int32* info);

    /// <summary>
    /// Cholesky factorization of a Hermitian positive definite band matrix with kd off-diagonals
    /// stored in kd + 1 rows; a positive info k means the leading minor of order k is not positive
    /// definite and the factor is incomplete.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cpbtrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cpbtrf([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In, Out]FloatComplex* ab,[In]Int32* ldab,[In]Int32* info);

    /// <summary>
    /// Solves with the band Cholesky factor and overwrites b; kd and ldab must match what Cpbtrf
    /// saw.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cpbtrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cpbtrs([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In]Int32* nrhs,[In]FloatComplex* ab,[In]Int32* ldab,[In, Out]FloatComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Packed positive definite condition estimate from the Cpptrf factor; rwork must hold n reals.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cppcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cppcon([In]char* uplo,[In]Int32* n,[In]FloatComplex* ap,[In]Single* anorm,[In]Single* rcond,[In]FloatComplex* work,[In]Single* rwork,[In]Int32* info);

    /// <summary>
    /// Packed Cholesky factorization in place, A = U^H*U or A = L*L^H as uplo chooses.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cpptrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cpptrf([In]char* uplo,[In]Int32* n,[In, Out]FloatComplex* ap,[In]Int32* info);

    /// <summary>
    /// Inverts from the Cpptrf factor, so ap must already hold that factor rather than the original
    /// matrix.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cpptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cpptri([In]char* uplo,[In]Int32* n,[In, Out]FloatComplex* ap,[In]Int32* info);

    /// <summary>
    /// Solves from the packed Cholesky factor, writing X over b.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cpptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cpptrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]FloatComplex* ap,[In, Out]FloatComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Tridiagonal positive definite condition estimate from the Cpttrf factors: d is real with n
    /// entries and e complex with n - 1, and anorm is the 1-norm of the original matrix.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cptcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cptcon([In]Int32* n,[In]Single* d,[In]FloatComplex* e,[In]Single* anorm,[In]Single* rcond,[Out]Single* rwork,[In]Int32* info);

    /// <summary>
    /// Factors a Hermitian positive definite tridiagonal matrix as L*D*L^H without pivoting, so no
    /// ipiv is produced; d stays real because a Hermitian diagonal is real.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cpttrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cpttrf([In]Int32* n,[In, Out]Single* d,[In, Out]FloatComplex* e,[In]Int32* info);

    /// <summary>
    /// Solves from the Cpttrf factors; uplo says whether e holds the superdiagonal or the
    /// subdiagonal.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cpttrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cpttrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]Single* d,[In]FloatComplex* e,[In, Out]FloatComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Complex symmetric, not Hermitian, packed product: no conjugation is applied, so A = A^T is
    /// assumed rather than A = A^H.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cspmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cspmv([In]char* uplo,[In]Int32* n,[In]FloatComplex* alpha,[In]FloatComplex* ap,[In]FloatComplex* x,[In]Int32* incx,[In]FloatComplex* beta,[In, Out]FloatComplex* y,[In]Int32* incy);

    /// <summary>
    /// Bunch-Kaufman factorization of a complex symmetric packed matrix; ipiv follows the same 1x1
    /// and 2x2 block encoding as the Hermitian version.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "csptrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Csptrf([In]char* uplo,[In]Int32* n,[In, Out]FloatComplex* ap,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Solves a complex symmetric system from the Csptrf factors and ipiv, overwriting b.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "csptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Csptrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]FloatComplex* ap,[In]Int32* ipiv,[In, Out]FloatComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Condition estimate for a packed triangular matrix taken straight from the matrix, with no
    /// factorization step; diag 'U' treats the diagonal as all ones without reading it.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ctpcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ctpcon([In]char* norm,[In]char* uplo,[In]char* diag,[In]Int32* n,[In]FloatComplex* ap,[In]Single* rcond,[In]FloatComplex* work,[Out]Single* rwork,[In]Int32* info);

    /// <summary>
    /// Computes x := op(A)*x for a packed triangular A in place, so the input vector is lost.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ctpmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ctpmv([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]FloatComplex* ap,[In, Out]FloatComplex* x,[In]Int32* incx);

    /// <summary>
    /// Inverts a packed triangular matrix in place; a positive info i means A(i, i) is exactly zero
    /// and no inverse exists.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ctptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ctptri([In]char* uplo,[In]char* diag,[In]Int32* n,[In, Out]FloatComplex* ap,[In]Int32* info);

    /// <summary>
    /// Solves a packed triangular system into b; it checks for a zero diagonal and stops with
    /// positive info instead of dividing by it.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ctptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ctptrs([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]Int32* nrhs,[In]FloatComplex* ap,[In, Out]FloatComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Computes x := op(A)*x for a triangular A in full storage with leading dimension lda; only
    /// the triangle named by uplo is read.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ctrmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ctrmv([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]FloatComplex* a,[In]Int32* lda,[In, Out]FloatComplex* x,[In]Int32* incx);

    /// <summary>
    /// Forms the explicit m by n matrix Q with orthonormal columns from the first k reflectors that
    /// Cgeqrf left in a and tau; it requires m &gt;= n &gt;= k, for example m = 5, n = 3, k = 3 for
    /// the thin Q of a 5x3 factorization.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cungqr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cungqr([In]Int32* m,[In]Int32* n,[In]Int32* k,[In, Out]FloatComplex* a,[In]Int32* lda,[In]FloatComplex* tau,[In]FloatComplex* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Applies Q or Q^H from Cgeqrf to c from the left or the right without forming Q, which costs
    /// less than Cungqr followed by a product.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cunmqr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Cunmqr([In]char* side,[In]char* trans,[In]Int32* m,[In]Int32* n,[In]Int32* k,[In,Out]FloatComplex* a,[In]Int32* lda,[In]FloatComplex* tau,[In,Out]FloatComplex* c,[In]Int32* ldc,[In,Out]FloatComplex* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double precision scaled add. With a negative increment the pointer still addresses the first
    /// stored element, and the routine starts at offset (n - 1)*|incx| and walks backwards.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "daxpy_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Daxpy([In]Int32* n,[In]Double* alpha,[In]Double* x,[In]Int32* incx,[In, Out]Double* y,[In]Int32* incy);

    /// <summary>
    /// Returns the real dot product as the function value, unlike the complex variants that write
    /// through a result pointer; x = (1, 2, 3) and y = (4, 5, 6) give 32.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ddot_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern Double Ddot([In]Int32* n,[In]Double* x,[In]Int32* incx,[In]Double* y,[In]Int32* incy);

    /// <summary>
    /// Double band condition estimate; unlike the complex version it takes an integer workspace
    /// iwork of n entries besides work of 3*n doubles.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgbcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgbcon([In]char* norm,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]Double* ab,[In]Int32* ldab,[In]Int32* ipiv,[In]Double* anorm,[In]Double* rcond,[In]Double* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double band product; for real data trans 'T' and 'C' both mean the transpose.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgbmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgbmv([In]char* trans,[In]Int32* m,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]Double* alpha,[In]Double* a,[In]Int32* lda,[In]Double* x,[In]Int32* incx,[In]Double* beta,[In, Out]Double* y,[In]Int32* incy);

    /// <summary>
    /// Double band LU; a positive info names the first exactly zero diagonal of U, 1-based, and the
    /// factors are still returned.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgbtrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgbtrf([In]Int32* m,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In, Out]Double* ab,[In]Int32* ldab,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Double band solve from Dgbtrf output; the nrhs columns of b, ldb apart, are solved together.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgbtrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgbtrs([In]char* trans,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]Int32* nrhs,[In]Double* ab,[In]Int32* ldab,[In]Int32* ipiv,[In, Out]Double* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double eigenvector back-transformation; job must match the balancing that produced scale,
    /// and 'N' leaves v untouched.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgebak_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgebak([In]char* job,[In]char* side,[In]Int32* n,[In]Int32* ilo,[In]Int32* ihi,[In]Double* scale,[In]Int32* m,[In, Out]Double* v,[In]Int32* ldv,[In]Int32* info);

    /// <summary>
    /// Real Schur factorization: a becomes quasi-triangular, with 2x2 diagonal blocks for complex
    /// conjugate pairs whose eigenvalues come back split into wr and wi. The select callback
    /// receives two pointers here, the real and imaginary parts, so its native signature differs
    /// from the complex routines.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgees_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgees([In]char* jobvs,[In]char* sort,[In]void* select,[In]Int32* n,[In, Out]Double* a,[In]Int32* lda,[In]Int32* sdim,[Out]Double* wr,[Out]Double* wi,[In]Double* vs,[In]Int32* ldvs,[In]Double* work,[In]Int32* lwork,[In]Int32* bwork,[In]Int32* info);

    /// <summary>
    /// Real expert eigen solver; a complex pair appears as wr[j] ± i*wi[j] with the positive wi
    /// first, and columns j and j + 1 of vl or vr hold the real and imaginary parts of its
    /// eigenvector.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgeevx_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgeevx([In]char* balanc,[In]char* jobvl,[In]char* jobvr,[In]char* sense,[In]Int32* n,[In, Out]Double* a,[In]Int32* lda,[Out]Double* wr,[Out]Double* wi,[Out]Double* vl,[In]Int32* ldvl,[Out]Double* vr,[In]Int32* ldvr,[Out]Int32* ilo,[Out]Int32* ihi,[Out]Double* scale,[Out]Double* abnrm,[Out]Double* rconde,[Out]Double* rcondv,[Out]Double* work,[In]Int32* lwork,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Real eigenproblem without balancing options. For eigenvalues 2 ± 3i, wr = (2, 2) and wi =
    /// (3, -3), and the eigenvectors are vr[:, j] ± i*vr[:, j + 1].
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgeev_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgeev([In]char* jobvl,[In]char* jobvr,[In]Int32* n,[In, Out]Double* a,[In]Int32* lda,[Out]Double* wr,[Out]Double* wi,[Out]Double* vl,[In]Int32* ldvl,[Out]Double* vr,[In]Int32* ldvr,[Out]Double* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Least squares or minimum norm solution of a full-rank system by QR or LQ; b enters holding
    /// the right-hand sides and needs max(m, n) rows. With m = 5, n = 3 and trans 'N', rows 1 to 3
    /// return the solution and rows 4 to 5 give the residual through their sum of squares.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgels_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgels([In]char* trans,[In]Int32* m,[In]Int32* n,[In]Int32* nrhs,[In, Out]Double* a,[In]Int32* lda,[Out]Double* b,[In]Int32* ldb,[In, Out]Double* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Minimum norm least squares by divide-and-conquer SVD; singular values below rcond times the
    /// largest count as zero, rank returns how many remain, and a negative rcond means machine
    /// precision.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgelsd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgelsd([In]Int32* m,[In]Int32* n,[In]Int32* nrhs,[In, Out]Double* a,[In]Int32* lda,[In, Out]Double* b,[In]Int32* ldb,[Out]Double* s,[In]Double* rcond,[Out]Int32* rank,[In, Out]Double* work,[In]Int32* lwork,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// SVD-based least squares; on return the first min(m, n) rows of a hold the right singular
    /// vectors, and s[0] divided by s[min(m, n) - 1] gives the 2-norm condition number.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgelss_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgelss([In]Int32* m,[In]Int32* n,[In]Int32* nrhs,[In, Out]Double* a,[In]Int32* lda,[In, Out]Double* b,[In]Int32* ldb,[Out]Double* s,[In]Double* rcond,[Out]Int32* rank,[In, Out]Double* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Least squares through a complete orthogonal factorization that takes no lwork, so work must
    /// hold max(min(m, n) + 3*n, 2*min(m, n) + nrhs) entries; m = 5, n = 3 and nrhs = 1 give 12.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgelsx_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgelsx([In]Int32* m,[In]Int32* n,[In]Int32* nrhs,[In, Out]Double* a,[In]Int32* lda,[In, Out]Double* b,[In]Int32* ldb,[In, Out]Int32* jpvt,[In]Double* rcond,[Out]Int32* rank,[In, Out]Double* work,[In]Int32* info);

    /// <summary>
    /// Least squares through QR with column pivoting; jpvt works as in Dgeqp3, so an all-zero jpvt
    /// lets every column move, and rank is judged from R using rcond.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgelsy_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgelsy([In]Int32* m,[In]Int32* n,[In]Int32* nrhs,[In, Out]Double* a,[In]Int32* lda,[In, Out]Double* b,[In]Int32* ldb,[In, Out]Int32* jpvt,[In]Double* rcond,[Out]Int32* rank,[In, Out]Double* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double general product. Leading dimensions count rows of the stored column-major array: a
    /// 4x3 block inside a 10-row array has lda = 10, and element (i, j) sits at offset i + j*10.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgemm_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgemm([In]char* transa,[In]char* transb,[In]Int32* m,[In]Int32* n,[In]Int32* k,[In]Double* alpha,[In]Double* a,[In]Int32* lda,[In]Double* b,[In]Int32* ldb,[In]Double* beta,[In, Out]Double* c,[In]Int32* ldc);

    /// <summary>
    /// Double pivoted QR; jpvt is both read and written, so reusing an array from an earlier call
    /// carries its old column choices into the new factorization.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgeqp3_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgeqp3([In]Int32* m,[In]Int32* n,[In, Out]Double* a,[In]Int32* lda,[In, Out]Int32* jpvt,[Out]Double* tau,[In]Double* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double QR; each reflector is H = I - tau*v*v^T with v[0] = 1 implied and not stored, so
    /// tau[i] = 0 makes H the identity.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgeqrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgeqrf([In]Int32* m,[In]Int32* n,[In, Out]Double* a,[In]Int32* lda,[In, Out]Double* tau,[In]Double* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double divide-and-conquer SVD; with jobz 'O' the leading singular vectors overwrite a
    /// instead of u or vt, depending on whether m &gt;= n.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgesdd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgesdd([In]char* jobz,[In]Int32* m,[In]Int32* n,[In, Out]Double* a,[In]Int32* lda,[Out]Double* s,[Out]Double* u,[In]Int32* ldu,[Out]Double* vt,[In]Int32* ldvt,[In]Double* work,[In]Int32* lwork,[In]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double SVD; jobu 'A' returns all m columns of U and 'S' only the first min(m, n), so u needs
    /// m or min(m, n) columns respectively.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgesvd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgesvd([In]char* jobu,[In]char* jobvt,[In]Int32* m,[In]Int32* n,[In, Out]Double* a,[In]Int32* lda,[Out]Double* s,[Out]Double* u,[In]Int32* ldu,[Out]Double* vt,[In]Int32* ldvt,[In]Double* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double LU; the determinant is the product of the diagonal of U, negated once for each i with
    /// ipiv[i] != i + 1.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgetrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgetrf([In]Int32* m,[In]Int32* n,[In, Out]Double* a,[In]Int32* lda,[Out]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Double tridiagonal condition estimate; work needs 2*n doubles and iwork n integers.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgtcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgtcon([In]char* norm,[In]Int32* n,[In]Double* dl,[In]Double* d,[In]Double* du,[In]Double* du2,[In]Int32* ipiv,[In]Double* anorm,[In]Double* rcond,[In]Double* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double tridiagonal LU with partial pivoting; since only neighbouring rows can trade places,
    /// ipiv[i] is either i + 1, no swap, or i + 2.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgttrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgttrf([In]Int32* n,[In, Out]Double* dl,[In, Out]Double* d,[In, Out]Double* du,[In, Out]Double* du2,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Double tridiagonal solve; trans 'N' solves A*X = B and 'T' or 'C' the transposed system,
    /// using the same factors.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgttrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgttrs([In]char* trans,[In]Int32* n,[In]Int32* nrhs,[In]Double* dl,[In]Double* d,[In]Double* du,[In]Double* du2,[In]Int32* ipiv,[In, Out]Double* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double LU solve; one factorization can serve many calls with different b, so factoring and
    /// solving stay separate.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dgetrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dgetrs([In]char* trans,[In]Int32* n,[In]Int32* nrhs,[In]Double* a,[In]Int32* lda,[In]Int32* ipiv,[In, Out]Double* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Forms the explicit double Q from Dgeqrf output; a is overwritten, so R must be copied out of
    /// its upper triangle first if still needed.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dorgqr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dorgqr([In]Int32* m,[In]Int32* n,[In]Int32* k,[In, Out]Double* a,[In]Int32* lda,[In,Out]Double* tau,[In]Double* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Applies the double Q or Q^T to c; side 'L' needs m &gt;= k and 'R' needs n &gt;= k, where k
    /// is the number of reflectors.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dormqr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dormqr([In]char* side,[In]char* trans,[In]Int32* m,[In]Int32* n,[In]Int32* k,[In,Out]Double* a,[In]Int32* lda,[In]Double* tau,[In,Out]Double* c,[In]Int32* ldc,[In,Out]Double* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double band positive definite condition estimate after Dpbtrf; ldab must be at least kd + 1.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dpbcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dpbcon([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In]Double* ab,[In]Int32* ldab,[In]Double* anorm,[In]Double* rcond,[In]Double* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double band Cholesky; with uplo 'U' and kd = 2, A(i, j) for j - 2 &lt;= i &lt;= j sits at
    /// row kd + i - j of column j, 0-based.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dpbtrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dpbtrf([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In, Out]Double* ab,[In]Int32* ldab,[In]Int32* info);

    /// <summary>
    /// Double band Cholesky solve, writing X over b.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dpbtrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dpbtrs([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In]Int32* nrhs,[In]Double* ab,[In]Int32* ldab,[In, Out]Double* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Condition estimate for a full positive definite matrix; a must hold a Cholesky factor, such
    /// as the one Dposv leaves behind, and anorm the 1-norm of the original matrix.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dpocon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dpocon([In]char* uplo,[In]Int32* n,[In]Double* a,[In]Int32* lda,[In]Double* anorm,[In]Double* rcond,[In]Double* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Factors and solves a double positive definite system in one call: a ends as the Cholesky
    /// factor and b as the solution. A positive info names the minor where factoring failed, and b
    /// is then no solution.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dposv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dposv([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In, Out]Double* a,[In]Int32* lda,[In, Out]Double* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Expert positive definite driver: fact says whether af is supplied, computed, or computed
    /// after equilibration, and equed with s reports any scaling. x, rcond, ferr and berr give the
    /// solution, its condition estimate and error bounds; when scaling occurs, a and b are replaced
    /// by their scaled forms.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dposvx_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dposvx([In]char* fact,[In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In, Out]Double* a,[In]Int32* lda,[In,Out]Double* af,[In,Out]Int32* ldaf,[In,Out]char* equed,[Out]Double* s,[Out]Double* b,[In]Int32* ldb,[Out]Double* x,[In]Int32* ldx,[Out]Double* rcond,[Out]Double* ferr,[Out]Double* berr,[Out]Double* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double packed positive definite condition estimate; work needs 3*n doubles and iwork n
    /// integers.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dppcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dppcon([In]char* uplo,[In]Int32* n,[In]Double* ap,[In]Double* anorm,[In]Double* rcond,[In]Double* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double packed Cholesky; with uplo 'U', A(i, j) for i &lt;= j is at offset i + j*(j + 1)/2,
    /// 0-based, so A(1, 2) is at 4.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dpptrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dpptrf([In]char* uplo,[In]Int32* n,[In, Out]Double* ap,[In]Int32* info);

    /// <summary>
    /// Double packed inverse from the Dpptrf factor; the inverse replaces the factor, which must be
    /// copied first if later solves need it.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dpptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dpptri([In]char* uplo,[In]Int32* n,[In, Out]Double* ap,[In]Int32* info);

    /// <summary>
    /// Double packed Cholesky solve; b is ldb by nrhs with ldb at least n.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dpptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dpptrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]Double* ap,[In, Out]Double* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double tridiagonal positive definite condition number from the D and L of Dpttrf; the norm
    /// of the inverse is computed directly rather than estimated.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dptcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dptcon([In]Int32* n,[In]Double* d,[In]Double* e,[In]Double* anorm,[In]Double* rcond,[In,Out]Double* work,[In]Int32* info);

    /// <summary>
    /// Double L*D*L^T factorization of a positive definite tridiagonal matrix; a positive info k
    /// means the leading minor of order k is not positive definite.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dpttrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dpttrf([In]Int32* n,[In, Out]Double* d,[In, Out]Double* e,[In]Int32* info);

    /// <summary>
    /// Double tridiagonal positive definite solve; it takes no uplo, because both off-diagonals of
    /// a real symmetric matrix are equal.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dpttrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dpttrs([In]Int32* n,[In]Int32* nrhs,[In]Double* d,[In]Double* e,[In, Out]Double* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double symmetric band product; y must not overlap x, since y is written while x is still
    /// being read.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dsbmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dsbmv([In]char* uplo,[In]Int32* n,[In]Int32* k,[In]Double* alpha,[In]Double* a,[In]Int32* lda,[In]Double* x,[In]Int32* incx,[In]Double* beta,[In, Out]Double* y,[In]Int32* incy);

    /// <summary>
    /// Double symmetric indefinite packed condition estimate from the Bunch-Kaufman factors and
    /// ipiv of Dsptrf.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dspcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dspcon([In]char* uplo,[In]Int32* n,[In]Double* ap,[In]Int32* ipiv,[In]Double* anorm,[In]Double* rcond,[In]Double* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double packed selected eigen solver; abstol sets the convergence tolerance, zero or less
    /// choosing a default from the matrix norm, and the first m entries of w come in ascending
    /// order.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dspevx_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dspevx([In]char* jobz,[In]char* range,[In]char* uplo,[In]Int32* n,[In, Out]Double* ap,[In]Double* vl,[In]Double* vu,[In]Int32* il,[In]Int32* iu,[In]Double* abstol,[In,Out]Int32* m,[In,Out]Double* w,[In,Out]Double* z,[In,Out]Int32* ldz,[In,Out]Double* work,[In,Out]Int32* iwork,[In,Out]Int32* ifail,[In,Out]Int32* info);

    /// <summary>
    /// Double symmetric packed product; uplo 'L' stores the lower triangle column by column, so
    /// A(2, 0) sits at offset 2.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dspmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dspmv([In]char* uplo,[In]Int32* n,[In]Double* alpha,[In]Double* ap,[In]Double* x,[In]Int32* incx,[In]Double* beta,[In, Out]Double* y,[In]Int32* incy);

    /// <summary>
    /// Double symmetric indefinite packed factorization; a positive info marks a zero block of D,
    /// so the matrix is singular and the factors cannot solve.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dsptrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dsptrf([In]char* uplo,[In]Int32* n,[In, Out]Double* ap,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Double packed symmetric inverse from the Dsptrf factors; work needs n doubles.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dsptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dsptri([In]char* uplo,[In]Int32* n,[In, Out]Double* ap,[In]Int32* ipiv,[In,Out]Double* work,[In]Int32* info);

    /// <summary>
    /// Double packed symmetric solve from the Dsptrf factors and ipiv.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dsptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dsptrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]Double* ap,[In]Int32* ipiv,[In, Out]Double* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double packed triangular condition estimate; norm '1' or 'O' picks the 1-norm and 'I' the
    /// infinity norm.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dtpcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dtpcon([In]char* norm,[In]char* uplo,[In]char* diag,[In]Int32* n,[In]Double* ap,[In]Double* rcond,[In, Out]Double* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double packed triangular product; trans 'T' multiplies by A^T, reading the same packed
    /// triangle.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dtpmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dtpmv([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]Double* ap,[In, Out]Double* x,[In]Int32* incx);

    /// <summary>
    /// Double packed triangular inverse in place; diag 'U' ignores the stored diagonal and the
    /// inverse also has a unit diagonal.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dtptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dtptri([In]char* uplo,[In]char* diag,[In]Int32* n,[In, Out]Double* ap,[In]Int32* info);

    /// <summary>
    /// Double packed triangular solve; diag 'N' reads and divides by the stored diagonal.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dtptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dtptrs([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]Int32* nrhs,[In]Double* ap,[In, Out]Double* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double triangular condition estimate in full storage; entries outside the uplo triangle are
    /// never read and may hold anything.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dtrcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dtrcon([In]char* norm,[In]char* uplo,[In]char* diag,[In]Int32* n,[In]Double* a,[In]Int32* lda,[In]Double* rcond,[In, Out]Double* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double triangular product in place; x must span 1 + (n - 1)*|incx| elements, 5 for n = 3 and
    /// incx = 2.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dtrmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Dtrmv([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]Double* a,[In]Int32* lda,[In, Out]Double* x,[In]Int32* incx);

    /// <summary>
    /// Single precision scaled add; when alpha is zero the routine returns without touching y.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "saxpy_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Saxpy([In]Int32* n,[In]Single* alpha,[In]Single* x,[In]Int32* incx,[In, Out]Single* y,[In]Int32* incy);

    /// <summary>
    /// Single precision dot product returned as a Single; the sum accumulates in single precision,
    /// so long vectors lose more accuracy than with Ddot.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sdot_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern Single Sdot([In]Int32* n,[In]Single* x,[In]Int32* incx,[In]Single* y,[In]Int32* incy);

    /// <summary>
    /// Single band condition estimate; norm must name the same norm that produced anorm.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgbcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgbcon([In]char* norm,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]Single* ab,[In]Int32* ldab,[In]Int32* ipiv,[In]Single* anorm,[In]Single* rcond,[In]Single* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single band product; m and n may differ, giving y of length m for trans 'N' and n otherwise.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgbmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgbmv([In]char* trans,[In]Int32* m,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]Single* alpha,[In]Single* a,[In]Int32* lda,[In]Single* x,[In]Int32* incx,[In]Single* beta,[In, Out]Single* y,[In]Int32* incy);

    /// <summary>
    /// Single band LU; ipiv needs min(m, n) entries.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgbtrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgbtrf([In]Int32* m,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In, Out]Single* ab,[In]Int32* ldab,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Single band solve; one set of Sgbtrf factors serves all three trans options.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgbtrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgbtrs([In]char* trans,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]Int32* nrhs,[In]Single* ab,[In]Int32* ldab,[In]Int32* ipiv,[In, Out]Single* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Single back-transformation; rows outside ilo..ihi were only permuted and rows inside were
    /// scaled, and the routine reverses both.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgebak_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgebak([In]char* job,[In]char* side,[In]Int32* n,[In]Int32* ilo,[In]Int32* ihi,[In]Single* scale,[In]Int32* m,[In, Out]Single* v,[In]Int32* ldv,[In]Int32* info);

    /// <summary>
    /// Single real Schur form; sdim is meaningful only when sort requests ordering, and bwork is
    /// not read when sort is 'N'.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgees_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgees([In]char* jobvs,[In]char* sort,[In]void* select,[In]Int32* n,[In, Out]Single* a,[In]Int32* lda,[In]Int32* sdim,[Out]Single* wr,[Out]Single* wi,[In]Single* vs,[In]Int32* ldvs,[In]Single* work,[In]Int32* lwork,[In]Int32* bwork,[In]Int32* info);

    /// <summary>
    /// Single expert eigen solver; balanc 'N' performs no balancing and gives ilo = 1 and ihi = n.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgeevx_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgeevx([In]char* balanc,[In]char* jobvl,[In]char* jobvr,[In]char* sense,[In]Int32* n,[In, Out]Single* a,[In]Int32* lda,[Out]Single* wr,[Out]Single* wi,[Out]Single* vl,[In]Int32* ldvl,[Out]Single* vr,[In]Int32* ldvr,[Out]Int32* ilo,[Out]Int32* ihi,[Out]Single* scale,[Out]Single* abnrm,[Out]Single* rconde,[Out]Single* rcondv,[Out]Single* work,[In]Int32* lwork,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single real eigen solver; lwork must be at least 3*n without eigenvectors and 4*n with them,
    /// so n = 10 needs 40 when vl or vr is requested.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgeev_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgeev([In]char* jobvl,[In]char* jobvr,[In]Int32* n,[In, Out]Single* a,[In]Int32* lda,[Out]Single* wr,[Out]Single* wi,[Out]Single* vl,[In]Int32* ldvl,[Out]Single* vr,[In]Int32* ldvr,[Out]Single* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Single pivoted QR; lwork must be at least 3*n + 1.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgeqp3_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgeqp3([In]Int32* m,[In]Int32* n,[In, Out]Single* a,[In]Int32* lda,[In, Out]Int32* jpvt,[Out]Single* tau,[In]Single* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Single QR; lwork must be at least n, and larger values let the routine use blocked code.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgeqrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgeqrf([In]Int32* m,[In]Int32* n,[In, Out]Single* a,[In]Int32* lda,[In, Out]Single* tau,[In]Single* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Single divide-and-conquer SVD; with jobz 'N' only s is produced and u and vt are not
    /// referenced.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgesdd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgesdd([In]char* jobz,[In]Int32* m,[In]Int32* n,[In, Out]Single* a,[In]Int32* lda,[Out]Single* s,[Out]Single* u,[In]Int32* ldu,[Out]Single* vt,[In]Int32* ldvt,[In]Single* work,[In]Int32* lwork,[In]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single general product; with transa 'N', lda must be at least m, and with 'T' at least k.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgemm_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgemm([In]char* transa,[In]char* transb,[In]Int32* m,[In]Int32* n,[In]Int32* k,[In]Single* alpha,[In]Single* a,[In]Int32* lda,[In]Single* b,[In]Int32* ldb,[In]Single* beta,[In, Out]Single* c,[In]Int32* ldc);

    /// <summary>
    /// Single LU; m need not equal n, and for m &gt; n L is m by n lower trapezoidal.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgetrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgetrf([In]Int32* m,[In]Int32* n,[In, Out]Single* a,[In]Int32* lda,[Out]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Single LU solve; n is the order of a square A, so the factorization must have been square.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgetrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgetrs([In]char* trans,[In]Int32* n,[In]Int32* nrhs,[In]Single* a,[In]Int32* lda,[In]Int32* ipiv,[In, Out]Single* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Single SVD; jobu and jobvt cannot both be 'O', since only one set of vectors can overwrite
    /// a.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgesvd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgesvd([In]char* jobu,[In]char* jobvt,[In]Int32* m,[In]Int32* n,[In, Out]Single* a,[In]Int32* lda,[Out]Single* s,[Out]Single* u,[In]Int32* ldu,[Out]Single* vt,[In]Int32* ldvt,[In]Single* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Single tridiagonal condition estimate; anorm must come from the original diagonals before
    /// Sgttrf overwrote them.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgtcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgtcon([In]char* norm,[In]Int32* n,[In]Single* dl,[In]Single* d,[In]Single* du,[In]Single* du2,[In]Int32* ipiv,[In]Single* anorm,[In]Single* rcond,[In]Single* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single tridiagonal LU in place; a positive info marks an exactly zero U(i, i).
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgttrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgttrf([In]Int32* n,[In, Out]Single* dl,[In, Out]Single* d,[In, Out]Single* du,[In, Out]Single* du2,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Single tridiagonal solve; nrhs = 0 is a valid quick return.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sgttrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sgttrs([In]char* trans,[In]Int32* n,[In]Int32* nrhs,[In]Single* dl,[In]Single* d,[In]Single* du,[In]Single* du2,[In]Int32* ipiv,[In, Out]Single* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Forms the explicit single Q; k below n still yields n orthonormal columns, the last n - k
    /// being the reflector product applied to identity columns.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sorgqr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sorgqr([In]Int32* m,[In]Int32* n,[In]Int32* k,[In,Out]Single* a,[In]Int32* lda,[In]Single* tau,[In,Out]Single* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Applies the single Q or Q^T to c; lwork = -1 queries the workspace size as in the other
    /// blocked routines.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sormqr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sormqr([In]char* side,[In]char* trans,[In]Int32* m,[In]Int32* n,[In]Int32* k,[In,Out]Single* a,[In]Int32* lda,[In]Single* tau,[In,Out]Single* c,[In]Int32* ldc,[In,Out]Single* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Single band positive definite condition estimate; ab holds the factor and anorm the norm of
    /// the original matrix.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "spbcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Spbcon([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In]Single* ab,[In]Int32* ldab,[In]Single* anorm,[In]Single* rcond,[In]Single* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single band Cholesky; with uplo 'L', A(i, j) sits at row i - j of column j, 0-based.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "spbtrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Spbtrf([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In, Out]Single* ab,[In]Int32* ldab,[In]Int32* info);

    /// <summary>
    /// Single band Cholesky solve, overwriting b.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "spbtrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Spbtrs([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In]Int32* nrhs,[In]Single* ab,[In]Int32* ldab,[In, Out]Single* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Single full positive definite condition estimate; anorm has to be computed before factoring,
    /// since the factor replaces a.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "spocon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Spocon([In]char* uplo,[In]Int32* n,[In]Single* a,[In]Int32* lda,[In]Single* anorm,[In]Single* rcond,[In]Single* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single packed positive definite condition estimate from the Spptrf factor.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sppcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sppcon([In]char* uplo,[In]Int32* n,[In]Single* ap,[In]Single* anorm,[In]Single* rcond,[In]Single* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single packed Cholesky; ap holds n*(n + 1)/2 entries, 15 for n = 5.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "spptrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Spptrf([In]char* uplo,[In]Int32* n,[In, Out]Single* ap,[In]Int32* info);

    /// <summary>
    /// Single packed inverse from the Cholesky factor; only one triangle of the symmetric inverse
    /// is stored.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "spptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Spptri([In]char* uplo,[In]Int32* n,[In, Out]Single* ap,[In]Int32* info);

    /// <summary>
    /// Single packed Cholesky solve into b.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "spptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Spptrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]Single* ap,[In, Out]Single* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Single tridiagonal positive definite condition number; work needs n entries.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sptcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sptcon([In]Int32* n,[In]Single* d,[In]Single* e,[In]Single* anorm,[In]Single* rcond,[In,Out]Single* work,[In]Int32* info);

    /// <summary>
    /// Single L*D*L^T tridiagonal factorization; d becomes D and e the off-diagonal of L.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "spttrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Spttrf([In]Int32* n,[In, Out]Single* d,[In, Out]Single* e,[In]Int32* info);

    /// <summary>
    /// Single tridiagonal positive definite solve from the Spttrf output.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "spttrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Spttrs([In]Int32* n,[In]Int32* nrhs,[In]Single* d,[In]Single* e,[In, Out]Single* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Single symmetric band product; lda must be at least k + 1.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ssbmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ssbmv([In]char* uplo,[In]Int32* n,[In]Int32* k,[In]Single* alpha,[In]Single* a,[In]Int32* lda,[In]Single* x,[In]Int32* incx,[In]Single* beta,[In, Out]Single* y,[In]Int32* incy);

    /// <summary>
    /// Single symmetric indefinite packed condition estimate from Ssptrf output.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sspcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sspcon([In]char* uplo,[In]Int32* n,[In]Single* ap,[In]Int32* ipiv,[In]Single* anorm,[In]Single* rcond,[In]Single* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single packed selected eigen solver; range 'I' with il = 2 and iu = 4 returns the second
    /// through fourth smallest eigenvalues, so m = 3.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sspevx_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sspevx([In]char* jobz,[In]char* range,[In]char* uplo,[In]Int32* n,[In, Out]Single* ap,[In]Single* vl,[In]Single* vu,[In]Int32* il,[In]Int32* iu,[In]Single* abstol,[In,Out]Int32* m,[In,Out]Single* w,[In,Out]Single* z,[In,Out]Int32* ldz,[In,Out]Single* work,[In,Out]Int32* iwork,[In,Out]Int32* ifail,[In,Out]Int32* info);

    /// <summary>
    /// Single symmetric packed product, reading the triangle named by uplo.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sspmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sspmv([In]char* uplo,[In]Int32* n,[In]Single* alpha,[In]Single* ap,[In]Single* x,[In]Int32* incx,[In]Single* beta,[In, Out]Single* y,[In]Int32* incy);

    /// <summary>
    /// Single symmetric indefinite packed factorization with block pivots recorded in ipiv.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ssptrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ssptrf([In]char* uplo,[In]Int32* n,[In, Out]Single* ap,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Single packed symmetric inverse from the Ssptrf factors, written over ap.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ssptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ssptri([In]char* uplo,[In]Int32* n,[In, Out]Single* ap,[In]Int32* ipiv,[In,Out]Single* work,[In]Int32* info);

    /// <summary>
    /// Single packed symmetric solve from the Ssptrf factors.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ssptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ssptrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]Single* ap,[In]Int32* ipiv,[In, Out]Single* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Single packed triangular condition estimate, computed from the matrix itself.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "stpcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Stpcon([In]char* norm,[In]char* uplo,[In]char* diag,[In]Int32* n,[In]Single* ap,[In]Single* rcond,[In, Out]Single* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single packed triangular product, overwriting x.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "stpmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Stpmv([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]Single* ap,[In, Out]Single* x,[In]Int32* incx);

    /// <summary>
    /// Single packed triangular inverse in place.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "stptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Stptri([In]char* uplo,[In]char* diag,[In]Int32* n,[In, Out]Single* ap,[In]Int32* info);

    /// <summary>
    /// Single packed triangular solve, overwriting b.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "stptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Stptrs([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]Int32* nrhs,[In]Single* ap,[In, Out]Single* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Single triangular condition estimate in full storage.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "strcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Strcon([In]char* norm,[In]char* uplo,[In]char* diag,[In]Int32* n,[In]Single* a,[In]Int32* lda,[In]Single* rcond,[In, Out]Single* work,[Out]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single triangular product in place in full storage.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "strmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Strmv([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]Single* a,[In]Int32* lda,[In, Out]Single* x,[In]Int32* incx);

    /// <summary>
    /// Double complex scaled add; x and y may use different strides, so incx = n with incy = 1
    /// copies a row of a column-major n by n matrix into a contiguous vector.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zaxpy_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zaxpy([In]Int32* n,[In]DoubleComplex* alpha,[In]DoubleComplex* x,[In]Int32* incx,[In, Out]DoubleComplex* y,[In]Int32* incy);

    /// <summary>
    /// Double complex unconjugated dot product written into result; for x^H*y a caller must
    /// conjugate x itself, since no conjugated form is bound here.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zdotu_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern void Zdotu([In, Out]DoubleComplex* result,[In]Int32* n,[In]DoubleComplex* x,[In]Int32* incx,[In]DoubleComplex* y,[In]Int32* incy);

    /// <summary>
    /// Double complex band condition estimate; rwork needs n doubles and work 2*n complex entries.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgbcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgbcon([In]char* norm,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]DoubleComplex* ab,[In]Int32* ldab,[In]Int32* ipiv,[In]Double* anorm,[In]Double* rcond,[In]DoubleComplex* work,[Out]Double* rwork,[In]Int32* info);

    /// <summary>
    /// Double complex band product; trans 'C' uses the conjugate transpose.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgbmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgbmv([In]char* trans,[In]Int32* m,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]DoubleComplex* alpha,[In]DoubleComplex* a,[In]Int32* lda,[In]DoubleComplex* x,[In]Int32* incx,[In]DoubleComplex* beta,[In, Out]DoubleComplex* y,[In]Int32* incy);

    /// <summary>
    /// Double complex band LU; the kl rows above the band in ab are fill space and need not be set
    /// on entry.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgbtrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgbtrf([In]Int32* m,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In, Out]DoubleComplex* ab,[In]Int32* ldab,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Double complex band solve; ldb must be at least n.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgbtrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgbtrs([In]char* trans,[In]Int32* n,[In]Int32* kl,[In]Int32* ku,[In]Int32* nrhs,[In]DoubleComplex* ab,[In]Int32* ldab,[In]Int32* ipiv,[In, Out]DoubleComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double complex back-transformation, the last step of the pipeline that starts with Zgebal,
    /// applied to eigenvectors of the balanced matrix.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgebak_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgebak([In]char* job,[In]char* side,[In]Int32* n,[In]Int32* ilo,[In]Int32* ihi,[In]Double* scale,[In]Int32* m,[In, Out]DoubleComplex* v,[In]Int32* ldv,[In]Int32* info);

    /// <summary>
    /// Balances a general matrix before an eigen computation, permuting to isolate eigenvalues and
    /// scaling rows and columns to comparable norms. ilo, ihi and scale feed the later steps:
    /// Zgehrd and Zunghr take the range, and Zgebak needs all three to map eigenvectors back.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgebal_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgebal([In]char* job,[In]Int32* n,[In, Out]DoubleComplex* a,[In]Int32* lda,[Out]Int32* ilo,[Out]Int32* ihi,[Out]Double* scale,[In]Int32* info);

    /// <summary>
    /// Double complex Schur factorization; complex Schur form is truly upper triangular, so w
    /// equals the diagonal of the returned a.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgees_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgees([In]char* jobvs,[In]char* sort,[In]void* select,[In]Int32* n,[In, Out]DoubleComplex* a,[In]Int32* lda,[In]Int32* sdim,[In]DoubleComplex* w,[In]DoubleComplex* vs,[In]Int32* ldvs,[In]DoubleComplex* work,[In]Int32* lwork,[In]Double* rwork,[In]Int32* bwork,[In]Int32* info);

    /// <summary>
    /// Double complex expert eigen solver; rwork needs 2*n doubles and a is destroyed.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgeevx_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgeevx([In]char* balanc,[In]char* jobvl,[In]char* jobvr,[In]char* sense,[In]Int32* n,[In, Out]DoubleComplex* a,[In]Int32* lda,[Out]DoubleComplex* w,[Out]DoubleComplex* vl,[In]Int32* ldvl,[Out]DoubleComplex* vr,[In]Int32* ldvr,[Out]Int32* ilo,[Out]Int32* ihi,[Out]Double* scale,[Out]Double* abnrm,[Out]Double* rconde,[Out]Double* rcondv,[Out]DoubleComplex* work,[In]Int32* lwork,[Out]Double* rwork,[In]Int32* info);

    /// <summary>
    /// Double complex eigen solver; each eigenvector is scaled so its component of largest real
    /// part is real.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgeev_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgeev([In]char* jobvl,[In]char* jobvr,[In]Int32* n,[In, Out]DoubleComplex* a,[In]Int32* lda,[Out]DoubleComplex* w,[Out]DoubleComplex* vl,[In]Int32* ldvl,[Out]DoubleComplex* vr,[In]Int32* ldvr,[Out]DoubleComplex* work,[In]Int32* lwork,[Out]Double* rwork,[In]Int32* info);

    /// <summary>
    /// Reduces the balanced matrix to upper Hessenberg form between ilo and ihi, leaving reflectors
    /// below the first subdiagonal and their scalars in tau. Zunghr then turns them into Q, Zhseqr
    /// computes the Schur form, Ztrevc the eigenvectors, and Zgebak undoes balancing, in that
    /// order.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgehrd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgehrd([In]Int32* n,[In]Int32* ilo,[In]Int32* ihi,[In,Out]DoubleComplex* a,[In]Int32* lda,[Out]DoubleComplex* tau,[In,Out]DoubleComplex* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double complex pivoted QR; rwork needs 2*n doubles.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgeqp3_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgeqp3([In]Int32* m,[In]Int32* n,[In, Out]DoubleComplex* a,[In]Int32* lda,[In, Out]Int32* jpvt,[Out]DoubleComplex* tau,[In]DoubleComplex* work,[In]Int32* lwork,[In]Double* rwork,[In]Int32* info);

    /// <summary>
    /// Double complex QR; tau needs min(m, n) entries.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgeqrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgeqrf([In]Int32* m,[In]Int32* n,[In, Out]DoubleComplex* a,[In]Int32* lda,[In, Out]DoubleComplex* tau,[In]DoubleComplex* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double complex divide-and-conquer SVD; s is real even though the matrix is complex.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgesdd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgesdd([In]char* jobz,[In]Int32* m,[In]Int32* n,[In, Out]DoubleComplex* a,[In]Int32* lda,[Out]Double* s,[Out]DoubleComplex* u,[In]Int32* ldu,[Out]DoubleComplex* vt,[In]Int32* ldvt,[In]DoubleComplex* work,[In]Int32* lwork,[In]Double* rwork,[In]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double complex SVD; lwork = -1 returns the optimal size in work[0].
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgesvd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgesvd([In]char* jobu,[In]char* jobvt,[In]Int32* m,[In]Int32* n,[In, Out]DoubleComplex* a,[In]Int32* lda,[Out]Double* s,[Out]DoubleComplex* u,[In]Int32* ldu,[Out]DoubleComplex* vt,[In]Int32* ldvt,[In]DoubleComplex* work,[In]Int32* lwork,[In]Double* rwork,[In]Int32* info);

    /// <summary>
    /// Double complex tridiagonal condition estimate from Zgttrf factors.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgtcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgtcon([In]char* norm,[In]Int32* n,[In]DoubleComplex* dl,[In]DoubleComplex* d,[In]DoubleComplex* du,[In]DoubleComplex* du2,[In]Int32* ipiv,[In]Double* anorm,[In]Double* rcond,[In]DoubleComplex* work,[In]Int32* info);

    /// <summary>
    /// Double complex general product; ldc must be at least m.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgemm_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgemm([In]char* transa,[In]char* transb,[In]Int32* m,[In]Int32* n,[In]Int32* k,[In]DoubleComplex* alpha,[In]DoubleComplex* a,[In]Int32* lda,[In]DoubleComplex* b,[In]Int32* ldb,[In]DoubleComplex* beta,[In, Out]DoubleComplex* c,[In]Int32* ldc);

    /// <summary>
    /// Double complex LU in place; ipiv needs min(m, n) entries.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgetrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgetrf([In]Int32* m,[In]Int32* n,[In, Out]DoubleComplex* a,[In]Int32* lda,[Out]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Double complex LU solve from Zgetrf factors.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgetrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgetrs([In]char* trans,[In]Int32* n,[In]Int32* nrhs,[In]DoubleComplex* a,[In]Int32* lda,[In]Int32* ipiv,[In, Out]DoubleComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double complex tridiagonal LU; du2 must be allocated with n - 2 entries.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgttrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgttrf([In]Int32* n,[In, Out]DoubleComplex* dl,[In, Out]DoubleComplex* d,[In, Out]DoubleComplex* du,[In, Out]DoubleComplex* du2,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Double complex tridiagonal solve into b.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zgttrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zgttrs([In]char* trans,[In]Int32* n,[In]Int32* nrhs,[In]DoubleComplex* dl,[In]DoubleComplex* d,[In]DoubleComplex* du,[In]DoubleComplex* du2,[In]Int32* ipiv,[In, Out]DoubleComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double complex Hermitian band product.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zhbmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zhbmv([In]char* uplo,[In]Int32* n,[In]Int32* k,[In]DoubleComplex* alpha,[In]DoubleComplex* a,[In]Int32* lda,[In]DoubleComplex* x,[In]Int32* incx,[In]DoubleComplex* beta,[In, Out]DoubleComplex* y,[In]Int32* incy);

    /// <summary>
    /// Double complex Hermitian packed condition estimate from the Zhptrf factors.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zhpcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zhpcon([In]char* uplo,[In]Int32* n,[In]DoubleComplex* ap,[In]Int32* ipiv,[In]Double* anorm,[In]Double* rcond,[In]DoubleComplex* work,[Out]Int32* info);

    /// <summary>
    /// Double complex Hermitian packed selected eigen solver; ldz must be at least n when
    /// eigenvectors are requested.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zhpevx_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zhpevx([In]char* jobz,[In]char* range,[In]char* uplo,[In]Int32* n,[In, Out]DoubleComplex* ap,[In]Double* vl,[In]Double* vu,[In]Int32* il,[In]Int32* iu,[In]Double* abstol,[Out]Int32* m,[Out]Double* w,[Out]DoubleComplex* z,[Out]Int32* ldz,[Out]DoubleComplex* work,[Out]Double* rwork,[Out]Int32* iwork,[Out]Int32* ifail,[Out]Int32* info);

    /// <summary>
    /// Double complex Hermitian packed product.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zhpmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zhpmv([In]char* uplo,[In]Int32* n,[In]DoubleComplex* alpha,[In]DoubleComplex* ap,[In]DoubleComplex* x,[In]Int32* incx,[In]DoubleComplex* beta,[In, Out]DoubleComplex* y,[In]Int32* incy);

    /// <summary>
    /// Double complex Hermitian packed rank-one update with a real Double alpha.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zhpr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zhpr([In]char* uplo,[In]Int32* n,[In]Double* alpha,[In]DoubleComplex* x,[In]Int32* incx,[In, Out]DoubleComplex* ap);

    /// <summary>
    /// Double complex Hermitian packed Bunch-Kaufman factorization.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zhptrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zhptrf([In]char* uplo,[In]Int32* n,[In, Out]DoubleComplex* ap,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Double complex Hermitian packed inverse; work needs n entries.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zhptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zhptri([In]char* uplo,[In]Int32* n,[In, Out]DoubleComplex* ap,[In]Int32* ipiv,[Out]DoubleComplex* work,[In]Int32* info);

    /// <summary>
    /// Double complex Hermitian packed solve.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zhptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zhptrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]DoubleComplex* ap,[In]Int32* ipiv,[In, Out]DoubleComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// With job 'S', h ends as the Schur form T, and with compz 'V', z enters holding the Q from
    /// Zunghr and leaves as the Schur vectors of the original matrix. w gets the eigenvalues in the
    /// order they lie on the diagonal of T.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zhseqr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zhseqr([In]char* job,[In]char* compz,[In]Int32* n,[In]Int32* ilo,[In]Int32* ihi,[In]DoubleComplex* h,[In]Int32* ldh,[In]DoubleComplex* w,[In]DoubleComplex* z,[In]Int32* ldz,[In, Out]DoubleComplex* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double complex band positive definite condition estimate; rwork needs n doubles.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zpbcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zpbcon([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In]DoubleComplex* ab,[In]Int32* ldab,[In]Double* anorm,[In]Double* rcond,[In]DoubleComplex* work,[Out]Double* rwork,[In]Int32* info);

    /// <summary>
    /// Double complex band Cholesky.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zpbtrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zpbtrf([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In, Out]DoubleComplex* ab,[In]Int32* ldab,[In]Int32* info);

    /// <summary>
    /// Double complex band Cholesky solve.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zpbtrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zpbtrs([In]char* uplo,[In]Int32* n,[In]Int32* kd,[In]Int32* nrhs,[In]DoubleComplex* ab,[In]Int32* ldab,[In, Out]DoubleComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double complex packed positive definite condition estimate.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zppcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zppcon([In]char* uplo,[In]Int32* n,[In]DoubleComplex* ap,[In]Double* anorm,[In]Double* rcond,[In]DoubleComplex* work,[Out]Double* rwork,[In]Int32* info);

    /// <summary>
    /// Double complex packed Cholesky.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zpptrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zpptrf([In]char* uplo,[In]Int32* n,[In, Out]DoubleComplex* ap,[In]Int32* info);

    /// <summary>
    /// Double complex packed inverse from the Cholesky factor.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zpptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zpptri([In]char* uplo,[In]Int32* n,[In, Out]DoubleComplex* ap,[In]Int32* info);

    /// <summary>
    /// Double complex packed Cholesky solve.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zpptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zpptrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]DoubleComplex* ap,[In, Out]DoubleComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double complex tridiagonal positive definite condition number from the Zpttrf factors.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zptcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zptcon([In]Int32* n,[In]Double* d,[In]DoubleComplex* e,[In]Double* anorm,[In]Double* rcond,[Out]Double* rwork,[In]Int32* info);

    /// <summary>
    /// Double complex tridiagonal L*D*L^H factorization; d stays real.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zpttrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zpttrf([In]Int32* n,[In,Out]Double* d,[In, Out]DoubleComplex* e,[In]Int32* info);

    /// <summary>
    /// Double complex tridiagonal positive definite solve; uplo says which off-diagonal e holds.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zpttrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zpttrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]Double* d,[In]DoubleComplex* e,[In, Out]DoubleComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double complex symmetric packed condition estimate from Zsptrf factors.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zspcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zspcon([In]char* uplo,[In]Int32* n,[In]DoubleComplex* ap,[In]Int32* ipiv,[In]Double* anorm,[In]Double* rcond,[In]DoubleComplex* work,[Out]Int32* info);

    /// <summary>
    /// Double complex symmetric packed product without conjugation.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zspmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zspmv([In]char* uplo,[In]Int32* n,[In]DoubleComplex* alpha,[In]DoubleComplex* ap,[In]DoubleComplex* x,[In]Int32* incx,[In]DoubleComplex* beta,[In, Out]DoubleComplex* y,[In]Int32* incy);

    /// <summary>
    /// Double complex symmetric packed factorization.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zsptrf_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zsptrf([In]char* uplo,[In]Int32* n,[In, Out]DoubleComplex* ap,[In]Int32* ipiv,[In]Int32* info);

    /// <summary>
    /// Double complex symmetric packed inverse; work needs n entries.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zsptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zsptri([In]char* uplo,[In]Int32* n,[In, Out]DoubleComplex* ap,[In]Int32* ipiv,[In,Out]DoubleComplex* work,[In]Int32* info);

    /// <summary>
    /// Double complex symmetric packed solve.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zsptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zsptrs([In]char* uplo,[In]Int32* n,[In]Int32* nrhs,[In]DoubleComplex* ap,[In]Int32* ipiv,[In, Out]DoubleComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Double complex packed triangular condition estimate; rwork needs n doubles.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ztpcon_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ztpcon([In]char* norm,[In]char* uplo,[In]char* diag,[In]Int32* n,[In]DoubleComplex* ap,[In]Double* rcond,[In]DoubleComplex* work,[Out]Double* rwork,[In]Int32* info);

    /// <summary>
    /// Double complex packed triangular product.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ztpmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ztpmv([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]DoubleComplex* ap,[In, Out]DoubleComplex* x,[In]Int32* incx);

    /// <summary>
    /// Double complex packed triangular inverse.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ztptri_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ztptri([In]char* uplo,[In]char* diag,[In]Int32* n,[In, Out]DoubleComplex* ap,[In]Int32* info);

    /// <summary>
    /// Double complex packed triangular solve.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ztptrs_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ztptrs([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]Int32* nrhs,[In]DoubleComplex* ap,[In, Out]DoubleComplex* b,[In]Int32* ldb,[In]Int32* info);

    /// <summary>
    /// Computes eigenvectors of the upper triangular Schur factor from Zhseqr. With howmny 'B' they
    /// are multiplied by the Schur vectors passed in vl or vr, giving eigenvectors of the original
    /// matrix for Zgebak to unbalance. select is read only when howmny is 'S'; mm is the number of
    /// columns available and m returns how many were used.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ztrevc_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ztrevc([In]char* side,[In]char* howmny,[In][Out]IntPtr select,[In]Int32* n,[In]DoubleComplex* t,[In]Int32* ldt,[Out]DoubleComplex* vl,[In]Int32* ldvl,[Out]DoubleComplex* vr,[In]Int32* ldvr,[In][Out]Int32* mm,[In]Int32* m,[Out]DoubleComplex* work,[Out]Double* rwork,[In]Int32* info);

    /// <summary>
    /// Double complex triangular product in full storage.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "ztrmv_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Ztrmv([In]char* uplo,[In]char* trans,[In]char* diag,[In]Int32* n,[In]DoubleComplex* a,[In]Int32* lda,[In, Out]DoubleComplex* x,[In]Int32* incx);

    /// <summary>
    /// Expands the reflectors that Zgehrd left in a and tau into the explicit unitary Q,
    /// overwriting a; it must receive the same ilo and ihi.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zunghr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zunghr([In]Int32* n,[In]Int32* ilo,[In]Int32* ihi,[In, Out]DoubleComplex* a,[In]Int32* lda,[In, Out]DoubleComplex* tau,[In, Out]DoubleComplex* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double complex explicit Q from Zgeqrf output.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zungqr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zungqr([In]Int32* m,[In]Int32* n,[In]Int32* k,[In, Out]DoubleComplex* a,[In]Int32* lda,[In]DoubleComplex* tau,[In]DoubleComplex* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Double complex application of Q or Q^H to c.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zunmqr_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Zunmqr([In]char* side,[In]char* trans,[In]Int32* m,[In]Int32* n,[In]Int32* k,[In,Out]DoubleComplex* a,[In]Int32* lda,[In]DoubleComplex* tau,[In,Out]DoubleComplex* c,[In]Int32* ldc,[In,Out]DoubleComplex* work,[In]Int32* lwork,[In]Int32* info);

    /// <summary>
    /// Generalized SVD of the pair (A, B), where A has m rows, B has p rows and both have n
    /// columns. On return k + l is the effective numerical rank of the stacked matrix, alpha and
    /// beta hold pairs with alpha[i]^2 + beta[i]^2 = 1 whose ratios are the generalized singular
    /// values, and u, v and q hold the factors requested by jobu, jobv and jobq. a and b are
    /// overwritten, and iwork returns sorting information.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "sggsvd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern int Sggsvd([In]char* jobu,[In]char* jobv,[In]char* jobq,[In]Int32* m,[In]Int32* n,[In, Out]Int32* p,[In]Int32* k,[In, Out]Int32* l,[In, Out]Single* a,[In]Int32* lda,[In, Out]Single* b,[In]Int32* ldb,[Out]Single* alpha,[Out]Single* beta,[Out]Single* u,[In]Int32* ldu,[Out]Single* v,[In]Int32* ldv,[Out]Single* q,[In]Int32* ldq,[Out]Single* work,[In]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Single-complex generalized SVD; rwork needs 2*n reals, and a and b are overwritten by their
    /// triangular parts.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "cggsvd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern void Cggsvd([In]char* jobu,[In]char* jobv,[In]char* jobq,[In]Int32* m,[In]Int32* n,[In, Out]Int32* p,[In]Int32* k,[In, Out]Int32* l,[In]FloatComplex* a,[In]Int32* lda,[In]FloatComplex* b,[In]Int32* ldb,[Out]Single* alpha,[Out]Single* beta,[Out]FloatComplex* u,[In]Int32* ldu,[Out]FloatComplex* v,[In]Int32* ldv,[Out]FloatComplex* q,[In]Int32* ldq,[Out]FloatComplex* work,[Out]Single* rwork,[In]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double complex generalized SVD; for i &lt; k, alpha[i] = 1 and beta[i] = 0, and entries past
    /// k + l are zero.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "zggsvd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern void Zggsvd([In]char* jobu,[In]char* jobv,[In]char* jobq,[In]Int32* m,[In]Int32* n,[In, Out]Int32* p,[In]Int32* k,[In, Out]Int32* l,[In]DoubleComplex* a,[In]Int32* lda,[In]DoubleComplex* b,[In]Int32* ldb,[Out]Double* alpha,[Out]Double* beta,[Out]DoubleComplex* u,[In]Int32* ldu,[Out]DoubleComplex* v,[In]Int32* ldv,[Out]DoubleComplex* q,[In]Int32* ldq,[Out]DoubleComplex* work,[Out]Double* rwork,[In]Int32* iwork,[In]Int32* info);

    /// <summary>
    /// Double generalized SVD; work needs max(3*n, m, p) + n entries, so m = 4, p = 3 and n = 5
    /// give 20, and iwork needs n.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "dggsvd_", CallingConvention = CallingConvention.Cdecl)]
    unsafe internal static extern void Dggsvd([In]char* jobu,[In]char* jobv,[In]char* jobq,[In]Int32* m,[In]Int32* n,[In, Out]Int32* p,[In]Int32* k,[In, Out]Int32* l,[In, Out]Double* a,[In]Int32* lda,[In, Out]Double* b,[In]Int32* ldb,[Out]Double* alpha,[Out]Double* beta,[Out]Double* u,[In]Int32* ldu,[Out]Double* v,[In]Int32* ldv,[Out]Double* q,[In]Int32* ldq,[Out]Double* work,[In]Int32* iwork,[In]Int32* info);
  }
}
