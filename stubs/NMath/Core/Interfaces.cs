// Stand-in for the NMath core interfaces (CenterSpace.NMath.Core): each carries only the members
// called through it.
namespace CenterSpace.NMath.Core
{
  public interface IComputeDevice
  {
    int DeviceNumber { get; }
  }

  public interface IHardwareConfiguration
  {
    IComputeDevice CPU { get; }
  }

  public interface IFFTManager
  {
    IFFTManager GetInstance();
  }

  /// <summary>
  /// Empty here, unlike the library's interfaces, which declare the kernel operations.
  /// </summary>
  public interface IBridgeHolder { }
  public interface IBridgeKernel { }
  public interface IFFTKernel { }
  public interface IFFTKernelInstantiator { }
  public interface IBlasLikeKernel { }
  public interface IVectorMathKernel { }
  public interface ITrustRegionKernel { }
  public interface ISpecialFunctions { }
  public interface IRandGenKernel { }
  public interface INMathKernel { }
  public interface ILevelOneSparseBlasKernel { }
  public interface ILevelTwoSparseBlasKernel { }
  public interface IArpackKernelSupport { }
}

namespace CenterSpace.NMath.Matrix
{
  public interface IMatrixKernel { }
}

namespace CenterSpace.NMath.Analysis
{
}
