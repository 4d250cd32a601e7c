namespace CenterSpace.NMath.Kernel
{
  using System.Runtime.InteropServices;
  using System.Security;
  using CenterSpace.NMath.Core;

  /// <summary>
  /// Underlying native implementations of basic vector math functions.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  public class VectorMathFunctions: KernelBase, IVectorMathKernel
  {
    /// <summary>
    /// Every import uses the Cdecl calling convention, which has to match how the native library
    /// exports these routines. The array-typed parameters are marshaled by the runtime, while the
    /// pointer-typed ones need memory the caller has already pinned.
    /// </summary>
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vdDiv(int n, 
      double[] a, double[] b, double[] y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vsDiv(int n, 
      float[] a, float[] b, float[] y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vcDiv(int n, 
      FloatComplex[] a, FloatComplex[] b, FloatComplex[] y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vzDiv(int n, 
      DoubleComplex[] a, DoubleComplex[] b, DoubleComplex[] y);
 
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vcAbs([In] int n, 
      [In] FloatComplex* a, [In][Out] float* y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vzAbs([In] int n, 
      [In] DoubleComplex* a, [In][Out] double* y);

    [DllImport( "nmath_native_x64.dll", 
     CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vdMul(int n, 
      double[] a, double[] b, double[] y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vsMul(int n, 
      float[] a, float[] b, float[] y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vcMul(int n, 
      FloatComplex[] a, FloatComplex[] b, FloatComplex[] y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vzMul(int n, 
      DoubleComplex[] a, DoubleComplex[] b, DoubleComplex[] y);

    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vdSub(int n, 
      double[] a, double[] b, double[] y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vsSub(int n, 
      float[] a, float[] b, float[] y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vcSub(int n, 
      FloatComplex[] a, FloatComplex[] b, FloatComplex[] y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    unsafe static extern void vzSub(int n, 
      DoubleComplex[] a, DoubleComplex[] b, DoubleComplex[] y);

    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vdCos(int n, double* a, double* y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vsCos(int n, float* a, float* y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vcCos(int n, FloatComplex* a, FloatComplex* y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vzCos(int n, DoubleComplex* a, DoubleComplex* y);

    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vdExp(int n, double* a, double* y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vsExp(int n, float* a, float* y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vcExp(int n, FloatComplex* a, FloatComplex* y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vzExp(int n, DoubleComplex* a, DoubleComplex* y);

    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vdLn(int n, double* a, double* y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vsLn(int n, float* a, float* y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vcLn(int n, FloatComplex* a, FloatComplex* y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vzLn(int n, DoubleComplex* a, DoubleComplex* y);

    /// <summary>
    /// Gathers n strided values starting at the pointer into a contiguous managed array.
    /// </summary>
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vdPackI(int n, double* a, int inca, double[] y);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vsPackI(int n, float* a, int inca, float[] y);

    /// <summary>
    /// Reverse of the pack routine: it writes n contiguous values from a into y with stride incy.
    /// </summary>
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vdUnpackI(int n, double* a, double* y, int incy);
    [DllImport( "nmath_native_x64.dll", 
      CallingConvention = CallingConvention.Cdecl )]
    private unsafe static extern void vsUnpackI(int n, float* a, float* y, int incy);

    #region LAPACK Utility Routines

    /// <summary>
    /// Vector element-wise division r = a / b.
    /// </summary>
    /// <param name="n">The dimension of the vectors.</param>
    /// <param name="a">The numerator vector.</param>
    /// <param name="b">The denominator vector.</param>
    /// <param name="r">The quotient of the left and right vectors.</param>
    public void div( int n, double[] a, double[] b, double[] r )
    {
      // The log line is written before the native call, so a crash inside native code still leaves
      // the last attempted routine in the log.
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log("Native call: vdDiv");

      // The managed arrays are marshaled whole and indexed from element 0. There is no offset or
      // stride here, and no length check against n is made before the call.
      vdDiv( n, a, b, r );
    }

    /// <summary>
    /// Vector element-wise multiply r = a * b.
    /// </summary>
    /// <param name="n">The dimension of the vectors.</param>
    /// <param name="a">The left vector multiplicand.</param>
    /// <param name="b">The right vector multiplicand.</param>
    /// <param name="r">The product of left and right vectors.</param>
    public void mul( int n, double[] a, double[] b, double[] r )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log("Native call: vdMul");

      // Same contract as div: n elements from index 0 of a, b and r.
      vdMul( n, a, b, r );
    }

    /// <summary>
    /// Computes y = abs(a).
    /// </summary>
    /// <param name="n">Specifies the number of elements in the vectors a, and y
    /// </param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The array</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">Stores the elementwise absolute value</param>
    unsafe public void Abs( int n, int a_offset, DoubleComplex[] a,
      int y_offset, double[] y )
    {
      // Complex absolute value gives a real result, so y is a real array of the matching
      // precision. There is no stride, so n consecutive elements are read from each offset. Both
      // arrays stay pinned while the native call runs.
      fixed ( DoubleComplex* a_ptr = &a[a_offset] )
      fixed ( double* y_ptr = &y[y_offset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vzAbs" );

        vzAbs( n, a_ptr, y_ptr );
      }
    }

    /// <summary>
    /// Computes y = abs(a)
    /// </summary>
    /// <param name="n">Specifies the number of elements in the vectors a, and y
    /// </param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The array</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">Stores the elementwise absolute value</param>
    unsafe public void Abs( int n, int a_offset, FloatComplex[] a,
      int y_offset, float[] y )
    {
      // Single-precision form of the complex absolute value. Pinning rules and contiguous layout
      // are the same as the double version.
      fixed ( FloatComplex* a_ptr = &a[a_offset] )
      fixed ( float* y_ptr = &y[y_offset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vcAbs" );

        vcAbs( n, a_ptr, y_ptr );
      }
    }


    /// <summary>
    /// Vector element-wise subtraction r = a - b.
    /// </summary>
    /// <param name="n">The dimension of the vectors.</param>
    /// <param name="a">The left vector operand.</param>
    /// <param name="b">The right vector operand.</param>
    /// <param name="r">The difference between the left and right vectors.</param>
    public void sub( int n, double[] a, double[] b, double[] r )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log("Native call: vdSub");

      // Computes a minus b, in that order, over n elements from index 0.
      vdSub( n, a, b, r );
    }
    #endregion

    /// <summary>
    /// Packs strided input and output vectors into contiguous work arrays.
    /// </summary>
    /// <param name="n">The number of elements to pack.</param>
    /// <param name="a_inc">The increment for a.</param>
    /// <param name="a_offset">The offset into a.</param>
    /// <param name="a">The input vector.</param>
    /// <param name="y_inc">The increment for y.</param>
    /// <param name="y_offset">The offset into y.</param>
    /// <param name="y">The output vector.</param>
    /// <param name="ca">The packed copy of a, if packed.</param>
    /// <param name="cy">The packed copy of y, if packed.</param>
    /// <param name="pack_a">True if a was packed.</param>
    /// <param name="pack_y">True if y was packed.</param>
    unsafe private static void vmdPackArgs( int n, int a_inc, int a_offset, double[] a,
      int y_inc, int y_offset, double[] y,
      out double[] ca, out double[] cy, out bool pack_a, out bool pack_y )
    {
      // The out values start out null and false so that an unstrided vector reports "not packed"
      // and has no scratch array.
      ca = null;
      cy = null;
      pack_y = false;
      pack_a = false;

      // A stride of 1 already means contiguous memory, so only other strides are copied. The copy
      // gathers a[a_offset + i*a_inc] into ca[i] for i = 0..n-1. For example, with n = 3, a_offset
      // = 1 and a_inc = 2, it reads a[1], a[3] and a[5].
      if ( a_inc != 1 )
      {
        // The scratch array holds exactly n elements, so the native call that follows must never
        // be given a count larger than n.
        ca = new double[n];
        // Taking &a[a_offset] checks the bounds of that one index only. The whole strided range,
        // up to a_offset + (n-1)*a_inc, is not checked here.
        fixed ( double* a_ptr = &a[a_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdPackI" );

          vdPackI( n, a_ptr, a_inc, ca );
        }
        pack_a = true;
      }

      // y is gathered into cy the same way as a. The result of the math call replaces the gathered
      // values, and the caller scatters cy back into y with the same stride.
      if ( y_inc != 1 )
      {
        cy = new double[n];
        fixed ( double* y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdPackI" );

          vdPackI( n, y_ptr, y_inc, cy );
        }
        pack_y = true;
      }
    }

    /// <summary>
    /// Packs strided input and output vectors into contiguous work arrays.
    /// </summary>
    /// <param name="n">The number of elements to pack.</param>
    /// <param name="a_inc">The increment for a.</param>
    /// <param name="a_offset">The offset into a.</param>
    /// <param name="a">The input vector.</param>
    /// <param name="y_inc">The increment for y.</param>
    /// <param name="y_offset">The offset into y.</param>
    /// <param name="y">The output vector.</param>
    /// <param name="ca">The packed copy of a, if packed.</param>
    /// <param name="cy">The packed copy of y, if packed.</param>
    /// <param name="pack_a">True if a was packed.</param>
    /// <param name="pack_y">True if y was packed.</param>
    unsafe private static void vmdPackArgs( int n, int a_inc, int a_offset, float[] a,
      int y_inc, int y_offset, float[] y,
      out float[] ca, out float[] cy, out bool pack_a, out bool pack_y )
    {
      // Single-precision twin of the double overload above, with the same packing rules and the
      // same null/false defaults.
      ca = null;
      cy = null;
      pack_y = false;
      pack_a = false;

      // Only a stride other than 1 triggers a gather into a new array of n floats, taken from
      // a[a_offset + i*a_inc].
      if ( a_inc != 1 )
      {
        ca = new float[n];
        fixed ( float* a_ptr = &a[a_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsPackI" );

          vsPackI( n, a_ptr, a_inc, ca );
        }
        pack_a = true;
      }

      // A strided y is gathered into cy, and the caller later writes it back through vsUnpackI
      // using y_inc.
      if ( y_inc != 1 )
      {
        cy = new float[n];
        fixed ( float* y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsPackI" );

          vsPackI( n, y_ptr, y_inc, cy );
        }
        pack_y = true;
      }
    }

    /// <summary>
    /// <para>cos(a)</para>
    /// <para>This function computes the cos of double-precision elements of
    /// vector a, placing the results in vector y:</para>
    /// <para>y[i] = cos( a[i*inca+inca_offset] ),        i=0, ..., n-1</para>
    /// <para>Errors:</para>
    /// <para>EDOM if argument absolute value is infinity or NaN.</para>
    /// <para>ERANGE if the output is denormalized,
    /// mathematically meaning a loss of accuracy on output.</para>
    /// </summary>
    /// <param name="n">Specifies the number of elements in the vectors a and y.
    /// </param>
    /// <param name="a_inc">Specifies the increment for a.</param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">Specifies the input vector a</param>
    /// <param name="y_inc">Specifies the increment for y.</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">Specifies the output vector y</param>
    unsafe public void Cos( int n, int a_inc, int a_offset, double[] a,
      int y_inc, int y_offset, double[] y )
    {
      double[] ca = null;
      double[] cy = null;

      bool pack_a;
      bool pack_y;

      // After this call, ca is non-null exactly when pack_a is true, and cy exactly when pack_y is
      // true. The branches below rely on that pairing to pick the right pointers.
      vmdPackArgs( n, a_inc, a_offset, a, y_inc, y_offset, y,
                   out ca, out cy, out pack_a, out pack_y );

      // Neither vector is strided, so the native routine reads and writes the caller's arrays
      // directly, starting at the offsets. The fixed statement pins both arrays so the collector
      // cannot move them while native code holds the pointers.
      if (  !pack_a &&  !pack_y )
        fixed ( double* a_ptr = &a[a_offset],
                        y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log("Native call: vdCos");

          vdCos( n, a_ptr, y_ptr );
        }
      else if ( pack_a &&  !pack_y )
      {
        // The packed copy already begins at element a[a_offset], so it is read from index 0 and
        // a_offset is not applied again.
        fixed ( double* a_ptr = &ca[0], 
                        y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log("Native call: vdCos");

          vdCos( n, a_ptr, y_ptr );
        }
      }
      else if ( !pack_a && pack_y )
      {
        // The output goes to the contiguous scratch array cy first. y only receives results in the
        // unpack step after the branches.
        fixed ( double* a_ptr = &a[a_offset],
                        y_ptr = &cy[0] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log("Native call: vdCos");

          vdCos( n, a_ptr, y_ptr );
        }
      }
      else // pack_a && pack_y
        fixed ( double* a_ptr = &ca[0], 
                        y_ptr = &cy[0])
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log("Native call: vdCos");

          vdCos( n, a_ptr, y_ptr );
        }

      // This step must run after the cosine call. It scatters cy back into y, writing cy[i] to
      // y[y_offset + i*y_inc]. For example, with n = 3 and y_inc = 2, y[y_offset], y[y_offset+2]
      // and y[y_offset+4] are written. Without it, strided output would be left in cy and thrown
      // away.
      if ( pack_y )
        fixed ( double* a_ptr = &cy[0], 
                        y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdUnpackI" );

          vdUnpackI( n, a_ptr, y_ptr, y_inc );
        }
    }

    /// <summary>
    /// Vector element-wise cosine y = cos( a ).
    /// </summary>
    /// <param name="n">The dimension of the vectors.</param>
    /// <param name="a_inc">Specifies the increment for a.</param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The input vector.</param>
    /// <param name="y_inc">Specifies the increment for y.</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">The element-wise cosine.</param>
    unsafe public void Cos( int n, int a_inc, int a_offset, float[] a,
      int y_inc, int y_offset, float[] y )
    {
      float[] ca = null;
      float[] cy = null;

      bool pack_a;
      bool pack_y;

      vmdPackArgs( n, a_inc, a_offset, a, y_inc, y_offset, y,
                   out ca, out cy, out pack_a, out pack_y );

      // Single-precision cosine follows the same four-way dispatch and the same trailing unpack as
      // the double overload.
      if (  !pack_a &&  !pack_y )
        fixed ( float* a_ptr = &a[a_offset],
                       y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsCos" );

          vsCos( n, a_ptr, y_ptr );
        }

      else if ( pack_a &&  !pack_y )
      {
        fixed ( float* a_ptr = &ca[0], 
                       y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsCos" );

          vsCos( n, a_ptr, y_ptr );
        }
      }
      else if ( !pack_a && pack_y )
      {
        fixed ( float* a_ptr = &a[a_offset],
                       y_ptr = &cy[0] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsCos" );

          vsCos( n, a_ptr, y_ptr );
        }
      }
      else // pack_a && pack_y
        fixed ( float* a_ptr = &ca[0], 
                       y_ptr = &cy[0] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsCos" );

          vsCos( n, a_ptr, y_ptr );
        }

      // Copies the contiguous results back into y using y_inc.
      if ( pack_y )
        fixed ( float* a_ptr = &cy[0], 
                       y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsUnpackI" );

          vsUnpackI( n, a_ptr, y_ptr, y_inc );
        }
    }

    /// <summary>
    /// <para>cos(a)</para>
    /// <para>This function computes the cos of double-precision elements of
    /// vector a, placing the results in vector y:</para>
    /// <para>y[i] = cos( a[i+inca_offset] ),        i=0, ..., n-1</para>
    /// <para>Errors:</para>
    /// <para>EDOM if argument absolute value is infinity or NaN.</para>
    /// <para>ERANGE if the output is denormalized,
    /// mathematically meaning a loss of accuracy on output.</para>
    /// </summary>
    /// <param name="n">Specifies the number of elements in the vectors a and y.
    /// </param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">Specifies the input vector a</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">Specifies the output vector y</param>
    unsafe public void Cos( int n, int a_offset, DoubleComplex[] a,
      int y_offset, DoubleComplex[] y )
    {
      // Complex overloads take no increment, so a and y must hold n contiguous elements starting
      // at their offsets. There is no packing path for them.
      fixed ( DoubleComplex* a_ptr = &a[a_offset], 
                             y_ptr = &y[y_offset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vzCos" );

        vzCos( n, a_ptr, y_ptr );
      }
    }

    /// <summary>
    /// y = cos(a)
    /// </summary>
    /// <remarks>Used internally by the NMath Complex Library.
    /// <para>Mathematical Function: y = cos(a)</para>
    /// <para>Description: A vectorized version of the standard C-language
    /// function cosf. This function computes the cos of single-precision
    /// elements of vector a, placing the results in vector y:</para>
    ///  <para>y[i] = cos( a[i] ),  i=0, ..., n-1</para>
    /// <para>Special Values: For finite arguments, vcCos returns
    /// elementary function results corresponding to IEEE value
    /// with zero real part. For the following special values, raise invalid
    /// exception and return the f-format QNaN indefinite:
    /// <list type="bullet">
    /// <item><description>cosf(SNAN + i*SNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>cosf(SNAN + i*finite) = QNAN + i*QNAN</description></item>
    /// <item><description>cosf(SNAN + i*QNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>cosf(QNAN + i*SNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>cosf(EXT_F_ONE + i*ZERO) = EXT_F_ONE + i*ZERO</description></item>
    /// <item><description>cosf(NINF + i*finite) = QNAN + i*QNAN</description></item>
    /// <item><description>cosf(PINF + i*finite) = QNAN + i*QNAN</description></item>
    /// <item><description>cosf(NINF + i*NINF) = PINF + i*QNAN</description></item>
    /// <item><description>cosf(NINF + i*PINF) = PINF + i*QNAN</description></item>
    /// <item><description>cosf(PINF + i*NINF) = PINF + i*QNAN</description></item>
    /// <item><description>cosf(PINF + i*PINF) = PINF + i*QNAN</description></item>
    /// <item><description>cosf(QNAN + i*finite) = QNAN + i*QNAN </description></item>
    /// <item><description>cosf(QNAN + i*QNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>cosf(PINF + i*QNAN) = QNAN + i*QNAN</description></item>
    /// </list>
    /// <para>Errors: EDOM if IEEE argument is PINF, NINF or QNAN.
    /// ERANGE if the output is denormalized.</para>
    /// </para>
    /// </remarks>
    /// <param name="n">The dimension of the vectors.</param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The input vector.</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">The element-wise cosine.</param>
    unsafe public void Cos( int n, int a_offset, FloatComplex[] a,
      int y_offset, FloatComplex[] y )
    {
      // Contiguous single-precision complex cosine. a_offset and y_offset must each index an
      // existing element, or taking the address throws before any native call.
      fixed ( FloatComplex* a_ptr = &a[a_offset],
                            y_ptr = &y[y_offset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vcCos" );

        vcCos( n, a_ptr, y_ptr );
      }
    }

    /// <summary>
    /// Computes exp(a)
    /// </summary>
    /// <param name="n">Specifies the number of elements in the vectors a, and y
    /// </param>
    /// <param name="a_inc">Specifies the increment for a</param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The array</param>
    /// <param name="y_inc">Specifies the increment for y</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">The element-wise exponential of a</param>
    unsafe public void Exp(int n, int a_inc, int a_offset, double[] a,
       int y_inc, int y_offset, double[] y)
    {
      double[] ca = null;
      double[] cy = null;

      bool pack_a;
      bool pack_y;

      vmdPackArgs( n, a_inc, a_offset, a, y_inc, y_offset, y,
                   out ca, out cy, out pack_a, out pack_y );

      // Same four-way branch as Cos. Only the source and destination pointers differ between
      // branches; the exponential routine itself is the same in each.
      if (  !pack_a &&  !pack_y )
        fixed ( double* a_ptr = &a[a_offset],
                        y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdExp" );

          vdExp( n, a_ptr, y_ptr );
        }
      else if ( pack_a &&  !pack_y )
        fixed ( double* a_ptr = &ca[0], 
                        y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdExp" );

          vdExp( n, a_ptr, y_ptr );
        }
      else if ( !pack_a && pack_y )
      fixed ( double* a_ptr = &a[a_offset], 
                      y_ptr = &cy[0] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdExp" );

        vdExp( n, a_ptr, y_ptr );
      }
      else // pack_a && pack_y
        fixed ( double* a_ptr = &ca[0], 
                        y_ptr = &cy[0] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdExp" );

          vdExp( n, a_ptr, y_ptr );
        }

      // Strided output is written back from cy into y only after the exponential has filled cy.
      if (pack_y)
        fixed ( double* a_ptr = &cy[0], 
                        y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdUnpackI" );

          vdUnpackI( n, a_ptr, y_ptr, y_inc );
        }
    }

    /// <summary>
    /// Computes exp(a)
    /// </summary>
    /// <param name="n">Specifies the number of elements in the vectors a, and y
    /// </param>
    /// <param name="a_inc">Specifies the increment for a</param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The array</param>
    /// <param name="y_inc">Specifies the increment for y</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">The element-wise exponential of a</param>
    unsafe public void Exp(int n, int a_inc, int a_offset, float[] a,
       int y_inc, int y_offset, float[] y)
    {
      float[] ca = null;
      float[] cy = null;

      bool pack_a;
      bool pack_y;

      vmdPackArgs( n, a_inc, a_offset, a, y_inc, y_offset, y,
                   out ca, out cy, out pack_a, out pack_y );

      // Single-precision exponential follows the same branch layout. The unpack below is required
      // whenever y_inc is not 1.
      if (  !pack_a &&  !pack_y )
        fixed ( float* a_ptr = &a[a_offset], 
                       y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsExp" );

          vsExp( n, a_ptr, y_ptr );
        }

      else if ( pack_a &&  !pack_y )
        fixed ( float* a_ptr = &ca[0], 
                       y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsExp" );

          vsExp( n, a_ptr, y_ptr );
        }
      else if ( !pack_a && pack_y )
        fixed ( float* a_ptr = &a[a_offset], 
                       y_ptr = &cy[0] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsExp" );

          vsExp( n, a_ptr, y_ptr );
        }

      else // pack_a && pack_y
        fixed ( float* a_ptr = &ca[0], 
                       y_ptr = &cy[0] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsExp" );

          vsExp( n, a_ptr, y_ptr );
        }

      // Scatters the float results back into y at y_offset + i*y_inc.
      if ( pack_y )
        fixed ( float* a_ptr = &cy[0], 
                       y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsUnpackI" );

          vsUnpackI( n, a_ptr, y_ptr, y_inc );
        }
    }

    /// <summary>
    /// Computes exp(a)
    /// </summary>
    /// <param name="n">Specifies the number of elements in the vectors a, and y
    /// </param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The array</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">The element-wise exponential of a</param>
    unsafe public void Exp( int n, int a_offset, DoubleComplex[] a,
      int y_offset, DoubleComplex[] y )
    {
      // Contiguous double complex exponential, with no stride support. The caller must make sure n
      // elements fit after each offset.
      fixed ( DoubleComplex* a_ptr = &a[a_offset], 
                             y_ptr = &y[y_offset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vzExp" );

        vzExp( n, a_ptr, y_ptr );
      }
    }

    /// <summary>
    /// Computes exp(a)
    /// </summary>
    /// <param name="n">Specifies the number of elements in the vectors a, and y
    /// </param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The array</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">The element-wise exponential of a</param>
    unsafe public void Exp( int n, int a_offset, FloatComplex[] a,
      int y_offset, FloatComplex[] y )
    {
      // Contiguous single-precision complex exponential, using the same offset-only addressing as
      // the double complex form.
      fixed ( FloatComplex* a_ptr = &a[a_offset], 
                            y_ptr = &y[y_offset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vcExp" );

        vcExp( n, a_ptr, y_ptr );
      }
    }

    /// <summary>
    /// y = ln(a)
    /// </summary>
    /// <remarks>Used internally by the NMath Complex Library.
    /// <para>Mathematical Function: y = ln(a)</para>
    /// <para>Description: A vectorized version of the standard C-language
    /// function logf. This function computes the ln of single-precision elements
    /// of vector a, placing the results in vector y:</para>
    /// <para>y[i] = ln( a[i] ), i=0, ..., n-1</para>
    /// <para>Special Values: For finite arguments, vcLn returns
    /// elementary function results corresponding to IEEE value
    /// with zero real part. For the following special values, raise invalid
    /// exception and return the f-format QNaN indefinite
    /// <list type="bullet">
    /// <item><description>vcLn(ZERO + i*ZERO) = NINF + i*nPi</description></item>
    /// <item><description>vcLn(ZERO) + i*NINF) = PINF + i*(-Pi/2)</description></item>
    /// <item><description>vcLn(ZERO) + i*finite) = NINF + i*(-Pi/2)</description></item>
    /// <item><description>vcLn(PINF + i*finite) = PINF + i*(+-Pi/2)</description></item>
    /// <item><description>vcLn(NINF + i*finite) = PINF + i*(+-Pi)</description></item>
    /// <item><description>vcLn(NINF + i*QNAN) = PINF + i*QNAN</description></item>
    /// <item><description>vcLn(NINF + i*SNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(PINF + i*QNAN) = PINF + i*QNAN</description></item>
    /// <item><description>vcLn(PINF + i*SNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(+0 + i*QNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(-0 + i*QNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(QNAN + i*(-0)) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(QNAN + i*+0) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(QNAN + i*PINF) = PINF + i*QNAN</description></item>
    /// <item><description>vcLn(QNAN + i*NINF) = PINF + i*QNAN</description></item>
    /// <item><description>vcLn(QNAN + i*finite) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(QNAN + i*QNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(EXT_F_ONE + i*ZERO) = ZERO + i*ZERO</description></item>
    /// <item><description>vcLn(QNAN + i*SNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(finite + i*SNAN) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(SNAN + i*finite) = QNAN + i*QNAN</description></item>
    /// <item><description>vcLn(SNAN + i*QNAN) = QNAN + i*QNAN</description></item>
    /// </list>
    /// </para>
    /// <para>Errors:</para>
    /// <para>EDOM if IEEE PINF if NINF or QNAN</para>
    /// </remarks>
    /// <param name="n">The dimension of the vectors.</param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The input vector.</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">The element-wise natural log.</param>
    unsafe public void Ln( int n, int a_offset, FloatComplex[] a,
      int y_offset, FloatComplex[] y )
    {
      // Contiguous single-precision complex logarithm. The native routine reads n values from
      // a_ptr and writes n values through y_ptr.
      fixed ( FloatComplex* a_ptr = &a[a_offset],
                            y_ptr = &y[y_offset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vcLn" );

        vcLn( n, a_ptr, y_ptr );
      }
    }

    /// <summary>
    /// Vector element-wise natural logarithm (base e) y = ln( a ).
    /// </summary>
    /// <param name="n">The dimension of the vectors.</param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The input vector.</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">The element-wise logarithm.</param>
    unsafe public void Ln( int n, int a_offset, DoubleComplex[] a,
      int y_offset, DoubleComplex[] y )
    {
      // Contiguous double complex logarithm, with offset-only addressing.
      fixed ( DoubleComplex* a_ptr = &a[a_offset],
                             y_ptr = &y[y_offset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vzLn" );

        vzLn( n, a_ptr, y_ptr );
      }
    }

    /// <summary>
    /// Vector element-wise natural logarithm (base e)
    /// </summary>
    /// <param name="n">The dimension of the vectors.</param>
    /// <param name="a_inc">Specifies the increment for a</param>
    /// <param name="a_offset">The offset for the input vector a</param>
    /// <param name="a">The input vector.</param>
    /// <param name="y_inc">Specifies the increment for y</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">The element-wise logarithm.</param>
    unsafe public void Ln( int n, int a_inc, int a_offset, double[] a,
      int y_inc, int y_offset, double[] y )
    {
      double[] ca = null;
      double[] cy = null;

      bool pack_a;
      bool pack_y;

      vmdPackArgs( n, a_inc, a_offset, a, y_inc, y_offset, y,
                   out ca, out cy, out pack_a, out pack_y );

      // Logarithm uses the same pack, compute and unpack order as Cos and Exp.
      if (  !pack_a &&  !pack_y )
        fixed ( double* a_ptr = &a[a_offset],
                        y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdLn" );

          vdLn( n, a_ptr, y_ptr );
        }
      else if ( pack_a &&  !pack_y )
      {
        fixed ( double* a_ptr = &ca[0], 
                        y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdLn" );

          vdLn( n, a_ptr, y_ptr );
        }
      }
      else if ( !pack_a && pack_y )
        fixed ( double* a_ptr = &a[a_offset], 
                        y_ptr = &cy[0] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdLn" );

          vdLn( n, a_ptr, y_ptr );
        }

      else // pack_a && pack_y
        fixed ( double* a_ptr = &ca[0], 
                        y_ptr = &cy[0] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdLn" );

          vdLn( n, a_ptr, y_ptr );
        }

      // Write-back for strided output. Skipping it would leave y unchanged.
      if ( pack_y )
        fixed ( double* a_ptr = &cy[0], 
                        y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vdUnpackI" );

          vdUnpackI( n, a_ptr, y_ptr, y_inc );
        }
    }

    /// <summary>
    /// Vector element-wise natural logarithm (base e)
    /// </summary>
    /// <param name="n">The dimension of the vectors.</param>
    /// <param name="a_inc">Specifies the increment for a</param>
    /// <param name="a_offset">The input offset vector a</param>
    /// <param name="a">The input vector.</param>
    /// <param name="y_inc">Specifies the increment for y</param>
    /// <param name="y_offset">The output offset vector y</param>
    /// <param name="y">The element-wise logarithm.</param>
    unsafe public void Ln( int n, int a_inc, int a_offset, float[] a,
      int y_inc, int y_offset, float[] y )
    {
      float[] ca = null;
      float[] cy = null;

      bool pack_a;
      bool pack_y;

      vmdPackArgs( n, a_inc, a_offset, a, y_inc, y_offset, y,
                   out ca, out cy, out pack_a, out pack_y );

      // Single-precision logarithm uses the same branching on which vectors were packed.
      if (  !pack_a &&  !pack_y )
        fixed ( float* a_ptr = &a[a_offset],
                       y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsLn" );

          vsLn( n, a_ptr, y_ptr );
        }

      else if ( pack_a &&  !pack_y )
      {
        fixed ( float* a_ptr = &ca[0], 
                       y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsLn" );

          vsLn( n, a_ptr, y_ptr );
        }
      }
      else if ( !pack_a && pack_y )
      {
        fixed ( float* a_ptr = &a[a_offset],
                       y_ptr = &cy[0] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsLn" );

          vsLn( n, a_ptr, y_ptr );
        }
      }
      else // pack_a && pack_y
        fixed ( float* a_ptr = &ca[0], 
                       y_ptr = &cy[0] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsLn" );

          vsLn( n, a_ptr, y_ptr );
        }

      // Scatters cy back into the strided y.
      if ( pack_y )
        fixed ( float* a_ptr = &cy[0], 
                       y_ptr = &y[y_offset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: vsUnpackI" );

          vsUnpackI( n, a_ptr, y_ptr, y_inc );
        }
    }

  }
}
