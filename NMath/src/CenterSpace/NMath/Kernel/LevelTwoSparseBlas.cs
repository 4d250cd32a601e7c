/*
 * Wraps native sparse routines that work on matrices in compressed sparse row (CSR) form: sparse
 * matrix times vector, sparse plus sparse, sparse times sparse into sparse or dense storage, and
 * dense to CSR conversion, with overloads for several element types. Every public method follows
 * the same path: it pins its managed arrays with fixed, logs the native entry name when
 * NMathConfiguration.LogVerbose is on, and then passes every scalar by address to a Cdecl import
 * from nmath_native_x64.dll. No state is kept between calls. Results land in arrays the caller
 * supplies, and csradd, csrmultcsr and ddnscsr return the native status code as their int result.
 */
using System;
using System.Runtime.InteropServices;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{
   /// <summary>
   /// Declares no fields of its own, so each method depends only on its arguments. Pins end when
   /// each fixed block exits, so the native routine must not hold on to any pointer after it
   /// returns.
   /// </summary>
   public class LevelTwoSparseBlas : KernelBase, ILevelTwoSparseBlasKernel
   {
      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_scsrgemv" )]
      private static extern unsafe void mkl_scsrgemv( char* transa, int* m, float* a, int* ia, int* ja, float* x, float* y );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrgemv(System.Char,System.Int32,CenterSpace.NMath.Core.FloatComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.FloatComplexDataBlock,CenterSpace.NMath.Core.FloatComplexDataBlock)"]/*'/>
      public unsafe void csrgemv( char transa, int m,
                                  FloatComplex[] a, int[] ia, int[] ja,
                                  FloatComplexDataBlock x, FloatComplexDataBlock y )
      {
         // Marshall arrays
         fixed( FloatComplex* xa = &x.Data[ x.Offset ], ya = &y.Data[ y.Offset ],
                a_ptr = &a[ 0 ] )
         {
            // Taking &ia[0] and &ja[0] throws IndexOutOfRangeException for an empty array, so even
            // a matrix with no rows or no nonzeros needs at least one element in each index array.
            // x is pinned at x.Offset and y at y.Offset, so the offsets of both blocks are
            // applied.
            fixed( int* iap = &ia[ 0 ], jap = &ja[ 0 ] )
            {
               // Logging runs only after every array above has pinned without throwing, and just
               // before the native call. A logged entry therefore shows that the managed checks
               // passed and the native routine was about to run.
               if( NMathConfiguration.LogVerbose )
               {
                  // The logged name matches the entry point invoked below. The two string literals
                  // are a constant expression, so they fold into one string at compile time and
                  // nothing is concatenated per call.
                  NMathConfiguration.Log( "Native call: " + "mkl_ccsrgemv" );
               }
               // Call native code
               mkl_ccsrgemv( &transa, &m, a_ptr, iap, jap, xa, ya );
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_ccsrgemv" )]
      private static extern unsafe void mkl_ccsrgemv( char* transa, int* m, FloatComplex* a, int* ia, int* ja, FloatComplex* x, FloatComplex* y );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrgemv(System.Char,System.Int32,System.Double[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.DoubleDataBlock,CenterSpace.NMath.Core.DoubleDataBlock)"]/*'/>
      public unsafe void csrgemv( char transa, int m,
                                  double[] a, int[] ia, int[] ja,
                                  DoubleDataBlock x, DoubleDataBlock y )
      {
         // Marshall arrays
         fixed( double* xa = &x.Data[ x.Offset ], ya = &y.Data[ y.Offset ],
                a_ptr = &a[ 0 ] )
         {
            // transa and m are value parameters, which are fixed variables in C#, so taking their
            // addresses needs no fixed statement. The native routine gets pointers to these local
            // copies, so anything it might write there never reaches the caller. The product is
            // visible to the caller only through y.Data, from y.Offset onward.
            fixed( int* iap = &ia[ 0 ], jap = &ja[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_dcsrgemv" );
               }
               // Call native code
               mkl_dcsrgemv( &transa, &m, a_ptr, iap, jap, xa, ya );
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_dcsrgemv" )]
      private static extern unsafe void mkl_dcsrgemv( char* transa, int* m, double* a, int* ia, int* ja, double* x, double* y );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrgemv(System.Char,System.Int32,CenterSpace.NMath.Core.DoubleComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.DoubleComplexDataBlock,CenterSpace.NMath.Core.DoubleComplexDataBlock)"]/*'/>
      public unsafe void csrgemv( char transa, int m,
                                  DoubleComplex[] a, int[] ia, int[] ja,
                                  DoubleComplexDataBlock x, DoubleComplexDataBlock y )
      {
         // Marshall arrays
         fixed( DoubleComplex* xa = &x.Data[ x.Offset ], ya = &y.Data[ y.Offset ],
                a_ptr = &a[ 0 ] )
         {
            // Same shape as the single and double overloads: x starts at x.Offset, y at y.Offset,
            // and the empty index array rule applies.
            fixed( int* iap = &ia[ 0 ], jap = &ja[ 0 ] )
            {
               // Both the log and the call name mkl_zcsrgemv here. a, x and y must all hold
               // DoubleComplex values, because the pinned pointers are typed DoubleComplex*.
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_zcsrgemv" );
               }
               // Call native code
               mkl_zcsrgemv( &transa, &m, a_ptr, iap, jap, xa, ya );
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_zcsrgemv" )]
      private static extern unsafe void mkl_zcsrgemv( char* transa, int* m, DoubleComplex* a, int* ia, int* ja, DoubleComplex* x, DoubleComplex* y );

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_scsrmv" )]
      private static extern unsafe void mkl_scsrmv( char* transa, int* m, int* k, float* alpha, byte* matdescra, float* val, int* indx, int* pntrb, int* pntre, float* x, float* beta, float* y );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmv(System.Char,System.Int32,System.Int32,System.Single,System.Char[],System.Single[],System.Int32[],System.Int32[],System.Single[],System.Int32,System.Single,System.Single[])"]/*'/>
      public unsafe void csrmv( char transa, int m, int k, float alpha,
                                char[] matdescra, float[] val, int[] indx, int[] pntrb,
                                float[] x, int xOffset, float beta, float[] y )
      {
         // val and y are pinned from element 0 and x from xOffset; an empty val or y, or an x
         // with no element at xOffset, throws before any native work.
         fixed( float* aa = &val[ 0 ], xa = &x[ xOffset ], ya = &y[ 0 ] )
         {
            // xOffset shifts the start of x, not of indx. pntre is pinned at pntrb[1], so pntrb
            // serves as both the row start and row end array: row i runs from pntrb[i] to
            // pntrb[i+1]. For m = 3 rows this needs pntrb to hold at least 4 entries, for example
            // {0, 2, 2, 5}, where row 1 is empty.
            fixed( int* indxp = &indx[ 0 ], pntrbp = &pntrb[ 0 ], pntrep = &pntrb[ 1 ] )
            {
               // Marshall array of characters into array of bytes
               byte[] matdescra_ptr = new byte[ 6 ];
               // A C# char is a two-byte UTF-16 unit, but the native routine takes a pointer to
               // bytes. The descriptor is therefore copied character by character into a byte
               // array instead of pinning matdescra itself. The buffer always has 6 bytes: a
               // 4-character matdescra fills bytes 0 to 3 and leaves bytes 4 and 5 at zero, while
               // a longer one throws IndexOutOfRangeException on its seventh element. A null
               // matdescra throws NullReferenceException when Length is read.
               for( int i = 0; i < matdescra.Length; i++ )
               {
                  // Convert.ToByte(char) throws OverflowException for any character above 255.
                  // Only characters that fit in one byte reach the native call, and the throw
                  // happens before any native work.
                  matdescra_ptr[ i ] = System.Convert.ToByte( matdescra[ i ] );
               }

               // Marshall array of bytes
               fixed( byte* matdescrap = &matdescra_ptr[ 0 ] )
               {
                  // Logging comes after the descriptor conversion. A log line here also shows that
                  // matdescra converted without an overflow or a length error.
                  if( NMathConfiguration.LogVerbose )
                  {
                     NMathConfiguration.Log( "Native call: " + "mkl_scsrmv" );
                  }
                  // Call native code
                  mkl_scsrmv( &transa, &m, &k, &alpha, matdescrap, aa, indxp, pntrbp, pntrep, xa, &beta, ya );
               }
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_ccsrmv" )]
      private static extern unsafe void mkl_ccsrmv( char* transa, int* m, int* k, FloatComplex* alpha, byte* matdescra, FloatComplex* val, int* indx, int* pntrb, int* pntre, FloatComplex* x, FloatComplex* beta, FloatComplex* y );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmv(System.Char,System.Int32,System.Int32,CenterSpace.NMath.Core.FloatComplex,System.Char[],CenterSpace.NMath.Core.FloatComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.FloatComplex[],System.Int32,CenterSpace.NMath.Core.FloatComplex,CenterSpace.NMath.Core.FloatComplex[])"]/*'/>
      public unsafe void csrmv( char transa, int m, int k, FloatComplex alpha,
                                char[] matdescra, FloatComplex[] val, int[] indx, int[] pntrb,
                                FloatComplex[] x, int xOffset,
                                FloatComplex beta, FloatComplex[] y )
      {
         // val and y are pinned from element 0 and x from xOffset; an empty val or y, or an x
         // with no element at xOffset, throws here.
         fixed( FloatComplex* aa = &val[ 0 ], xa = &x[ xOffset ], ya = &y[ 0 ] )
         {
            // xOffset applies to x, and pntre is pntrb shifted by one, so pntrb needs m + 1
            // entries holding row starts followed by the end of the last row.
            fixed( int* indxp = &indx[ 0 ], pntrbp = &pntrb[ 0 ], pntrep = &pntrb[ 1 ] )
            {
               // Marshall array of characters into array of bytes
               byte[] matdescra_ptr = new byte[ 6 ];
               // Same six-byte descriptor copy as the float overload. matdescra_ptr is a new array
               // on every call, so no descriptor bytes carry over from one call to the next.
               for( int i = 0; i < matdescra.Length; i++ )
               {
                  matdescra_ptr[ i ] = System.Convert.ToByte( matdescra[ i ] );
               }

               // Marshall array of bytes
               fixed( byte* matdescrap = &matdescra_ptr[ 0 ] )
               {
                  // alpha and beta are copied into this method's parameters and passed by address,
                  // so the native routine sees the caller's scalars but cannot change them. y is
                  // updated in place, and with a nonzero beta its entries on entry feed into the
                  // result, so in that case they must hold defined values.
                  if( NMathConfiguration.LogVerbose )
                  {
                     NMathConfiguration.Log( "Native call: " + "mkl_ccsrmv" );
                  }
                  // Call native code
                  mkl_ccsrmv( &transa, &m, &k, &alpha, matdescrap, aa, indxp, pntrbp, pntrep, xa, &beta, ya );
               }
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_dcsrmv" )]
      private static extern unsafe void mkl_dcsrmv( char* transa, int* m, int* k, double* alpha, byte* matdescra, double* val, int* indx, int* pntrb, int* pntre, double* x, double* beta, double* y );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmv(System.Char,System.Int32,System.Int32,System.Double,System.Char[],System.Double[],System.Int32[],System.Int32[],System.Double[],System.Int32,System.Double,System.Double[])"]/*'/>
      public unsafe void csrmv( char transa, int m, int k, double alpha,
                                char[] matdescra, double[] val, int[] indx, int[] pntrb,
                                double[] x, int xOffset, double beta, double[] y )
      {
         // val and y are pinned from element 0 and x from xOffset; an empty val or y, or an x
         // with no element at xOffset, throws here.
         fixed( double* aa = &val[ 0 ], xa = &x[ xOffset ], ya = &y[ 0 ] )
         {
            // xOffset shifts x. pntre is pntrb offset by one element, so for m rows pntrb must
            // hold m + 1 entries.
            fixed( int* indxp = &indx[ 0 ], pntrbp = &pntrb[ 0 ], pntrep = &pntrb[ 1 ] )
            {
               // Marshall array of characters into array of bytes
               byte[] matdescra_ptr = new byte[ 6 ];
               // The loop stops at matdescra.Length, not at the buffer length. An empty matdescra
               // therefore passes six zero bytes, and the native routine still gets a valid
               // pointer because matdescra_ptr always has an element 0.
               for( int i = 0; i < matdescra.Length; i++ )
               {
                  matdescra_ptr[ i ] = System.Convert.ToByte( matdescra[ i ] );
               }

               // Marshall array of bytes
               fixed( byte* matdescrap = &matdescra_ptr[ 0 ] )
               {
                  // k is forwarded alongside m and is not checked here against indx, x or y. Every
                  // column index in indx must address an element inside the part of x that starts
                  // at xOffset, since the native routine reads x directly through the pinned
                  // pointer.
                  if( NMathConfiguration.LogVerbose )
                  {
                     NMathConfiguration.Log( "Native call: " + "mkl_dcsrmv" );
                  }
                  // Call native code
                  mkl_dcsrmv( &transa, &m, &k, &alpha, matdescrap, aa, indxp, pntrbp, pntrep, xa, &beta, ya );
               }
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_zcsrmv" )]
      private static extern unsafe void mkl_zcsrmv( char* transa, int* m, int* k, DoubleComplex* alpha, byte* matdescra, DoubleComplex* val, int* indx, int* pntrb, int* pntre, DoubleComplex* x, DoubleComplex* beta, DoubleComplex* y );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmv(System.Char,System.Int32,System.Int32,CenterSpace.NMath.Core.DoubleComplex,System.Char[],CenterSpace.NMath.Core.DoubleComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.DoubleComplex[],System.Int32,CenterSpace.NMath.Core.DoubleComplex,CenterSpace.NMath.Core.DoubleComplex[])"]/*'/>
      public unsafe void csrmv( char transa, int m, int k, DoubleComplex alpha,
                                char[] matdescra, DoubleComplex[] val, int[] indx, int[] pntrb,
                                DoubleComplex[] x, int xOffset,
                                DoubleComplex beta, DoubleComplex[] y )
      {
         // val and y are pinned from element 0 and x from xOffset; an empty val or y, or an x
         // with no element at xOffset, throws here.
         fixed( DoubleComplex* aa = &val[ 0 ], xa = &x[ xOffset ], ya = &y[ 0 ] )
         {
            // xOffset shifts x, and pntre is pntrb shifted by one, so pntrb must hold m + 1 row
            // boundaries.
            fixed( int* indxp = &indx[ 0 ], pntrbp = &pntrb[ 0 ], pntrep = &pntrb[ 1 ] )
            {
               // Marshall array of characters into array of bytes
               byte[] matdescra_ptr = new byte[ 6 ];
               // matdescra_ptr is a managed array allocated on every call, so it has to be pinned
               // below rather than handed over directly. That pin lasts only until the native call
               // returns.
               for( int i = 0; i < matdescra.Length; i++ )
               {
                  matdescra_ptr[ i ] = System.Convert.ToByte( matdescra[ i ] );
               }

               // Marshall array of bytes
               fixed( byte* matdescrap = &matdescra_ptr[ 0 ] )
               {
                  // Nothing is returned. The DoubleComplex result is available only in y, and this
                  // wrapper passes no status from the native routine back to the caller.
                  if( NMathConfiguration.LogVerbose )
                  {
                     NMathConfiguration.Log( "Native call: " + "mkl_zcsrmv" );
                  }
                  // Call native code
                  mkl_zcsrmv( &transa, &m, &k, &alpha, matdescrap, aa, indxp, pntrbp, pntrep, xa, &beta, ya );
               }
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_scsradd" )]
      private static extern unsafe void mkl_scsradd( char* transa, int* request, int* sort, int* m, int* n, float* a,
                                                     int* ja, int* ia, float* beta, float* b,
                                                     int* jb, int* ib, float* c, int* jc, int* ic,
                                                     int* nnzmax, int* err );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csradd(System.Char,System.Int32,System.Int32,System.Int32,System.Int32,System.Single[],System.Int32[],System.Int32[],System.Single,System.Single[],System.Int32[],System.Int32[],System.Single[],System.Int32[],System.Int32[],System.Int32)"]/*'/>
      public unsafe int csradd( char transa, int request, int sort, int n, int k,
                                float[] a, int[] ja, int[] ia,
                                float beta, float[] b, int[] jb, int[] ib,
                                float[] c, int[] jc, int[] ic,
                                int nnzmax )
      {
         // c is pinned from the array reference rather than from &c[0]. By the C# rules for fixed
         // on an array, a null or empty c then yields a null pointer instead of throwing, so this
         // output can be left unallocated. a and b must each have an element 0, or the pin throws
         // IndexOutOfRangeException.
         fixed( float* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = c )
         {
            // jc is likewise pinned from the array reference, so it may be null or empty. ic, ja,
            // ia, jb and ib are pinned at element 0, so each must be a non-empty array even when c
            // and jc are null.
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ],
                   jc_ptr = jc, ic_ptr = &ic[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_scsradd" );
               }
               // Call native code
               int error;

               // request, sort and nnzmax are forwarded without being read or range-checked by
               // managed code. n and k fill the import's m and n slots, in that order. For
               // example, n = 4 and k = 6 reach the native routine as m = 4 and n = 6.
               mkl_scsradd( &transa, &request, &sort, &n, &k, a_ptr, ja_ptr, ia_ptr,
                            &beta, b_ptr, jb_ptr, ib_ptr, c_ptr, jc_ptr, ic_ptr,
                            &nnzmax, &error );
               // error has no value until the native call writes it through the pointer. It is
               // returned as is, so no status value raises an exception here and the caller has to
               // test it.
               return error;
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_ccsradd" )]
      private static extern unsafe void mkl_ccsradd( char* transa, int* request, int* sort, int* m, int* n, FloatComplex* a,
                                                     int* ja, int* ia, FloatComplex* beta, FloatComplex* b,
                                                     int* jb, int* ib, FloatComplex* c, int* jc, int* ic,
                                                     int* nnzmax, int* err );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csradd(System.Char,System.Int32,System.Int32,System.Int32,System.Int32,CenterSpace.NMath.Core.FloatComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.FloatComplex,CenterSpace.NMath.Core.FloatComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.FloatComplex[],System.Int32[],System.Int32[],System.Int32)"]/*'/>
      public unsafe int csradd( char transa, int request, int sort, int n, int k,
                                FloatComplex[] a, int[] ja, int[] ia,
                                FloatComplex beta, FloatComplex[] b, int[] jb, int[] ib,
                                FloatComplex[] c, int[] jc, int[] ic,
                                int nnzmax )
      {
         // Same pinning as the float overload. beta is a FloatComplex value parameter, so its
         // address stays valid for the whole call without a fixed statement.
         fixed( FloatComplex* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = c )
         {
            // Every pointer in this block stays valid until the block ends, which is after the
            // native call has returned and error has been read.
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ],
                   jc_ptr = jc, ic_ptr = &ic[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_ccsradd" );
               }
               // Call native code
               int error;

               // The argument order matches the float overload exactly. Only the element type of
               // a, b, c and beta differs.
               mkl_ccsradd( &transa, &request, &sort, &n, &k, a_ptr, ja_ptr, ia_ptr,
                            &beta, b_ptr, jb_ptr, ib_ptr, c_ptr, jc_ptr, ic_ptr,
                            &nnzmax, &error );
               return error;
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_dcsradd" )]
      private static extern unsafe void mkl_dcsradd( char* transa, int* request, int* sort, int* m, int* n, double* a,
                                                     int* ja, int* ia, double* beta, double* b,
                                                     int* jb, int* ib, double* c, int* jc, int* ic,
                                                     int* nnzmax, int* err );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csradd(System.Char,System.Int32,System.Int32,System.Int32,System.Int32,System.Double[],System.Int32[],System.Int32[],System.Double,System.Double[],System.Int32[],System.Int32[],System.Double[],System.Int32[],System.Int32[],System.Int32)"]/*'/>
      public unsafe int csradd( char transa, int request, int sort, int n, int k,
                                double[] a, int[] ja, int[] ia,
                                double beta, double[] b, int[] jb, int[] ib,
                                double[] c, int[] jc, int[] ic,
                                int nnzmax )
      {
         // c and jc are pinned independently. If one is null or empty and the other is allocated,
         // the native routine gets one null and one valid pointer, and the wrapper does not check
         // that the two agree.
         fixed( double* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = c )
         {
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ],
                   jc_ptr = jc, ic_ptr = &ic[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_dcsradd" );
               }
               // Call native code
               int error;

               // The status written by mkl_dcsradd becomes the method result unchanged.
               mkl_dcsradd( &transa, &request, &sort, &n, &k, a_ptr, ja_ptr, ia_ptr,
                            &beta, b_ptr, jb_ptr, ib_ptr, c_ptr, jc_ptr, ic_ptr,
                            &nnzmax, &error );
               return error;
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_zcsradd" )]
      private static extern unsafe void mkl_zcsradd( char* transa, int* request, int* sort, int* m, int* n, DoubleComplex* a,
                                                     int* ja, int* ia, DoubleComplex* beta, DoubleComplex* b,
                                                     int* jb, int* ib, DoubleComplex* c, int* jc, int* ic,
                                                     int* nnzmax, int* err );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csradd(System.Char,System.Int32,System.Int32,System.Int32,System.Int32,CenterSpace.NMath.Core.DoubleComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.DoubleComplex,CenterSpace.NMath.Core.DoubleComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.DoubleComplex[],System.Int32[],System.Int32[],System.Int32)"]/*'/>
      public unsafe int csradd( char transa, int request, int sort, int n, int k,
                                DoubleComplex[] a, int[] ja, int[] ia,
                                DoubleComplex beta, DoubleComplex[] b, int[] jb, int[] ib,
                                DoubleComplex[] c, int[] jc, int[] ic,
                                int nnzmax )
      {
         // a and b are pinned at element 0, so both inputs must be non-empty arrays even when a
         // matrix holds no nonzeros. An empty a or b throws IndexOutOfRangeException before
         // anything is logged.
         fixed( DoubleComplex* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = c )
         {
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ],
                   jc_ptr = jc, ic_ptr = &ic[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_zcsradd" );
               }
               // Call native code
               int error;

               mkl_zcsradd( &transa, &request, &sort, &n, &k, a_ptr, ja_ptr, ia_ptr,
                            &beta, b_ptr, jb_ptr, ib_ptr, c_ptr, jc_ptr, ic_ptr,
                            &nnzmax, &error );
               return error;
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_scsrmultcsr" )]
      private static extern unsafe void mkl_scsrmultcsr( char* transa, int* request, int* sort, int* m, int* k, int* n,
                                                         float* a, int* ja, int* ia, float* b,
                                                         int* jb, int* ib, float* c, int* jc, int* ic,
                                                         int* nnzmax, int* err );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmultcsr(System.Char,System.Int32,System.Int32,System.Int32,System.Int32,System.Int32,System.Single[],System.Int32[],System.Int32[],System.Single[],System.Int32[],System.Int32[],System.Single[],System.Int32[],System.Int32[],System.Int32)"]/*'/>
      public unsafe int csrmultcsr( char transa, int request, int sort, int n, int k, int m,
                                    float[] a, int[] ja, int[] ia, float[] b, int[] jb, int[] ib,
                                    float[] c, int[] jc, int[] ic,
                                    int nnzmax )
      {
         // As in csradd, c and jc are pinned through the array reference, so either may be null or
         // empty and then reaches the native routine as a null pointer. a, b, ja, ia, jb, ib and
         // ic must each have an element 0.
         fixed( float* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = c )
         {
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ],
                   jc_ptr = jc, ic_ptr = &ic[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_scsrmultcsr" );
               }
               // Call native code
               int error;

               // The three sizes are forwarded in parameter order n, k, m, which places n in the
               // import's m slot, k in its k slot and m in its n slot. A call with n = 3, k = 4, m
               // = 5 passes 3, 4 and 5 to the native m, k and n.
               mkl_scsrmultcsr( &transa, &request, &sort, &n, &k, &m, a_ptr, ja_ptr, ia_ptr,
                                b_ptr, jb_ptr, ib_ptr, c_ptr, jc_ptr, ic_ptr,
                                &nnzmax, &error );
               // error is filled only by the native call and returned unchanged. The wrapper
               // throws nothing for any status, so the caller must check it.
               return error;
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_ccsrmultcsr" )]
      private static extern unsafe void mkl_ccsrmultcsr( char* transa, int* request, int* sort, int* m, int* k, int* n,
                                                         FloatComplex* a, int* ja, int* ia, FloatComplex* b,
                                                         int* jb, int* ib, FloatComplex* c, int* jc, int* ic,
                                                         int* nnzmax, int* err );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmultcsr(System.Char,System.Int32,System.Int32,System.Int32,System.Int32,System.Int32,CenterSpace.NMath.Core.FloatComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.FloatComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.FloatComplex[],System.Int32[],System.Int32[],System.Int32)"]/*'/>
      public unsafe int csrmultcsr( char transa, int request, int sort, int n, int k, int m,
                                    FloatComplex[] a, int[] ja, int[] ia, FloatComplex[] b, int[] jb, int[] ib,
                                    FloatComplex[] c, int[] jc, int[] ic,
                                    int nnzmax )
      {
         // Unlike csradd, this routine takes no scalar multiplier. Only the value and index
         // arrays, the three sizes, request, sort and nnzmax cross to the native side.
         fixed( FloatComplex* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = c )
         {
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ],
                   jc_ptr = jc, ic_ptr = &ic[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_ccsrmultcsr" );
               }
               // Call native code
               int error;

               // Same argument order as the float overload, with the sizes again passed as n, k,
               // m.
               mkl_ccsrmultcsr( &transa, &request, &sort, &n, &k, &m, a_ptr, ja_ptr, ia_ptr,
                                b_ptr, jb_ptr, ib_ptr, c_ptr, jc_ptr, ic_ptr,
                                &nnzmax, &error );
               return error;
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_dcsrmultcsr" )]
      private static extern unsafe void mkl_dcsrmultcsr( char* transa, int* request, int* sort, int* m, int* k, int* n,
                                                         double* a, int* ja, int* ia, double* b,
                                                         int* jb, int* ib, double* c, int* jc, int* ic,
                                                         int* nnzmax, int* err );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmultcsr(System.Char,System.Int32,System.Int32,System.Int32,System.Int32,System.Int32,System.Double[],System.Int32[],System.Int32[],System.Double[],System.Int32[],System.Int32[],System.Double[],System.Int32[],System.Int32[],System.Int32)"]/*'/>
      public unsafe int csrmultcsr( char transa, int request, int sort, int n, int k, int m,
                                    double[] a, int[] ja, int[] ia, double[] b, int[] jb, int[] ib,
                                    double[] c, int[] jc, int[] ic,
                                    int nnzmax )
      {
         // All eight pins last until the return below, so the native routine may write into c, jc
         // and ic for the whole call. Once the method returns, the garbage collector is free to
         // move those arrays again.
         fixed( double* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = c )
         {
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ],
                   jc_ptr = jc, ic_ptr = &ic[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_dcsrmultcsr" );
               }
               // Call native code
               int error;

               mkl_dcsrmultcsr( &transa, &request, &sort, &n, &k, &m, a_ptr, ja_ptr, ia_ptr,
                                b_ptr, jb_ptr, ib_ptr, c_ptr, jc_ptr, ic_ptr,
                                &nnzmax, &error );
               return error;
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_zcsrmultcsr" )]
      private static extern unsafe void mkl_zcsrmultcsr( char* transa, int* request, int* sort, int* m, int* k, int* n,
                                                         DoubleComplex* a, int* ja, int* ia, DoubleComplex* b,
                                                         int* jb, int* ib, DoubleComplex* c, int* jc, int* ic,
                                                         int* nnzmax, int* err );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmultcsr(System.Char,System.Int32,System.Int32,System.Int32,System.Int32,System.Int32,CenterSpace.NMath.Core.DoubleComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.DoubleComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.DoubleComplex[],System.Int32[],System.Int32[],System.Int32)"]/*'/>
      public unsafe int csrmultcsr( char transa, int request, int sort, int n, int k, int m,
                                    DoubleComplex[] a, int[] ja, int[] ia, DoubleComplex[] b, int[] jb, int[] ib,
                                    DoubleComplex[] c, int[] jc, int[] ic,
                                    int nnzmax )
      {
         // The pointer types fix the element type: a, b and c must all be DoubleComplex arrays,
         // matching the mkl_zcsrmultcsr import.
         fixed( DoubleComplex* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = c )
         {
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ],
                   jc_ptr = jc, ic_ptr = &ic[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_zcsrmultcsr" );
               }
               // Call native code
               int error;

               mkl_zcsrmultcsr( &transa, &request, &sort, &n, &k, &m, a_ptr, ja_ptr, ia_ptr,
                                b_ptr, jb_ptr, ib_ptr, c_ptr, jc_ptr, ic_ptr,
                                &nnzmax, &error );
               return error;
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_scsrmultd" )]
      private static extern unsafe void mkl_scsrmultd( char* transa, int* m, int* n, int* k, float* a, int* ja, int* ia,
                                                       float* b, int* jb, int* ib, float* c, int* ldc );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmultd(System.Char,System.Int32,System.Int32,System.Int32,System.Single[],System.Int32[],System.Int32[],System.Single[],System.Int32[],System.Int32[],System.Single[],System.Int32)"]/*'/>
      public unsafe void csrmultd( char transa, int m, int n, int k, float[] a, int[] ja, int[] ia,
                                   float[] b, int[] jb, int[] ib, float[] c, int ldc )
      {
         // Here c is pinned at &c[0], so unlike csradd and csrmultcsr the dense output must be a
         // non-empty array the caller allocates. Its required size follows from m, n, k and ldc as
         // the native routine reads them.
         fixed( float* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = &c[ 0 ] )
         {
            // No index arrays exist for the dense output, so only the index arrays of a and b are
            // pinned, each from element 0.
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ] )
            {
               // The method returns nothing and passes no status argument, so the only result is
               // what the native routine writes into c.
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_scsrmultd" );
               }
               // Call native code
               mkl_scsrmultd( &transa, &m, &n, &k, a_ptr, ja_ptr, ia_ptr, b_ptr, jb_ptr, ib_ptr, c_ptr, &ldc );
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_ccsrmultd" )]
      private static extern unsafe void mkl_ccsrmultd( char* transa, int* m, int* n, int* k, FloatComplex* a, int* ja, int* ia,
                                                       FloatComplex* b, int* jb, int* ib, FloatComplex* c, int* ldc );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmultd(System.Char,System.Int32,System.Int32,System.Int32,CenterSpace.NMath.Core.FloatComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.FloatComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.FloatComplex[],System.Int32)"]/*'/>
      public unsafe void csrmultd( char transa, int m, int n, int k, FloatComplex[] a, int[] ja, int[] ia,
                                   FloatComplex[] b, int[] jb, int[] ib, FloatComplex[] c, int ldc )
      {
         // Each size parameter here lands in the import slot of the same name: m goes to m, n to n
         // and k to k. This differs from csrmultcsr, where n, k, m fill the m, k, n slots.
         fixed( FloatComplex* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = &c[ 0 ] )
         {
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_ccsrmultd" );
               }
               // Call native code
               mkl_ccsrmultd( &transa, &m, &n, &k, a_ptr, ja_ptr, ia_ptr, b_ptr, jb_ptr, ib_ptr, c_ptr, &ldc );
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_dcsrmultd" )]
      private static extern unsafe void mkl_dcsrmultd( char* transa, int* m, int* n, int* k, double* a, int* ja, int* ia,
                                                       double* b, int* jb, int* ib, double* c, int* ldc );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmultd(System.Char,System.Int32,System.Int32,System.Int32,System.Double[],System.Int32[],System.Int32[],System.Double[],System.Int32[],System.Int32[],System.Double[],System.Int32)"]/*'/>
      public unsafe void csrmultd( char transa, int m, int n, int k, double[] a, int[] ja, int[] ia,
                                   double[] b, int[] jb, int[] ib, double[] c, int ldc )
      {
         // An empty a or b throws IndexOutOfRangeException at its pin. Even a sparse input with no
         // nonzeros needs a value array with at least one element.
         fixed( double* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = &c[ 0 ] )
         {
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_dcsrmultd" );
               }
               // Call native code
               mkl_dcsrmultd( &transa, &m, &n, &k, a_ptr, ja_ptr, ia_ptr, b_ptr, jb_ptr, ib_ptr, c_ptr, &ldc );
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_zcsrmultd" )]
      private static extern unsafe void mkl_zcsrmultd( char* transa, int* m, int* n, int* k, DoubleComplex* a, int* ja, int* ia,
                                                       DoubleComplex* b, int* jb, int* ib, DoubleComplex* c, int* ldc );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.csrmultd(System.Char,System.Int32,System.Int32,System.Int32,CenterSpace.NMath.Core.DoubleComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.DoubleComplex[],System.Int32[],System.Int32[],CenterSpace.NMath.Core.DoubleComplex[],System.Int32)"]/*'/>
      public unsafe void csrmultd( char transa, int m, int n, int k, DoubleComplex[] a, int[] ja, int[] ia,
                                   DoubleComplex[] b, int[] jb, int[] ib, DoubleComplex[] c, int ldc )
      {
         // The DoubleComplex output is written into c in place. The wrapper neither clears nor
         // reads the values already in c before the call.
         fixed( DoubleComplex* a_ptr = &a[ 0 ], b_ptr = &b[ 0 ], c_ptr = &c[ 0 ] )
         {
            fixed( int* ja_ptr = &ja[ 0 ], ia_ptr = &ia[ 0 ],
                   jb_ptr = &jb[ 0 ], ib_ptr = &ib[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_zcsrmultd" );
               }
               // Call native code
               mkl_zcsrmultd( &transa, &m, &n, &k, a_ptr, ja_ptr, ia_ptr, b_ptr, jb_ptr, ib_ptr, c_ptr, &ldc );
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_sdnscsr" )]
      private static extern unsafe void mkl_sdnscsr( int* job, int* m, int* n, float* adns, int* lda, float* acsr,
                                                     int* ja, int* ia, int* info );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.dnscsr(System.Int32[],System.Int32,System.Int32,System.Single[],System.Int32,System.Single[],System.Int32[],System.Int32[])"]/*'/>
      public unsafe int ddnscsr( int[] job, int m, int n, float[] adns, int lda,
                                 float[] acsr, int[] aj, int[] ai )
      {
         // Call native code
         int info = 0;

         // info starts at 0 and is passed by address, so the returned value is 0 unless the native
         // routine writes something else into it. job, aj and ai are pinned at element 0, so each
         // must be a non-empty array.
         fixed( int* job_ptr = &job[ 0 ], ja_ptr = &aj[ 0 ], ia_ptr = &ai[ 0 ] )
         {
            // adns and acsr are also pinned at element 0. An empty array on either side throws
            // IndexOutOfRangeException before the log line and the native call.
            fixed( float* dns_ptr = &adns[ 0 ], csr_ptr = &acsr[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_sdnscsr" );
               }
               // The float overload calls mkl_sdnscsr, matching the logged name. m, n and lda are
               // passed by address from this method's own copies, so the caller's values cannot
               // change.
               mkl_sdnscsr( job_ptr, &m, &n, dns_ptr, &lda,
                            csr_ptr, ja_ptr, ia_ptr, &info );
               // info is returned as it stands after the native call. No value of it raises an
               // exception here.
               return info;
            }
         }
      }

      // Import statements
      [DllImport( "nmath_native_x64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mkl_ddnscsr" )]
      private static extern unsafe void mkl_ddnscsr( int* job, int* m, int* n, double* adns, int* lda,
                                                     double* acsr, int* ja, int* ia, int* info );

      /// <include file='doc/PrimitiveLevelTwo.xml' path='doc/member[@name="M:CenterSpace.NMath.Core.PrimitiveLevelTwoSparseBlas.dnscsr(System.Int32[],System.Int32,System.Int32,System.Double[],System.Int32,System.Double[],System.Int32[],System.Int32[])"]/*'/>
      public unsafe int ddnscsr( int[] job, int m, int n, double[] adns, int lda,
                                 double[] acsr, int[] aj, int[] ai )
      {
         // Call native code
         int info = 0;

         // job is forwarded as a pointer to its first element, and managed code reads none of its
         // entries. The caller must supply as many entries as the native routine uses.
         fixed( int* job_ptr = &job[ 0 ], ja_ptr = &aj[ 0 ], ia_ptr = &ai[ 0 ] )
         {
            fixed( double* dns_ptr = &adns[ 0 ], csr_ptr = &acsr[ 0 ] )
            {
               if( NMathConfiguration.LogVerbose )
               {
                  NMathConfiguration.Log( "Native call: " + "mkl_ddnscsr" );
               }
               // Managed code reads neither adns nor acsr, so both reach the native routine
               // exactly as the caller built them, together with aj and ai.
               mkl_ddnscsr( job_ptr, &m, &n, dns_ptr, &lda,
                            csr_ptr, ja_ptr, ia_ptr, &info );
               // The caller sees the conversion status only through this return value.
               return info;
            }
         }
      }

   } // class LevelTwoSparseBlas
} // namespace CenterSpace.NMath.Kernel
