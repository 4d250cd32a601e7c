/*
 * Wraps a native BLAS and LAPACK-style library, and adds hand-written loops, for vector and matrix
 * arithmetic on float, double and complex DataBlocks, where each block holds a Data array and an
 * Offset to its first logical element. The BLAS wrappers pin Data with fixed and call
 * AdjustVectorOffset so that a negative stride starts at the lowest address, as BLAS expects. They
 * pass every scalar by address and subtract 1 from the 1-based indices the native routines return.
 * The hand-written loops instead start at Offset and step by the raw stride. Matrix routines work
 * one column at a time through level-1 calls using the row stride, and use gemv only when
 * IsCompactStride holds. The LU routines keep pivots 0-based on the managed side and shift them to
 * 1-based only around the native solve.
 */
using System;
using System.Runtime.InteropServices;
using CenterSpace.NMath.Core;
using App.LinearAlgebra;

namespace CenterSpace.NMath.Kernel
{
  public partial class DotNetBlas : KernelBase, INMathKernel
  {
    public const int MATRIX_MULT_WITH_DOT_CUTOFF = 40;

    /// <summary>
    /// The native entry points use the Cdecl convention. The names ending in an underscore follow
    /// the Fortran calling style, so every scalar, including sizes, strides and option characters,
    /// is passed as a pointer rather than by value.
    /// </summary>
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vdMul( int n, double* a, double* b, double* y );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vsMul( int n, float* a, float* b, float* y );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vcMul( int n, FloatComplex* a, FloatComplex* b, FloatComplex* y );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vzMul( int n, DoubleComplex* a, DoubleComplex* b, DoubleComplex* y );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vdDiv( int n, double* a, double* b, double* y );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vsDiv( int n, float* a, float* b, float* y );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vcDiv( int n, FloatComplex* a, FloatComplex* b, FloatComplex* y );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vzDiv( int n, DoubleComplex* a, DoubleComplex* b, DoubleComplex* y );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    static extern void mkl_free_buffers();
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void mkl_cbwr_set( int* cbwr_enabled );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void mkl_set_num_threads( int* nthreads );
    /// <summary>
    /// This struct is the by-value return of MKL_Get_Version, so its field order and types must
    /// match the native layout exactly. The byte pointers refer to ANSI strings that the native
    /// side owns; they are read here but never freed.
    /// </summary>
    private struct MklVersion
    {
      public int MajorVersion;
      public int MinorVersion;
      public int UpdateVersion;
      public unsafe byte* ProductStatus;
      public unsafe byte* BuildString;
      public unsafe byte* Platform;
      public unsafe byte* Processor;
    }
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    static extern MklVersion MKL_Get_Version();
    /// <summary>
    /// The index routines declared here count from 1, as BLAS does. Every wrapper below subtracts 1
    /// from their result to give a 0-based index.
    /// </summary>
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int isamin_( int* len, float* sx, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int idamin_( int* len, double* sx, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int icamin_( int* len, FloatComplex* sx, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int izamin_( int* len, DoubleComplex* sx, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int caxpy_( int* n, FloatComplex* alpha, FloatComplex* x, int* incx, FloatComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int caxpby_( int* n, FloatComplex* alpha, FloatComplex* x, int* incx, FloatComplex* beta, FloatComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int ccopy_( int* n, FloatComplex* x, int* incx, FloatComplex* y, int* incy );
    /// <summary>
    /// The complex dot routines hand back their result through the first pointer argument instead
    /// of a return value. The caller supplies storage for it, either a local or, in the matrix
    /// kernels, the destination element itself.
    /// </summary>
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void cdotc_( FloatComplex* __retval, int* n, FloatComplex* x, int* incx, FloatComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void cdotu_( FloatComplex* __retval, int* n, FloatComplex* x, int* incx, FloatComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int cgecon_( char* norm, int* n, FloatComplex* a, int* lda, float* anorm, float* rcond, FloatComplex* work, float* rwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int cgelsy_( int* m, int* n, int* nrhs, FloatComplex* a, int* lda, FloatComplex* b, int* ldb, int* jpvt, float* rcond, int* rank, FloatComplex* work, int* lwork, float* rwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int cgemm_( char* transa, char* transb, int* m, int* n, int* k, FloatComplex* alpha, FloatComplex* a, int* lda, FloatComplex* b, int* ldb, FloatComplex* beta, FloatComplex* c, int* ldc );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int cgemv_( char* trans, int* m, int* n, FloatComplex* alpha, FloatComplex* a, int* lda, FloatComplex* x, int* incx, FloatComplex* beta, FloatComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int cgetrf_( int* m, int* n, FloatComplex* a, int* lda, int* ipiv, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int cgetri_( int* n, FloatComplex* a, int* lda, int* ipiv, FloatComplex* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int cgetrs_( char* trans, int* n, int* nrhs, FloatComplex* a, int* lda, int* ipiv, FloatComplex* b, int* ldb, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int clatdf_( int* ijob, int* n, FloatComplex* z, int* ldz, FloatComplex* rhs, float* rdsum, float* rdscal, int* ipiv, int* jpiv );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int cscal_( int* n, FloatComplex* alpha, FloatComplex* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int csscal_( int* n, float* alpha, FloatComplex* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int ctgsy2_( char* trans, int* ijob, int* m, int* n, FloatComplex* a, int* lda, FloatComplex* b, int* ldb, FloatComplex* c, int* ldc, FloatComplex* d, int* ldd, FloatComplex* e, int* lde, FloatComplex* f, int* ldf, float* scale, float* rdsum, float* rdscal, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int ctrsm_( char* side, char* uplo, char* transa, char* diag, int* m, int* n, FloatComplex* alpha, FloatComplex* a, int* lda, FloatComplex* b, int* ldb );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern double dasum_( int* n, double* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int daxpy_( int* n, double* alpha, double* x, int* incx, double* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int daxpby_( int* n, double* alpha, double* x, int* incx, double* beta, double* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dcopy_( int* n, double* x, int* incx, double* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern double ddot_( int* n, double* x, int* incx, double* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgecon_( char* norm, int* n, double* a, int* lda, double* anorm, double* rcond, double* work, int* iwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgels_( char* trans, int* m, int* n, int* nrhs, double* a, int* lda, double* b, int* ldb, double* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgelsd_( int* m, int* n, int* nrhs, double* a, int* lda, double* b, int* ldb, double* s, double* rcond, int* rank, double* work, int* lwork, int* iwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgelss_( int* m, int* n, int* nrhs, double* a, int* lda, double* b, int* ldb, double* s, double* rcond, int* rank, double* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgelsx_( int* m, int* n, int* nrhs, double* a, int* lda, double* b, int* ldb, int* jpvt, double* rcond, int* rank, double* work, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgelsy_( int* m, int* n, int* nrhs, double* a, int* lda, double* b, int* ldb, int* jpvt, double* rcond, int* rank, double* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgemm_( char* transa, char* transb, int* m, int* n, int* k, double* alpha, double* a, int* lda, double* b, int* ldb, double* beta, double* c, int* ldc );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgemv_( char* trans, int* m, int* n, double* alpha, double* a, int* lda, double* x, int* incx, double* beta, double* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgeqrf_( int* m, int* n, double* a, int* lda, double* tau, double* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgesv_( int* n, int* nrhs, double* a, int* lda, int* ipvt, double* b, int* ldb, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgesvd_( char* jobu, char* jobvt, int* m, int* n, double* a, int* lda, double* s, double* u, int* ldu, double* vt, int* ldvt, double* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgesvx_( char* fact, char* trans, int* n, int* nrhs, double* a, int* lda, double* af, int* ldaf, int* ipiv, char* equed, double* r, double* c, double* b, int* ldb, double* x, int* ldx, double* rcond, double* ferr, double* berr, double* work, int* iwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgetrf_( int* m, int* n, double* a, int* lda, int* ipiv, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgetri_( int* n, double* a, int* lda, int* ipiv, double* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgetrs_( char* trans, int* n, int* nrhs, double* a, int* lda, int* ipiv, double* b, int* ldb, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgtsv_( int* n, int* nrhs, double* dl, double* d, double* du, double* b, int* ldb, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dgtsvx_( char* fact, char* trans, int* n, int* nrhs, double* dl, double* d, double* du, double* dlf, double* df, double* duf, double* du2, int* ipiv, double* b, int* ldb, double* x, int* ldx, double* rcond, double* ferr, double* berr, double* work, int* iwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern double dlange_( char* norm, int* m, int* n, double* a, int* lda, double* work );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern float slange_( char* norm, int* m, int* n, float* a, int* lda, float* work );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern float clange_( char* norm, int* m, int* n, FloatComplex* a, int* lda, float* work );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern double zlange_( char* norm, int* m, int* n, DoubleComplex* a, int* lda, double* work );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dlatdf_( int* ijob, int* n, double* z, int* ldz, double* rhs, double* rdsum, double* rdscal, int* ipiv, int* jpiv );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern double dnrm2_( int* n, double* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern float snrm2_( int* n, float* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dormqr_( char* side, char* trans, int* m, int* n, int* k, double* a, int* lda, double* tau, double* c, int* ldc, double* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dscal_( int* n, double* alpha, double* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dtgsy2_( char* trans, int* ijob, int* m, int* n, double* a, int* lda, double* b, int* ldb, double* c, int* ldc, double* d, int* ldd, double* e, int* lde, double* f, int* ldf, double* scale, double* rdsum, double* rdscal, int* iwork, int* pq, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int dtrsm_( char* side, char* uplo, char* transa, char* diag, int* m, int* n, double* alpha, double* a, int* lda, double* b, int* ldb );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern double dzasum_( int* n, DoubleComplex* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern float scnrm2_( int* n, FloatComplex* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern double dznrm2_( int* n, DoubleComplex* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int icamax_( int* n, FloatComplex* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int idamax_( int* n, double* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int isamax_( int* n, float* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int izamax_( int* n, DoubleComplex* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern float sasum_( int* n, float* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int saxpy_( int* n, float* alpha, float* x, int* incx, float* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int saxpby_( int* n, float* alpha, float* x, int* incx, float* beta, float* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern float scasum_( int* n, FloatComplex* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int scopy_( int* n, float* x, int* incx, float* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern float sdot_( int* n, float* x, int* incx, float* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int sgecon_( char* norm, int* n, float* a, int* lda, float* anorm, float* rcond, float* work, int* iwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int sgelsy_( int* m, int* n, int* nrhs, float* a, int* lda, float* b, int* ldb, int* jpvt, float* rcond, int* rank, float* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int sgemm_( char* transa, char* transb, int* m, int* n, int* k, float* alpha, float* a, int* lda, float* b, int* ldb, float* beta, float* c, int* ldc );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int sgemv_( char* trans, int* m, int* n, float* alpha, float* a, int* lda, float* x, int* incx, float* beta, float* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int sgetrf_( int* m, int* n, float* a, int* lda, int* ipiv, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int sgetri_( int* n, float* a, int* lda, int* ipiv, float* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int sgetrs_( char* trans, int* n, int* nrhs, float* a, int* lda, int* ipiv, float* b, int* ldb, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int slatdf_( int* ijob, int* n, float* z, int* ldz, float* rhs, float* rdsum, float* rdscal, int* ipiv, int* jpiv );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int sscal_( int* n, float* alpha, float* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int stgsy2_( char* trans, int* ijob, int* m, int* n, float* a, int* lda, float* b, int* ldb, float* c, int* ldc, float* d, int* ldd, float* e, int* lde, float* f, int* ldf, float* scale, float* rdsum, float* rdscal, int* iwork, int* pq, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int strsm_( char* side, char* uplo, char* transa, char* diag, int* m, int* n, float* alpha, float* a, int* lda, float* b, int* ldb );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zaxpy_( int* n, DoubleComplex* alpha, DoubleComplex* x, int* incx, DoubleComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zaxpby_( int* n, DoubleComplex* alpha, DoubleComplex* x, int* incx, DoubleComplex* beta, DoubleComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zcopy_( int* n, DoubleComplex* x, int* incx, DoubleComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void zdotc_( DoubleComplex* __retval, int* n, DoubleComplex* x, int* incx, DoubleComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void zdotu_( DoubleComplex* __retval, int* n, DoubleComplex* x, int* incx, DoubleComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zdscal_( int* n, double* alpha, DoubleComplex* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zgecon_( char* norm, int* n, DoubleComplex* a, int* lda, double* anorm, double* rcond, DoubleComplex* work, double* rwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zgelsy_( int* m, int* n, int* nrhs, DoubleComplex* a, int* lda, DoubleComplex* b, int* ldb, int* jpvt, double* rcond, int* rank, DoubleComplex* work, int* lwork, double* rwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zgemm_( char* transa, char* transb, int* m, int* n, int* k, DoubleComplex* alpha, DoubleComplex* a, int* lda, DoubleComplex* b, int* ldb, DoubleComplex* beta, DoubleComplex* c, int* ldc );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zgemv_( char* trans, int* m, int* n, DoubleComplex* alpha, DoubleComplex* a, int* lda, DoubleComplex* x, int* incx, DoubleComplex* beta, DoubleComplex* y, int* incy );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zgetrf_( int* m, int* n, DoubleComplex* a, int* lda, int* ipiv, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zgetri_( int* n, DoubleComplex* a, int* lda, int* ipiv, DoubleComplex* work, int* lwork, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zgetrs_( char* trans, int* n, int* nrhs, DoubleComplex* a, int* lda, int* ipiv, DoubleComplex* b, int* ldb, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zlatdf_( int* ijob, int* n, DoubleComplex* z, int* ldz, DoubleComplex* rhs, double* rdsum, double* rdscal, int* ipiv, int* jpiv );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int zscal_( int* n, DoubleComplex* alpha, DoubleComplex* x, int* incx );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int ztgsy2_( char* trans, int* ijob, int* m, int* n, DoubleComplex* a, int* lda, DoubleComplex* b, int* ldb, DoubleComplex* c, int* ldc, DoubleComplex* d, int* ldd, DoubleComplex* e, int* lde, DoubleComplex* f, int* ldf, double* scale, double* rdsum, double* rdscal, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int ztrsm_( char* side, char* uplo, char* transa, char* diag, int* m, int* n, DoubleComplex* alpha, DoubleComplex* a, int* lda, DoubleComplex* b, int* ldb );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void dposv_( char* uplo, int* n, int* nrhs, double* a, int* lda, double* b, int* ldb, int* info );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vddiv( int* n, double* a, double* b, double* y );
    /// <summary>
    /// The random-number routines work in a fixed order: a stream is created with a generator type
    /// and a seed, filled from by a distribution routine, and then deleted. UniformRandomNumbers is
    /// the wrapper that keeps this order.
    /// </summary>
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int vslNewStream( IntPtr* stream, int brng, uint seed );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int vdRngUniform( int method, void* stream, int n, double* r, double a, double b );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int vdRngGaussian( int method, void* stream, int n, double* r, double a, double sigma );
    [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern int vslDeleteStream( IntPtr* stream );

    public DotNetBlas() : base() { /* empty */ }

    /// <summary>
    /// SafeDivide uses this value in place of any divisor that compares equal to zero, so a zero
    /// divisor gives a large finite quotient instead of an infinity or a NaN.
    /// </summary>
    private static double eps = 1.0e-09;

    /// <summary>
    /// Asks the native library to release the memory buffers it keeps between calls. Nothing
    /// managed is touched.
    /// </summary>
    public void MklFreeBuffers()
    {
      mkl_free_buffers();
    }

    /// <summary>
    /// Builds a display string from the native version struct in the form "major.minor Update n;
    /// Build s". Of the string fields, only the build string is read.
    /// </summary>
    public unsafe string MKLGetVersion()
    {
      MklVersion v = MKL_Get_Version();
      // The native side owns this string, so PtrToStringAnsi copies it into a managed string
      // rather than taking it over.
      string build = Marshal.PtrToStringAnsi( new IntPtr( v.BuildString ) );
      return string.Format( "{0}.{1} Update {2}; Build {3}",
        v.MajorVersion, v.MinorVersion, v.UpdateVersion, build );
    }

    /// <summary>
    /// The native call expects a pointer, so the address of the by-value parameter is passed. A
    /// parameter is a stack variable, so it needs no fixed statement.
    /// </summary>
    public unsafe void MklSetNumThreads( int i )
    {
      mkl_set_num_threads( &i );
    }

    /// <summary>
    /// Passes the mode value by address, the same way MklSetNumThreads passes its count.
    /// </summary>
    public unsafe void MklSetCbwr( int i )
    {
      mkl_cbwr_set( &i );
    }

    /// <summary>
    /// The block-level multiply overload is reached only when all three matrices use compact
    /// column-major storage. It gets unit alpha and zero beta, so the previous contents of c take
    /// no part in the product.
    /// </summary>
    public void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      DoubleMatrix a, DoubleMatrix b, DoubleMatrix c )
    {
      // Compactness must hold for a, b and c together. If any one is strided, all three go through
      // the managed fallback.
      if( a.IsCompactStride && b.IsCompactStride && c.IsCompactStride )
      {
        double alpha = 1.0, beta = 0;
        GeneralMatrixMultiply( transa, transb, m, n, k, alpha, a.DataBlock, b.DataBlock,
          beta, c.DataBlock );
      }
      else
      {
        // Strided or sub-matrix views cannot be handed over as one contiguous block, so
        // SimpleMatrixMultiply handles every other layout with the same transpose flags.
        SimpleMatrixMultiply( a, b, c, transa, transb );
      }
    }

    public void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      DoubleComplexMatrix a, DoubleComplexMatrix b, DoubleComplexMatrix c )
    {
      if( a.IsCompactStride && b.IsCompactStride && c.IsCompactStride )
      {
        // The literals are converted implicitly to DoubleComplex, giving alpha 1+0i and beta 0+0i,
        // the same scaling as the real overload.
        DoubleComplex alpha = 1.0, beta = 0;
        GeneralMatrixMultiply( transa, transb, m, n, k, alpha, a.DataBlock, b.DataBlock,
          beta, c.DataBlock );
      }
      else
      {
        SimpleMatrixMultiply( a, b, c, transa, transb );
      }
    }
    public void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      FloatComplexMatrix a, FloatComplexMatrix b, FloatComplexMatrix c )
    {
      if( a.IsCompactStride && b.IsCompactStride && c.IsCompactStride )
      {
        FloatComplex alpha = 1.0f, beta = 0;
        GeneralMatrixMultiply( transa, transb, m, n, k, alpha, a.DataBlock, b.DataBlock,
          beta, c.DataBlock );
      }
      else
      {
        SimpleMatrixMultiply( a, b, c, transa, transb );
      }
    }

    public void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      FloatMatrix a, FloatMatrix b, FloatMatrix c )
    {
      if( a.IsCompactStride && b.IsCompactStride && c.IsCompactStride )
      {
        float alpha = 1.0f, beta = 0;
        GeneralMatrixMultiply( transa, transb, m, n, k, alpha, a.DataBlock, b.DataBlock,
          beta, c.DataBlock );
      }
      else
      {
        SimpleMatrixMultiply( a, b, c, transa, transb );
      }
    }

    /// <summary>
    /// Fills the whole deviants array with values from the native uniform generator over min to
    /// max. A new stream is created from the seed on each call, so equal seeds and bounds give
    /// equal output.
    /// </summary>
    public unsafe void UniformRandomNumbers( int seed, double min, double max,
      double[] deviants )
    {
      IntPtr stream = new IntPtr();
      // This generator type code is passed to the native library as it stands.
      const int rngType = 0x00200000;
      if( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslNewStream" );
      // The unchecked cast keeps the bit pattern of a negative seed, so -1 becomes 4294967295
      // instead of throwing. Every int seed therefore maps to a distinct uint.
      int errCode = vslNewStream( &stream, rngType, unchecked((uint)seed) );
      const int VSL_RNG_METHOD_UNIFORM_STD = 0x0;
      // The array is pinned only while the native routine writes deviants.Length values into it.
      // The stream itself lives in unmanaged memory and needs no pinning.
      fixed( double* rnd = deviants )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngUniform" );
        errCode = vdRngUniform( VSL_RNG_METHOD_UNIFORM_STD, stream.ToPointer(),
          deviants.Length, rnd, min, max );
      }
      if( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslDeleteStream" );
      // The stream is deleted after generation has finished. It is passed by address because the
      // native routine takes a pointer to the stream handle.
      errCode = vslDeleteStream( &stream );
    }

    // FloatDataBlock Vector functions

    public unsafe void axpy( int n, float a, FloatDataBlock x, int incx,
      FloatDataBlock y, int incy )
    {
      // Each vector is adjusted with its own stride, so x and y may run in opposite directions.
      // For example, with n 3 and incy -1, y starts two elements below y.Offset.
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed( float* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: saxpy" );
        // The update is y = a*x + y, done in place in y.Data. x is only read.
        saxpy_( &n, &a, xPtr, &incx, yPtr, &incy );
      }
    }

    /// <summary>
    /// Scales every stride-th element of x in place by a. Unlike Multiply, this method returns
    /// early when there is nothing to scale.
    /// </summary>
    public unsafe void Scale( int n, float a, FloatDataBlock x, int incx )
    {
      // Returning here also avoids pinning an index worked out from n - 1. With n 0 and a negative
      // stride, that index would lie past Offset.
      if( n < 1 )
        return;

      int offset = AdjustVectorOffset( n, incx, x.Offset );
      fixed( float* xPtr = &x.Data[offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sscal" );
        sscal_( &n, &a, xPtr, &incx );
      }
    }

    /// <summary>
    /// Returns the 0-based logical index of the element with the largest absolute value, where
    /// logical index 0 is the element at x.Offset. The native routine is always given a positive
    /// stride. A negative stride is then mapped back to logical order by the code below.
    /// </summary>
    public unsafe int amax( int n, FloatDataBlock x, int incx )
    {
      int offset = AdjustVectorOffset( n, incx, x.Offset );
      int pos;
      // Find max value
      fixed( float* xPtr = &x.Data[offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: isamax" );
        // The search is made over the same memory with a positive stride, starting from the lowest
        // address. The position found is therefore counted from the low end, not from x.Offset.
        int absIncx = incx < 0 ? incx * -1 : incx;
        pos = isamax_( &n, xPtr, &absIncx );
      }

      // Return first value if "forward" strides 
      if( incx > 0 )
        return pos - 1;
      else
      {
        // With a negative stride, the position found counts from the lowest address, while logical
        // order starts at x.Offset and moves down. The first logical occurrence of the found value
        // therefore has to be looked up again.
        pos = pos - 1;

        // Other wise search backwards through the vector for first equal value
        incx *= -1;
        // Walks from x.Offset down toward the low end and returns the logical index of the first
        // exact match with the found element. For example, with n 3, stride -1, x.Offset 5 and the
        // match at Data[4], the result is (5-4)/1 = 1.
        for( int i = x.Offset; i > offset; i -= incx )
          if( x.Data[i] == x.Data[( pos * incx ) + offset] )
            return ( x.Offset - i ) / incx;

        // The walk stops before the lowest-address element, so the only case left is a position of
        // 0. That element is logical index n - 1.
        return n - pos - 1;
      }
    }

    /// <summary>
    /// Returns the index of the element with the largest modulus. It compares squared moduli, which
    /// give the same order without taking a square root. A strict comparison keeps the earliest of
    /// equal values. Because max starts at 0, an all-zero vector or a length of 0 gives index 0.
    /// </summary>
    public unsafe int amaxL2( int length, FloatComplexDataBlock b, int stride )
    {
      double max = 0, val;
      int ind = 0;
      fixed( FloatComplex* bPtr = &b.Data[b.Offset] )
      {
        // A complex value is stored as a real part followed by an imaginary part. Seen as a float
        // array, element i therefore sits at 2*i*stride, with its imaginary part one float later.
        float* ptr = (float*)bPtr;

        int inx;
        for( int i = 0; i < length; i++ )
        {
          inx = 2 * i * stride;
          val = ptr[inx] * ptr[inx] + ptr[inx + 1] * ptr[inx + 1];
          if( val > max )
          {
            max = val;
            ind = i;
          }
        }
      }
      return ind;
    }

    /// <summary>
    /// The adjusted pointer and the signed stride both go to the native routine, and its 1-based
    /// answer is shifted down by one.
    /// </summary>
    public unsafe int amin( int n, FloatDataBlock x, int incx )
    {
      int offset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( float* xPtr = &x.Data[offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: isamin" );
        return isamin_( &n, xPtr, &incx ) - 1;
      }
    }

    /// <summary>
    /// Returns the sum of the absolute values of n strided elements, computed natively after the
    /// usual negative-stride adjustment.
    /// </summary>
    public unsafe float asum( int n, FloatDataBlock x, int incx )
    {
      int offset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( float* xPtr = &x.Data[offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sasum" );
        return sasum_( &n, xPtr, &incx );
      }
    }

    /// <summary>
    /// Adds x into y in place, element by element, as a saxpy with alpha fixed at 1.
    /// </summary>
    public unsafe void Add( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed( float* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
      {
        float alpha = 1.0f;
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: saxpy" );
        // y = alpha * x + y
        saxpy_( &n, &alpha, xPtr, &incx, yPtr, &incy );
      }
    }

    /// <summary>
    /// The arguments are swapped relative to Add, so the result is written into x and y is left
    /// unchanged.
    /// </summary>
    public unsafe void Subtract( int n, FloatDataBlock x, int incx, FloatDataBlock y,
      int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed( float* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
      {
        float alpha = -1.0f;
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: saxpy" );
        // x = alpha * y + x (or equivalently x = x - y)
        saxpy_( &n, &alpha, yPtr, &incy, xPtr, &incx );
      }
    }

    /// <summary>
    /// Negation is scaling by -1, so the in-place form reuses Multiply with its native scal call.
    /// </summary>
    public void Negate( int n, FloatDataBlock x, int incx )
    {
      Multiply( n, -1f, x, incx );
    }

    public void Negate( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
    {
      Multiply( n, -1f, x, incx, y, incy );
    }

    /// <summary>
    /// Adds 1 to n elements in place. The pointer starts at x.Offset and moves by the raw stride,
    /// so a negative stride walks toward lower addresses from Offset, with no AdjustVectorOffset
    /// step.
    /// </summary>
    public unsafe void Increment( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float* ptr = xPtr;
        for( int i = 0; i < n; i++ )
        {
          *ptr = *ptr + 1;
          ptr += stride;
        }
      }
    }

    public unsafe void Decrement( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float* ptr = xPtr;
        for( int i = 0; i < n; i++ )
        {
          *ptr = *ptr - 1;
          ptr += stride;
        }
      }
    }

    public unsafe void Multiply( int n, float s, FloatDataBlock x, int incx )
    {
      int offset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( float* xPtr = &x.Data[offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sscal" );
        sscal_( &n, &s, xPtr, &incx );
      }
    }

    /// <summary>
    /// Sums n elements starting from 0, so n of 0 gives 0. The sum is kept in float, so long
    /// vectors add up rounding error.
    /// </summary>
    public unsafe float Sum( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float sum = 0.0f;
        float* ptr = xPtr;
        for( int i = 0; i < n; i++ )
        {
          sum = sum + *ptr;
          ptr += stride;
        }
        return sum;
      }
    }

    /// <summary>
    /// Returns the 0-based position of the largest element, and the earliest one when several are
    /// equal. The first element is read before the loop, so even n of 0 reads Data[Offset] and
    /// gives 0.
    /// </summary>
    public unsafe int MaxIndex( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        int pos = 0;
        float val = *xPtr;

        float* ptr = xPtr;
        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          // Any comparison with NaN is false. A NaN is therefore never chosen, and a NaN in the
          // first element stays as val, so the result is then 0.
          if( *ptr > val )
          {
            pos = i;
            val = *ptr;
          }
        }
        return pos;
      }
    }

    /// <summary>
    /// Same walk as MaxIndex, but returns the value instead of the position. A NaN first element is
    /// returned unchanged.
    /// </summary>
    public unsafe float MaxValue( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float val = *xPtr;

        float* ptr = xPtr;
        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( *ptr > val )
          {
            val = *ptr;
          }
        }
        return val;
      }
    }

    /// <summary>
    /// Mirror of MaxIndex using a strict less-than, so ties resolve to the earliest position.
    /// </summary>
    public unsafe int MinIndex( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        int pos = 0;
        float val = *xPtr;

        float* ptr = xPtr;
        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( *ptr < val )
          {
            pos = i;
            val = *ptr;
          }
        }
        return pos;
      }
    }

    public unsafe float MinValue( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float val = *xPtr;

        float* ptr = xPtr;
        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( *ptr < val )
          {
            val = *ptr;
          }
        }
        return val;
      }
    }

    /// <summary>
    /// Finds the position of the largest element that is not NaN. The search starts from -1 and the
    /// smallest float, so the result is -1 when n is 0 or every element is NaN.
    /// </summary>
    public unsafe int NaNMaxIndex( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        int pos = -1;
        float val = float.MinValue;

        float* ptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          // The float is widened to double for the NaN test. Widening keeps NaN, so this gives the
          // same answer as float.IsNaN.
          if( !double.IsNaN( *ptr ) )
          {
            if( *ptr > val )
            {
              pos = i;
              val = *ptr;
            }
          }
          ptr += stride;
        }
        return pos;
      }
    }

    /// <summary>
    /// Starts from the first element even if it is NaN. The first later element that is not NaN
    /// then replaces it, so NaN comes back only when every element is NaN.
    /// </summary>
    public unsafe float NaNMaxValue( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float val = *xPtr;

        float* ptr = xPtr;

        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( !double.IsNaN( *ptr ) )
          {
            // The IsNaN(val) test lets a real value displace a NaN seed. Without it, the seed
            // would stay, since comparisons with NaN are false.
            if( double.IsNaN( val ) || *ptr > val )
              val = *ptr;
          }
        }
        return val;
      }
    }

    /// <summary>
    /// Same as NaNMaxIndex, but the search starts from float.MaxValue and keeps the smallest
    /// element that is not NaN, or returns -1 if there is none.
    /// </summary>
    public unsafe int NaNMinIndex( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        int pos = -1;
        float* ptr = xPtr;
        float val = float.MaxValue;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *ptr ) )
          {
            if( *ptr < val )
            {
              pos = i;
              val = *ptr;
            }
          }
          ptr += stride;
        }
        return pos;
      }
    }

    /// <summary>
    /// Same NaN seeding rule as NaNMaxValue, but keeping the smallest value.
    /// </summary>
    public unsafe float NaNMinValue( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float val = *xPtr;

        float* ptr = xPtr;

        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( !double.IsNaN( *ptr ) )
          {
            if( double.IsNaN( val ) || *ptr < val )
              val = *ptr;
          }
        }
        return val;
      }
    }

    /// <summary>
    /// Multiplies n elements, starting from the first element rather than 1. n of 0 or 1 both
    /// return Data[Offset].
    /// </summary>
    public unsafe float Product( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float prod = *xPtr;

        float* ptr = xPtr;

        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          prod *= *ptr;
        }
        return prod;
      }
    }

    /// <summary>
    /// Despite the name, the result is the sum of squared deviations from the mean, not a plain sum
    /// of squares. The private pointer helper at the end computes it. For 1, 2, 3 it is 2.
    /// </summary>
    public unsafe float SumOfSquares( int n, FloatDataBlock x, int stride )
    {
      float res;
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        res = SumOfSquares( n, xPtr, stride );
      }
      return res;
    }

    /// <summary>
    /// Population variance: the sum of squared deviations divided by n, not by n - 1. For 1, 2, 3
    /// that is 2/3. n of 0 gives 0/0, which is NaN.
    /// </summary>
    public float Variance( int n, FloatDataBlock x, int stride )
    {
      return SumOfSquares( n, x, stride ) / n;
    }

    /// <summary>
    /// Counts the elements that are not NaN, stepping from Offset by the stride.
    /// </summary>
    public unsafe int NaNCount( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        int count = 0;
        float* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *xptr ) )
          {
            count++;
          }
          xptr += stride;
        }
        return count;
      }
    }

    public unsafe float NaNSum( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float sum = 0.0f;
        float* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *xptr ) )
          {
            sum += *xptr;
          }
          xptr += stride;
        }
        return sum;
      }
    }

    /// <summary>
    /// Averages only the elements that are not NaN. If all of them are NaN, count is 0 and the
    /// float division 0/0 gives NaN.
    /// </summary>
    public unsafe float NaNMean( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float sum = 0.0f;
        int count = 0;
        float* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *xptr ) )
          {
            sum += *xptr;
            count++;
          }
          xptr += stride;
        }
        return sum / count;
      }
    }

    /// <summary>
    /// Sum of squared deviations from the mean of the elements that are not NaN, by the one-pass
    /// formula sumSq - sum²/count. For 2, NaN, 4 that is 20 - 36/2 = 2.
    /// </summary>
    public unsafe float NaNSumOfSquares( int n, FloatDataBlock x, int stride )
    {
      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        // The sums are kept in double even for float input, which reduces the cancellation in the
        // subtraction below. There is no all-equal shortcut or two-pass fallback here, unlike the
        // private helper.
        double sumSq = 0;
        double sum = 0;
        int count = 0;
        float* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          if( !float.IsNaN( *xptr ) )
          {
            sum += *xptr;
            sumSq += ( *xptr ) * ( *xptr );
            count++;
          }
          xptr += stride;
        }
        return (float)( sumSq - ( ( sum * sum ) / count ) );
      }
    }

    /// <summary>
    /// Two passes: NaNMean first, then the mean squared deviation over the same elements that are
    /// not NaN. This is again a population variance, divided by the count of elements that are not
    /// NaN.
    /// </summary>
    public unsafe float NaNVariance( int n, FloatDataBlock x, int stride )
    {
      float m = NaNMean( n, x, stride );

      fixed( float* xPtr = &x.Data[x.Offset] )
      {
        float s = 0.0f;
        float v = 0.0f;
        float* xptr = xPtr;
        int count = 0;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *xptr ) )
          {
            v = *xptr - m;
            s += v * v;
            count++;
          }
          xptr += stride;
        }
        return s / count;
      }
    }

    // DataBlock Vector functions

    public unsafe void Scale( int n, double a, DoubleDataBlock x, int incx )
    {
      if( n < 1 )
        return;

      int offset = AdjustVectorOffset( n, incx, x.Offset );
      fixed( double* xPtr = &x.Data[offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dscal" );
        dscal_( &n, &a, xPtr, &incx );
      }
    }

    /// <summary>
    /// Real dot product of x and y by the native routine. Both strides may be negative and are
    /// adjusted on their own.
    /// </summary>
    public unsafe double dot( int n, DoubleDataBlock x, int incx, DoubleDataBlock y,
      int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed( double* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: ddot" );
        return ddot_( &n, xPtr, &incx, yPtr, &incy );
      }
    }

    /// <summary>
    /// Same mapping as the float amax. The native search uses the absolute stride, and a negative
    /// stride is then translated back to logical order.
    /// </summary>
    public unsafe int amax( int n, DoubleDataBlock x, int incx )
    {
      int offset = AdjustVectorOffset( n, incx, x.Offset );
      int pos;

      // Find max value
      fixed( double* xPtr = &x.Data[offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: idamax" );
        int absIncx = incx < 0 ? incx * -1 : incx;
        pos = idamax_( &n, xPtr, &absIncx );
      }
      // Return first value if "forward" strides 
      if( incx > 0 )
        return pos - 1;
      else
      {
        pos = pos - 1;

        // Other wise search backwards through the vector for first equal value
        incx *= -1;
        // The walk goes from x.Offset down to the lowest address and returns the first logical
        // element equal to the one the native search found.
        for( int i = x.Offset; i > offset; i -= incx )
          if( x.Data[i] == x.Data[( pos * incx ) + offset] )
            return ( ( x.Offset - i ) / incx );

        return n - pos - 1;
      }
    }

    /// <summary>
    /// Searches a plain array from index 0 with unit stride. Because &amp;x[0] is evaluated, an
    /// empty array throws IndexOutOfRangeException before the native call.
    /// </summary>
    public unsafe int amax( int n, float[] x )
    {
      int incx = 1;
      fixed( float* xPtr = &x[0] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: isamax" );
        return isamax_( &n, xPtr, &incx ) - 1;
      }
    }

    public unsafe int amax( int n, double[] x )
    {
      int incx = 1;
      fixed( double* xPtr = &x[0] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: idamax" );
        return idamax_( &n, xPtr, &incx ) - 1;
      }
    }

    public unsafe int amin( int n, DoubleDataBlock x, int incx )
    {
      int offset = AdjustVectorOffset( n, incx, x.Offset );
      fixed( double* xPtr = &x.Data[offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: idamin" );
        return idamin_( &n, xPtr, &incx ) - 1;
      }
    }

    public unsafe int amin( int n, float[] x )
    {
      int incx = 1;
      fixed( float* xPtr = &x[0] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: isamin" );
        return isamin_( &n, xPtr, &incx ) - 1;
      }
    }

    public unsafe int amin( int n, double[] x )
    {
      int incx = 1;
      fixed( double* xPtr = &x[0] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: idamin" );
        return idamin_( &n, xPtr, &incx ) - 1;
      }
    }

    public unsafe double asum( int n, DoubleDataBlock x, int incx )
    {
      int offset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( double* xPtr = &x.Data[offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dasum" );
        return dasum_( &n, xPtr, &incx );
      }
    }

    public unsafe float asum( int n, float[] x )
    {
      int incx = 1;
      fixed( float* xPtr = &x[0] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sasum" );
        return sasum_( &n, xPtr, &incx );
      }
    }

    public unsafe double asum( int n, double[] x )
    {
      int incx = 1;
      fixed( double* xPtr = &x[0] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dasum" );
        return dasum_( &n, xPtr, &incx );
      }
    }

    /// <summary>
    /// Euclidean norm of the first n array elements with unit stride. Pinning the array itself, not
    /// &amp;x[0], gives a null pointer for an empty array instead of throwing.
    /// </summary>
    public unsafe double nrm2( int n, double[] x )
    {
      fixed( double* xPtr = x )
      {
        int incx = 1;
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dnrm2" );
        return dnrm2_( &n, xPtr, &incx );
      }
    }

    public unsafe float nrm2( int n, float[] x )
    {
      fixed( float* xPtr = x )
      {
        int incx = 1;
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dnrm2" );
        return snrm2_( &n, xPtr, &incx );
      }
    }

    /// <summary>
    /// Negation through Multiply with -1.0, done in place by the native dscal.
    /// </summary>
    public void Negate( int n, DoubleDataBlock x, int incx )
    {
      Multiply( n, -1.0, x, incx );
    }

    public void Negate( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
    {
      Multiply( n, -1.0, x, incx, y, incy );
    }

    /// <summary>
    /// Double version of the float Increment: raw stride from Offset, no negative-stride
    /// adjustment.
    /// </summary>
    public unsafe void Increment( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double* ptr = xPtr;
        for( int i = 0; i < n; i++ )
        {
          *ptr = *ptr + 1;
          ptr += stride;
        }
      }
    }

    public unsafe void Decrement( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double* ptr = xPtr;
        for( int i = 0; i < n; i++ )
        {
          *ptr = *ptr - 1;
          ptr += stride;
        }
      }
    }

    public unsafe void Multiply( int n, double s, DoubleDataBlock x, int incx )
    {
      int offset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( double* xPtr = &x.Data[offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dscal" );
        dscal_( &n, &s, xPtr, &incx );
      }
    }

    /// <summary>
    /// Starts at 0.0, so n of 0 gives 0.0. Unlike the complex Sum, it does not read the first
    /// element before the loop.
    /// </summary>
    public unsafe double Sum( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double* ptr = xPtr;
        double sum = 0.0;
        for( int i = 0; i < n; i++ )
        {
          sum = sum + *ptr;
          ptr += stride;
        }
        return sum;
      }
    }

    /// <summary>
    /// Same earliest-wins, NaN-blind search as the float MaxIndex, using doubles.
    /// </summary>
    public unsafe int MaxIndex( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        int pos = 0;
        double val = *xPtr;

        double* ptr = xPtr;
        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( *ptr > val )
          {
            pos = i;
            val = *ptr;
          }
        }
        return pos;
      }
    }

    public unsafe double MaxValue( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double val = *xPtr;

        double* ptr = xPtr;
        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( *ptr > val )
          {
            val = *ptr;
          }
        }
        return val;
      }
    }

    public unsafe int MinIndex( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        int pos = 0;
        double val = *xPtr;

        double* ptr = xPtr;
        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( *ptr < val )
          {
            pos = i;
            val = *ptr;
          }
        }
        return pos;
      }
    }

    public unsafe double MinValue( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double val = *xPtr;

        double* ptr = xPtr;
        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( *ptr < val )
          {
            val = *ptr;
          }
        }
        return val;
      }
    }

    /// <summary>
    /// Returns -1 when no element is a number that is not NaN. Otherwise it returns the first
    /// position holding the largest such value.
    /// </summary>
    public unsafe int NaNMaxIndex( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        int pos = -1;
        double val = double.MinValue;

        double* ptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *ptr ) )
          {
            if( *ptr > val )
            {
              pos = i;
              val = *ptr;
            }
          }
          ptr += stride;
        }
        return pos;
      }
    }

    public unsafe double NaNMaxValue( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double val = *xPtr;

        double* ptr = xPtr;

        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( !double.IsNaN( *ptr ) )
          {
            if( double.IsNaN( val ) || *ptr > val )
              val = *ptr;
          }
        }
        return val;
      }
    }

    public unsafe int NaNMinIndex( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        int pos = -1;
        double val = double.MaxValue;

        double* ptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *ptr ) )
          {
            if( *ptr < val )
            {
              pos = i;
              val = *ptr;
            }
          }
          ptr += stride;
        }
        return pos;
      }
    }

    public unsafe double NaNMinValue( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double val = *xPtr;

        double* ptr = xPtr;

        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          if( !double.IsNaN( *ptr ) )
          {
            if( double.IsNaN( val ) || *ptr < val )
              val = *ptr;
          }
        }
        return val;
      }
    }

    public unsafe double Product( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double prod = *xPtr;

        double* ptr = xPtr;

        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          prod *= *ptr;
        }
        return prod;
      }
    }

    /// <summary>
    /// Pins the block and hands it to the double pointer helper, which returns the sum of squared
    /// deviations from the mean.
    /// </summary>
    public unsafe double SumOfSquares( int n, DoubleDataBlock x, int stride )
    {
      double res;
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        res = SumOfSquares( n, xPtr, stride );
      }
      return res;
    }

    /// <summary>
    /// Population variance. For 2, 4, 6 the deviation sum is 8, so the result is 8/3.
    /// </summary>
    public double Variance( int n, DoubleDataBlock x, int stride )
    {
      return SumOfSquares( n, x, stride ) / n;
    }

    /// <summary>
    /// Counts the elements that are not NaN. NaNMean and NaNVariance use the same filter for their
    /// counts.
    /// </summary>
    public unsafe int NaNCount( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        int count = 0;
        double* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *xptr ) )
          {
            count++;
          }
          xptr += stride;
        }
        return count;
      }
    }

    public unsafe double NaNSum( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double sum = 0.0;
        double* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *xptr ) )
          {
            sum += *xptr;
          }
          xptr += stride;
        }
        return sum;
      }
    }

    /// <summary>
    /// Mean of the elements that are not NaN. With no such element, 0.0/0 gives NaN.
    /// </summary>
    public unsafe double NaNMean( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double sum = 0.0;
        int count = 0;
        double* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *xptr ) )
          {
            sum += *xptr;
            count++;
          }
          xptr += stride;
        }
        return sum / count;
      }
    }

    /// <summary>
    /// One-pass deviation sum over the elements that are not NaN. A count of 0 leads to 0/0 and a
    /// NaN result.
    /// </summary>
    public unsafe double NaNSumOfSquares( int n, DoubleDataBlock x, int stride )
    {
      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double sumSq = 0;
        double sum = 0;
        int count = 0;
        double* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *xptr ) )
          {
            sum += *xptr;
            sumSq += ( *xptr ) * ( *xptr );
            count++;
          }
          xptr += stride;
        }
        return sumSq - ( ( sum * sum ) / count );
      }
    }

    /// <summary>
    /// The mean is computed first in its own pass, because each squared deviation needs it before
    /// it can be accumulated.
    /// </summary>
    public unsafe double NaNVariance( int n, DoubleDataBlock x, int stride )
    {
      double m = NaNMean( n, x, stride );

      fixed( double* xPtr = &x.Data[x.Offset] )
      {
        double s = 0.0;
        double v = 0.0;
        double* xptr = xPtr;
        int count = 0;

        for( int i = 0; i < n; i++ )
        {
          if( !double.IsNaN( *xptr ) )
          {
            v = *xptr - m;
            s += v * v;
            count++;
          }
          xptr += stride;
        }
        return s / count;
      }
    }

    /// <summary>
    /// Copies n complex elements from x to y. The caller's extra offsets are added after the
    /// negative-stride adjustment, so they shift the lowest-address start that is handed to the
    /// native routine.
    /// </summary>
    public unsafe void copy( int n, FloatComplexDataBlock x, int xOffset, int incx,
      FloatComplexDataBlock y, int yOffset, int incy )
    {
      // When n is 0 or less, nothing is pinned. Indexing Data at an adjusted offset could
      // otherwise fall outside the array.
      if( n > 0 )
      {
        xOffset += AdjustVectorOffset( n, incx, x.Offset );
        yOffset += AdjustVectorOffset( n, incy, y.Offset );
        fixed( FloatComplex* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: ccopy" );
          ccopy_( &n, xPtr, &incx, yPtr, &incy );
        }
      }
    }

    /// <summary>
    /// Scales a complex vector in place by the real factor a, through the native routine that takes
    /// a real scalar.
    /// </summary>
    public unsafe void scal( int n, float a, FloatComplexDataBlock x, int incx )
    {
      int adjOffset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( FloatComplex* hPtr = &x.Data[adjOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: csscal" );
        csscal_( &n, &a, hPtr, &incx );
      }
    }

    /// <summary>
    /// Unconjugated complex dot product, the sum of x[i]*y[i].
    /// </summary>
    public unsafe FloatComplex dot( int n, FloatComplexDataBlock x, int incx,
      FloatComplexDataBlock y, int incy )
    {
      int adjXOffset = AdjustVectorOffset( n, incx, x.Offset );
      int adjYOffset = AdjustVectorOffset( n, incy, y.Offset );

      FloatComplex rtn = new FloatComplex( 0, 0 );
      fixed( FloatComplex* xPtr = &x.Data[adjXOffset], yPtr = &y.Data[adjYOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: cdotu" );
        // The result arrives through the pointer to rtn. The zero initial value is overwritten.
        cdotu_( &rtn, &n, xPtr, &incx, yPtr, &incy );
        return rtn;
      }
    }

    /// <summary>
    /// Conjugated dot product. The native routine conjugates x, giving the sum of conj(x[i])*y[i].
    /// For x = i and y = i this is (-i)(i) = 1, where dot would give -1.
    /// </summary>
    public unsafe FloatComplex conjdot( int n, FloatComplexDataBlock x, int incx,
      FloatComplexDataBlock y, int incy )
    {
      int adjXOffset = AdjustVectorOffset( n, incx, x.Offset );
      int adjYOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed( FloatComplex* xPtr = &x.Data[adjXOffset], yPtr = &y.Data[adjYOffset] )
      {
        FloatComplex rtn = new FloatComplex( 0, 0 );
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: cdotc" );
        cdotc_( &rtn, &n, xPtr, &incx, yPtr, &incy );
        return rtn;
      }
    }

    /// <summary>
    /// Native largest-magnitude search over a complex vector, returned 0-based. The signed stride
    /// is passed through, unlike the real amax overloads.
    /// </summary>
    public unsafe int amax( int n, FloatComplexDataBlock x, int incx )
    {
      int adjOffset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( FloatComplex* hPtr = &x.Data[adjOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: icamax" );
        return icamax_( &n, hPtr, &incx ) - 1;
      }
    }

    public unsafe int amin( int n, FloatComplexDataBlock x, int incx )
    {
      int adjOffset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( FloatComplex* hPtr = &x.Data[adjOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: icamin" );
        return icamin_( &n, hPtr, &incx ) - 1;
      }
    }

    /// <summary>
    /// Index of the smallest modulus, using squared moduli and a strict less-than, so the earliest
    /// of equal values wins. Length 0 gives 0.
    /// </summary>
    public unsafe int aminL2( int length, FloatComplexDataBlock b, int stride )
    {
      // The starting bound is float.MaxValue held in a double. Squared moduli at or above it, such
      // as infinities, never replace it, and the result stays 0.
      double min = float.MaxValue, val;
      int ind = 0;
      fixed( FloatComplex* bPtr = &b.Data[b.Offset] )
      {
        float* ptr = (float*)bPtr;

        int inx;
        for( int i = 0; i < length; i++ )
        {
          inx = 2 * i * stride;
          val = ptr[inx] * ptr[inx] + ptr[inx + 1] * ptr[inx + 1];
          if( val < min )
          {
            min = val;
            ind = i;
          }
        }
      }
      return ind;
    }

    /// <summary>
    /// The native routine sums |Re|+|Im| for each element, not the modulus. So 3+4i counts as 7,
    /// not 5.
    /// </summary>
    public unsafe float asum( int n, FloatComplexDataBlock x, int incx )
    {
      int adjOffset = AdjustVectorOffset( n, incx, x.Offset );
      float rtn;
      fixed( FloatComplex* xPtr = &x.Data[adjOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: scasum" );
        rtn = scasum_( &n, xPtr, &incx );
      }
      return rtn;
    }

    /// <summary>
    /// Multiplies by -1+0i through the hand-written complex Multiply, which walks from Offset by
    /// the raw stride.
    /// </summary>
    public void Negate( int n, FloatComplexDataBlock x, int incx )
    {
      FloatComplex a = new FloatComplex( -1, 0 );
      Multiply( n, a, x, incx );
    }

    public void Negate( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y,
      int incy )
    {
      FloatComplex a = new FloatComplex( -1, 0 );
      Multiply( n, a, x, incx, y, incy );
    }

    /// <summary>
    /// Multiplies each complex element in place by a. The stride counts complex elements, so the
    /// float pointer moves by twice the stride.
    /// </summary>
    public unsafe void Multiply( int n, FloatComplex a, FloatComplexDataBlock x,
      int xStride )
    {
      fixed( float* xPtr = &x.Data[x.Offset].Real )
      {
        double cx, cy;
        float* xptr = xPtr;
        for( int i = 0; i < n; i++ )
        {
          // Both parts are read into locals before anything is written. The new imaginary part
          // needs the old real part, which the first write overwrites. For a = i and x = 2+3i, the
          // result is -3+2i.
          cx = *( xptr );
          xptr++;
          cy = *( xptr );
          xptr--;
          *xptr = (float)( a.Real * cx - a.Imag * cy );
          xptr++;
          *xptr = (float)( a.Real * cy + a.Imag * cx );
          xptr--;
          xptr = xptr + xStride * 2;
        }
      }
    }

    /// <summary>
    /// Divides each element in place by a, as x*conj(a)/|a|². For a = 2i and x = 4+6i, |a|² is 4,
    /// and the result is (12/4) + (-8/4)i = 3-2i.
    /// </summary>
    public unsafe void Divide( int n, FloatComplex a, FloatComplexDataBlock x,
      int xStride )
    {
      fixed( float* xPtr = &x.Data[x.Offset].Real )
      {
        double cx, cy, aitmp;
        float* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          cx = *( xptr );
          xptr++;
          cy = *( xptr );
          xptr--;
          // |a|² depends only on a but is computed again for every element. The order of
          // operations is the same for each element.
          aitmp = a.Real * a.Real + a.Imag * a.Imag;
          *xptr = (float)( ( cx * a.Real + cy * a.Imag ) / aitmp );
          xptr++;
          *xptr = (float)( ( cy * a.Real - cx * a.Imag ) / aitmp );
          xptr--;
          xptr = xptr + xStride * 2;
        }
      }
    }

    /// <summary>
    /// Replaces each element x with a/x, the real scalar over the complex element, not the element
    /// over the scalar. It computes a*conj(x)/|x|². For a = 2 and x = 1+i, the result is 1-i.
    /// </summary>
    public unsafe void Divide( int n, float a, FloatComplexDataBlock x, int xStride )
    {
      fixed( float* xPtr = &x.Data[x.Offset].Real )
      {
        double cx, cy, areal2imag2;
        float* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          cx = *( xptr );
          xptr++;
          cy = *( xptr );
          xptr--;
          // Here the squared modulus is that of the element itself, so a zero element divides by
          // zero.
          areal2imag2 = cx * cx + cy * cy;
          *xptr = (float)( a * cx / areal2imag2 );
          xptr++;
          *xptr = (float)( -a * cy / areal2imag2 );
          xptr--;
          xptr = xptr + xStride * 2;
        }
      }
    }

    /// <summary>
    /// Sums in double precision starting from the first element, so n of 0 still returns
    /// Data[Offset]. The total is converted back to FloatComplex at the end.
    /// </summary>
    public unsafe FloatComplex Sum( int n, FloatComplexDataBlock x, int stride )
    {
      fixed( FloatComplex* xPtr = &x.Data[x.Offset] )
      {
        FloatComplex* ptr = xPtr;
        DoubleComplex sum = *xPtr;

        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          sum += *ptr;
        }
        return new FloatComplex( sum.Real, sum.Imag );
      }
    }

    /// <summary>
    /// Complex product accumulated in double precision from the first element. The multiply
    /// operator of DoubleComplex handles the mixing of real and imaginary parts.
    /// </summary>
    public unsafe FloatComplex Product( int n, FloatComplexDataBlock x, int stride )
    {
      fixed( FloatComplex* xPtr = &x.Data[x.Offset] )
      {
        DoubleComplex prod = *xPtr;
        FloatComplex* ptr = xPtr;

        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          prod *= *ptr;
        }
        return new FloatComplex( prod.Real, prod.Imag );
      }
    }

    /// <summary>
    /// Complex analogue of the sum of squared deviations: the sum of z² minus (sum of z)²/n. It
    /// uses z squared, not |z|², so the result is complex. n of 0 gives 0/0.
    /// </summary>
    public unsafe FloatComplex SumOfSquares( int n, FloatComplexDataBlock x, int stride )
    {
      fixed( FloatComplex* xPtr = &x.Data[x.Offset] )
      {
        DoubleComplex sumSq = 0.0;
        DoubleComplex sum = 0.0;
        FloatComplex* ptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          sum += *ptr;
          sumSq += ( *ptr ) * ( *ptr );
          ptr += stride;
        }
        // No fallback is used here, unlike the real helpers. The one-pass formula is applied
        // directly.
        DoubleComplex rslt = sumSq - ( sum * sum ) / n;
        return new FloatComplex( rslt.Real, rslt.Imag );
      }
    }

    /// <summary>
    /// Widens the float result to DoubleComplex before dividing by n, then narrows each part back
    /// to float.
    /// </summary>
    public FloatComplex Variance( int n, FloatComplexDataBlock x, int stride )
    {
      DoubleComplex r = (DoubleComplex)SumOfSquares( n, x, stride ) / n;
      return new FloatComplex( (float)r.Real, (float)r.Imag );
    }

    // DataBlock Vector functions

    public unsafe void scal( int n, double a, DoubleComplexDataBlock x, int incx )
    {
      // Scales a double complex vector in place by a real factor.
      int adjOffset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( DoubleComplex* hPtr = &x.Data[adjOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: zdscal" );
        zdscal_( &n, &a, hPtr, &incx );
      }
    }

    public unsafe DoubleComplex dot( int n, DoubleComplexDataBlock x, int incx,
      DoubleComplexDataBlock y, int incy )
    {
      int adjXOffset = AdjustVectorOffset( n, incx, x.Offset );
      int adjYOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed( DoubleComplex* xPtr = &x.Data[adjXOffset], yPtr = &y.Data[adjYOffset] )
      {
        // The zero start value is built from a FloatComplex and widened. The native call
        // overwrites it anyway.
        DoubleComplex rtn = (DoubleComplex)new FloatComplex( 0, 0 );
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: zdotu" );
        zdotu_( &rtn, &n, xPtr, &incx, yPtr, &incy );
        return rtn;
      }
    }

    /// <summary>
    /// Conjugated double complex dot product, with x conjugated by the native routine.
    /// </summary>
    public unsafe DoubleComplex conjdot( int n, DoubleComplexDataBlock x, int incx,
      DoubleComplexDataBlock y, int incy )
    {
      int adjXOffset = AdjustVectorOffset( n, incx, x.Offset );
      int adjYOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed( DoubleComplex* xPtr = &x.Data[adjXOffset], yPtr = &y.Data[adjYOffset] )
      {
        DoubleComplex rtn = new DoubleComplex( 0, 0 );
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: zdotc" );
        zdotc_( &rtn, &n, xPtr, &incx, yPtr, &incy );
        return rtn;
      }
    }

    public unsafe int amax( int n, DoubleComplexDataBlock x, int incx )
    {
      int adjOffset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( DoubleComplex* hPtr = &x.Data[adjOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: izamax" );
        return izamax_( &n, hPtr, &incx ) - 1;
      }
    }

    /// <summary>
    /// Double complex version of amaxL2. The parts sit at 2*i*stride and one double after, and an
    /// all-zero vector gives 0.
    /// </summary>
    public unsafe int amaxL2( int length, DoubleComplexDataBlock b, int stride )
    {
      double max = 0, val;
      int ind = 0;
      fixed( DoubleComplex* bPtr = &b.Data[b.Offset] )
      {
        double* ptr = (double*)bPtr;

        int inx;
        for( int i = 0; i < length; i++ )
        {
          inx = 2 * i * stride;
          val = ptr[inx] * ptr[inx] + ptr[inx + 1] * ptr[inx + 1];
          if( val > max )
          {
            max = val;
            ind = i;
          }
        }
      }
      return ind;
    }

    public unsafe int amax( int n, FloatComplex[] x )
    {
      fixed( FloatComplex* xPtr = &x[0] )
      {
        int incx = 1;
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: icamax" );
        return icamax_( &n, xPtr, &incx ) - 1;
      }
    }

    public unsafe int amax( int n, DoubleComplex[] x )
    {
      fixed( DoubleComplex* xPtr = &x[0] )
      {
        int incx = 1;
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: izamax" );
        return izamax_( &n, xPtr, &incx ) - 1;
      }
    }

    public unsafe int amin( int n, DoubleComplexDataBlock x, int incx )
    {
      int adjOffset = AdjustVectorOffset( n, incx, x.Offset );

      fixed( DoubleComplex* hPtr = &x.Data[adjOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: izamin" );
        return izamin_( &n, hPtr, &incx ) - 1;
      }
    }

    /// <summary>
    /// Starts from double.MaxValue. An element whose squared modulus overflows to infinity is
    /// therefore never chosen.
    /// </summary>
    public unsafe int aminL2( int length, DoubleComplexDataBlock b, int stride )
    {
      double min = double.MaxValue, val;
      int ind = 0;
      fixed( DoubleComplex* bPtr = &b.Data[b.Offset] )
      {
        double* ptr = (double*)bPtr;

        int inx;
        for( int i = 0; i < length; i++ )
        {
          inx = 2 * i * stride;
          val = ptr[inx] * ptr[inx] + ptr[inx + 1] * ptr[inx + 1];
          if( val < min )
          {
            min = val;
            ind = i;
          }
        }
      }
      return ind;
    }

    public unsafe int amin( int n, FloatComplex[] x )
    {
      fixed( FloatComplex* xPtr = &x[0] )
      {
        int incx = 1;
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: icamin" );
        return icamin_( &n, xPtr, &incx ) - 1;
      }
    }

    public unsafe int amin( int n, DoubleComplex[] x )
    {
      fixed( DoubleComplex* xPtr = &x[0] )
      {
        int incx = 1;
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: izamin" );
        return izamin_( &n, xPtr, &incx ) - 1;
      }
    }

    /// <summary>
    /// Sum of |Re|+|Im| over the elements, through the double complex native routine.
    /// </summary>
    public unsafe double asum( int n, DoubleComplexDataBlock x, int incx )
    {
      int adjOffset = AdjustVectorOffset( n, incx, x.Offset );
      fixed( DoubleComplex* xPtr = &x.Data[adjOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dzasum" );
        return dzasum_( &n, xPtr, &incx );
      }
    }

    public unsafe float asum( int n, FloatComplex[] x )
    {
      fixed( FloatComplex* xPtr = &x[0] )
      {
        int incx = 1;
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: scasum" );
        return scasum_( &n, xPtr, &incx );
      }
    }

    public unsafe double asum( int n, DoubleComplex[] x )
    {
      fixed( DoubleComplex* xPtr = &x[0] )
      {
        int incx = 1;
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dzasum" );
        return dzasum_( &n, xPtr, &incx );
      }
    }

    /// <summary>
    /// Euclidean norm of a complex array, the square root of the sum of |z|². The array is pinned
    /// directly, so an empty array gives a null pointer rather than an exception.
    /// </summary>
    public unsafe float nrm2( int n, FloatComplex[] x )
    {
      int incx = 1;
      fixed( FloatComplex* xPtr = x )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: scnrm2" );
        return scnrm2_( &n, xPtr, &incx );
      }
    }

    public unsafe double nrm2( int n, DoubleComplex[] x )
    {
      int incx = 1;
      fixed( DoubleComplex* xPtr = x )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dznrm2" );
        return dznrm2_( &n, xPtr, &incx );
      }
    }

    public void Negate( int n, DoubleComplexDataBlock x, int incx )
    {
      DoubleComplex a = new DoubleComplex( -1, 0 );
      Multiply( n, a, x, incx );
    }

    public void Negate( int n, DoubleComplexDataBlock x, int incx,
      DoubleComplexDataBlock y, int incy )
    {
      DoubleComplex a = new DoubleComplex( -1, 0 );
      Multiply( n, a, x, incx, y, incy );
    }

    /// <summary>
    /// Double complex in-place scaling by a, with the same read-both-parts-first order as the float
    /// version. The stride is in complex elements and doubled for the double pointer.
    /// </summary>
    public unsafe void Multiply( int n, DoubleComplex a, DoubleComplexDataBlock x, int incx )
    {
      fixed( double* xPtr = &x.Data[x.Offset].Real )
      {
        double cx, cy;
        double* xptr = xPtr;
        for( int i = 0; i < n; i++ )
        {
          cx = *( xptr );
          xptr++;
          cy = *( xptr );
          xptr--;
          *xptr = a.Real * cx - a.Imag * cy;
          xptr++;
          *xptr = a.Real * cy + a.Imag * cx;
          xptr--;
          xptr += incx * 2;
        }
      }
    }

    /// <summary>
    /// Writes a*x into y and leaves x unchanged. Because x is only read, x and y may be different
    /// blocks with different strides. Both walks start at their Offset with no negative-stride
    /// adjustment.
    /// </summary>
    public unsafe void Multiply( int n, DoubleComplex a, DoubleComplexDataBlock x,
      int incx, DoubleComplexDataBlock y, int incy )
    {
      fixed( double* xPtr = &x.Data[x.Offset].Real, yPtr = &y.Data[y.Offset].Real )
      {
        double cx, cy;
        double* xptr = xPtr;
        double* yptr = yPtr;
        for( int i = 0; i < n; i++ )
        {
          cx = *( xptr );
          xptr++;
          cy = *( xptr );
          xptr--;
          *yptr = a.Real * cx - a.Imag * cy;
          yptr++;
          *yptr = a.Real * cy + a.Imag * cx;
          yptr--;
          xptr += incx * 2;
          yptr += incy * 2;
        }
      }
    }

    /// <summary>
    /// Same formula as the float version: x*conj(a)/|a|², computed in place in double.
    /// </summary>
    public unsafe void Divide( int n, DoubleComplex a, DoubleComplexDataBlock x,
      int xStride )
    {
      fixed( double* xPtr = &x.Data[x.Offset].Real )
      {
        double cx, cy, aitmp;
        double* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          cx = *( xptr );
          xptr++;
          cy = *( xptr );
          xptr--;
          aitmp = a.Real * a.Real + a.Imag * a.Imag;
          *xptr = ( cx * a.Real + cy * a.Imag ) / aitmp;
          xptr++;
          *xptr = ( cy * a.Real - cx * a.Imag ) / aitmp;
          xptr--;
          xptr = xptr + xStride * 2;
        }
      }
    }

    /// <summary>
    /// Each element becomes a divided by it, as a*conj(x)/|x|², in place.
    /// </summary>
    public unsafe void Divide( int n, double a, DoubleComplexDataBlock x, int xStride )
    {
      fixed( double* xPtr = &x.Data[x.Offset].Real )
      {
        double cx, cy, areal2imag2;
        double* xptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          cx = *( xptr );
          xptr++;
          cy = *( xptr );
          xptr--;
          areal2imag2 = cx * cx + cy * cy;
          *xptr = a * cx / areal2imag2;
          xptr++;
          *xptr = -a * cy / areal2imag2;
          xptr--;
          xptr = xptr + xStride * 2;
        }
      }
    }

    /// <summary>
    /// Sums from the first element, so n of 0 returns Data[Offset] rather than zero.
    /// </summary>
    public unsafe DoubleComplex Sum( int n, DoubleComplexDataBlock x, int stride )
    {
      fixed( DoubleComplex* xPtr = &x.Data[x.Offset] )
      {
        DoubleComplex* ptr = xPtr;
        DoubleComplex sum = *xPtr;

        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          sum += *ptr;
        }
        return sum;
      }
    }

    /// <summary>
    /// Product seeded with the first element and stepped by stride in complex elements.
    /// </summary>
    public unsafe DoubleComplex Product( int n, DoubleComplexDataBlock x, int stride )
    {
      fixed( DoubleComplex* xPtr = &x.Data[x.Offset] )
      {
        DoubleComplex prod = *xPtr;
        DoubleComplex* ptr = xPtr;

        for( int i = 1; i < n; i++ )
        {
          ptr += stride;
          prod *= *ptr;
        }
        return prod;
      }
    }

    /// <summary>
    /// The sum of z² minus (sum of z)²/n over the double complex elements. For 1 and i: the sum of
    /// squares is 1 + (-1) = 0, the sum is 1+i with square 2i, and the result is 0 - 2i/2 = -i.
    /// </summary>
    public unsafe DoubleComplex SumOfSquares( int n, DoubleComplexDataBlock x, int stride )
    {
      fixed( DoubleComplex* xPtr = &x.Data[x.Offset] )
      {
        DoubleComplex sumSq = 0.0;
        DoubleComplex sum = 0.0;
        DoubleComplex* ptr = xPtr;

        for( int i = 0; i < n; i++ )
        {
          sum += *ptr;
          sumSq += ( *ptr ) * ( *ptr );
          ptr += stride;
        }
        return sumSq - ( sum * sum ) / n;
      }
    }

    /// <summary>
    /// The complex deviation sum divided by n once more.
    /// </summary>
    public DoubleComplex Variance( int n, DoubleComplexDataBlock x, int stride )
    {
      return SumOfSquares( n, x, stride ) / n;
    }

    /// <summary>
    /// LU-factors the matrix in place through the current bridge kernel. rows doubles as the
    /// leading dimension, so the data must be compact column-major starting at a.Offset. The
    /// returned info is the value the routine leaves in info.
    /// </summary>
    public unsafe int LUFactorization( int rows, int cols,
      FloatComplexDataBlock a, int[] ipvt )
    {
      int info=0;
      fixed( FloatComplex* aPtr = &a.Data[a.Offset] )
      {
        fixed( int* ipivPtr = ipvt )
        {
          ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).Cgetrf( &rows, &cols, aPtr, &rows, ipivPtr, &info );
        }
      }
      // The native pivots count from 1. They are made 0-based here so that managed callers can
      // index with them. LUSolve reverses this before its own native call.
      AdjustIndicesDown( ipvt );
      return info;
    }

    /// <summary>
    /// This computes C = A + B one column at a time. B is copied into C and A is then added. If C
    /// is the same block and layout as A, B is added to C directly without the copy.
    /// </summary>
    public unsafe void Add( int rows, int cols, FloatDataBlock AData, int ARowStride,
      int AColStride, FloatDataBlock BData, int BRowStride, int BColStride,
      FloatDataBlock CData, int CRowStride, int CColStride )
    {
      // Each column is treated as a vector of length rows with the row stride as its increment.
      // The level-1 native routines can therefore handle any column-major or row-major layout, one
      // column per call.
      float alpha = 1.0f;
      int dim = rows;

      for( int j = 0; j < cols; j++ )
      {
        int AOffset = AdjustVectorOffset( dim, ARowStride, AData.Offset + j * AColStride );
        int BOffset = AdjustVectorOffset( dim, BRowStride, BData.Offset + j * BColStride );
        int COffset = AdjustVectorOffset( dim, CRowStride, CData.Offset + j * CColStride );

        fixed( float* a = &AData.Data[AOffset], b = &BData.Data[BOffset], c = &CData.Data[COffset] )
        {
          // The check uses reference identity and matching strides, so only the exact same view of
          // A takes this path. A different view of the same storage goes through the copy path.
          if( (object)AData == (object)CData && ARowStride == CRowStride && AColStride == CColStride )
          {
            if( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: saxpy" );
            // c already holds a, so c = alpha * b + c
            saxpy_( &dim, &alpha, b, &BRowStride, c, &CRowStride );
          }
          else
          {
            if( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: scopy" );
            // The copy must come before the add: c is first set to b, and saxpy then adds a into
            // it.
            scopy_( &dim, b, &BRowStride, c, &CRowStride );
            if( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: saxpy" );
            // y = alpha * x + y, or here, c = alpha * a + c
            saxpy_( &dim, &alpha, a, &ARowStride, c, &CRowStride );
          }
        }
      }
    }

    /// <summary>
    /// Visits every element through both strides from Offset. Loop order does not matter because
    /// each element is touched once.
    /// </summary>
    public unsafe void Increment( int rows, int cols, FloatDataBlock AData,
      int ARowStride, int AColStride )
    {
      int i, j;
      fixed( float* aStart = &AData.Data[AData.Offset] )
      {
        for( i = 0; i < rows; i++ )
        {
          for( j = 0; j < cols; j++ )
          {
            float* ptr = aStart + i * ARowStride + j * AColStride;
            *ptr = *ptr + 1;
          }
        }
      }
    }

    public unsafe void Decrement( int rows, int cols, FloatDataBlock AData,
      int ARowStride, int AColStride )
    {
      int i, j;
      fixed( float* aStart = &AData.Data[AData.Offset] )
      {
        for( i = 0; i < rows; i++ )
        {
          for( j = 0; j < cols; j++ )
          {
            float* ptr = aStart + i * ARowStride + j * AColStride;
            *ptr = *ptr - 1;
          }
        }
      }
    }

    /// <summary>
    /// Scales one column per native call. A negative row stride is handled by the per-column offset
    /// adjustment.
    /// </summary>
    public unsafe void Scale( int rows, int cols, float a, FloatDataBlock AData,
      int ARowStride, int AColStride )
    {
      int dim = rows;

      for( int j = 0; j < cols; j++ )
      {
        int AOffset = AdjustVectorOffset( dim, ARowStride, AData.Offset + j * AColStride );

        fixed( float* x = &AData.Data[AOffset] )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: sscal" );
          // Use incx = ARowStride, since we are scaling a column at a time
          sscal_( &dim, &a, x, &ARowStride );
        }
      }
    }

    public void Product( int m, int n, int k, FloatDataBlock a, int aRowStride,
      int aColStride, FloatDataBlock b, int bRowStride, int bColStride, FloatDataBlock c,
      int cRowStride, int cColStride )
    {
      Product( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    public void TransposeProduct( int m, int n, int k, FloatDataBlock a, int aRowStride,
      int aColStride, FloatDataBlock b, int bRowStride, int bColStride, FloatDataBlock c,
      int cRowStride, int cColStride )
    {
      TransposeProduct( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, false );
    }

    // Kernel that does the actual work
    private unsafe void Product( int m, int n, int k, char transa, char transb,
      FloatDataBlock aData, int aRowStride, int aColStride,
      FloatDataBlock bData, int bRowStride, int bColStride,
      FloatDataBlock cData, int cRowStride, int cColStride )
    {
      // Fills each C[r,c] with a native dot product of row r of A (stepping aColStride) and column
      // c of B (stepping bRowStride), both of length k as passed. Each result is written straight
      // to C at Offset + r*cRowStride + c*cColStride.
      int retRows = m;
      int dotLength = k;

      bool transposeA = ( transa == 'T' || transa == 't' );
      if( transposeA )
      {
        // Swapping the row and column strides makes the same walk read A transposed. After the
        // swap k holds the old m, so retRows still ends up equal to the m passed in. For example,
        // with m 2 and k 3, retRows stays 2.
        Swap( &m, &k, &aRowStride, &aColStride );
        retRows = k;
      }
      int retCols = n;
      bool transposeB = ( transb == 'T' || transb == 't' );
      if( transposeB )
      {
        // For B the swap exchanges k and n, and retCols is taken from k, which now holds the old
        // n. So the output is always the m by n passed in, and dotLength stays the original k.
        Swap( &k, &n, &bRowStride, &bColStride );
        retCols = k;
      }

      fixed( float* xPtr = &cData.Data[cData.Offset] )
      {
        for( int r = 0; r < retRows; r++ )
        {
          // The start of each row of A is adjusted for a negative column stride, because that
          // stride is the increment of this dot product.
          int y = AdjustVectorOffset( k, aColStride, aData.Offset + r * aRowStride );
          for( int c = 0; c < retCols; c++ )
          {
            int x = AdjustVectorOffset( k, bRowStride, c * bColStride + bData.Offset );
            fixed( float* aDataPtr = &aData.Data[y], bDataPtr = &bData.Data[x] )
            {
              if( NMathConfiguration.LogVerbose )
                NMathConfiguration.Log( "Native call: sdot" );
              *( xPtr + r * cRowStride + c * cColStride ) = sdot_( &dotLength, aDataPtr, &aColStride, bDataPtr, &bRowStride );
            }
          }
        }
      }
    }

    /// <summary>
    /// Single-precision real LU through the bridge kernel, with the same in-place factors and
    /// 0-based pivots as the other overloads.
    /// </summary>
    public unsafe int LUFactorization( int rows, int cols, FloatDataBlock a, int[] ipvt )
    {
      int info=0;
      fixed( float* aPtr = &a.Data[a.Offset] )
      {
        fixed( int* ipivPtr = ipvt )
        {
          ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).Sgetrf( &rows, &cols, aPtr, &rows, ipivPtr, &info );
        }
      }
      AdjustIndicesDown( ipvt );
      return info;
    }

    /// <summary>
    /// Copies A into B one column at a time. The row and column offsets are added to the block
    /// offset as plain element counts, without being multiplied by any stride.
    /// </summary>
    public unsafe void Copy2( int rows, int cols,
      DoubleDataBlock AData, int ARowOffset, int AColOffset, int ARowStride, int AColStride,
      DoubleDataBlock BData, int BRowOffset, int BColOffset, int BRowStride, int BColStride )
    {
      int dim = rows;
      for( int j = 0; j < cols; j++ )
      {
        int AOffset = AdjustVectorOffset( dim, ARowStride, AData.Offset + ARowOffset + AColOffset + j * AColStride );
        int BOffset = AdjustVectorOffset( dim, BRowStride, BData.Offset + BRowOffset + BColOffset + j * BColStride );
        fixed( double* x = &(AData.Data[AOffset]), y = &(BData.Data[BOffset]) )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dcopy" );
          dcopy_( &dim, x, &ARowStride, y, &BRowStride );
        }
      }
    }

    /// <summary>
    /// Column-wise copy from A to B with no extra offsets. Each column is copied by its own native
    /// call.
    /// </summary>
    public unsafe void Copy2( int rows, int cols,
      DoubleDataBlock AData, int ARowStride, int AColStride,
      DoubleDataBlock BData, int BRowStride, int BColStride )
    {
      int dim = rows;
      for( int j = 0; j < cols; j++ )
      {
        int AOffset = AdjustVectorOffset( dim, ARowStride, AData.Offset + j * AColStride );
        int BOffset = AdjustVectorOffset( dim, BRowStride, BData.Offset + j * BColStride );
        fixed( double* x = &( AData.Data[AOffset] ), y = &( BData.Data[BOffset] ) )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dcopy" );
          dcopy_( &dim, x, &ARowStride, y, &BRowStride );
        }
      }
    }

    /// <summary>
    /// Adds A into B in place, so the result replaces B and A is only read.
    /// </summary>
    public unsafe void Add( int rows, int cols,
      DoubleDataBlock AData, int ARowStride, int AColStride,
      DoubleDataBlock BData, int BRowStride, int BColStride )
    {
      double alpha = 1.0;
      int dim = rows;

      for( int j = 0; j < cols; j++ )
      {
        int AOffset = AdjustVectorOffset( dim, ARowStride, AData.Offset + j * AColStride );
        int BOffset = AdjustVectorOffset( dim, BRowStride, BData.Offset + j * BColStride );
        fixed( double* x = &(AData.Data[AOffset]), y = &(BData.Data[BOffset]) )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: daxpy" );
          // y = alpha * x + y
          daxpy_( &dim, &alpha, x, &ARowStride, y, &BRowStride );
        }
      }
    }

    /// <summary>
    /// Double version of the matrix Increment: one visit per element through both strides.
    /// </summary>
    public unsafe void Increment( int rows, int cols, DoubleDataBlock AData,
      int ARowStride, int AColStride )
    {
      int i, j;
      fixed( double* aStart = &AData.Data[AData.Offset] )
      {
        for( i = 0; i < rows; i++ )
        {
          for( j = 0; j < cols; j++ )
          {
            double* ptr = aStart + i * ARowStride + j * AColStride;
            *ptr = *ptr + 1;
          }
        }
      }
    }

    public unsafe void Decrement( int rows, int cols, DoubleDataBlock AData,
      int ARowStride, int AColStride )
    {
      int i, j;
      fixed( double* aStart = &AData.Data[AData.Offset] )
      {
        for( i = 0; i < rows; i++ )
        {
          for( j = 0; j < cols; j++ )
          {
            double* ptr = aStart + i * ARowStride + j * AColStride;
            *ptr = *ptr - 1.0;
          }
        }
      }
    }

    /// <summary>
    /// Scales each column with the native routine, using the row stride as the increment.
    /// </summary>
    public unsafe void Scale( int rows, int cols, double a, DoubleDataBlock AData,
      int ARowStride, int AColStride )
    {
      int dim = rows;

      for( int j = 0; j < cols; j++ )
      {
        int AOffset = AdjustVectorOffset( dim, ARowStride, AData.Offset + j * AColStride );
        fixed( double* x = &AData.Data[AOffset] )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dscal" );
          // Use incx = ARowStride, since we are scaling a column at a time
          dscal_( &dim, &a, x, &ARowStride );
        }
      }
    }

    public void Product( int m, int n, int k, DoubleDataBlock a, int aRowStride,
      int aColStride, DoubleDataBlock b, int bRowStride, int bColStride, DoubleDataBlock c,
      int cRowStride, int cColStride )
    {
      Product( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    public void TransposeProduct( int m, int n, int k, DoubleDataBlock a,
      int aRowStride, int aColStride, DoubleDataBlock b, int bRowStride, int bColStride,
      DoubleDataBlock c, int cRowStride, int cColStride )
    {
      TransposeProduct( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    /// <summary>
    /// Double-precision LU factorisation. Its 0-based pivots are the input LUSolve expects.
    /// </summary>
    public unsafe int LUFactorization( int rows, int cols, DoubleDataBlock a, int[] ipvt )
    {
      int info=0;
      fixed( double* aPtr = &a.Data[a.Offset] )
      {
        fixed( int* ipivPtr = ipvt )
        {
          ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).Dgetrf( &rows, &cols, aPtr, &rows, ipivPtr, &info );
        }
      }
      AdjustIndicesDown( ipvt );
      return info;
    }

    /// <summary>
    /// Solves A·X = B using factors and pivots from LUFactorization. The solution overwrites B.
    /// </summary>
    public unsafe int LUSolve( int n, int nrhs, DoubleDataBlock a, int lda, int[] ipvt,
      DoubleDataBlock b, int ldb )
    {
      // The pivots are made 1-based for the native solver, then restored afterwards, so the
      // caller's array is back in its 0-based form.
      AdjustIndicesUp( ipvt );

      int info;
      char trans = 'N';
      fixed( double* aptr = &a.Data[a.Offset], bptr = &b.Data[b.Offset] )
      {
        fixed( int* iptr = ipvt )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dgetrs" );
          LapackNativeBindings.Dgetrs( &trans, &n, &nrhs, aptr, &lda, iptr, bptr, &ldb, &info );
        }
      }
      AdjustIndicesDown( ipvt );
      return info;
    }

    /// <summary>
    /// Subtracts B from A in place, so the result replaces A and B is only read.
    /// </summary>
    public unsafe void Subtract( int rows, int cols,
      DoubleComplexDataBlock AData, int ARowStride, int AColStride,
      DoubleComplexDataBlock BData, int BRowStride, int BColStride )
    {
      DoubleComplex alpha = new DoubleComplex( -1, 0 );
      int dim = rows;

      for( int j = 0; j < cols; j++ )
      {
        int AOffset = AdjustVectorOffset( dim, ARowStride, AData.Offset + j * AColStride );
        int BOffset = AdjustVectorOffset( dim, BRowStride, BData.Offset + j * BColStride );
        fixed( DoubleComplex* x = &( AData.Data[AOffset] ), y = &( BData.Data[BOffset] ) )
        {
          // y = alpha * x + y, or here, x = alpha * y + x
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: zaxpy" );
          zaxpy_( &dim, &alpha, y, &BRowStride, x, &ARowStride );
        }
      }
    }

    /// <summary>
    /// Computes C = A - B column by column. The steps are ordered so that a C that shares storage
    /// with A or with B is not overwritten before it has been read.
    /// </summary>
    public unsafe void Subtract( int rows, int cols,
      DoubleComplexDataBlock AData, int ARowStride, int AColStride,
      DoubleComplexDataBlock BData, int BRowStride, int BColStride,
      DoubleComplexDataBlock CData, int CRowStride, int CColStride )
    {
      DoubleComplex alpha = new DoubleComplex( -1, 0 );
      DoubleComplex beta = new DoubleComplex( 1, 0 );

      int dim = rows;

      for( int j = 0; j < cols; j++ )
      {
        int AOffset = AdjustVectorOffset( dim, ARowStride, AData.Offset + j * AColStride );
        int BOffset = AdjustVectorOffset( dim, BRowStride, BData.Offset + j * BColStride );
        int COffset = AdjustVectorOffset( dim, CRowStride, CData.Offset + j * CColStride );
        fixed( DoubleComplex* x = &( AData.Data[AOffset] ),
          y = &( BData.Data[BOffset] ), z = &( CData.Data[COffset] ) )
        {
          // When C is exactly B, copying A into C first would destroy B. The combined update is
          // used instead.
          if( (object)BData == (object)CData && BRowStride == CRowStride && BColStride == CColStride )
          {
            // y = alpha*x + y, where y = beta*y
            if( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: zaxpby" );
            // Under the y = p*x + q*y form, the 1 here is applied to A and the -1 to C, which
            // holds B. So C becomes A - B in one pass.
            zaxpby_( &dim, &beta, x, &ARowStride, &alpha, z, &CRowStride );
          }
          else
          {
            // When C is exactly A, it already holds A and the copy is skipped.
            if( ( (object)AData != (object)CData ) || ( ARowStride != CRowStride ) ||
              ( AColStride != CColStride ) )
            {
              // Copy x into z before subtracting, z = x
              if( NMathConfiguration.LogVerbose )
                NMathConfiguration.Log( "Native call: zcopy" );
              zcopy_( &dim, x, &ARowStride, z, &CRowStride );
            }
            // z = alpha * y + z
            if( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: zaxpy" );
            zaxpy_( &dim, &alpha, y, &BRowStride, z, &CRowStride );
          }
        }
      }
    }

    /// <summary>
    /// Scales a double complex matrix in place by a complex factor, one column per native call.
    /// </summary>
    public unsafe void Scale( int rows, int cols, DoubleComplex a,
      DoubleComplexDataBlock AData, int ARowStride, int AColStride )
    {
      int dim = rows;

      for( int j = 0; j < cols; j++ )
      {
        int AOffset = AdjustVectorOffset( dim, ARowStride, AData.Offset + j * AColStride );

        fixed( DoubleComplex* x = &AData.Data[AOffset] )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: zscal" );
          // Use incx = ARowStride, since we are scaling a column at a time
          zscal_( &dim, &a, x, &ARowStride );
        }
      }
    }

    public void Product( int m, int n, int k, DoubleComplexDataBlock a, int aRowStride,
      int aColStride, DoubleComplexDataBlock b, int bRowStride, int bColStride,
      DoubleComplexDataBlock c, int cRowStride, int cColStride )
    {
      Product( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    public void TransposeProduct( int m, int n, int k, DoubleComplexDataBlock a,
      int aRowStride, int aColStride, DoubleComplexDataBlock b, int bRowStride,
      int bColStride, DoubleComplexDataBlock c, int cRowStride, int cColStride )
    {
      TransposeProduct( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    public void ConjTransposeProduct( int m, int n, int k,
      DoubleComplexDataBlock a, int aRowStride, int aColStride,
      DoubleComplexDataBlock b, int bRowStride, int bColStride,
      DoubleComplexDataBlock c, int cRowStride, int cColStride )
    {
      ConjTransposeProduct( m, n, k, a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride, false );
    }

    /// <summary>
    /// Adds A·x into y. Both the native path and the fallback accumulate into y, so y must hold the
    /// starting values the caller wants added to.
    /// </summary>
    public unsafe void Product( int m, int n,
      DoubleComplexDataBlock a, int aRowStride, int aColStride,
      DoubleComplexDataBlock x, int incx,
      DoubleComplexDataBlock y, int incy )
    {
      // The x offset uses n, the length of x, and the y offset uses m, the length of y, for the
      // negative-stride adjustment.
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( m, incy, y.Offset );

      fixed( DoubleComplex* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
      {
        // The native matrix-vector routine takes a leading dimension of m, which is only valid
        // when rows are contiguous and columns are m apart.
        if( IsCompactStride( m, aRowStride, aColStride ) )
        {
          fixed( DoubleComplex* aPtr = &a.Data[a.Offset] )
          {
            DoubleComplex alpha = new DoubleComplex( 1, 0 );
            DoubleComplex beta = new DoubleComplex( 1, 0 );
            char trans = 'N';
            if( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: zgemv" );
            // With beta 1 the result is y = A·x + y, not just A·x.
            zgemv_( &trans, &m, &n, &alpha, aPtr, &m, xPtr, &incx, &beta, yPtr, &incy );
          }
        }
        else
        {
          // Strided or sub-matrix layouts go to ProductUsingZdotu. The x and y pins above are not
          // used on this branch.
          ProductUsingZdotu( m, n, a, aRowStride, aColStride, x, incx, y, incy );
        }
      }
    }

    public unsafe int LUFactorization( int rows, int cols,
      DoubleComplexDataBlock a, int[] ipvt )
    {
      int info=0;
      fixed( DoubleComplex* aPtr = &a.Data[a.Offset] )
      {
        fixed( int* ipivPtr = ipvt )
        {
          ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).Zgetrf( &rows, &cols, aPtr, &rows, ipivPtr, &info );
        }
      }
      AdjustIndicesDown( ipvt );
      return info;
    }

    public void ConjTransposeProduct( int m, int n, int k,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride )
    {
      ConjTransposeProduct( m, n, k, a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride, false );
    }

    /// <summary>
    /// Complex scaling of each column through the native routine, with the row stride as the
    /// increment.
    /// </summary>
    public unsafe void Scale( int rows, int cols, FloatComplex a,
      FloatComplexDataBlock AData, int ARowStride, int AColStride )
    {
      int dim = rows;

      for( int j = 0; j < cols; j++ )
      {
        int AOffset = AdjustVectorOffset( dim, ARowStride, AData.Offset + j * AColStride );

        fixed( FloatComplex* x = &AData.Data[AOffset] )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: cscal" );
          cscal_( &dim, &a, x, &ARowStride );
        }
      }
    }

    /// <summary>
    /// Single-precision complex matrix-vector update y = A·x + y. It uses the native routine for
    /// compact column-major A and ProductUsingZdotu for any other layout.
    /// </summary>
    public unsafe void Product( int m, int n,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock x, int incx,
      FloatComplexDataBlock y, int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( m, incy, y.Offset );

      fixed( FloatComplex* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
      {
        if( IsCompactStride( m, aRowStride, aColStride ) )
        {
          fixed( FloatComplex* aPtr = &a.Data[a.Offset] )
          {
            FloatComplex alpha = new FloatComplex( 1, 0 );
            FloatComplex beta = new FloatComplex( 1, 0 );
            char trans = 'N';
            if( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: cgemv" );
            cgemv_( &trans, &m, &n, &alpha, aPtr, &m, xPtr, &incx, &beta, yPtr, &incy );
          }
        }
        else
        {
          ProductUsingZdotu( m, n, a, aRowStride, aColStride, x, incx, y, incy );
        }
      }
    }

    public void Product( int m, int n, int k,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride )
    {
      Product( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    public void TransposeProduct( int m, int n, int k,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride )
    {
      TransposeProduct( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    // Kernel that does the actual work
    private unsafe void Product( int m, int n, int k, char transa, char transb,
      FloatComplexDataBlock aData, int aRowStride, int aColStride,
      FloatComplexDataBlock bData, int bRowStride, int bColStride,
      FloatComplexDataBlock cData, int cRowStride, int cColStride )
    {
      // Complex version of the dot-product kernel. The same stride swaps give the transposed view,
      // and each element comes from one unconjugated dot product.
      int retRows = m;
      int dotLength = k;

      // Only a plain transpose swaps the strides here. No conjugation is applied.
      bool transposeA = ( transa == 'T' || transa == 't' );
      if( transposeA )
      {
        Swap( &m, &k, &aRowStride, &aColStride );
        retRows = k;
      }
      int retCols = n;
      bool transposeB = ( transb == 'T' || transb == 't' );
      if( transposeB )
      {
        Swap( &k, &n, &bRowStride, &bColStride );
        retCols = k;
      }

      fixed( FloatComplex* xPtr = &cData.Data[cData.Offset] )
      {
        int y;
        int x;
        for( int r = 0; r < retRows; r++ )
        {
          y = AdjustVectorOffset( k, aColStride, aData.Offset + r * aRowStride );

          for( int c = 0; c < retCols; c++ )
          {
            x = AdjustVectorOffset( k, bRowStride, c * bColStride + bData.Offset );
            fixed( FloatComplex* aDataPtr = &aData.Data[y], bDataPtr = &bData.Data[x] )
            {
              if( NMathConfiguration.LogVerbose )
                NMathConfiguration.Log( "Native call: cdotu" );
              // The result pointer is the destination element of C itself, so each dot product is
              // written into place with no temporary.
              cdotu_( xPtr + r * cRowStride + c * cColStride, &dotLength, aDataPtr, &aColStride,
                bDataPtr, &bRowStride );
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets every negative element to 0.0 in place. NaN fails the less-than test and is left as it
    /// is.
    /// </summary>
    public unsafe void MakeNonNegative( int rows, int cols, DoubleDataBlock AData,
      int ARowStride, int AColStride )
    {
      int i, j;
      fixed( double* arrStart = &AData.Data[AData.Offset] )
      {
        for( i = 0; i < rows; i++ )
        {
          for( j = 0; j < cols; j++ )
          {
            double* val = arrStart + i * ARowStride + j * AColStride;
            if( *val < 0.0 )
              *val = 0.0;
          }
        }
      }
    }

    /// <summary>
    /// Computes c[i] = a[i]/b[i] for the first len elements. The check confirms that all three
    /// arrays hold at least len elements.
    /// </summary>
    public unsafe void SafeDivide( int len, double[] a, double[] b, double[] c )
    {
      if( len > b.Length || len > c.Length || len > a.Length )
        throw new ArgumentException( "Arrays do not have enough elements." );

      fixed( double* aptr = &a[0], bptr = &b[0], cptr = &c[0] )
      {
        for( int i = 0; i < len; i++ )
        {
          double tmp = bptr[i];
          // Both +0 and -0 compare equal to 0, so either is replaced by eps. For example, 3/0
          // becomes 3/1e-9 = 3e9.
          cptr[i] = aptr[i] / ( ( tmp == 0 ) ? eps : tmp );
        }
      }
    }

    /// <summary>
    /// Frobenius norm, the square root of the sum of squared magnitudes, over an m by n matrix
    /// stored with leading dimension lda.
    /// </summary>
    public double FrobNorm( int m, int n, int lda, DoubleDataBlock a )
    {
      char normType = 'F';
      return MatrixNorm( normType, m, n, lda, a );
    }
    public float FrobNorm( int m, int n, int lda, FloatDataBlock a )
    {
      char normType = 'F';
      return MatrixNorm( normType, m, n, lda, a );
    }
    public double FrobNorm( int m, int n, int lda, DoubleComplexDataBlock a )
    {
      char normType = 'F';
      return MatrixNorm( normType, m, n, lda, a );
    }
    public float FrobNorm( int m, int n, int lda, FloatComplexDataBlock a )
    {
      char normType = 'F';
      return MatrixNorm( normType, m, n, lda, a );
    }
    /// <summary>
    /// The norm type '1' gives the largest column sum of absolute values.
    /// </summary>
    public double OneNorm( int m, int n, int lda, DoubleDataBlock a )
    {
      char normType = '1';
      return MatrixNorm( normType, m, n, lda, a );
    }
    /// <summary>
    /// The norm type 'I' gives the largest row sum of absolute values. This is the only norm type
    /// for which MatrixNorm allocates a work array.
    /// </summary>
    public double InfinityNorm( int m, int n, int lda, DoubleDataBlock a )
    {
      char normType = 'I';
      return MatrixNorm( normType, m, n, lda, a );
    }

    /// <summary>
    /// Computes the chosen norm natively. The infinity norm needs a work array with at least m
    /// entries, so m + 1 are allocated. Other norm types get no work array.
    /// </summary>
    public unsafe double MatrixNorm( char normType, int m, int n, int lda, DoubleDataBlock a )
    {
      double[] work = null;
      if( normType == 'I' || normType == 'i' )
        work = new double[m + 1];
      double rtn;
      // Pinning a null array gives a null pointer, so the norm types that need no work space
      // receive a null work pointer.
      fixed( double* aPtr = &a.Data[a.Offset], workPtr = work )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dlange" );
        rtn = dlange_( &normType, &m, &n, aPtr, &lda, workPtr );
      }
      return rtn;
    }

    public unsafe float MatrixNorm( char normType, int m, int n, int lda, FloatDataBlock a )
    {
      float[] work = null;
      if( normType == 'I' || normType == 'i' )
        work = new float[m + 1];
      float rtn;
      fixed( float* aPtr = &a.Data[a.Offset], workPtr = work )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: slange" );
        rtn = slange_( &normType, &m, &n, aPtr, &lda, workPtr );
      }
      return rtn;
    }

    /// <summary>
    /// The matrix and the work array have different pointer types, so each needs its own fixed
    /// statement. One fixed statement can only declare pointers of one type.
    /// </summary>
    public unsafe float MatrixNorm( char normType, int m, int n, int lda, FloatComplexDataBlock a )
    {
      float[] work = null;
      if( normType == 'I' || normType == 'i' )
        work = new float[m + 1];
      float rtn;
      fixed( FloatComplex* aPtr = &a.Data[a.Offset] )
      {
        fixed( float* workPtr = work )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: clange" );
          rtn = clange_( &normType, &m, &n, aPtr, &lda, workPtr );
        }
      }
      return rtn;
    }

    public unsafe double MatrixNorm( char normType, int m, int n, int lda, DoubleComplexDataBlock a )
    {
      double[] work = null;
      if( normType == 'I' || normType == 'i' )
        work = new double[m + 1];
      double rtn;
      fixed( DoubleComplex* aPtr = &a.Data[a.Offset] )
      {
        fixed( double* workPtr = work )
        {
          if( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: zlange" );
          rtn = zlange_( &normType, &m, &n, aPtr, &lda, workPtr );
        }
      }
      return rtn;
    }

    #region Utilites

    /// <summary>
    /// Gives the index of the lowest-address element of a strided vector whose first logical
    /// element is at offset. BLAS expects that address when the increment is negative. For example,
    /// n 4, inc -2 and offset 10 give 10 + 3*(-2) = 4.
    /// </summary>
    public static int AdjustVectorOffset( int n, int inc, int offset )
    {
      if( inc < 0 )
        return offset + ( n - 1 ) * inc;
      else
        return offset;
    }

    /// <summary>
    /// Subtracts 1 from every pivot in place, turning 1-based native pivots into 0-based ones.
    /// </summary>
    public static void AdjustIndicesDown( int[] indices )
    {
      for( int i = 0; i < indices.Length; i++ )
        indices[i]--;
    }

    /// <summary>
    /// Adds 1 to every pivot in place. This is the exact reverse of AdjustIndicesDown, so calling
    /// one and then the other leaves the array unchanged.
    /// </summary>
    public static void AdjustIndicesUp( int[] indices )
    {
      for( int i = 0; i < indices.Length; i++ )
        indices[i]++;
    }

    /// <summary>
    /// True only for compact column-major storage. A 3 by 4 matrix with row stride 1 and column
    /// stride 3 passes; a row-major layout or a sub-matrix view does not.
    /// </summary>
    public static bool IsCompactStride( int numRows, int rowStride, int colStride )
    {
      return ( ( rowStride == 1 ) && ( colStride == numRows ) );
    }

    /// <summary>
    /// Exchanges two pairs of values, used together to swap a dimension pair and the matching
    /// stride pair.
    /// </summary>
    private static unsafe void Swap( int* x, int* y, int* u, int* v )
    {
      int tmp = *x;
      *x = *y;
      *y = tmp;

      tmp = *u;
      *u = *v;
      *v = tmp;
    }

    /// <summary>
    /// Returns the sum of squared deviations from the mean. One pass collects the sum and the sum
    /// of squares, giving sumSq - sum²/len. For 1, 2, 3 that is 14 - 36/3 = 2.
    /// </summary>
    private static unsafe float SumOfSquares( int len, float* xPtr, int stride )
    {
      float res = 0.0f;
      float sum = 0.0f;
      float x = 0.0f;

      // This flag records whether any element differs from the one before it. If none do, the
      // deviations are exactly zero, and 0 is returned instead of the rounding left over from the
      // formula.
      bool AreNotAllSame = false;

      for( int i = 0; i < len; i++ )
      {
        if( AreNotAllSame == false && i > 0 )
        {
          if( ( *xPtr ) != x )
          {
            AreNotAllSame = true;
          }
        }

        x = *xPtr;
        sum += ( *xPtr );
        res += ( *xPtr ) * ( *xPtr );
        xPtr += stride;
      }

      // This path also covers len 0 and len 1, which give 0 without dividing.
      if( AreNotAllSame == false )
      {
        return 0.0f;
      }

      float rtn = res - ( sum * sum ) / len;

      // Cancellation in the one-pass formula can push a true value near zero below it. Only then
      // is the slower two-pass method used.
      if( rtn >= 0 )
        return rtn;

      // The pointer has moved len strides past the start, so stepping back the same distance
      // returns it to the first element.
      xPtr -= stride * len;

      float total = 0.0f;
      for( int i = 0; i < len; i++ )
      {
        total += *xPtr;
        xPtr += stride;
      }

      float mean = total / len;

      rtn = 0.0f;

      xPtr -= stride * len;

      for( int i = 0; i < len; i++ )
      {
        x = *xPtr - mean;
        rtn += x * x;
        xPtr += stride;
      }
      // Even the two-pass sum is clamped at zero before being returned.
      return System.Math.Max( 0.0f, rtn );
    }

    /// <summary>
    /// Double version with the same steps: the all-equal shortcut, the one-pass formula, and the
    /// two-pass fallback with a zero clamp when the formula goes negative.
    /// </summary>
    private static unsafe double SumOfSquares( int len, double* xPtr, int stride )
    {
      double res = 0.0;
      double sum = 0.0;
      double x = 0.0;

      bool AreNotAllSame = false;

      for( int i = 0; i < len; i++ )
      {
        if( AreNotAllSame == false && i > 0 )
        {
          if( ( *xPtr ) != x )
          {
            AreNotAllSame = true;
          }
        }

        x = *xPtr;
        sum += ( *xPtr );
        res += ( *xPtr ) * ( *xPtr );
        xPtr += stride;
      }

      if( AreNotAllSame == false )
      {
        return 0.0;
      }

      double rtn = res - ( sum * sum ) / len;

      if( rtn >= 0 )
        return rtn;

      xPtr -= stride * len;

      double total = 0.0;
      for( int i = 0; i < len; i++ )
      {
        total += *xPtr;
        xPtr += stride;
      }

      double mean = total / len;

      rtn = 0.0;

      xPtr -= stride * len;

      for( int i = 0; i < len; i++ )
      {
        x = *xPtr - mean;
        rtn += x * x;
        xPtr += stride;
      }
      return System.Math.Max( 0.0, rtn );
    }

    #endregion

  }
}
