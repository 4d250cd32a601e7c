// Stand-in for CenterSpace.NMath.Stats.PLS1NipalsAlgorithm: partial least squares with one
// response (PLS1) by NIPALS on mean-centred data, its vector and matrix arithmetic handed to the
// kernel (DotNetBlas) as the library's own core does.
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Stats
{
  public class PLS1NipalsAlgorithm
  {
    // A weight whose norm falls to this fraction of the first one counts as zero: what is left
    // of the data after deflation carries no further component.
    const double ZeroWeight = 1e-10;

    internal static readonly DotNetBlas Blas = new DotNetBlas();

    DoubleMatrix coefficients;
    double intercept;

    public DoubleVector RegressionVector { get; private set; }

    // Fits k components to X (rows are samples) and y. False, with the last fit kept, when the
    // data cannot carry k components.
    internal bool Calculate( DoubleMatrix X, DoubleVector y, int k )
    {
      int n = X.Rows, p = X.Cols;
      if( k < 1 || k > p || k >= n )
        return false;

      DoubleMatrix means = new DoubleMatrix( p, 1 );
      DoubleMatrix E = new DoubleMatrix( n, p );
      DoubleMatrix f = new DoubleMatrix( n, 1 );
      double yMean = 0;
      for( int i = 0; i < n; i++ )
        yMean += y[i] / n;
      for( int j = 0; j < p; j++ )
      {
        for( int i = 0; i < n; i++ )
          means[j, 0] += X[i, j] / n;
        for( int i = 0; i < n; i++ )
          E[i, j] = X[i, j] - means[j, 0];
      }
      for( int i = 0; i < n; i++ )
        f[i, 0] = y[i] - yMean;

      DoubleMatrix W = new DoubleMatrix( p, k ), P = new DoubleMatrix( p, k ), q = new DoubleMatrix( k, 1 );
      DoubleMatrix w = new DoubleMatrix( p, 1 ), t = new DoubleMatrix( n, 1 ), load = new DoubleMatrix( p, 1 );
      DoubleMatrix tp = new DoubleMatrix( n, p );
      double firstNorm = 0;
      for( int a = 0; a < k; a++ )
      {
        // w = E'f / |E'f|, t = E w, load = E't / t't, q = f't / t't
        Blas.GeneralMatrixMultiply( 'T', 'N', p, 1, n, E, f, w );
        double norm = Math.Sqrt( Dot( w, w ) );
        if( a == 0 )
          firstNorm = norm;
        if( norm == 0 || norm <= ZeroWeight * firstNorm )
          return false;
        for( int j = 0; j < p; j++ )
          w[j, 0] /= norm;
        Blas.GeneralMatrixMultiply( 'N', 'N', n, 1, p, E, w, t );
        double tt = Dot( t, t );
        Blas.GeneralMatrixMultiply( 'T', 'N', p, 1, n, E, t, load );
        q[a, 0] = Dot( f, t ) / tt;

        // Deflate: E -= t load', f -= q t
        Blas.GeneralMatrixMultiply( 'N', 'T', n, p, 1, t, load, tp );
        for( int j = 0; j < p; j++ )
        {
          W[j, a] = w[j, 0];
          P[j, a] = load[j, 0] / tt;
          for( int i = 0; i < n; i++ )
            E[i, j] -= tp[i, j] / tt;
        }
        for( int i = 0; i < n; i++ )
          f[i, 0] -= q[a, 0] * t[i, 0];
      }

      // b = W (P'W)^-1 q
      DoubleMatrix PW = new DoubleMatrix( k, k );
      Blas.GeneralMatrixMultiply( 'T', 'N', k, k, p, P, W, PW );
      int[] pivots = new int[k];
      if( Blas.LUFactorization( k, k, PW.DataBlock, pivots ) != 0 )
        return false;
      Blas.LUSolve( k, 1, PW.DataBlock, k, pivots, q.DataBlock, k );
      DoubleMatrix b = new DoubleMatrix( p, 1 );
      Blas.GeneralMatrixMultiply( 'N', 'N', p, 1, k, W, q, b );

      coefficients = b;
      intercept = yMean - Dot( means, b );
      double[] vector = new double[p];
      for( int j = 0; j < p; j++ )
        vector[j] = b[j, 0];
      RegressionVector = new DoubleVector( vector );
      return true;
    }

    // X b plus the intercept that adds back the means.
    public DoubleVector Predict( DoubleMatrix X )
    {
      DoubleMatrix yHat = new DoubleMatrix( X.Rows, 1 );
      Blas.GeneralMatrixMultiply( 'N', 'N', X.Rows, 1, X.Cols, X, coefficients, yHat );
      double[] values = new double[X.Rows];
      for( int i = 0; i < X.Rows; i++ )
        values[i] = yHat[i, 0] + intercept;
      return new DoubleVector( values );
    }

    static double Dot( DoubleMatrix x, DoubleMatrix y )
    {
      return Blas.dot( x.Rows, x.DataBlock, 1, y.DataBlock, 1 );
    }
  }
}
