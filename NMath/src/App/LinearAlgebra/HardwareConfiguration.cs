using System;
using System.Collections.Generic;
using System.Linq;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

namespace App.LinearAlgebra
{
    /// <summary>
    /// Holds the fixed device list, built once when the static instance is created; the list is not
    /// rebuilt afterwards, so devices added later are not picked up.
    /// </summary>
    internal sealed class HardwareConfiguration : IHardwareConfiguration
    {
        #region Singleton stuff

        /// <summary>
        /// Explicit private constructor to force singleton behavior.
        /// </summary>
        private HardwareConfiguration()
        {
            // create list of devices
            List<ComputeDeviceBase> devices = null;
            // Only the CPU is added, so Devices always holds exactly one entry and the GPU count
            // is zero.
            devices = new List<ComputeDeviceBase>();
            // Construct CPU device and add to device list.
            CPU = new CPUDevice();
            devices.Add( (ComputeDeviceBase)CPU );

            // The array is taken after every device has been added; the list is not kept, so it
            // cannot change the array later.
            Devices = devices.ToArray();
        }

        /// <summary>
        /// The singleton instance.
        /// </summary>
        private static readonly HardwareConfiguration instance =
            new HardwareConfiguration();

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <remarks>This property is used by client code to access the singleton instance.</remarks>
        public static HardwareConfiguration Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion Singleton stuff
        #region IHardwareConfiguration Members

        /// <summary>
        /// Returns an array of all compute devices.
        /// </summary>
        /// <value>An array of all compute devices.</value>
        public IComputeDevice[] Devices
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a handle for the CPU device.
        /// </summary>
        /// <value>A handle for the CPU device.</value>
        public IComputeDevice CPU
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the number of installed GPU devices.
        /// </summary>
        /// <value>The number of installed GPU devices.</value>
        public int NumberOfGPUDevices
        {
            // This assumes exactly one CPU sits in the array and every other entry is a GPU; with
            // the single CPU this gives 1 - 1 = 0.
            get { return Devices.Length - 1; }
        }

        /// <summary>
        /// Returns true if at least one GPU device is installed.
        /// </summary>
        /// <value>
        /// <c>true</c> if a GPU device is installed; otherwise, <c>false</c>.
        /// </value>
        public bool IsGpuInstalled
        {
            get { return NumberOfGPUDevices >= 1; }
        }

        /// <summary>
        /// GetProcessorClass
        /// </summary>
        /// <param name="deviceNumber">The device number</param>
        /// <returns>The processor class for the associated device.</returns>
        public ProcessorType GetProcessorClass( int deviceNumber )
        {
            // An unknown number throws here, while GetDevice returns null for the same input.
            if ( !IsDeviceNumberValid( deviceNumber ) )
            {
                throw new InvalidArgumentException( String.Format( "The device number {0} does not correspond to any known installed device.", deviceNumber ) );
            }

            // Numbers run from -1 upward, and only the CPU uses -1, so any valid number above it
            // is taken to be a GPU.
            if ( deviceNumber > -1 )
            {
                return ProcessorType.GPU;
            }
            else
            {
                return ProcessorType.CPU;
            }
        }

        /// <summary>
        /// GetDevice
        /// </summary>
        /// <param name="deviceNumber">The device number.</param>
        /// <returns>The device whose device number matches the given device number. If no
        /// match is found, <c>null</c> is returned.</returns>
        public IComputeDevice GetDevice(int deviceNumber)
        {
            if (IsDeviceNumberValid(deviceNumber))
            {
                // The validity check has already confirmed exactly one match, so Single cannot
                // throw here.
                return Devices.Single( c => c.DeviceNumber == deviceNumber );
            }
            else return null;
        }

        /// <summary>
        /// IsDeviceNumberValid
        /// </summary>
        /// <param name="deviceNumber">The device number to check.</param>
        public bool IsDeviceNumberValid( int deviceNumber )
        {
            // Anything below -1 is rejected before the device list is searched.
            if (deviceNumber < -1)
            {
                return false;
            }
            else if (Devices.Count( c => c.DeviceNumber == deviceNumber ) == 1)
            {
                return true ;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
