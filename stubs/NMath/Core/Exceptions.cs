// Stand-in for the NMath core exceptions (CenterSpace.NMath.Core) that the kernel throws.
using System;

namespace CenterSpace.NMath.Core
{
  public class InvalidArgumentException : Exception
  {
    public InvalidArgumentException( string message ) : base( message )
    {
    }
  }

  public class FFTKernelException : Exception
  {
    public FFTKernelException( string message, int status, int dimension, int length,
      FFTPrecision precision, FFTDomain domain )
      : base( String.Format( "{0}status {1}, dimension {2}, length {3}, {4} {5}", message, status,
        dimension, length, precision, domain ) )
    {
    }
  }
}
