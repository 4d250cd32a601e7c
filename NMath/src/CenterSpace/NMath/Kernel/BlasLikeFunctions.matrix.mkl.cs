/////////////////////////////////////////////////////////////////////////////////
// NMath Library - .NET Edition
/////////////////////////////////////////////////////////////////////////////////
using System;
using System.Runtime.InteropServices;

using CenterSpace.NMath.Core;
using IntType = System.Int32;
using IntPtr = System.IntPtr;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Provides MKL implementations for <see cref="IBlasLikeKernel"/> interface.
  /// </summary>
  public partial class BlasLikeFunctions
  {
    #region Declarations
    /// <summary>
    /// Out-of-place copy: it reads rows x columns elements of aB with leading dimension lda, scales
    /// them by alpha, applies the transpose letter and writes to b with leading dimension ldb. The
    /// d, s, c and z prefixes select double, float, FloatComplex and DoubleComplex data.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_domatcopy", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_domatcopy(char* ordering, 
      char* trans, IntType* rows, IntType* columns, double* alpha,
      double* aB, IntType* lda, double* b, IntType* ldb);

    /// <summary>
    /// Every argument, scalars included, is passed by pointer, so callers must take the addresses
    /// of locals and pin any managed array, as InPlaceTranspositionAndScaling does.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_somatcopy", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_somatcopy(char* ordering, 
      char* trans, IntType* rows, IntType* columns, float* alpha,
      float* aB, IntType* lda, float* b, IntType* ldb);

    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_comatcopy", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_comatcopy(char* ordering, 
      char* trans, IntType* rows, IntType* columns, FloatComplex* alpha,
      FloatComplex* aB, IntType* lda, FloatComplex* b, IntType* ldb);

    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_zomatcopy", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_zomatcopy(char* ordering, 
      char* trans, IntType* rows, IntType* columns, DoubleComplex* alpha,
      DoubleComplex* aB, IntType* lda, DoubleComplex* b, IntType* ldb);

    /// <summary>
    /// In-place counterparts used by InPlaceTranspositionAndScaling: one buffer b is both source
    /// and result, with lda describing it before the operation and ldb after it, so no second array
    /// is needed.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_dimatcopy", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_dimatcopy(char* ordering, 
      char* trans, IntType* rows, IntType* columns, double* alpha,
      double* b, IntType* lda, IntType* ldb);

    /// <summary>
    /// ordering and trans point to two-byte C# chars; the native routine reads one byte, which on
    /// little-endian x64 is the letter's ASCII code.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_simatcopy", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_simatcopy(char* ordering, 
      char* trans, IntType* rows, IntType* columns, float* alpha,
      float* b, IntType* lda, IntType* ldb);

    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_cimatcopy", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_cimatcopy(char* ordering, 
      char* trans, IntType* rows, IntType* columns, FloatComplex* alpha,
      FloatComplex* b, IntType* lda, IntType* ldb);

    /// <summary>
    /// Sizes are IntType, an alias of Int32, so row counts, column counts and leading dimensions
    /// are limited to int range.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_zimatcopy", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_zimatcopy(char* ordering, 
      char* trans, IntType* rows, IntType* columns, DoubleComplex* alpha,
      DoubleComplex* b, IntType* lda, IntType* ldb);

    /// <summary>
    /// Matrix addition: c receives alpha times op(aB) plus beta times op(b), where transA and
    /// transB choose op separately for each input and ldc is the leading dimension of c.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_somatadd", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_somatadd(char* ordering,
      char* transA, char* transB, IntType* rows, IntType* columns,
      float* alpha, float* aB, IntType* lda, float* beta, float* b,
      IntType* ldb, float* c, IntType* ldc);

    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_domatadd", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_domatadd(char* ordering,
      char* transA, char* transB, IntType* rows, IntType* columns,
      double* alpha, double* aB, IntType* lda, double* beta, double* b,
      IntType* ldb, double* c, IntType* ldc);

    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_comatadd", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_comatadd(char* ordering,
      char* transA, char* transB, IntType* rows, IntType* columns,
      FloatComplex* alpha, FloatComplex* aB, IntType* lda, FloatComplex* beta,
      FloatComplex* b, IntType* ldb, FloatComplex* c, IntType* ldc);

    /// <summary>
    /// Double complex addition; alpha and beta are complex scalars, so the two inputs can be
    /// rotated as well as scaled before summing.
    /// </summary>
    [DllImport("nmath_native_x64.dll", EntryPoint = "mkl_zomatadd", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void mkl_zomatadd(char* ordering,
      char* transA, char* transB, IntType* rows, IntType* columns,
      DoubleComplex* alpha, DoubleComplex* aB, IntType* lda, DoubleComplex* beta,
      DoubleComplex* b, IntType* ldb, DoubleComplex* c, IntType* ldc);
    #endregion
  }
}
