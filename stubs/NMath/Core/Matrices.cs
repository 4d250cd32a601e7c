// Stand-in for the NMath core matrix types (CenterSpace.NMath.Core): dense column-major storage
// without gaps, element (i,j) at DataBlock.Data[DataBlock.Offset + i + j*Rows].
namespace CenterSpace.NMath.Core
{
  public class DoubleMatrix
  {
    public DoubleMatrix( int rows, int cols )
    {
      Rows = rows;
      Cols = cols;
      DataBlock = new DoubleDataBlock( new double[rows * cols], 0 );
    }

    public int Rows { get; private set; }
    public int Cols { get; private set; }
    public DoubleDataBlock DataBlock { get; private set; }
    /// <summary>
    /// Always true here; the library reports false for a matrix whose columns are not contiguous,
    /// such as a view of a larger one.
    /// </summary>
    public bool IsCompactStride { get { return true; } }

    public double this[int i, int j]
    {
      get { return DataBlock.Data[DataBlock.Offset + i + j * Rows]; }
      set { DataBlock.Data[DataBlock.Offset + i + j * Rows] = value; }
    }
  }

  public class FloatMatrix
  {
    public int Rows { get; private set; }
    public int Cols { get; private set; }
    public FloatDataBlock DataBlock { get; private set; }
    public bool IsCompactStride { get { return true; } }
  }

  public class DoubleComplexMatrix
  {
    public int Rows { get; private set; }
    public int Cols { get; private set; }
    public DoubleComplexDataBlock DataBlock { get; private set; }
    public bool IsCompactStride { get { return true; } }
  }

  public class FloatComplexMatrix
  {
    public int Rows { get; private set; }
    public int Cols { get; private set; }
    public FloatComplexDataBlock DataBlock { get; private set; }
    public bool IsCompactStride { get { return true; } }
  }
}
