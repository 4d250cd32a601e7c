using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// The transform kernel FFTKernelInstantiator hands to NMath; the transforms themselves run in
  /// FFTManager.
  /// </summary>
  public class FFTKernel : KernelBase, IFFTKernel
  {
  }
}
