/////////////////////////////////////////////////////////////////////////////////
// NMath Library - .NET Edition
/////////////////////////////////////////////////////////////////////////////////
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  using System.Security;

  /// <summary>
  /// Provides implementations for <see cref="IBlasLikeKernel"/> interface.
  /// </summary>
  [SuppressUnmanagedCodeSecurityAttribute()]
	public partial class BlasLikeFunctions : KernelBase, IBlasLikeKernel
  {
    #region Utilities
    /// <summary>
    /// Cross products for contiguous single precision arrays
    /// </summary>
    public void cross(float[] u, int uOffset, float[] v, int vOffset,
      float[] result, int rOffset)
    {
      // Each component is the 2x2 determinant of the other two components of u and v. For example,
      // u=(1,0,0) and v=(0,1,0) give result (0,0,1). Exactly three elements are read from each
      // input, starting at its offset, so an offset closer than 3 to the array end throws
      // IndexOutOfRangeException.
      result[rOffset + 0] = u[uOffset + 1] * v[vOffset + 2] - u[uOffset + 2] * v[vOffset + 1];
      result[rOffset + 1] = u[uOffset + 2] * v[vOffset + 0] - u[uOffset + 0] * v[vOffset + 2];
      result[rOffset + 2] = u[uOffset + 0] * v[vOffset + 1] - u[uOffset + 1] * v[vOffset + 0];
    }

    /// <summary>
    /// Cross products for non-contiguous single precision arrays
    /// </summary>
    public void cross(float[] u, int uStride, int uOffset, float[] v, int vStride, int vOffset,
      float[] result, int rStride, int rOffset)
    {
      // Element i of each vector sits at offset + i*stride, so uOffset 1 with uStride 4 reads
      // u[1], u[5] and u[9]. With all strides 1 this gives the same result as the contiguous
      // overload.
      result[rOffset + 0*rStride] = u[uOffset + 1*uStride] * v[vOffset + 2*vStride] -
        u[uOffset + 2*uStride] * v[vOffset + 1*vStride];
      // Result slots are written in order while the inputs are still being read, so the result
      // elements are expected not to coincide with any input element.
      result[rOffset + 1*rStride] = u[uOffset + 2*uStride] * v[vOffset + 0*vStride] -
        u[uOffset + 0*uStride] * v[vOffset + 2*vStride];
      result[rOffset + 2*rStride] = u[uOffset + 0*uStride] * v[vOffset + 1*vStride] -
        u[uOffset + 1*uStride] * v[vOffset + 0*vStride];
    }

    /// <summary>
    /// Cross products for contiguous double precision arrays
    /// </summary>
    public void cross(double[] u, int uOffset, double[] v, int vOffset,
      double[] result, int rOffset)
    {
      // Same determinant formula as the float overload, in double precision.
      result[rOffset + 0] = u[uOffset + 1] * v[vOffset + 2] - u[uOffset + 2] * v[vOffset + 1];
      result[rOffset + 1] = u[uOffset + 2] * v[vOffset + 0] - u[uOffset + 0] * v[vOffset + 2];
      result[rOffset + 2] = u[uOffset + 0] * v[vOffset + 1] - u[uOffset + 1] * v[vOffset + 0];
    }

    /// <summary>
    /// Cross products for non-contiguous double precision arrays
    /// </summary>
    public void cross(double[] u, int uStride, int uOffset, double[] v, int vStride,
      int vOffset, double[] result, int rStride, int rOffset)
    {
      // Strided double form; with all three strides 1 it reads and writes the same elements as the
      // contiguous double overload.
      result[rOffset + 0*rStride] = u[uOffset + 1*uStride] * v[vOffset + 2*vStride] -
        u[uOffset + 2*uStride] * v[vOffset + 1*vStride];
      result[rOffset + 1*rStride] = u[uOffset + 2*uStride] * v[vOffset + 0*vStride]
        - u[uOffset + 0*uStride] * v[vOffset + 2*vStride];
      result[rOffset + 2*rStride] = u[uOffset + 0*uStride] * v[vOffset + 1*vStride]
        - u[uOffset + 1*uStride] * v[vOffset + 0*vStride];
    }
    #endregion
  }
}
