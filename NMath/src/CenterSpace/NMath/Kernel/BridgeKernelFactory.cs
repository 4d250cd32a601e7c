using System;
using System.Collections.Generic;
using CenterSpace.NMath.Core;
using App.LinearAlgebra;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// Kernel Access Layer (KAL) implementation of the <see cref="NMathKernel.IBridgeKernelFactory"/>
    /// interface.
    /// </summary>
    public class BridgeKernelFactory : NMathKernel.IBridgeKernelFactory
    {
        #region IBridgeKernelFactory Members

        /// <summary>
        /// GetBridgeKernel
        /// </summary>
        /// <param name="device">The specified device.</param>
        /// <param name="binding">Processor binding.</param>
        /// <param name="crossovers">The crossover values are passed through to
        /// the newly constructed bridge.</param>
        /// <returns>
        /// A new bridge for the specified device.
        /// </returns>
        public IBridgeKernel GetBridgeKernel
            ( IComputeDevice device,
              BridgeManager.ProcessorBinding binding,
              Dictionary<BridgeFunctions, int> crossovers )
        {
            // Each call builds a new bridge, so bridges are never shared between callers; the
            // crossover dictionary is handed over as is, so later changes the caller makes to it
            // could reach the bridge.
            return new BridgeKernel( device, binding, crossovers );
        }

        #endregion IBridgeKernelFactory Members
    }
}
