/*
 * Dense products for real and complex data, in single and double precision, take three routes
 * here. GeneralMatrixMultiply hands compact column-major blocks to the native gemm routines in one
 * call. Product and TransposeProduct forward to the private char-flag Product kernels, which fill
 * C one element at a time with a native dot product over strided rows and columns.
 * ConjTransposeProduct and ProductUsingZdotu use the same per-element pattern for A^H*B and y +=
 * A*x, and Multiply forms scaled copies of vectors. Every native call takes its scalars by address
 * and its arrays through pinned pointers, and each is preceded by an optional verbose log line.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  public partial class DotNetBlas
  {
    /// <summary>
    /// gemm on compact column-major blocks: op(A) is m x k, op(B) is k x n and C is m x n, so the
    /// leading dimensions follow from the transpose flags.
    /// </summary>
    public unsafe void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      double alpha, DoubleDataBlock a, DoubleDataBlock b, double beta, DoubleDataBlock c )
    {
      // For op(A) = A the stored A is m x k, so its column length m is the leading dimension; any
      // other flag means A is stored k x m and lda is k. For example, m=4 and k=2 give lda 4 for
      // 'N' and lda 2 for 'T'. ldb follows the same rule for B, which is stored as k x n or n x k.
      int lda = ( transa == 'N' || transa == 'n' ) ? m : k;
      int ldb = ( transb == 'N' || transb == 'n' ) ? k : n;
      // C is compact m x n, so its columns must sit exactly m elements apart with no gap between
      // them.
      int ldc = m;
      // Each pointer starts at its block's Offset, so gemm sees only that block's elements.
      // Pinning keeps the garbage collector from moving the arrays during the native call, and the
      // pointers are valid only inside this statement.
      fixed( double* aPtr = &a.Data[a.Offset], bPtr = &b.Data[b.Offset], cPtr = &c.Data[c.Offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dgemm" );
        // The Fortran-style binding takes every argument by address, which is why even the locals
        // and value parameters are passed with &. C is overwritten with alpha*op(A)*op(B) +
        // beta*C.
        dgemm_( &transa, &transb, &m, &n, &k, &alpha, aPtr, &lda, bPtr, &ldb, &beta, cPtr, &ldc );
      }
    }

    /// <summary>
    /// Single-precision twin of the double overload, with float alpha and beta and sgemm.
    /// </summary>
    public unsafe void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      float alpha, FloatDataBlock a, FloatDataBlock b, float beta, FloatDataBlock c )
    {
      int lda = ( transa == 'N' || transa == 'n' ) ? m : k;
      int ldb = ( transb == 'N' || transb == 'n' ) ? k : n;
      int ldc = m;
      fixed( float* aPtr = &a.Data[a.Offset], bPtr = &b.Data[b.Offset], cPtr = &c.Data[c.Offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sgemm" );
        sgemm_( &transa, &transb, &m, &n, &k, &alpha, aPtr, &lda, bPtr, &ldb, &beta, cPtr, &ldc );
      }
    }

    /// <summary>
    /// zgemm treats 'T' as a plain transpose and 'C' as a conjugate transpose; both map to the
    /// k-row leading dimension here, because neither is 'N'.
    /// </summary>
    public unsafe void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      DoubleComplex alpha, DoubleComplexDataBlock a, DoubleComplexDataBlock b,
      DoubleComplex beta, DoubleComplexDataBlock c )
    {
      int lda = ( transa == 'N' || transa == 'n' ) ? m : k;
      int ldb = ( transb == 'N' || transb == 'n' ) ? k : n;
      int ldc = m;
      fixed( DoubleComplex* aPtr = &a.Data[a.Offset], bPtr = &b.Data[b.Offset], cPtr = &c.Data[c.Offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: zgemm" );
        zgemm_( &transa, &transb, &m, &n, &k, &alpha, aPtr, &lda, bPtr, &ldb, &beta, cPtr, &ldc );
      }
    }

    /// <summary>
    /// Single-precision complex twin, using cgemm.
    /// </summary>
    public unsafe void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      FloatComplex alpha, FloatComplexDataBlock a, FloatComplexDataBlock b,
      FloatComplex beta, FloatComplexDataBlock c )
    {
      int lda = ( transa == 'N' || transa == 'n' ) ? m : k;
      int ldb = ( transb == 'N' || transb == 'n' ) ? k : n;
      int ldc = m;
      fixed( FloatComplex* aPtr = &a.Data[a.Offset], bPtr = &b.Data[b.Offset], cPtr = &c.Data[c.Offset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: cgemm" );
        cgemm_( &transa, &transb, &m, &n, &k, &alpha, aPtr, &lda, bPtr, &ldb, &beta, cPtr, &ldc );
      }
    }

    /// <summary>
    /// The dot-product kernels on the matrices' blocks, read as column-major with no gaps. C is
    /// c.Rows x c.Cols and the inner dimension is that of op(A).
    /// </summary>
    private void SimpleMatrixMultiply( DoubleMatrix a, DoubleMatrix b, DoubleMatrix c,
      char transa, char transb )
    {
      // A stored r x c has inner dimension c when used as is and r when transposed. For example, A
      // stored 3x2 with 'T' gives k=3, and C must then have 2 rows. Only 'T' and 't' count as
      // transposed here.
      int k = ( transa == 'T' || transa == 't' ) ? a.Rows : a.Cols;
      // A row stride of 1 and a column stride of Rows describe column-major storage without
      // padding. C's shape is taken from c itself, so the caller must size c to op(A)*op(B).
      Product( c.Rows, c.Cols, k, transa, transb, a.DataBlock, 1, a.Rows, b.DataBlock, 1, b.Rows,
        c.DataBlock, 1, c.Rows );
    }

    /// <summary>
    /// Same as the double overload above, for float matrices.
    /// </summary>
    private void SimpleMatrixMultiply( FloatMatrix a, FloatMatrix b, FloatMatrix c,
      char transa, char transb )
    {
      int k = ( transa == 'T' || transa == 't' ) ? a.Rows : a.Cols;
      Product( c.Rows, c.Cols, k, transa, transb, a.DataBlock, 1, a.Rows, b.DataBlock, 1, b.Rows,
        c.DataBlock, 1, c.Rows );
    }

    /// <summary>
    /// Same as the double overload above, for double-complex matrices.
    /// </summary>
    private void SimpleMatrixMultiply( DoubleComplexMatrix a, DoubleComplexMatrix b,
      DoubleComplexMatrix c, char transa, char transb )
    {
      int k = ( transa == 'T' || transa == 't' ) ? a.Rows : a.Cols;
      Product( c.Rows, c.Cols, k, transa, transb, a.DataBlock, 1, a.Rows, b.DataBlock, 1, b.Rows,
        c.DataBlock, 1, c.Rows );
    }

    /// <summary>
    /// Same as the double overload above, for single-complex matrices.
    /// </summary>
    private void SimpleMatrixMultiply( FloatComplexMatrix a, FloatComplexMatrix b,
      FloatComplexMatrix c, char transa, char transb )
    {
      int k = ( transa == 'T' || transa == 't' ) ? a.Rows : a.Cols;
      Product( c.Rows, c.Cols, k, transa, transb, a.DataBlock, 1, a.Rows, b.DataBlock, 1, b.Rows,
        c.DataBlock, 1, c.Rows );
    }

    /// <summary>
    /// y = s*x, leaving x unchanged: x is copied into y, which is then scaled.
    /// </summary>
    public unsafe void Multiply( int n, float s, FloatDataBlock x, int incx, FloatDataBlock y,
      int incy )
    {
      // Both start indices are passed through AdjustVectorOffset, with the element count and
      // stride, before pinning, and BLAS receives the pointers at those indices.
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed( float* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: scopy" );
        // The copy must come first: scaling y before the copy would be lost when the copy
        // overwrites it, and scaling x in place would change the input.
        scopy_( &n, xPtr, &incx, yPtr, &incy );
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sscal" );
        sscal_( &n, &s, yPtr, &incy );
      }
    }

    /// <summary>
    /// Double-precision twin of the float version, using dcopy and dscal.
    /// </summary>
    public unsafe void Multiply( int n, double s, DoubleDataBlock x, int incx, DoubleDataBlock y,
      int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed( double* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
      {
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dcopy" );
        dcopy_( &n, xPtr, &incx, yPtr, &incy );
        if( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dscal" );
        dscal_( &n, &s, yPtr, &incy );
      }
    }

    /// <summary>
    /// y = a*x in single-precision complex, with the arithmetic in double as in the in-place
    /// version; x is read before y is written.
    /// </summary>
    public unsafe void Multiply( int n, FloatComplex a, FloatComplexDataBlock x, int incx,
      FloatComplexDataBlock y, int incy )
    {
      // Each FloatComplex is read as two consecutive floats, real then imaginary, so the float
      // pointers step twice per element.
      fixed( float* xPtr = &x.Data[x.Offset].Real, yPtr = &y.Data[y.Offset].Real )
      {
        // Worked example: a = 2+1i and x = 3+4i give a real part of 2*3 - 1*4 = 2 and an imaginary
        // part of 2*4 + 1*3 = 11.
        double cx, cy;
        float* xptr = xPtr;
        float* yptr = yPtr;
        for( int i = 0; i < n; i++ )
        {
          cx = *( xptr );
          cy = *( xptr + 1 );
          *yptr = (float)( a.Real * cx - a.Imag * cy );
          *( yptr + 1 ) = (float)( a.Real * cy + a.Imag * cx );
          // incx and incy count complex elements, so they are doubled to step the float pointers.
          xptr += incx * 2;
          yptr += incy * 2;
        }
      }
    }

    /// <summary>
    /// Computes C = A*op(B) by forwarding to the char-flag Product with 'N' for A; transposeB only
    /// selects between 'N' and 'T'.
    /// </summary>
    public void Product( int m, int n, int k, FloatDataBlock a, int aRowStride, int aColStride,
      FloatDataBlock b, int bRowStride, int bColStride, FloatDataBlock c, int cRowStride,
      int cColStride, bool transposeB )
    {
      Product( m, n, k, 'N', transposeB ? 'T' : 'N', a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride );
    }

    /// <summary>
    /// Computes C = A^T*op(B) by passing 'T' for A.
    /// </summary>
    public void TransposeProduct( int m, int n, int k, FloatDataBlock a, int aRowStride,
      int aColStride, FloatDataBlock b, int bRowStride, int bColStride, FloatDataBlock c,
      int cRowStride, int cColStride, bool transposeB )
    {
      Product( m, n, k, 'T', transposeB ? 'T' : 'N', a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride );
    }

    /// <summary>
    /// Double-precision form of the forwarder above.
    /// </summary>
    public void Product( int m, int n, int k, DoubleDataBlock a, int aRowStride, int aColStride,
      DoubleDataBlock b, int bRowStride, int bColStride, DoubleDataBlock c, int cRowStride,
      int cColStride, bool transposeB )
    {
      Product( m, n, k, 'N', transposeB ? 'T' : 'N', a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride );
    }

    /// <summary>
    /// Double-precision form of the transposed forwarder.
    /// </summary>
    public void TransposeProduct( int m, int n, int k, DoubleDataBlock a, int aRowStride,
      int aColStride, DoubleDataBlock b, int bRowStride, int bColStride, DoubleDataBlock c,
      int cRowStride, int cColStride, bool transposeB )
    {
      Product( m, n, k, 'T', transposeB ? 'T' : 'N', a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride );
    }

    /// <summary>
    /// Double-complex forwarder; it passes no conjugation.
    /// </summary>
    public void Product( int m, int n, int k, DoubleComplexDataBlock a, int aRowStride,
      int aColStride, DoubleComplexDataBlock b, int bRowStride, int bColStride,
      DoubleComplexDataBlock c, int cRowStride, int cColStride, bool transposeB )
    {
      Product( m, n, k, 'N', transposeB ? 'T' : 'N', a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride );
    }

    /// <summary>
    /// For complex data 'T' is a plain transpose without conjugation; ConjTransposeProduct gives
    /// A^H instead.
    /// </summary>
    public void TransposeProduct( int m, int n, int k, DoubleComplexDataBlock a,
      int aRowStride, int aColStride, DoubleComplexDataBlock b, int bRowStride, int bColStride,
      DoubleComplexDataBlock c, int cRowStride, int cColStride, bool transposeB )
    {
      Product( m, n, k, 'T', transposeB ? 'T' : 'N', a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride );
    }

    /// <summary>
    /// Single-complex forwarder.
    /// </summary>
    public void Product( int m, int n, int k, FloatComplexDataBlock a, int aRowStride,
      int aColStride, FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride, bool transposeB )
    {
      Product( m, n, k, 'N', transposeB ? 'T' : 'N', a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride );
    }

    /// <summary>
    /// Single-complex transposed forwarder.
    /// </summary>
    public void TransposeProduct( int m, int n, int k, FloatComplexDataBlock a,
      int aRowStride, int aColStride, FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride, bool transposeB )
    {
      Product( m, n, k, 'T', transposeB ? 'T' : 'N', a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride );
    }

    /// <summary>
    /// C = A^H * op(B): row r of A^H is column r of A, so each element is zdotc of that column with
    /// a column of B (a row when B is transposed). A is k x m as stored.
    /// </summary>
    public unsafe void ConjTransposeProduct( int m, int n, int k, DoubleComplexDataBlock a,
      int aRowStride, int aColStride, DoubleComplexDataBlock b, int bRowStride, int bColStride,
      DoubleComplexDataBlock c, int cRowStride, int cColStride, bool transposeB )
    {
      // Exchanging B's strides lets the column walk below read a row of stored B. For example, B
      // stored n x k with strides 1 and n gets strides n and 1, so "column" col starts at col and
      // steps n elements at a time.
      if( transposeB )
      {
        int tmp = bRowStride;
        bRowStride = bColStride;
        bColStride = tmp;
      }
      // C is pinned once for the whole loop, while A and B are pinned per element because their
      // start indices change.
      fixed( DoubleComplex* cPtr = &c.Data[c.Offset] )
      {
        for( int r = 0; r < m; r++ )
        {
          // Column r of A starts at r*aColStride and steps aRowStride over k elements.
          int x = AdjustVectorOffset( k, aRowStride, a.Offset + r * aColStride );
          for( int col = 0; col < n; col++ )
          {
            int y = AdjustVectorOffset( k, bRowStride, b.Offset + col * bColStride );
            fixed( DoubleComplex* aPtr = &a.Data[x], bPtr = &b.Data[y] )
            {
              if( NMathConfiguration.LogVerbose )
                NMathConfiguration.Log( "Native call: zdotc" );
              // The binding returns the dot product through its first pointer, straight into C[r,
              // col], so C is overwritten rather than accumulated; zdotc conjugates the A operand.
              // For example, m=2 and n=3 mean six calls of length k.
              zdotc_( cPtr + r * cRowStride + col * cColStride, &k, aPtr, &aRowStride, bPtr,
                &bRowStride );
            }
          }
        }
      }
    }

    /// <summary>
    /// Single-precision copy of the routine above, using cdotc.
    /// </summary>
    public unsafe void ConjTransposeProduct( int m, int n, int k, FloatComplexDataBlock a,
      int aRowStride, int aColStride, FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride, bool transposeB )
    {
      if( transposeB )
      {
        int tmp = bRowStride;
        bRowStride = bColStride;
        bColStride = tmp;
      }
      fixed( FloatComplex* cPtr = &c.Data[c.Offset] )
      {
        for( int r = 0; r < m; r++ )
        {
          int x = AdjustVectorOffset( k, aRowStride, a.Offset + r * aColStride );
          for( int col = 0; col < n; col++ )
          {
            int y = AdjustVectorOffset( k, bRowStride, b.Offset + col * bColStride );
            fixed( FloatComplex* aPtr = &a.Data[x], bPtr = &b.Data[y] )
            {
              if( NMathConfiguration.LogVerbose )
                NMathConfiguration.Log( "Native call: cdotc" );
              cdotc_( cPtr + r * cRowStride + col * cColStride, &k, aPtr, &aRowStride, bPtr,
                &bRowStride );
            }
          }
        }
      }
    }

    /// <summary>
    /// y += A*x for any strides of A, one unconjugated dot product per row, as the gemv path with
    /// beta 1 does for compact A.
    /// </summary>
    private unsafe void ProductUsingZdotu( int m, int n, DoubleComplexDataBlock a,
      int aRowStride, int aColStride, DoubleComplexDataBlock x, int incx,
      DoubleComplexDataBlock y, int incy )
    {
      // x is walked over n elements and y over m, and both are pinned once for all rows.
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( m, incy, y.Offset );
      DoubleComplex dot;
      fixed( DoubleComplex* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
      {
        for( int r = 0; r < m; r++ )
        {
          // Row r starts at r*aRowStride and steps aColStride, so any stride pair can describe A.
          int aOffset = AdjustVectorOffset( n, aColStride, a.Offset + r * aRowStride );
          fixed( DoubleComplex* aPtr = &a.Data[aOffset] )
          {
            if( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: zdotu" );
            // zdotu applies no conjugation and gives the sum over j of A[r, j]*x[j]. The result is
            // added to y rather than stored, so y must already hold its starting value (zero for a
            // plain product).
            zdotu_( &dot, &n, aPtr, &aColStride, xPtr, &incx );
          }
          *( yPtr + r * incy ) = *( yPtr + r * incy ) + dot;
        }
      }
    }

    /// <summary>
    /// Same as the double version; here the sum is added to y one part at a time.
    /// </summary>
    private unsafe void ProductUsingZdotu( int m, int n, FloatComplexDataBlock a,
      int aRowStride, int aColStride, FloatComplexDataBlock x, int incx,
      FloatComplexDataBlock y, int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( m, incy, y.Offset );
      FloatComplex dot;
      fixed( FloatComplex* xPtr = &x.Data[xOffset], yPtr = &y.Data[yOffset] )
      {
        for( int r = 0; r < m; r++ )
        {
          int aOffset = AdjustVectorOffset( n, aColStride, a.Offset + r * aRowStride );
          fixed( FloatComplex* aPtr = &a.Data[aOffset] )
          {
            if( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: cdotu" );
            cdotu_( &dot, &n, aPtr, &aColStride, xPtr, &incx );
          }
          ( yPtr + r * incy )->Real += dot.Real;
          ( yPtr + r * incy )->Imag += dot.Imag;
        }
      }
    }

    // Kernels that do the actual work, as the float and single-precision complex ones do.
    private unsafe void Product( int m, int n, int k, char transa, char transb,
      DoubleDataBlock aData, int aRowStride, int aColStride,
      DoubleDataBlock bData, int bRowStride, int bColStride,
      DoubleDataBlock cData, int cRowStride, int cColStride )
    {
      // dotLength keeps the inner dimension as passed, because k is handed to Swap by address
      // below while the dot length must stay k.
      int retRows = m;
      int dotLength = k;

      bool transposeA = ( transa == 'T' || transa == 't' );
      if( transposeA )
      {
        // For a transposed A, Swap receives A's row and column strides. The loop always reads a
        // row of op(A) starting at r*aRowStride and stepping aColStride, which walks a stored
        // column once those strides are exchanged.
        Swap( &m, &k, &aRowStride, &aColStride );
        retRows = k;
      }
      int retCols = n;
      bool transposeB = ( transb == 'T' || transb == 't' );
      if( transposeB )
      {
        // B is handled the same way: a column of op(B) starts at c*bColStride and steps
        // bRowStride.
        Swap( &k, &n, &bRowStride, &bColStride );
        retCols = k;
      }

      // Element (r, c) of C sits at r*cRowStride + c*cColStride from the block's Offset, so C may
      // have any stride layout.
      fixed( double* xPtr = &cData.Data[cData.Offset] )
      {
        for( int r = 0; r < retRows; r++ )
        {
          int y = AdjustVectorOffset( k, aColStride, aData.Offset + r * aRowStride );
          for( int c = 0; c < retCols; c++ )
          {
            int x = AdjustVectorOffset( k, bRowStride, c * bColStride + bData.Offset );
            fixed( double* aDataPtr = &aData.Data[y], bDataPtr = &bData.Data[x] )
            {
              // With verbose logging on, one line is logged per element of C, for example 10,000
              // lines for a 100 x 100 result.
              if( NMathConfiguration.LogVerbose )
                NMathConfiguration.Log( "Native call: ddot" );
              *( xPtr + r * cRowStride + c * cColStride ) = ddot_( &dotLength, aDataPtr, &aColStride, bDataPtr, &bRowStride );
            }
          }
        }
      }
    }

    /// <summary>
    /// Double-complex version of the kernel above; zdotu is unconjugated, so 'T' here is a plain
    /// transpose.
    /// </summary>
    private unsafe void Product( int m, int n, int k, char transa, char transb,
      DoubleComplexDataBlock aData, int aRowStride, int aColStride,
      DoubleComplexDataBlock bData, int bRowStride, int bColStride,
      DoubleComplexDataBlock cData, int cRowStride, int cColStride )
    {
      int retRows = m;
      int dotLength = k;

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

      fixed( DoubleComplex* xPtr = &cData.Data[cData.Offset] )
      {
        for( int r = 0; r < retRows; r++ )
        {
          int y = AdjustVectorOffset( k, aColStride, aData.Offset + r * aRowStride );
          for( int c = 0; c < retCols; c++ )
          {
            int x = AdjustVectorOffset( k, bRowStride, c * bColStride + bData.Offset );
            fixed( DoubleComplex* aDataPtr = &aData.Data[y], bDataPtr = &bData.Data[x] )
            {
              if( NMathConfiguration.LogVerbose )
                NMathConfiguration.Log( "Native call: zdotu" );
              // The binding writes the complex dot product through its first argument directly
              // into C, whereas the real kernel assigns ddot's return value.
              zdotu_( xPtr + r * cRowStride + c * cColStride, &dotLength, aDataPtr, &aColStride,
                bDataPtr, &bRowStride );
            }
          }
        }
      }
    }
  }
}
