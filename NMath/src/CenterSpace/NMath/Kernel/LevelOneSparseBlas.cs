/*
 * Wraps native routines for sparse vector arithmetic behind managed overloads for single, double
 * and both complex types: a sparse-times-dense update, dense scaling, sparse dot products, gather,
 * gather-with-zeroing and scatter. Each public method pins its arrays with fixed, logs the native
 * routine name when NMathConfiguration.LogVerbose is set, and calls one private extern. A sparse
 * vector is passed as two parallel arrays, values x and positions indx. In most groups the dense
 * vector y starts at yOffset, so callers can work on a slice of a larger array. The class holds no
 * fields besides the library name, and none of the overloads checks counts against array lengths,
 * so callers must keep n, nz and nnz within x, indx and y.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{
	/// <summary>
	/// The attribute lets the runtime skip its per-call security stack walk on every unmanaged call
	/// made through the externs below.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	public class LevelOneSparseBlas : KernelBase, ILevelOneSparseBlasKernel
	{
		/// <summary>
		/// Every extern below loads its entry point from this one library name, so all the routines
		/// must be exported by the same native build.
		/// </summary>
		private const string NativeDLL = "nmath_native_x64.dll";

		public LevelOneSparseBlas() : base() {}

		#region ILevelOneSparseBlasKernel Members

		/// <summary>
		/// Adds a times the sparse vector (x, indx) into dense y: for each i below nz, the y
		/// element selected by indx[i] gains a*x[i]. Indices count from y[yOffset], because pY is
		/// pinned there. Example: nz=2, a=2, x={1,3} adds 2 and 6 to the two indexed elements, and
		/// every other y element is left as it was.
		/// </summary>
		public void axpyi( int nz, Single a, Single[] x, Int32[] indx,
		  Single[] y, Int32 yOffset )
		{
			unsafe
			{
				// fixed pins x, y and indx so the collector cannot move them while native code
				// holds the pointers; an empty array or a yOffset outside y throws
				// IndexOutOfRangeException here, before any native code runs, and a null array
				// throws NullReferenceException.
				fixed ( Single* pX = &x[0], pY = &y[yOffset] )
				fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: saxpyi");
					// The scalars are passed by address to match the pointer signature, so the
					// native side sees this method's own parameter copies.
					saxpyi_( &nz, &a, pX, pIndx, pY );
				}
			}
		}
		/// <summary>
		/// FloatComplex is handed over by pointer, so its managed layout must match the native
		/// two-float complex type for this update to read correct values.
		/// </summary>
		public void axpyi( int nz, FloatComplex a, FloatComplex[] x, Int32[] indx,
		  FloatComplex[] y, Int32 yOffset )
		{
			unsafe
			{
				fixed ( FloatComplex* pX = &x[0], pY = &y[yOffset] )
				fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: caxpyi");
					caxpyi_( &nz, &a, pX, pIndx, pY );
				}
			}
		}
		public void axpyi( int nz, Double a, Double[] x, Int32[] indx,
		  Double[] y, Int32 yOffset )
		{
			unsafe
			{
				fixed ( Double* pX = &x[0], pY = &y[yOffset] )
				fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: daxpyi");
					daxpyi_( &nz, &a, pX, pIndx, pY );
				}
			}
		}
		/// <summary>
		/// Same update for double-precision complex values; DoubleComplex must likewise match the
		/// native two-double layout.
		/// </summary>
		public void axpyi( int nz, DoubleComplex a, DoubleComplex[] x, Int32[] indx,
		  DoubleComplex[] y, Int32 yOffset )
		{
			unsafe
			{
				fixed ( DoubleComplex* pX = &x[0], pY = &y[yOffset] )
				fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: zaxpyi");
					zaxpyi_( &nz, &a, pX, pIndx, pY );
				}
			}
		}
		/// <summary>
		/// Scales a dense strided vector in place: n elements starting at x[0], stepping by incx,
		/// are multiplied by a. Example: n=3, incx=2 touches x[0], x[2] and x[4], so x needs at
		/// least 1+(n-1)*incx elements. Unlike the other groups, this takes no index array and no
		/// offset.
		/// </summary>
		public void scal( int n, Single a, Single[] x, Int32 incx )
		{
			unsafe
			{
				fixed ( Single* pX = &x[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: sscal");
					sscal_( &n, &a, pX, &incx );
				}
			}
		}
		public void scal( int n, FloatComplex a, FloatComplex[] x, Int32 incx )
		{
			unsafe
			{
				fixed ( FloatComplex* pX = &x[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: cscal");
					cscal_( &n, &a, pX, &incx );
				}
			}
		}
		public void scal( int n, Double a, Double[] x, Int32 incx )
		{
			unsafe
			{
				fixed ( Double* pX = &x[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: dscal");
					dscal_( &n, &a, pX, &incx );
				}
			}
		}
		/// <summary>
		/// The complex factor a is passed by address, and the full complex product is written back
		/// into each visited element of x.
		/// </summary>
		public void scal( int n, DoubleComplex a, DoubleComplex[] x, Int32 incx )
		{
			unsafe
			{
				fixed ( DoubleComplex* pX = &x[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: zscal");
					zscal_( &n, &a, pX, &incx );
				}
			}
		}
		/// <summary>
		/// Returns the sum over i below nnz of x[i] times the y element selected by indx[i],
		/// counting from y[yOffset]; y is only read. Example: x={1,3} with indexed y values {4,5}
		/// gives 1*4+3*5=19.
		/// </summary>
		public Single doti( int nnz, Single[] x, Int32[] indx, Single[] y, Int32 yOffset )
		{
			unsafe
			{
				fixed ( Single* pX = &x[0], pY = &y[yOffset] )
				fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: sdoti");
					return sdoti_( &nnz, pX, pIndx, pY );
				}
			}
		}
		/// <summary>
		/// Uses the unconjugated routine, so x[i] is multiplied as given rather than conjugated;
		/// the result comes back through a pointer instead of a return value.
		/// </summary>
		public FloatComplex doti( int nnz, FloatComplex[] x, Int32[] indx, FloatComplex[] y,
		  Int32 yOffset )
		{
			unsafe
			{
				// cRes is not initialized here; the native routine writes it through &cRes, and
				// its value is returned afterwards.
				FloatComplex cRes;
				fixed ( FloatComplex* pX = &x[0], pY = &y[yOffset] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: cdotui");
					cdotui_( &cRes, &nnz, pX, pIndx, pY );
					return cRes;
				}
			}
		}
		public Double doti( int nnz, Double[] x, Int32[] indx, Double[] y, Int32 yOffset )
		{
			unsafe
			{
				fixed ( Double* pX = &x[0], pY = &y[yOffset] )
				fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: ddoti");
					return ddoti_( &nnz, pX, pIndx, pY );
				}
			}
		}
		/// <summary>
		/// Double-precision complex form of the unconjugated sparse dot; the result is again
		/// written through a pointer to the local cRes.
		/// </summary>
		public DoubleComplex doti( int nnz, DoubleComplex[] x, Int32[] indx, 
		  DoubleComplex[] y, Int32 yOffset )
		{
			unsafe
			{
				DoubleComplex cRes;
				fixed ( DoubleComplex* pX = &x[0], pY = &y[yOffset] )
  			    fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: zdotui");
					zdotui_( &cRes, &nnz, pX, pIndx, pY );
					return cRes;
				}
			}
		}
		/// <summary>
		/// Gathers: x[i] receives the y element selected by indx[i], for i below n, with indices
		/// counted from y[yOffset]; y is unchanged. The pinned dense y goes first and the
		/// compressed x second, so the extern's parameter named x receives this method's y.
		/// </summary>
		public void gthr( int n, Single[] y, Int32 yOffset, Single[] x, Int32[] indx )
		{
			unsafe
			{
				fixed ( Single* pY = &y[yOffset], pX = &x[0] )
				fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: sgthr");
					sgthr_( &n, pY, pX, pIndx );
				}
			}
		}
		public void gthr( int n, FloatComplex[] y, Int32 yOffset, FloatComplex[] x, 
		  Int32[] indx )
		{
			unsafe
			{
				fixed ( FloatComplex* pY = &y[yOffset], pX = &x[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: cgthr");
					cgthr_( &n, pY, pX, pIndx );
				}
			}
		}
		public void gthr( int n, Double[] y, Int32 yOffset, Double[] x, Int32[] indx )
		{
			unsafe
			{
				fixed ( Double* pY = &y[yOffset], pX = &x[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: dgthr");
					dgthr_( &n, pY, pX, pIndx );
				}
			}
		}
		public void gthr( int n, DoubleComplex[] y, Int32 yOffset, DoubleComplex[] x, 
		  Int32[] indx )
		{
			unsafe
			{
				fixed ( DoubleComplex* pY = &y[yOffset], pX = &x[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: zgthr");
					zgthr_( &n, pY, pX, pIndx );
				}
			}
		}
		/// <summary>
		/// Like gthr, but each y element that is read is then set to zero, which moves the selected
		/// values out of y. Example: y={5,0,7} with indx selecting the first and third elements
		/// gives x={5,7} and leaves y all zero.
		/// </summary>
		public void gthrz( int n, Single[] y, Int32 yOffset, Single[] x, 
		  Int32[] indx )
		{
			unsafe
			{
				fixed ( Single* pY = &y[yOffset], pX = &x[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: sgthrz");
					sgthrz_( &n, pY, pX, pIndx );
				}
			}
		}
		public void gthrz( int n, FloatComplex[] y, Int32 yOffset, FloatComplex[] x, 
		  Int32[] indx )
		{
			unsafe
			{
				fixed ( FloatComplex* pY = &y[yOffset], pX = &x[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: cgthrz");
					cgthrz_( &n, pY, pX, pIndx );
				}
			}
		}
		public void gthrz( int n, Double[] y, Int32 yOffset, Double[] x, Int32[] indx )
		{
			unsafe
			{
				fixed ( Double* pY = &y[yOffset], pX = &x[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: dgthrz");
					dgthrz_( &n, pY, pX, pIndx );
				}
			}
		}
		public void gthrz( int n, DoubleComplex[] y, Int32 yOffset, DoubleComplex[] x, 
		  Int32[] indx )
		{
			unsafe
			{
				fixed ( DoubleComplex* pY = &y[yOffset], pX = &x[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: zgthrz");
					zgthrz_( &n, pY, pX, pIndx );
				}
			}
		}
		/// <summary>
		/// Scatters: the y element selected by indx[i] is overwritten with x[i], for i below n, and
		/// elements not named in indx keep their values. There is no offset here, so indices count
		/// from y[0].
		/// </summary>
		public void sctr( int n, Single[] x, Int32[] indx, Single[] y )
		{
			unsafe
			{
				fixed ( Single* pX = &x[0], pY = &y[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: ssctr");
					ssctr_( &n, pX, pIndx, pY );
				}
			}
		}
		public void sctr( int n, FloatComplex[] x, Int32[] indx, FloatComplex[] y )
		{
			unsafe
			{
				fixed ( FloatComplex* pX = &x[0], pY = &y[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: csctr");
					csctr_( &n, pX, pIndx, pY );
				}
			}
		}
		public void sctr( int n, Double[] x, Int32[] indx, Double[] y )
		{
			unsafe
			{
				fixed ( Double* pX = &x[0], pY = &y[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: dsctr");
					dsctr_( &n, pX, pIndx, pY );
				}
			}
		}
		public void sctr( int n, DoubleComplex[] x, Int32[] indx, DoubleComplex[] y )
		{
			unsafe
			{
				fixed ( DoubleComplex* pX = &x[0], pY = &y[0] )
                fixed ( Int32* pIndx = &indx[0] )
				{
					if ( NMathConfiguration.LogVerbose )
					  NMathConfiguration.Log("Native call: zsctr");
					zsctr_( &n, pX, pIndx, pY );
				}
			}
		}

		#endregion

		#region Externs

		/// <summary>
		/// Every extern uses the Cdecl convention and takes each argument by pointer, scalars
		/// included, which is why the wrappers take the addresses of their parameters. EntryPoint
		/// gives the exported native name.
		/// </summary>
		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "saxpyi" )]
		private static extern unsafe void saxpyi_(
		   Int32*  n, Single  *a, Single  *x, Int32  *indx, Single  *y );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "caxpyi" )]
		private static extern unsafe void caxpyi_(
		   Int32*  n, FloatComplex *a, FloatComplex *x, Int32  *indx, FloatComplex *y );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "daxpyi" )]
		private static extern unsafe void daxpyi_(
		   Int32*  n, Double  *a, Double  *x, Int32  *indx, Double  *y);

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "zaxpyi" )]
		private static extern unsafe void zaxpyi_(
		   Int32*  n, DoubleComplex *a, DoubleComplex *x, Int32  *indx, DoubleComplex *y );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "sscal" )]
		private static extern unsafe void sscal_(
		   Int32*  n, Single  *a, Single  *x, Int32  *incx );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "cscal" )]
		private static extern unsafe void cscal_(
		   Int32*  n, FloatComplex *a, FloatComplex *x, Int32  *incx );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "dscal" )]
		private static extern unsafe void dscal_(
		   Int32*  n, Double  *a, Double  *x, Int32  *incx );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "zscal" )]
		private static extern unsafe void zscal_(
		   Int32*  n, DoubleComplex *a, DoubleComplex *x, Int32  *incx );

		/// <summary>
		/// The real dot products return their result directly as a float or double.
		/// </summary>
		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "sdoti" )]
		private static extern unsafe Single sdoti_(
		   Int32*  nnz, Single  *x, Int32  *indx, Single  *y );

		/// <summary>
		/// The complex dot products return void and write their result through the first pointer,
		/// which the wrapper reads back afterwards.
		/// </summary>
		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "cdotui" )]
		private static extern unsafe void cdotui_(
		   FloatComplex *res, Int32  *nnz, FloatComplex *x, Int32  *indx, 
		   FloatComplex *y );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "ddoti" )]
		private static extern unsafe Double ddoti_(
		   Int32*  nnz, Double  *x, Int32  *indx, Double  *y );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "zdotui" )]
		private static extern unsafe void zdotui_(
		   DoubleComplex *res, Int32  *nnz, DoubleComplex  *x, Int32  *indx, 
		   DoubleComplex *y );

		/// <summary>
		/// For the gather externs, the first array is the dense source and the second is the
		/// compressed destination, the reverse of the names used in the public gthr methods.
		/// </summary>
		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "sgthr" )]
		private static extern unsafe void sgthr_(
		   Int32*  n, Single  *x, Single  *y, Int32  *indx );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "cgthr" )]
		private static extern unsafe void cgthr_(
		   Int32*  n, FloatComplex *x, FloatComplex *y, Int32  *indx );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "dgthr" )]
		private static extern unsafe void dgthr_(
		   Int32*  n, Double  *x, Double  *y, Int32  *indx );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "zgthr" )]
		private static extern unsafe void zgthr_(
		   Int32*  n, DoubleComplex *x, DoubleComplex  *y, Int32  *indx );

		/// <summary>
		/// The zeroing gathers use the same argument order as the plain gathers, but they also
		/// write zeros into the dense source.
		/// </summary>
		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "sgthrz" )]
		private static extern unsafe void sgthrz_(
		   Int32*  n, Single  *x, Single  *y, Int32  *indx );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "cgthrz" )]
		private static extern unsafe void cgthrz_(
		   Int32*  n, FloatComplex *x, FloatComplex *y, Int32  *indx );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "dgthrz" )]
		private static extern unsafe void dgthrz_(
		   Int32*  n, Double  *x, Double  *y, Int32  *indx );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "zgthrz" )]
		private static extern unsafe void zgthrz_(
		   Int32*  n, DoubleComplex *x, DoubleComplex *y, Int32  *indx );

		/// <summary>
		/// The scatter externs take the compressed values and indices before the dense destination,
		/// matching the order of the public sctr methods.
		/// </summary>
		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "ssctr" )]
		private static extern unsafe void ssctr_(
		   Int32*  n, Single  *x, Int32  *indx, Single  *y );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "csctr" )]
		private static extern unsafe void csctr_(
		   Int32*  n, FloatComplex *x, Int32  *indx, FloatComplex *y );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "dsctr" )]
		private static extern unsafe void dsctr_(
		   Int32*  n, Double  *x, Int32  *indx, Double  *y );

		[DllImport( NativeDLL, CallingConvention = CallingConvention.Cdecl,
		EntryPoint = "zsctr" )]
		private static extern unsafe void zsctr_(
		   Int32*  n, DoubleComplex *x, Int32  *indx, DoubleComplex *y );

		#endregion
	}
}
