// Stand-in for CenterSpace.NMath.Stats.PLS1: fits a PLS1 model with the given algorithm and keeps
// the fitted values for its analysis of variance.
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  public class PLS1
  {
    readonly PLS1NipalsAlgorithm algorithm;

    internal DoubleVector Y;
    internal DoubleVector Fitted;

    public PLS1( PLS1NipalsAlgorithm alg )
    {
      algorithm = alg;
    }

    public void Calculate( DoubleMatrix X, DoubleVector y, int k )
    {
      if( !algorithm.Calculate( X, y, k ) )
        throw new InvalidOperationException( "The data cannot carry " + k + " PLS1 components." );
      Y = y;
      Fitted = algorithm.Predict( X );
    }
  }
}
