// Stand-in for the NMath core NMathKernel (CenterSpace.NMath.Core): the factory interfaces the
// kernel implements and the CPU FFT manager the bridge kernel hands out.
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  public static class NMathKernel
  {
    public interface IBridgeKernelFactory
    {
    }

    public interface IHardwareConfigurationInstantiator
    {
    }

    public static IFFTManager FFTManagerKernel = new FFTManager();
  }
}
