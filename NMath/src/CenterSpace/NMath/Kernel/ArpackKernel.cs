/////////////////////////////////////////////////////////////////////////////////
// NMath Library - .NET Edition
/////////////////////////////////////////////////////////////////////////////////
using System;
using System.Runtime.InteropServices;
using System.Security;
using App.LinearAlgebra;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{

  /// <summary>
  /// Computational kernel that provides .NET wrappers around
  /// %ARPACK routines.
  /// </summary>
  [SuppressUnmanagedCodeSecurityAttribute()]
  public class ArpackKernel : KernelBase, IArpackKernelSupport
  {
    #region Declarations

    /// <summary>The name of the native NMath ARPACK library.</summary>
    public const string NMATH_ARPACK_DLL = "arpack_x64.dll";

    // dnaupd_

    [DllImport("arpack_x64.dll", EntryPoint = "dnaupd_", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void dnaupd_(int* ido, byte* bmat, int* n,
      byte* which, int* nev, double* tol, double* resid, int* ncv,
      double* v, int* ldv, int* iparam, int* ipntr, double* workd,
      double* workl, int* lworkl, int* info);

    // dneupd_

    [DllImport("arpack_x64.dll", EntryPoint = "dneupd_", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void dneupd_(int* rvec, byte* howmny, int* select,
      double* dr, double* di, double* z, int* ldz, double* sigmar,
      double* sigmai, double* workev, byte* bmat, int* n,
      byte* which, int* nev, double* tol, double* resid, int* ncv,
      double* v, int* ldv, int* iparam, int* ipntr, double* workd,
      double* workl, int* lworkl, int* info);

    // dsaupd_

    [DllImport("arpack_x64.dll", EntryPoint = "dsaupd_", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void dsaupd_(int* ido, byte* bmat, int* n,
      byte* which, int* nev, double* tol, double* resid, int* ncv,
      double* v, int* ldv, int* iparam, int* ipntr, double* workd,
      double* workl, int* lworkl, int* info);

    // dseupd_

    [DllImport("arpack_x64.dll", EntryPoint = "dseupd_", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void dseupd_(int* rvec, byte* howmny, int* select,
      double* d, double* z, int* ldz, double* sigma,
      byte* bmat, int* n, byte* which, int* nev, double* tol,
      double* resid, int* ncv, double* v, int* ldv, int* iparam,
      int* ipntr, double* workd, double* workl, int* lworkl, int* info);

    #endregion
  }
}
