/*
 * Abstract base for compute devices, storing a fixed number and a name set at construction plus a
 * Bridge reference that callers can assign later; each subclass reports its own processor class.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  [CLSCompliant(false)]
  [Serializable]
  public abstract class ComputeDevice : IComputeDevice
  {
    #region Instance fields

    int deviceNumber_;
    protected string deviceName_;
    Bridge bridge_;

    #endregion

    #region Abstract methods

    public abstract ProcessorType ProcessorClass { get; }

    #endregion

    #region Constructors

    
    public ComputeDevice( int deviceNumber, string deviceName )
    {
      deviceName_ = deviceName;
      deviceNumber_ = deviceNumber;
      // No bridge is assigned until AssignedBridge is set.
      bridge_ = null;

    }

    #endregion

    #region Public properties

    public int DeviceNumber
    {
      get => deviceNumber_;
    }

    public string DeviceName
    {
      get => deviceName_;
    }

    public Bridge AssignedBridge
    {
      get => bridge_;
      set => bridge_ = value;
    }

    #endregion

  }
}
