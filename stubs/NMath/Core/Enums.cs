// Stand-in for the NMath core enumerations and small types (CenterSpace.NMath.Core) that the
// kernel names: only the members it uses.
namespace CenterSpace.NMath.Core
{
  public enum ProcessorType
  {
    CPU,
    GPU,
    x64
  }

  public enum FFTDomain
  {
    Complex
  }

  public enum FFTPrecision
  {
    Single,
    Double
  }

  public enum ConjugateTransposeOption
  {
    Transpose,
    ConjugateTranspose,
    Conjugate
  }

  public enum BridgeFunctions
  {
    clfftCreateFFTManager,
    clfftCreateFFTManager_doubleComplex,
    clfftCreateFFTIManager,
    clfftCreateFFTIManager_doubleComplex
  }

  public enum Method
  {
    RNG_OPTIMAL
  }

  public class RandomNumberStream
  {
    public enum StreamStatus
    {
      OK,
      BadStream,
      FileCloseError,
      FileOpenError,
      FileReadError,
      FileWriteError,
      InvalidBRNGIndex,
      UnknownError
    }
  }

  public class Bridge
  {
  }

  public delegate double[] TrustRegionFunction( double[] x );
}
