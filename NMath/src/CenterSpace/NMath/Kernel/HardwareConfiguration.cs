/*
 * Holds one eagerly created configuration listing the compute devices, which at construction is
 * just a CPUDevice; internal setters let assembly code replace the list or the CPU entry. Counts,
 * lookups and validity checks all read the Devices array, and the processor class follows from the
 * device number alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  public sealed class HardwareConfiguration : IHardwareConfiguration
  {

    IComputeDevice[] allCLDevices_;
    IComputeDevice cpu_;

    HardwareConfiguration()
    {
      List<ComputeDevice> devices = new List<ComputeDevice>();

      cpu_ = new CPUDevice();
      devices.Add( (ComputeDevice)cpu_ );
      allCLDevices_ = devices.ToArray();
    }

    static readonly HardwareConfiguration instance_ = new HardwareConfiguration();

    public static HardwareConfiguration Instance
    {
      get => instance_;
    }

    public IComputeDevice[] Devices
    {
      get => allCLDevices_;
      internal set => allCLDevices_ = value;
    }

    public IComputeDevice CPU
    {
      get => cpu_;
      internal set => cpu_ = value;
    }

    public int NumberOfGPUDevices
    {
      // Treats every entry but one as a GPU: three devices give 2, the CPU-only list gives 0.
      get => Devices.Length - 1;
    }

    public bool IsGpuInstalled
    {
      get => NumberOfGPUDevices >= 1;
    }

    public ProcessorType GetProcessorClass( int deviceNumber )
    {
      if (!IsDeviceNumberValid( deviceNumber ))
      {
        throw new InvalidArgumentException(
          String.Format( @"The device number {0} does not correspond to any known installed device.",
            deviceNumber ) );
      }

      // Only -1 maps to the CPU; any other valid number is taken as a GPU.
      switch (deviceNumber)
      {
        case -1:
          return ProcessorType.Cpu;
        default:
          return ProcessorType.Gpu;
      }
    }

    public IComputeDevice GetDevice( int deviceNumber )
    {
      if (IsDeviceNumberValid( deviceNumber ))
      {
        // Single cannot throw here because validity requires exactly one matching device; unknown
        // numbers yield null instead of an exception.
        return Devices.Single( ( c ) => c.DeviceNumber == deviceNumber );
      }

      return null;
    }

    public bool IsDeviceNumberValid( int deviceNumber )
    {
      if (deviceNumber < -1)
      {
        return false;
      }

      if (Devices.Count( ( c ) => c.DeviceNumber == deviceNumber ) == 1)
      {
        return true;
      }

      return false;
    }

  }

}
