// Stand-in for the NMath core data blocks (CenterSpace.NMath.Core): the storage array and the
// offset of its first element, which is all the kernel reads of a block.
namespace CenterSpace.NMath.Core
{
  public class DoubleDataBlock
  {
    public double[] Data;
    public int Offset;

    public DoubleDataBlock( double[] data, int offset )
    {
      Data = data;
      Offset = offset;
    }
  }

  public class FloatDataBlock
  {
    public float[] Data;
    public int Offset;

    public FloatDataBlock( float[] data, int offset )
    {
      Data = data;
      Offset = offset;
    }
  }

  public class DoubleComplexDataBlock
  {
    public DoubleComplex[] Data;
    public int Offset;

    public DoubleComplexDataBlock( DoubleComplex[] data, int offset )
    {
      Data = data;
      Offset = offset;
    }
  }

  public class FloatComplexDataBlock
  {
    public FloatComplex[] Data;
    public int Offset;

    public FloatComplexDataBlock( FloatComplex[] data, int offset )
    {
      Data = data;
      Offset = offset;
    }
  }
}
