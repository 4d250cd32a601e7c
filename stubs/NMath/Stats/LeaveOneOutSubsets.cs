// Stand-in for CenterSpace.NMath.Stats.LeaveOneOutSubsets: cross-validation subsets that leave out
// one row at a time, in row order.
namespace CenterSpace.NMath.Stats
{
  public class LeaveOneOutSubsets
  {
    // The rows each fold tests on; the fold trains on all the others.
    internal int[][] TestRows( int rows )
    {
      int[][] subsets = new int[rows][];
      for( int i = 0; i < rows; i++ )
        subsets[i] = new int[] { i };
      return subsets;
    }
  }
}
