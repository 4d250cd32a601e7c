// Stand-in for CenterSpace.NMath.Stats.PLS1Anova: the fit statistics of a calculated PLS1 model.
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  public class PLS1Anova
  {
    public PLS1Anova( PLS1 pls )
    {
      int n = pls.Y.Length;
      double mean = 0;
      for( int i = 0; i < n; i++ )
        mean += pls.Y[i] / n;
      double[] residuals = new double[n], deviations = new double[n];
      for( int i = 0; i < n; i++ )
      {
        residuals[i] = pls.Y[i] - pls.Fitted[i];
        deviations[i] = pls.Y[i] - mean;
      }
      DoubleVector r = new DoubleVector( residuals ), d = new DoubleVector( deviations );
      double sse = PLS1NipalsAlgorithm.Blas.dot( n, r.DataBlock, 1, r.DataBlock, 1 );
      double sst = PLS1NipalsAlgorithm.Blas.dot( n, d.DataBlock, 1, d.DataBlock, 1 );

      RootMeanSqrErrorPrediction = Math.Sqrt( sse / n );
      CoefficientOfDetermination = 1 - sse / sst;
    }

    // Root of the mean squared residual of the fitted values.
    public double RootMeanSqrErrorPrediction { get; private set; }

    // 1 - residual sum of squares / total sum of squares about the mean.
    public double CoefficientOfDetermination { get; private set; }
  }
}
