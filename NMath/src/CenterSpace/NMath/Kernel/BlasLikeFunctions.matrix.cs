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
  /// Provides implementations for <see cref="IBlasLikeKernel"/> interface.
  /// </summary>
	public partial class BlasLikeFunctions : KernelBase, IBlasLikeKernel
  {
    /// <summary>
    /// In-place matrix transpose and scaling for double precision matrix
    /// </summary>
    public unsafe void InPlaceTranspositionAndScaling( double alpha, DoubleMatrix A,
      ConjugateTransposeOption conjTransOpt )
    {
      // ToTransposeChar maps the option to the native transpose letter, which decides whether the
      // data is transposed, conjugated, both, or only scaled by alpha.
      char trans = ToTransposeChar( conjTransOpt );
      char ordering = 'C';  // row major ordering

      IntType ml = A.Rows;
      // The result leading dimension follows the result shape, since a transpose turns Rows x Cols
      // into Cols x Rows. A 2x3 A gives ml 2 and nl 3 for 'T' or 'C', while 'N' and 'R' keep the
      // shape and give nl 2.
      IntType nl = (  ( conjTransOpt == ConjugateTransposeOption.Transpose ) ||
        ( conjTransOpt == ConjugateTransposeOption.ConjugateTranspose ) ) ?
        A.Cols : A.Rows;

      // m and n are copied into locals because the native routine takes every argument by address,
      // including these sizes.
      IntType m = A.Rows;
      IntType n = A.Cols;

      // Pinning keeps the garbage collector from moving the array during the native call. Starting
      // at DataBlock.Offset addresses the matrix's first element rather than the start of the
      // shared block, which matters because the routine overwrites A's storage in place.
      fixed( double* pA = &A.DataBlock.Data[A.DataBlock.Offset] )
      {
        // The log line is written only when verbose logging is enabled.
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_dimatcopy" );
        }

        mkl_dimatcopy( &ordering, &trans,
          &m, &n, &alpha, pA, &ml, &nl ); 
      }
    }

    /// <summary>
    /// In-place matrix transpose and scaling for single precision matrix
    /// </summary>
    public unsafe void InPlaceTranspositionAndScaling( float alpha, FloatMatrix A,
      ConjugateTransposeOption conjTransOpt )
    {
      // Same steps as the double overload, calling the single-precision native routine.
      char trans = ToTransposeChar( conjTransOpt );
      char ordering = 'C';  // row major ordering

      IntType ml = A.Rows;
      IntType nl = (  ( conjTransOpt == ConjugateTransposeOption.Transpose ) ||
        ( conjTransOpt == ConjugateTransposeOption.ConjugateTranspose ) ) ?
        A.Cols : A.Rows;

      IntType m = A.Rows;
      IntType n = A.Cols;

      fixed( Single* pA = &A.DataBlock.Data[A.DataBlock.Offset] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_simatcopy" );
        }

        mkl_simatcopy( &ordering, &trans, 
          &m, &n, &alpha, pA, &ml, &nl );
      }
    }

    /// <summary>
    /// In-place matrix transpose and scaling for single precision complex matrix
    /// </summary>
    public unsafe void InPlaceTranspositionAndScaling( FloatComplex alpha, FloatComplexMatrix A,
      ConjugateTransposeOption conjTransOpt )
    {
      // In this complex overload the 'R' and 'C' letters actually conjugate the entries, whereas
      // on real data they act like 'N' and 'T'.
      char trans = ToTransposeChar( conjTransOpt );
      char ordering = 'C';  // row major ordering

      IntType ml = A.Rows;
      IntType nl = (  ( conjTransOpt == ConjugateTransposeOption.Transpose ) ||
        ( conjTransOpt == ConjugateTransposeOption.ConjugateTranspose ) ) ?
        A.Cols : A.Rows;

      IntType m = A.Rows;
      IntType n = A.Cols;

      fixed( FloatComplex* pA = &A.DataBlock.Data[A.DataBlock.Offset] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_cimatcopy" );
        }

        mkl_cimatcopy( &ordering, &trans, 
          &m, &n, &alpha, pA, &ml, &nl );
      }
    }

    /// <summary>
    /// In-place matrix transpose and scaling for double precision complex matrix
    /// </summary>
    public unsafe void InPlaceTranspositionAndScaling( DoubleComplex alpha,
      DoubleComplexMatrix A, ConjugateTransposeOption conjTransOpt )
    {
      // Double complex version of the same sequence, calling the routine for double complex data.
      char trans = ToTransposeChar( conjTransOpt );
      char ordering = 'C';  // row major ordering

      IntType ml = A.Rows;
      IntType nl = (  ( conjTransOpt == ConjugateTransposeOption.Transpose ) ||
        ( conjTransOpt == ConjugateTransposeOption.ConjugateTranspose ) ) ?
        A.Cols : A.Rows;

      IntType m = A.Rows;
      IntType n = A.Cols;

      fixed( DoubleComplex* pA = &A.DataBlock.Data[A.DataBlock.Offset] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_zimatcopy" );
        }

        mkl_zimatcopy( &ordering, &trans, 
          &m, &n, &alpha, pA, &ml, &nl );
      }
    }

    #region Utilities
    /// <summary>
    /// Conjugate maps to 'R', ConjugateTranspose to 'C' and Transpose to 'T'. Every other option
    /// value falls through to 'N', meaning no transpose or conjugation.
    /// </summary>
    private static char ToTransposeChar(
      ConjugateTransposeOption conjTransOpt )
    {
      switch( conjTransOpt )
      {
        case ConjugateTransposeOption.Conjugate:
          return 'R';
        case ConjugateTransposeOption.ConjugateTranspose:
          return 'C';
        case ConjugateTransposeOption.Transpose:
          return 'T';
        default:
          return 'N';
      }
    }
    #endregion
	}
}
