/*
 * Hands out FFT kernels through the IFFTKernelInstantiator interface, building a new FFTKernel for
 * every request.
 */
namespace CenterSpace.NMath.Kernel
{
    using CenterSpace.NMath.Core;
    
    public class FFTKernelInstantiator : IFFTKernelInstantiator
    {
        #region IFFTKernelInstantiator Members
        
        /// <summary>
        /// Nothing is cached, so each caller gets its own kernel.
        /// </summary>
        public IFFTKernel CreateKernel()
        {
            // Create kernel

            IFFTKernel aKernel = new FFTKernel();

            return aKernel;
        }
        
        #endregion
    }
}
