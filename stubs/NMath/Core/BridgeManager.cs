// Stand-in for the NMath core BridgeManager (CenterSpace.NMath.Core): holds the bridge kernel
// that the kernel's BridgeKernelFactory builds for the CPU device of the hardware configuration.
using System.Collections.Generic;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  public sealed class BridgeManager
  {
    public enum ProcessorBinding
    {
      Host
    }

    public static bool GpuUnlicensed = true;

    public static readonly BridgeManager Instance = new BridgeManager();

    private BridgeManager()
    {
      IComputeDevice cpu = new HardwareConfigurationInstantiator().GetInstance().CPU;
      CurrentBridgeKernel = new BridgeKernelFactory().GetBridgeKernel( cpu, ProcessorBinding.Host,
        new Dictionary<BridgeFunctions, int>() );
    }

    public IBridgeKernel CurrentBridgeKernel { get; private set; }
  }
}
