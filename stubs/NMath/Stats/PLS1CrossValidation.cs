// Stand-in for CenterSpace.NMath.Stats.PLS1CrossValidation: refits the PLS1 algorithm on each
// training subset and scores its predictions of the rows left out.
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  public class PLS1CrossValidation
  {
    readonly LeaveOneOutSubsets subsets;

    public PLS1CrossValidation( PLS1NipalsAlgorithm alg, LeaveOneOutSubsets subsets )
    {
      Calculator = alg;
      this.subsets = subsets;
    }

    // The algorithm, holding the fit of the last fold after DoCrossValidation.
    public PLS1NipalsAlgorithm Calculator { get; private set; }

    // False when some fold could not be fitted with the given number of components.
    public bool IsGood { get; private set; }

    public double AverageMeanSqrError { get; private set; }

    // One result per fold, in fold order.
    public PLS1CrossValidationResult[] Results { get; private set; }

    public void DoCrossValidation( DoubleMatrix X, DoubleVector y, int k )
    {
      int[][] folds = subsets.TestRows( X.Rows );
      Results = new PLS1CrossValidationResult[folds.Length];
      AverageMeanSqrError = 0;
      IsGood = false;

      for( int s = 0; s < folds.Length; s++ )
      {
        int[] test = folds[s];
        bool[] left = new bool[X.Rows];
        foreach( int r in test )
          left[r] = true;

        DoubleMatrix trainX = new DoubleMatrix( X.Rows - test.Length, X.Cols );
        DoubleMatrix testX = new DoubleMatrix( test.Length, X.Cols );
        double[] trainY = new double[trainX.Rows];
        for( int i = 0, row = 0; i < X.Rows; i++ )
        {
          if( left[i] )
            continue;
          for( int j = 0; j < X.Cols; j++ )
            trainX[row, j] = X[i, j];
          trainY[row++] = y[i];
        }
        for( int i = 0; i < test.Length; i++ )
          for( int j = 0; j < X.Cols; j++ )
            testX[i, j] = X[test[i], j];

        if( !Calculator.Calculate( trainX, new DoubleVector( trainY ), k ) )
          return;

        DoubleVector predicted = Calculator.Predict( testX );
        double sum = 0;
        for( int i = 0; i < test.Length; i++ )
          sum += ( y[test[i]] - predicted[i] ) * ( y[test[i]] - predicted[i] );
        Results[s] = new PLS1CrossValidationResult( sum / test.Length );
        AverageMeanSqrError += Results[s].MeanSqrError / folds.Length;
      }
      IsGood = true;
    }
  }
}
