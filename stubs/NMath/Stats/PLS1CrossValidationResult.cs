// Stand-in for CenterSpace.NMath.Stats.PLS1CrossValidationResult: the prediction error of one
// cross-validation fold.
namespace CenterSpace.NMath.Stats
{
  public class PLS1CrossValidationResult
  {
    internal PLS1CrossValidationResult( double meanSqrError )
    {
      MeanSqrError = meanSqrError;
    }

    // Mean of the squared prediction errors over the rows the fold left out.
    public double MeanSqrError { get; private set; }
  }
}
