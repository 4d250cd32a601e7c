// Example for 002 (NMath kernel): one call of each kernel job, printing its result.
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

class KernelExample
{
  static void Main()
  {
    // Dot product (BLAS ddot).
    DoubleVector u = new DoubleVector( new double[] { 1, 2, 3 } ), v = new DoubleVector( new double[] { 4, 5, 6 } );
    Console.WriteLine( "dot (1 2 3).(4 5 6) = {0}", new DotNetBlas().dot( 3, u.DataBlock, 1, v.DataBlock, 1 ) );

    // Random numbers: a Mersenne Twister stream (MKL type MT19937, 0x500000) seeded with 12345, five uniform values in [2, 3].
    RandGenKernel rng = new RandGenKernel();
    IntPtr stream = IntPtr.Zero;
    double[] r = new double[5];
    Console.WriteLine( "new stream: {0}", rng.NewBasicRngStream( ref stream, 0x500000, 12345 ) );
    rng.DoubleUniform( 0, stream, 5, 0, r, 2, 3 );
    rng.DeleteBasicRngStream( ref stream );
    Console.WriteLine( "uniform in [2, 3]: {0}", string.Join( " ", r ) );

    // Vector exponential (VML vdExp).
    double[] e = new double[3];
    new VectorMathFunctions().Exp( 3, 1, 0, new double[] { 0, 1, 2 }, 1, 0, e );
    Console.WriteLine( "exp(0 1 2) = {0}", string.Join( " ", e ) );

    // Sparse matrix-vector product: [1 2; 0 3] in zero-based CSR times (1 1).
    double[] y = new double[2];
    new LevelTwoSparseBlas().csrmv( 'N', 2, 2, 1.0, "G  C".ToCharArray(), new double[] { 1, 2, 3 },
      new int[] { 0, 1, 1 }, new int[] { 0, 2, 3 }, new double[] { 1, 1 }, 0, 0.0, y );
    Console.WriteLine( "[1 2; 0 3] (1 1) = {0}", string.Join( " ", y ) );

    // Trust-region solve of 2x + y = 3, x + 3y = 5 (root x = 0.8, y = 1.4).
    double[] x = { 0, 0 };
    int iterations = 0, stop = 0;
    double r0 = 0, r1 = 0;
    new TrustRegionKernel().Solve( 2, 2, p => new[] { 2 * p[0] + p[1] - 3, p[0] + 3 * p[1] - 5 }, x, 0, null,
      new double[] { 1e-10, 1e-10, 1e-10, 1e-10, 1e-10, 1e-10 }, 1000, 100, 1, ref iterations, ref stop, ref r0, ref r1 );
    Console.WriteLine( "trust region: x = {0:F6} y = {1:F6}, residual {2:G3} -> {3:G3}", x[0], x[1], r0, r1 );

    // Special function (nmath_sf_x64.dll, the GSL stand-in): zeta(2) = pi^2 / 6.
    Console.WriteLine( "zeta(2) = {0}, pi^2/6 = {1}", new SpecialFunctionsKernel().Zeta( 2 ), Math.PI * Math.PI / 6 );

    // FFT descriptor: a double complex transform of length 8, committed; length 0 is refused.
    FFTManager fft = new FFTManager();
    fft.ConfigureFFTManager( FFTPrecision.Double, FFTDomain.Complex, new[] { 8 }, 1 );
    fft.CommitConfiguration();
    Console.WriteLine( "FFT descriptor committed: length {0}", fft.Length[0] );
    try { new FFTManager().ConfigureFFTManager( FFTPrecision.Double, FFTDomain.Complex, new[] { 0 }, 1 ); }
    catch ( FFTKernelException ex ) { Console.WriteLine( "length 0: {0}", ex.Message ); }
  }
}
