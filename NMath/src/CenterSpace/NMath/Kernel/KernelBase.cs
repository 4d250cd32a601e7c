/*
 * Names the native x64 libraries and, when the class is first initialized, sets KMP_AFFINITY to
 * disabled for the current process.
 */
using System;

namespace CenterSpace.NMath.Kernel
{
    public class KernelBase
    {
        public const string NMATH_LAPACK_DLL = "nmath_native_x64.dll";
        public const string NMATH_SF_DLL = "nmath_sf_x64.dll";

        static KernelBase()
        {
            Environment.SetEnvironmentVariable("KMP_AFFINITY", "disabled");
        }
    }
}
