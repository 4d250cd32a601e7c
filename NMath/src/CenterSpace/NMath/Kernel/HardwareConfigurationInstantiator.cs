using System;
using CenterSpace.NMath.Core;
using App.LinearAlgebra;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// Instantiator class for the singleton <see cref="IHardwareConfiguration"/>
    /// object.
    /// </summary>
    public class HardwareConfigurationInstantiator : NMathKernel.IHardwareConfigurationInstantiator
    {
        #region IHardwareConfigurationInstantiator Members

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>The singleton <see cref="IHardwareConfiguration"/> object.</returns>
        public IHardwareConfiguration GetInstance()
        {
            // Every call returns the same shared object, so state kept on it is seen by all
            // callers.
            return HardwareConfiguration.Instance;
        }

        #endregion IHardwareConfigurationInstantiator Members
    }
}
