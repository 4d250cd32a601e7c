using CenterSpace.NMath.Core;

namespace App.LinearAlgebra
{
    /// <summary>
    /// Base class for compute devices.
    /// </summary>
    internal abstract class ComputeDeviceBase : IComputeDevice, IBridgeHolder
    {
        private int deviceNumber;
        protected string deviceName;
        private Bridge activeBridge;

        /// <summary>
        /// Gets the processor class for this device.
        /// </summary>
        public abstract ProcessorType ProcessorClass
        {
            get;
        }

        /// <summary>
        /// The number and name are fixed at construction and have no setter; only the active bridge
        /// can change afterwards, and it starts out null until a bridge is assigned.
        /// </summary>
        public ComputeDeviceBase( int deviceNumber, string deviceName )
        {
            this.deviceName = deviceName;
            this.deviceNumber = deviceNumber;
            activeBridge = null;
        }

        /// <summary>
        /// Gets the device number.
        /// </summary>
        public int DeviceNumber
        {
            get { return deviceNumber; }
        }

        /// <summary>
        /// Gets the device name.
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
        }

        /// <summary>
        /// Gets or sets the bridge currently used by this device.
        /// </summary>
        public Bridge ActiveBridge
        {
            get { return activeBridge; }
            // No check is made here, so any bridge, including null, can replace the current one.
            set { activeBridge = value; }
        }
    }
}
