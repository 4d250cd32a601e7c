using System;
using System.Linq;
using System.Text;
using CenterSpace.NMath.Core;
using System.Security.Permissions;
using App.LinearAlgebra;

namespace CenterSpace.NMath.Kernel
{
    #region CPUDevice class

    /// <summary>
    /// CPU compute device implementation.
    /// </summary>
    [System.CLSCompliant( false )]
    [Serializable]
    internal class CPUDevice : ComputeDeviceBase
    {
        /// <summary>
        /// The CPU always takes device number -1, which keeps it apart from GPU numbers; the
        /// hardware configuration treats every number above -1 as a GPU, so this value must not
        /// change.
        /// </summary>
        public CPUDevice() : base( -1, "CPU" ) { }

        #region ComputeDeviceBase Members

        /// <summary>
        /// Gets the processor class for this device.
        /// </summary>
        /// <returns>The processor class for this device.</returns>
        public override ProcessorType ProcessorClass
        {
            get { return ProcessorType.CPU; }
        }

        #endregion ComputeDeviceBase Members

        #region ToString override

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the device.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the device.</returns>
        public override string ToString()
        {
            // The text is framed by separator lines and ends with a blank line, so several devices
            // printed in a row stay visually apart.
            string newline = Environment.NewLine;
            StringBuilder builder = new StringBuilder();

            builder.Append( "============================================" ).Append( newline );

            // DeviceNumber prints as -1 for the CPU.
            builder.Append( String.Format( "Device Name: {0}", DeviceName ) ).Append( newline );
            builder.Append( String.Format( "Device Number: {0}", DeviceNumber ) ).Append( newline );

            builder.Append( "============================================" ).Append( newline );
            builder.Append( newline );
            return builder.ToString();
        }

        #endregion ToString override
    }

    #endregion CPUDevice class
}
