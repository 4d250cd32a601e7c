// Stand-in for the NMath core DoubleVector (CenterSpace.NMath.Core): a dense vector with stride 1
// whose elements start at DataBlock.Data[0].
namespace CenterSpace.NMath.Core
{
  public class DoubleVector
  {
    public DoubleVector( double[] data )
    {
      DataBlock = new DoubleDataBlock( (double[])data.Clone(), 0 );
    }

    public DoubleVector( int n )
    {
      DataBlock = new DoubleDataBlock( new double[n], 0 );
    }

    public DoubleDataBlock DataBlock { get; private set; }

    public int Length { get { return DataBlock.Data.Length; } }

    public double this[int i]
    {
      get { return DataBlock.Data[i]; }
      set { DataBlock.Data[i] = value; }
    }

    public double[] ToArray()
    {
      return (double[])DataBlock.Data.Clone();
    }
  }
}
