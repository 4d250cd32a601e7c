/*
 * Exposes a native random-number library to managed code through Cdecl P/Invoke declarations and
 * IRandGenKernel wrappers. Each generator wrapper points at element startIndex of the destination,
 * either pinning a managed array with fixed or offsetting a raw IntPtr, logs when
 * NMathConfiguration.LogVerbose is set, and returns the native int status unchanged. The
 * stream-management wrappers pass IntPtr stream handles to the native side and map the native
 * status through ToStreamStatus. NewAbstractStream feeds a stream from a managed Func<double>: it
 * pre-fills an unmanaged buffer, registers a RandomNumberAdapter callback in a static list, and
 * returns the buffer for the caller to release with FreeUnmanagedMemory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// SuppressUnmanagedCodeSecurity makes the .NET Framework skip the runtime security stack walk on
  /// each call into the native library declared below. The class declares no instance fields of its
  /// own. Its one shared mutable field is the static callback list, which is why additions to that
  /// list are made under a lock.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  public class RandGenKernel : KernelBase, IRandGenKernel
  {
    // Keeps abstract stream callbacks reachable while native code may still call them.
    private static readonly List<AbstractStreamCallback> abstractStreamCallbacks_ =
      new List<AbstractStreamCallback>();

    #region  Float Native Method Prototypes

    /// <summary>
    /// Float generator prototype: method selects a generation method by integer code, stream is an
    /// opaque native handle, x is the output buffer for n values, and the int result is a status
    /// code. The wrappers hand that status back to callers without translating it.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngUniform",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngUniform( int method, IntPtr stream,
      int n, float* x,
      float a, float b );

    /// <summary>
    /// Double counterpart of vsRngUniform with the same argument order, with the bounds and the
    /// buffer widened to double. Throughout this region the vs and vd prefixes separate the float
    /// and double entry points.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngUniform",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngUniform( int method, IntPtr stream,
      int n, double* x,
      double a, double b );

    /// <summary>
    /// The Gaussian prototypes take a and then sigma. The wrappers forward them by position, and
    /// both have the same type, so swapping them at a call site would still compile.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngGaussian",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngGaussian( int method, IntPtr stream,
      int n, float* x,
      float a, float sigma );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngGaussian",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngGaussian( int method, IntPtr stream,
      int n, double* x,
      double a, double sigma );

    /// <summary>
    /// The multivariate prototype takes three pointers: the output x, plus a and t, which the
    /// wrappers pin from whole managed arrays. dimen and mstorage are forwarded unchanged, so the
    /// caller must size a, t and x to agree with them and with n.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngGaussianMV",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngGaussianMV( int method,
      IntPtr stream, int n,
      float* x, int dimen,
      int mstorage, float* a,
      float* t );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngGaussianMV",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngGaussianMV( int method,
      IntPtr stream, int n,
      double* x, int dimen,
      int mstorage, double* a,
      double* t );

    /// <summary>
    /// The Exponential, Laplace, Cauchy, Rayleigh and Gumbel prototypes share one shape, with a and
    /// beta after the buffer, in both float and double forms.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngExponential",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngExponential( int method,
      IntPtr stream, int n,
      float* x,
      float a, float beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngExponential",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngExponential( int method,
      IntPtr stream, int n,
      double* x,
      double a, double beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngLaplace",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngLaplace( int method, IntPtr stream,
      int n, float* x,
      float a, float beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngLaplace",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngLaplace( int method, IntPtr stream,
      int n, double* x,
      double a, double beta );

    /// <summary>
    /// Weibull takes alpha before a and beta. The Gamma prototypes use the same three-parameter
    /// order.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngWeibull",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngWeibull( int method, IntPtr stream,
      int n, float* x,
      float alpha, float a,
      float beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngWeibull",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngWeibull( int method, IntPtr stream,
      int n, double* x,
      double alpha, double a,
      double beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngCauchy",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngCauchy( int method, IntPtr stream,
      int n, float* x,
      float a, float beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngCauchy",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngCauchy( int method, IntPtr stream,
      int n, double* x,
      double a, double beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngRayleigh",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngRayleigh( int method,
      IntPtr stream, int n,
      float* x,
      float a, float beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngRayleigh",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngRayleigh( int method,
      IntPtr stream, int n,
      double* x,
      double a, double beta );

    /// <summary>
    /// Lognormal takes four scalars after the buffer: a, sigma, b and beta. Beta is the only other
    /// four-scalar continuous prototype.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngLognormal",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngLognormal( int method,
      IntPtr stream, int n,
      float* x, float a,
      float sigma, float b,
      float beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngLognormal",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngLognormal( int method,
      IntPtr stream, int n,
      double* x, double a,
      double sigma, double b,
      double beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngGumbel",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngGumbel( int method, IntPtr stream,
      int n, float* x,
      float a, float beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngGumbel",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngGumbel( int method, IntPtr stream,
      int n, double* x,
      double a, double beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngGamma",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngGamma( int method, IntPtr stream,
      int n, float* x,
      float alpha, float a,
      float beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngGamma",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngGamma( int method, IntPtr stream,
      int n, double* x,
      double alpha, double a, double beta );

    /// <summary>
    /// Beta takes p and q followed by a and beta. The parameter named beta is a separate scalar
    /// from the distribution that gives the routine its name.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsRngBeta",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsRngBeta( int method, IntPtr stream,
      int n, float* x,
      float p, float q,
      float a, float beta );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vdRngBeta",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vdRngBeta( int method, IntPtr stream,
      int n, double* x,
      double p, double q,
      double a, double beta );

    #endregion
    #region  Integer Native Method Prototypes

    /// <summary>
    /// The integer generators write into an int* buffer. Their parameters are int for Uniform,
    /// Binomial ntrial and Hypergeometric, and double for Bernoulli, Geometric, Binomial p, Poisson
    /// and Negbinomial.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "viRngUniform",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int viRngUniform( int method, IntPtr stream,
      int n, int* x,
      int a, int b );

    /// <summary>
    /// UniformBits is the only generator prototype with no distribution parameters: it receives
    /// just the method, stream, count and output buffer.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "viRngUniformBits",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int viRngUniformBits( int method,
      IntPtr stream, int n,
      int* x );

    /// <summary>
    /// Bernoulli produces int outputs but takes its parameter p as a double.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "viRngBernoulli",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int viRngBernoulli( int method,
      IntPtr stream, int n,
      int* x, double p );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "viRngGeometric",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int viRngGeometric( int method,
      IntPtr stream, int n,
      int* x, double p );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "viRngBinomial",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int viRngBinomial( int method,
      IntPtr stream, int n,
      int* x, int ntrial,
      double p );

    /// <summary>
    /// Hypergeometric takes three int parameters, l, s and m, and both wrappers forward them in
    /// that order.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "viRngHypergeometric",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int viRngHypergeometric( int method,
      IntPtr stream, int n,
      int* x, int l,
      int s, int m );

    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "viRngPoisson",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int viRngPoisson( int method, IntPtr stream,
      int n, int* x,
      double lambda );

    /// <summary>
    /// PoissonV differs from Poisson by taking its parameter as a double pointer rather than a
    /// scalar. The wrappers pin the managed lambda array from its first element.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "viRngPoissonV",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int viRngPoissonV( int method,
      IntPtr stream, int n,
      int* x, double* lambda );

    /// <summary>
    /// Negbinomial takes both of its parameters as double even though its output is int.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "viRngNegbinomial",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int viRngNegbinomial( int method,
      IntPtr stream, int n,
      int* x, double a,
      double p );

    #endregion
    #region  Stream Native Method Prototypes

    /// <summary>
    /// Stream creation writes the new native handle through the ref IntPtr. type selects the
    /// generator kind by integer code, and seed is a 32-bit int.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vslNewStream",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslNewStream( ref IntPtr stream,
      int type, int seed );

    /// <summary>
    /// nskip is a 64-bit long on the native side. The managed wrapper receives two ints and
    /// multiplies them in long arithmetic before calling this.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vslSkipAheadStream",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslSkipAheadStream( IntPtr stream,
      long nskip );

    /// <summary>
    /// Leapfrog reconfigures an existing handle and takes it by value rather than by ref.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vslLeapfrogStream",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslLeapfrogStream( IntPtr stream, int k,
      int nstreams );

    /// <summary>
    /// The int[] parameters array is marshalled as a pointer to its first element for the duration
    /// of the call. nparams is passed separately and is not taken from the array length.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vslNewStreamEx",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslNewStreamEx( ref IntPtr stream, int type,
      int nparams,
      int[] parameters );

    /// <summary>
    /// Delete takes the handle by ref, which lets the native side write back to the caller's handle
    /// variable.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vslDeleteStream",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslDeleteStream( ref IntPtr stream );

    /// <summary>
    /// Copy writes the new handle through newstream and takes srcstream by value, so the caller's
    /// source variable is left as it was.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vslCopyStream",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslCopyStream( ref IntPtr newstream,
      IntPtr srcstream );

    /// <summary>
    /// The abstract-stream prototype receives a double buffer of n entries, two doubles a and b,
    /// and the callback as a raw function pointer produced by
    /// Marshal.GetFunctionPointerForDelegate.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vsldNewAbstractStream",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsldNewAbstractStream( ref IntPtr stream,
      int n,
      double* buff, double a,
      double b, IntPtr callback );

    /// <summary>
    /// No CharSet is specified, so filename is marshalled as a native string using the DllImport
    /// default character set.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vslSaveStreamF",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslSaveStreamF( IntPtr stream,
      string filename );

    /// <summary>
    /// Load writes the loaded handle through the ref IntPtr, in the same way as stream creation.
    /// </summary>
    [DllImport( "nmath_native_x64.dll",
      EntryPoint = "vslLoadStreamF",
      CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslLoadStreamF( ref IntPtr stream,
      string filename );
    #endregion

    #region IRandGenKernel Members

    #region Single Native Method Prototypes

    /// <summary>Compute float uniformly distributed random values.</summary>
    public unsafe int FloatUniform( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float a, float b )
    {
      // Pinning &x[startIndex] keeps the array from moving while native code writes through px.
      // The element access is bounds-checked: a null array throws NullReferenceException, and a
      // startIndex outside 0 to Length-1 throws IndexOutOfRangeException, including startIndex 0
      // on an empty array. Nothing checks that startIndex + n fits, so callers must guarantee it;
      // for example, startIndex 8 with n 4 needs a Length of at least 12.
      fixed ( float* px = &x[startIndex] )
      {
        // The log entry is written before the native call and only when LogVerbose is set. Every
        // native call in this class follows this guard-then-log pattern except file save, file
        // load and abstract stream creation.
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngUniform" );

        // The raw native status is returned as it is. Unlike the stream-management methods, the
        // generator wrappers do not pass it through ToStreamStatus, so callers must interpret the
        // native code themselves.
        return vsRngUniform( method, stream, n, px, a, b );
      }
    }

    /// <summary>Compute float uniformly distributed random values.</summary>
    public unsafe int FloatUniform( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float a, float b )
    {
      // x is cast to float* before startIndex is added, so the offset is scaled by the element
      // size: startIndex 3 moves px by 3 floats, or 12 bytes. Nothing is pinned here, so the
      // memory behind x must stay valid and in place for the call and must hold startIndex + n
      // floats.
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngUniform" );

      return vsRngUniform( method, stream, n, px, a, b );
    }

    /// <summary>Compute double uniformly distributed random values.</summary>
    public unsafe int DoubleUniform( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double a, double b )
    {
      // Same pinning and bounds rules as the float array overload, applied to a double array.
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngUniform" );

        return vdRngUniform( method, stream, n, px, a, b );
      }
    }

    /// <summary>Compute double uniformly distributed random values.</summary>
    public unsafe int DoubleUniform( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double a, double b )
    {
      // Here the offset is scaled by 8-byte doubles, so startIndex 2 advances px by 16 bytes.
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngUniform" );

      return vdRngUniform( method, stream, n, px, a, b );
    }

    /// <summary>Compute float normal random values.</summary>
    public unsafe int FloatGaussian( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float a, float sigma )
    {
      // Gaussian forwards the caller's method together with a and sigma. The two overloads differ
      // only in how they obtain the destination pointer.
      fixed ( float* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGaussian" );

        return vsRngGaussian( method, stream, n, px, a, sigma );
      }
    }

    /// <summary>Compute float normal random values.</summary>
    public unsafe int FloatGaussian( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float a, float sigma )
    {
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGaussian" );

      return vsRngGaussian( method, stream, n, px, a, sigma );
    }

    /// <summary>Compute double normal random values.</summary>
    public unsafe int DoubleGaussian( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double a, double sigma )
    {
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGaussian" );

        return vdRngGaussian( method, stream, n, px, a, sigma );
      }
    }

    /// <summary>Compute double normal random values.</summary>
    public unsafe int DoubleGaussian( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double a, double sigma )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGaussian" );

      return vdRngGaussian( method, stream, n, px, a, sigma );
    }

    /// <summary>Compute float normal random values with the specified mean and covariance.</summary>
    public unsafe int FloatGaussianMV( int method, IntPtr stream,
      int n, int startIndex, float[] x, int dimen,
      int mstorage, float[] a, float[] t )
    {
      // One fixed statement declares three float pointers. a and t are pinned as whole arrays, and
      // under the language rules a null or empty a or t gives a null pointer rather than an
      // exception. x still uses the bounds-checked &x[startIndex].
      fixed ( float* px = &x[startIndex], pa = a, pt = t )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGaussianMV" );


        // The method argument is ignored here and RNG_OPTIMAL is passed instead. The mean vector
        // a and the covariance factor t are passed to the native routine by address.
        return vsRngGaussianMV( (int) Method.RNG_OPTIMAL, stream, n,
          px, dimen, mstorage, pa, pt );
      }
    }

    /// <summary>Compute float normal random values with the specified mean and covariance.</summary>
    public unsafe int FloatGaussianMV( int method, IntPtr stream,
      int n, int startIndex, IntPtr x, int dimen,
      int mstorage, float[] a, float[] t )
    {
      // Only x is a raw pointer in this overload. a and t are still managed arrays and are pinned
      // below, after the logging step.
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGaussianMV" );

      // Because this fixed statement has no braces, the pin covers only the single return
      // statement, which is the whole time the pointers are used.
      fixed ( float* pa = a, pt = t )
        return vsRngGaussianMV( (int) Method.RNG_OPTIMAL, stream, n, px, dimen,
          mstorage, pa, pt );
    }

    /// <summary>Compute double normal random values with the specified mean and covariance.</summary>
    public unsafe int DoubleGaussianMV( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      int dimen, int mstorage, double[] a,
      double[] t )
    {
      // Double version of the array form: x is pinned at startIndex, a and t are pinned in full,
      // and RNG_OPTIMAL is passed in place of method, as in the float version.
      fixed ( double* px = &x[startIndex], pa = a, pt = t )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGaussianMV" );

        return vdRngGaussianMV( (int) Method.RNG_OPTIMAL, stream, n,
          px, dimen, mstorage, pa, pt );
      }
    }

    /// <summary>Compute double normal random values with the specified mean and covariance.</summary>
    public unsafe int DoubleGaussianMV( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      int dimen, int mstorage, double[] a,
      double[] t )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGaussianMV" );

      // As in the float raw-pointer overload, only a and t need pinning here.
      fixed ( double* pa = a, pt = t )
        return vdRngGaussianMV( (int) Method.RNG_OPTIMAL, stream, n, px,
          dimen, mstorage, pa, pt );
    }

    /// <summary>Compute float exponentially distributed random values.</summary>
    public unsafe int FloatExponential( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float a, float beta )
    {
      fixed ( float* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngExponential" );

        // Exponential forwards the caller's method code. The Laplace, Cauchy and Gumbel wrappers
        // substitute Method.RNG_OPTIMAL instead.
        return vsRngExponential( method, stream, n, px, a, beta );
      }
    }

    /// <summary>Compute float exponentially distributed random values.</summary>
    public unsafe int FloatExponential( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float a, float beta )
    {
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngExponential" );

      return vsRngExponential( method, stream, n, px, a, beta );
    }

    /// <summary>Compute double exponentially distributed random values.</summary>
    public unsafe int DoubleExponential( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double a, double beta )
    {
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngExponential" );

        return vdRngExponential( method, stream, n, px, a, beta );
      }
    }

    /// <summary>Compute double exponentially distributed random values.</summary>
    public unsafe int DoubleExponential( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double a, double beta )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngExponential" );

      return vdRngExponential( method, stream, n, px, a, beta );
    }

    /// <summary>Compute float Laplacian random values.</summary>
    public unsafe int FloatLaplace( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float a, float beta )
    {
      fixed ( float* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngLaplace" );

        // method is accepted to match the interface, but RNG_OPTIMAL is passed in its place, so
        // the method code a caller chooses does not reach vsRngLaplace.
        return vsRngLaplace( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
      }
    }

    /// <summary>Compute float Laplacian random values.</summary>
    public unsafe int FloatLaplace( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float a, float beta )
    {
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngLaplace" );

      // The raw-pointer overload makes the same RNG_OPTIMAL substitution.
      return vsRngLaplace( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
    }

    /// <summary>Compute double Laplacian random values.</summary>
    public unsafe int DoubleLaplace( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double a, double beta )
    {
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngLaplace" );

        return vdRngLaplace( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
      }
    }

    /// <summary>Compute double Laplacian random values.</summary>
    public unsafe int DoubleLaplace( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double a, double beta )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngLaplace" );

      return vdRngLaplace( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
    }

    /// <summary>Compute float Weibullian random values.</summary>
    public unsafe int FloatWeibull( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float alpha, float a, float beta )
    {
      fixed ( float* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngWeibull" );

        // alpha, a and beta are forwarded by position in the prototype's order. All three are
        // float, so a misordered call would compile without complaint.
        return vsRngWeibull( method, stream, n, px, alpha, a, beta );
      }
    }

    /// <summary>Compute float Weibullian random values.</summary>
    public unsafe int FloatWeibull( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float alpha, float a, float beta )
    {
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngWeibull" );

      return vsRngWeibull( method, stream, n, px, alpha, a, beta );
    }

    /// <summary>Compute double Weibullian random values.</summary>
    public unsafe int DoubleWeibull( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double alpha, double a, double beta )
    {
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngWeibull" );

        return vdRngWeibull( method, stream, n, px, alpha, a, beta );
      }
    }

    /// <summary>Compute double Weibullian random values.</summary>
    public unsafe int DoubleWeibull( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double alpha, double a, double beta )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngWeibull" );

      return vdRngWeibull( method, stream, n, px, alpha, a, beta );
    }

    /// <summary>Compute float Cauchy random values.</summary>
    public unsafe int FloatCauchy( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float a, float beta )
    {
      fixed ( float* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngCauchy" );

        // Cauchy, like Laplace and Gumbel, passes RNG_OPTIMAL instead of the caller's method.
        return vsRngCauchy( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
      }
    }

    /// <summary>Compute float Cauchy random values.</summary>
    public unsafe int FloatCauchy( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float a, float beta )
    {
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngCauchy" );

      return vsRngCauchy( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
    }

    /// <summary>Compute double Cauchy random values.</summary>
    public unsafe int DoubleCauchy( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double a, double beta )
    {
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngCauchy" );

        return vdRngCauchy( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
      }
    }

    /// <summary>Compute double Cauchy random values.</summary>
    public unsafe int DoubleCauchy( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double a, double beta )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngCauchy" );

      return vdRngCauchy( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
    }

    /// <summary>Compute float Rayleigh random values.</summary>
    public unsafe int FloatRayleigh( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float a, float beta )
    {
      fixed ( float* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngRayleigh" );

        // Rayleigh forwards method, as do the Uniform, Gaussian, Exponential, Weibull, Lognormal,
        // Gamma and Beta float and double wrappers.
        return vsRngRayleigh( method, stream, n, px, a, beta );
      }
    }

    /// <summary>Compute float Rayleigh random values.</summary>
    public unsafe int FloatRayleigh( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float a, float beta )
    {
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngRayleigh" );

      return vsRngRayleigh( method, stream, n, px, a, beta );
    }

    /// <summary>Compute double Rayleigh random values.</summary>
    public unsafe int DoubleRayleigh( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double a, double beta )
    {
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngRayleigh" );

        return vdRngRayleigh( method, stream, n, px, a, beta );
      }
    }

    /// <summary>Compute double Rayleigh random values.</summary>
    public unsafe int DoubleRayleigh( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double a, double beta )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngRayleigh" );

      return vdRngRayleigh( method, stream, n, px, a, beta );
    }

    /// <summary>Compute float Lognormal random values.</summary>
    public unsafe int FloatLognormal( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float a, float sigma, float b,
      float beta )
    {
      fixed ( float* px = &x[startIndex] )
      {

        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngLognormal" );

        // The four scalars are passed in the order a, sigma, b, beta, which matches
        // vsRngLognormal.
        return vsRngLognormal( method, stream, n, px, a, sigma, b, beta );
      }
    }

    /// <summary>Compute float Lognormal random values.</summary>
    public unsafe int FloatLognormal( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float a, float sigma, float b,
      float beta )
    {
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngLognormal" );

      return vsRngLognormal( method, stream, n, px, a, sigma, b, beta );
    }

    /// <summary>Compute double Lognormal random values.</summary>
    public unsafe int DoubleLognormal( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double a, double sigma, double b,
      double beta )
    {
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngLognormal" );

        return vdRngLognormal( method, stream, n, px, a, sigma, b, beta );
      }
    }

    /// <summary>Compute double Lognormal random values.</summary>
    public unsafe int DoubleLognormal( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double a, double sigma, double b,
      double beta )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngLognormal" );

      return vdRngLognormal( method, stream, n, px, a, sigma, b, beta );
    }

    /// <summary>Compute float Gumbel random values.</summary>
    public unsafe int FloatGumbel( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float a, float beta )
    {
      fixed ( float* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGumbel" );

        // All four Gumbel overloads substitute RNG_OPTIMAL for method.
        return vsRngGumbel( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
      }
    }

    /// <summary>Compute float Gumbel random values.</summary>
    public unsafe int FloatGumbel( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float a, float beta )
    {
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGumbel" );

      return vsRngGumbel( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
    }

    /// <summary>Compute double Gumbel random values.</summary>
    public unsafe int DoubleGumbel( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double a, double beta )
    {
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGumbel" );

        return vdRngGumbel( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
      }
    }

    /// <summary>Compute double Gumbel random values.</summary>
    public unsafe int DoubleGumbel( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double a, double beta )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGumbel" );

      return vdRngGumbel( (int) Method.RNG_OPTIMAL, stream, n, px, a, beta );
    }

    /// <summary>Compute float Gamma random values.</summary>
    public unsafe int FloatGamma( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float alpha, float a, float beta )
    {
      fixed ( float* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGamma" );

        // Gamma forwards method and its three parameters unchanged. No range checks on alpha, a or
        // beta are made in managed code.
        return vsRngGamma( method, stream, n, px, alpha, a, beta );
      }
    }

    /// <summary>Compute float Gamma random values.</summary>
    public unsafe int FloatGamma( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float alpha, float a, float beta )
    {
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGamma" );

      return vsRngGamma( method, stream, n, px, alpha, a, beta );
    }

    /// <summary>Compute double Gamma random values.</summary>
    public unsafe int DoubleGamma( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double alpha, double a, double beta )
    {
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGamma" );

        return vdRngGamma( method, stream, n, px, alpha, a, beta );
      }
    }

    /// <summary>Compute double Gamma random values.</summary>
    public unsafe int DoubleGamma( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double alpha, double a, double beta )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGamma" );

      return vdRngGamma( method, stream, n, px, alpha, a, beta );
    }

    /// <summary>Compute float Beta random values.</summary>
    public unsafe int FloatBeta( int method, IntPtr stream,
      int n, int startIndex, float[] x,
      float p, float q, float a, float beta )
    {
      fixed ( float* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngBeta" );

        // Beta forwards p, q, a and beta in prototype order, together with the caller's method.
        return vsRngBeta( method, stream, n, px, p, q, a, beta );
      }
    }

    /// <summary>Compute float Beta random values.</summary>
    public unsafe int FloatBeta( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      float p, float q, float a, float beta )
    {
      float* px = ( (float*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngBeta" );

      return vsRngBeta( method, stream, n, px, p, q, a, beta );
    }

    /// <summary>Compute double Beta random values.</summary>
    public unsafe int DoubleBeta( int method, IntPtr stream,
      int n, int startIndex, double[] x,
      double p, double q, double a, double beta )
    {
      fixed ( double* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngBeta" );

        return vdRngBeta( method, stream, n, px, p, q, a, beta );
      }
    }

    /// <summary>Compute double Beta random values.</summary>
    public unsafe int DoubleBeta( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double p, double q, double a, double beta )
    {
      double* px = ( (double*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngBeta" );

      return vdRngBeta( method, stream, n, px, p, q, a, beta );
    }

    #endregion
    #region Integer Native Method Prototypes

    /// <summary>Compute integer uniformly distributed random values.</summary>
    public unsafe int IntUniform( int method, IntPtr stream,
      int n, int startIndex, int[] x,
      int a, int b )
    {
      // The same pinning and bounds-check rules as the floating-point wrappers apply to int
      // arrays.
      fixed ( int* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngUniform" );

        // Integer uniform passes RNG_OPTIMAL. a and b are forwarded without any managed check of
        // their order.
        return viRngUniform( (int) Method.RNG_OPTIMAL, stream, n, px, a, b );
      }
    }

    /// <summary>Compute integer uniformly distributed random values.</summary>
    public unsafe int IntUniform( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      int a, int b )
    {
      int* px = ( (int*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngUniform" );

      return viRngUniform( (int) Method.RNG_OPTIMAL, stream, n, px, a, b );
    }

    /// <summary>Compute integer uniformly distributed random values.</summary>
    public unsafe int IntUniformBits( int method, IntPtr stream,
      int n, int startIndex, int[] x )
    {
      fixed ( int* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngUniformBits" );

        // UniformBits also substitutes RNG_OPTIMAL for method and has no other parameter to
        // forward.
        return viRngUniformBits( (int) Method.RNG_OPTIMAL, stream, n, px );
      }
    }

    /// <summary>Compute integer uniformly distributed random values.</summary>
    public unsafe int IntUniformBits( int method, IntPtr stream,
      int n, int startIndex, IntPtr x )
    {
      int* px = ( (int*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngUniformBits" );

      return viRngUniformBits( (int) Method.RNG_OPTIMAL, stream, n, px );
    }

    /// <summary>Compute integer Bernoulli random values.</summary>
    public unsafe int IntBernoulli( int method, IntPtr stream,
      int n, int startIndex, int[] x, double p )
    {
      fixed ( int* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngBernoulli" );

        // Bernoulli passes p as a double with no managed range check, and passes RNG_OPTIMAL in
        // place of method.
        return viRngBernoulli( (int) Method.RNG_OPTIMAL, stream, n, px, p );
      }
    }

    /// <summary>Compute integer Bernoulli random values.</summary>
    public unsafe int IntBernoulli( int method, IntPtr stream,
      int n, int startIndex, IntPtr x, double p )
    {
      int* px = ( (int*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngBernoulli" );

      return viRngBernoulli( (int) Method.RNG_OPTIMAL, stream, n, px, p );
    }

    /// <summary>Compute integer geometric random values.</summary>
    public unsafe int IntGeometric( int method, IntPtr stream,
      int n, int startIndex, int[] x, double p )
    {
      fixed ( int* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngGeometric" );

        // Geometric has the same shape as Bernoulli: a single double p and RNG_OPTIMAL.
        return viRngGeometric( (int) Method.RNG_OPTIMAL, stream, n, px, p );
      }
    }

    /// <summary>Compute integer geometric random values.</summary>
    public unsafe int IntGeometric( int method, IntPtr stream,
      int n, int startIndex, IntPtr x, double p )
    {
      int* px = ( (int*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngGeometric" );

      return viRngGeometric( (int) Method.RNG_OPTIMAL, stream, n, px, p );
    }

    /// <summary>Compute integer Binomial random values.</summary>
    public unsafe int IntBinomial( int method, IntPtr stream,
      int n, int startIndex, int[] x, int ntrial, double p )
    {
      fixed ( int* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngBinomial" );

        // ntrial and p are forwarded as given. Both Binomial overloads replace method with
        // RNG_OPTIMAL.
        return
          viRngBinomial( (int) Method.RNG_OPTIMAL, stream, n, px, ntrial, p );
      }
    }

    /// <summary>Compute integer Binomial random values.</summary>
    public unsafe int IntBinomial( int method, IntPtr stream,
      int n, int startIndex,
      IntPtr x, int ntrial,
      double p )
    {
      int* px = ( (int*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngBinomial" );

      return viRngBinomial( (int) Method.RNG_OPTIMAL, stream, n, px, ntrial, p );
    }

    /// <summary>Compute integer Hypergeometric random values.</summary>
    public unsafe int IntHypergeometric( int method, IntPtr stream,
      int n, int startIndex,
      int[] x, int l,
      int s, int m )
    {
      fixed ( int* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngHypergeometric" );

        // l, s and m are passed in that order. All three are int, so a swapped pair would still
        // compile.
        return
          viRngHypergeometric( (int) Method.RNG_OPTIMAL, stream, n, px, l, s, m );
      }
    }

    /// <summary>Compute integer Hypergeometric random values.</summary>
    public unsafe int IntHypergeometric( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      int l, int s, int m )
    {
      int* px = ( (int*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngHypergeometric" );

      return viRngHypergeometric( (int)Method.RNG_OPTIMAL, stream, n, px,
        l, s, m );
    }

    /// <summary>Compute integer Poisson random values.</summary>
    public unsafe int IntPoisson( int method, IntPtr stream,
      int n, int startIndex,
      int[] x, double lambda )
    {
      fixed ( int* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngPoisson" );

        // Poisson is the only integer wrapper that forwards the caller's method code. Every other
        // integer wrapper substitutes RNG_OPTIMAL.
        return viRngPoisson( method, stream, n, px, lambda );
      }
    }

    /// <summary>Compute integer Poisson random values.</summary>
    public unsafe int IntPoisson( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double lambda )
    {
      int* px = ( (int*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngPoisson" );

      return viRngPoisson( method, stream, n, px, lambda );
    }

    /// <summary>Compute integer Poisson random values.</summary>
    public unsafe int IntPoissonV( int method, IntPtr stream,
      int n, int startIndex,
      int[] x, double[] lambda )
    {
      // Two stacked fixed statements pin x at startIndex and lambda at index 0. Because lambda is
      // taken as &lambda[0], an empty lambda throws IndexOutOfRangeException before the native
      // call, unlike the whole-array form used for a and t in the multivariate Gaussian wrappers.
      // lambda is not offset by startIndex.
      fixed ( int* px = &x[startIndex] )
      fixed ( double* pl = &lambda[0] )
      {
          if ( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: viRngPoissonV" );

        // PoissonV passes RNG_OPTIMAL rather than the caller's method.
        return viRngPoissonV( (int) Method.RNG_OPTIMAL, stream, n, px, pl );
      }
    }

    /// <summary>Compute integer Poisson random values.</summary>
    public unsafe int IntPoissonV( int method, IntPtr stream,
      int n, int startIndex,
      IntPtr x, double[] lambda )
    {
      int* px = ( (int*) x.ToPointer() + startIndex );

      // Only lambda is managed in this overload, so it is the only array pinned, and the logging
      // happens inside its fixed block.
      fixed ( double* pl = &lambda[0] )
      {
        if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: viRngPoissonV" );

        return viRngPoissonV( (int) Method.RNG_OPTIMAL, stream, n, px, pl );
      }
    }

    /// <summary>Compute integer Negative Binomial random values.</summary>
    public unsafe int IntNegbinomial( int method, IntPtr stream,
      int n, int startIndex,
      int[] x, double a,
      double p )
    {
      fixed ( int* px = &x[startIndex] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngNegbinomial" );

        // Negative binomial forwards the doubles a and p, with RNG_OPTIMAL in place of method.
        return viRngNegbinomial( (int) Method.RNG_OPTIMAL, stream, n, px, a, p );
      }
    }

    /// <summary>Compute integer Negative Binomial random values.</summary>
    public unsafe int IntNegbinomial( int method, IntPtr stream,
      int n, int startIndex, IntPtr x,
      double a, double p )
    {
      int* px = ( (int*) x.ToPointer() + startIndex );

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngNegbinomial" );

      return viRngNegbinomial( (int) Method.RNG_OPTIMAL, stream, n, px, a, p );
    }

    #endregion
    #region Native Methods Prototypes for Stream Managment

    /// <summary>Native method to create a native rng stream.</summary>
    /// <seealso cref="vslNewStream">vslNewStream Native Reference</seealso>
    public RandomNumberStream.StreamStatus NewBasicRngStream( ref IntPtr stream,
      int type, int seed )
    {
      // Stream creation logs under the same LogVerbose guard as the generators.
      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vslNewStream" );

      // The caller's stream variable receives the native handle through ref.
      int status = vslNewStream( ref stream, type, seed );

      // Unlike the generator wrappers, this method converts the status: 0 becomes StreamStatus.OK,
      // and any code without a case becomes UnknownError.
      return ToStreamStatus( status );
    }

    /// <summary>Native method to create a native rng stream from
    ///   initialization parameters.</summary>
    /// <seealso cref="vslNewStreamEx">vslNewStreamEx Native Reference</seealso>
    public RandomNumberStream.StreamStatus NewBasicRngStream( ref IntPtr stream,
      int type,
      int nparams,
      int[] parameters )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslNewStreamEx" );

      // nparams is forwarded as given rather than taken from parameters.Length, so the caller must
      // keep the two in agreement.
      int status =
        vslNewStreamEx( ref stream, type, nparams, parameters );

      return ToStreamStatus( status );
    }

    /// <summary>Native method to skip ahead of an rng stream.</summary>
    /// <seealso cref="vslSkipAheadStream">vslSkipAheadStream Native Reference
    ///   </seealso>
    public RandomNumberStream.StreamStatus SkipAheadStream( IntPtr stream,
      int nskip,
      int k )
    {
      // k is widened to long before the multiplication, so the product cannot overflow int. For
      // example, k = 3 and nskip = 1,000,000,000 give 3,000,000,000, which fits in a long but
      // exceeds int.MaxValue (2,147,483,647). The native skip receives this combined count in a
      // single call.
      long lnskip = (long) k * nskip;

      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vslSkipAheadStream" );

      int status =
        vslSkipAheadStream( stream, lnskip );

      return ToStreamStatus( status );
    }

    /// <summary>Native method to set an rng stream to be leapfrogged.</summary>
    /// <seealso cref="vslLeapfrogStream">vslLeapfrogStream Native Reference
    ///   </seealso>
    public RandomNumberStream.StreamStatus LeapfrogStream( IntPtr stream,
      int k,
      int nstreams )
    {
      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vslLeapfrogStream" );

      // k and nstreams are passed straight through. No managed check enforces any relation between
      // them.
      int status = vslLeapfrogStream( stream, k, nstreams );

      return ToStreamStatus( status );
    }

    /// <summary>Native method to delete an rng stream.</summary>
    /// <seealso cref="vslDeleteStream">vslDeleteStream Native Reference
    ///   </seealso>
    public RandomNumberStream.StreamStatus DeleteBasicRngStream(
      ref IntPtr stream )
    {
      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vslDeleteStream" );

      int status = vslDeleteStream( ref stream );

      return ToStreamStatus( status );
    }

    /// <summary>Native method to copy an rng stream.</summary>
    /// <seealso cref="vslCopyStream">vslCopyStream Native Reference</seealso>
    public RandomNumberStream.StreamStatus CopyBasicRngStream(
      ref IntPtr newStream,
      IntPtr sourceStream )
    {
      if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vslCopyStream" );

      // newStream receives the copy's handle through ref, while sourceStream is read by value. The
      // status is mapped in the same way as for the other stream operations.
      int status =
        vslCopyStream( ref newStream, sourceStream );

      return ToStreamStatus( status );
    }

    /// <summary>Native method for saving a stream to a file.</summary>
    /// <seealso cref="vslSaveStreamF">vslSaveStreamF Native Reference</seealso>
    public RandomNumberStream.StreamStatus SaveStreamToFile( IntPtr stream,
      string filename )
    {
      // Save and load skip the verbose log that the other native calls write and go straight to
      // the native routine. File failures come back as FileOpenError, FileWriteError,
      // FileReadError or FileCloseError through ToStreamStatus.
      int status = vslSaveStreamF( stream, filename );

      return ToStreamStatus( status );
    }

    /// <summary>Native method for loading a stream from a file.</summary>
    /// <seealso cref="vslLoadStreamF">vslLoadStreamF Native Reference</seealso>
    public RandomNumberStream.StreamStatus LoadStreamFromFile( ref IntPtr stream,
      string filename )
    {
      // Load fills the caller's handle variable through ref. A status of -1103, for example, comes
      // back as FileReadError.
      int status = vslLoadStreamF( ref stream, filename );

      return ToStreamStatus( status );
    }

    /// <summary>Maps a native status code to a stream status.</summary>
    private RandomNumberStream.StreamStatus ToStreamStatus( int status )
    {
      // Translates native int codes into the enum. Only 0 means success, and every code without a
      // case, positive or negative, becomes UnknownError; for example, -1006 yields BadStream and
      // -1 yields UnknownError.
      switch ( status )
      {
        case 0:
          return RandomNumberStream.StreamStatus.OK;
        case -1000:
          return RandomNumberStream.StreamStatus.InvalidBRNGIndex;
        case -1006:
          return RandomNumberStream.StreamStatus.BadStream;
        // The four file codes, -1100 through -1103, are consecutive and map in order to the close,
        // open, write and read errors.
        case -1100:
          return RandomNumberStream.StreamStatus.FileCloseError;
        case -1101:
          return RandomNumberStream.StreamStatus.FileOpenError;
        case -1102:
          return RandomNumberStream.StreamStatus.FileWriteError;
        case -1103:
          return RandomNumberStream.StreamStatus.FileReadError;
        // The default arm catches every code that has no case of its own, so an unlisted native
        // code is reported as UnknownError rather than throwing.
        default:
          return RandomNumberStream.StreamStatus.UnknownError;
      }
    }
    #endregion

    #region Native Method Prototypes for Abstract Streams

    /// <summary>Native method for creating a native ABSTRACT rng stream.</summary>
    /// <seealso
    ///   href="../../../general/Extension_RNG_Routines/Extension_RNG_Routines.html#Extension_RNG_Routines_vslNewAbstractStream"
    ///   >vslNewAbstractStream Native Reference</seealso>
    public unsafe IntPtr NewAbstractStream( ref IntPtr stream,
      int n,
      double a, double b,
      Func<double> randomNumbers )
    {
      //Allocate Unmanaged Memory to store the random numbers
      IntPtr buff = Marshal.AllocHGlobal(n * sizeof(double));

      // AllocHGlobal memory is not managed by the garbage collector, so this raw double pointer
      // stays valid without pinning until FreeHGlobal is called. The block holds n doubles of 8
      // bytes each, so n = 1000 reserves 8000 bytes.
      double* buffPointer = (double*) buff.ToPointer();

      //Fill unmanaged memory with random numbers, for initialization
      //  purposes.
      for (int i=0; i<n; i++)
      {
        // randomNumbers is invoked exactly n times here, in index order, before the native stream
        // exists. A deterministic source has therefore already produced its first n values before
        // the callback is ever invoked, and n = 0 skips the loop.
        buffPointer[i] = randomNumbers();
      }

      //Need to convert the managed callback function to unmanaged via its pointer.
      //(Since the routine is in the unmanaged library, that is where this function
      //  needs to be evaluated!)
      AbstractStreamCallback func =
        new AbstractStreamCallback( new RandomNumberAdapter( randomNumbers ).ProcessStreamBlock );
      // The lock protects the static list in case NewAbstractStream is called from several
      // threads, because List<T> does not synchronize concurrent Add calls.
      lock ( abstractStreamCallbacks_ )
      {
        // The delegate is added to the list before its function pointer is taken, so the pointer
        // handed to native code refers to a delegate the list already holds.
        abstractStreamCallbacks_.Add( func );
      }

      // GetFunctionPointerForDelegate yields an unmanaged entry point that calls
      // ProcessStreamBlock on the adapter. The same address stored in buffPointer is handed to the
      // native stream as its buffer.
      vsldNewAbstractStream( ref stream, n,
        buffPointer, a,
        b, Marshal.GetFunctionPointerForDelegate( func ) );

      // The buffer is returned rather than freed because its address was handed to the native
      // stream. Releasing it is left to the caller through FreeUnmanagedMemory, and the new handle
      // comes back through the ref stream parameter.
      return buff;
    }

    /// <summary>
    /// Releases memory obtained from Marshal.AllocHGlobal, such as the buffer NewAbstractStream
    /// returns. Passing a pointer from any other allocator, or freeing the same pointer twice, is
    /// outside what FreeHGlobal accepts.
    /// </summary>
    public void FreeUnmanagedMemory( IntPtr unmanagedMemoryPtr )
    {
      Marshal.FreeHGlobal(unmanagedMemoryPtr);
    }

    #endregion

    #endregion

    /// <summary>Refills an abstract stream buffer from a managed number source.</summary>
    private class RandomNumberAdapter
    {
      /// <summary>
      /// The managed source captured at construction. Each invocation yields one double for the
      /// abstract stream's buffer.
      /// </summary>
      private Func<double> randomNumbers;

      /// <summary>
      /// Storing the Func in an instance lets the delegate bound to ProcessStreamBlock carry it,
      /// because the native callback signature has no slot for a managed object.
      /// </summary>
      public RandomNumberAdapter( Func<double> randomNumbers )
      {
        this.randomNumbers = randomNumbers;
      }

      /// <summary>
      /// Called from native code with every argument passed as a pointer. It overwrites *max
      /// entries of a circular buffer of length *n, starting at position *idx and wrapping with
      /// modulo, then returns *max as the count written. Example: *n = 5, *idx = 3 and *max = 4
      /// fill buff[3], buff[4], buff[0] and buff[1].
      /// </summary>
      public unsafe int ProcessStreamBlock( IntPtr stream, int* n, double* buff,
        int* min, int* max, int* idx )
      {
        // A *max of zero or less writes nothing and returns that same value.
        for ( int i = 0; i < *max; i++ )
        {
          // (*idx + i) % *n wraps writes that pass the end back to the start; with *idx = 4 and *n
          // = 5, the second write lands at index 0. If *max exceeds *n, later writes overwrite
          // earlier ones within the same call, and an *n of zero throws DivideByZeroException.
          buff[( *idx + i ) % *n] = randomNumbers();
        }

        // The return value tells the native side how many numbers were produced, and it is always
        // the *max that bounded the loop.
        return *max;
      }
    }

    /// <summary>
    /// This delegate's shape must match what the native side calls through the pointer from
    /// GetFunctionPointerForDelegate: a stream handle followed by five pointers, with an int
    /// result. Declaring it unsafe allows pointer parameters directly, and ProcessStreamBlock
    /// matches it exactly.
    /// </summary>
    private unsafe delegate int AbstractStreamCallback( IntPtr stream, int* n,
      double* buff, int* min, int* max, int* idx );
  }
}
