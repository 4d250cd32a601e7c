/*
 * Wraps BLAS and LAPACK entry points and FFT manager construction so that each call first decides
 * whether the built-in native kernel should handle it. The decision rests on the processor binding
 * and a per-function crossover size. For the factorization, eigenvalue and singular value
 * wrappers, a CPUOnly binding or an element count below the crossover squared sends the call to
 * NMathKernel.RouteNetlibToNative; otherwise the wrapper returns without computing. The gemm
 * wrappers reach the native routine on every call, and the FFT factories return the kernel FFT
 * manager or null by the same size test. When BridgeManager logging is on, the private Decide
 * helpers report each decision to BridgeManager.Instance before the routing step, reading the same
 * binding, crossover table and device number.
 */
using System;
using System.Collections.Generic;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Core.NMathKernel;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Three pieces of state drive every wrapper: the device, whose number tags decision reports, the
  /// binding, and the crossover table keyed by BridgeFunctions. The wrappers take raw pointers in
  /// Netlib calling style and pass them through unchanged.
  /// </summary>
  [Serializable,CLSCompliant(false)]
  public class BridgeKernel : IBridgeKernel {

    /// <summary>
    /// Stores the arguments as given, with no checks. The dictionary is kept by reference, so later
    /// changes the caller makes to it alter routing. A null device fails only when a decision is
    /// reported, and a null or incomplete table fails only when a wrapper looks up its function.
    /// </summary>
    public BridgeKernel( IComputeDevice device,
                         BridgeManager.ProcessorBinding binding,
                         Dictionary<BridgeFunctions, int> crossovers )
    {
      device_ = device;
      processorBinding_ = binding;
      crossovers_ = crossovers;
    }


    /// <summary>
    /// Every wrapper reads this on every call, so a change takes effect on the next call. CPUOnly
    /// bypasses the crossover test in all routing paths.
    /// </summary>
    public BridgeManager.ProcessorBinding ProcessorBinding {
      get { return processorBinding_; }
      set { processorBinding_ = value; }
    }

    /// <summary>
    /// Read only by DeviceNumber, so replacing it changes the device number attached to later
    /// decision reports.
    /// </summary>
    public IComputeDevice Device {
      get { return device_; }
      set { device_ = value; }
    }

    /// <summary>
    /// Wrappers index this with their own BridgeFunctions value. Any function called on a
    /// non-CPUOnly path, or with logging on, needs an entry, because the Dictionary indexer throws
    /// KeyNotFoundException for a missing key.
    /// </summary>
    public Dictionary<BridgeFunctions, int> Crossovers {
      get { return crossovers_; }
      set { crossovers_ = value; }
    }
    /// <summary>
    /// Here the crossover is read only for the logged decision. Neither the binding nor the problem
    /// size changes where this runs, and the native routine's return value is passed back as is.
    /// </summary>
    public unsafe int cgemm__b(
     char* transa,
     char* transb,
     int* m,
     int* n,
     int* k,
     FloatComplex* alpha,
     FloatComplex* a,
     int* lda,
     FloatComplex* b,
     int* ldb,
     FloatComplex* beta,
     FloatComplex* c__,
     int* ldc)

    {
      BridgeFunctions func = BridgeFunctions.cgemm;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        // The report uses n by m, the shape of C; the inner dimension k does not enter the
        // decision.
        DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
      }

      if (NMathConfiguration.LogVerbose) {
        NMathConfiguration.Log("Native call: cgemm");
      }

      return NMathKernel.RouteNetlibToNative.cgemm(transa, transb, m, n, k, alpha, a, lda, b, ldb,
                               beta, c__, ldc);

    }

    /// <summary>
    /// Square eigenproblem, so both the report and the routing test use n by n.
    /// </summary>
    public unsafe int cgeev__b(
     char* jobvl,
     char* jobvr,
     int* n,
     FloatComplex* a,
     int* lda,
     FloatComplex* w,
     FloatComplex* vl,
     int* ldvl,
     FloatComplex* vr,
     int* ldvr,
     FloatComplex* work,
     int* lwork,
     float* rwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.cgeev;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        DecideBridgeCall_(func, *n, *n, (long)crossovers_[func]);
      }

      // CPUOnly skips the crossover test entirely, so even the largest problems go to the native
      // routine.
      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: cgeev");
        }
        return NMathKernel.RouteNetlibToNative.cgeev(jobvl, jobvr, n, a, lda, w, vl, ldvl, vr, ldvr, work, lwork, rwork, info);

      } else {
        // The element count is compared with the crossover squared. With a crossover of 100, n =
        // 99 gives 9801 < 10000 and runs natively; n = 100 gives 10000, which is not below, so
        // nothing runs.
        long n2 = (*n) * (*n);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: cgeev");
          }
          return NMathKernel.RouteNetlibToNative.cgeev(jobvl, jobvr, n, a, lda, w, vl, ldvl, vr, ldvr, work, lwork, rwork, info);
        } else {
          // At or above the threshold the arrays are left untouched, and the value info held on
          // entry is returned.
          return *info;
        }
      }


    }

    /// <summary>
    /// QR factorization in place; above the threshold the method returns without touching a, tau,
    /// work or info.
    /// </summary>
    public unsafe void cgeqrf__b(
     int* m,
     int* n,
     FloatComplex* a,
     int* lda,
     FloatComplex* tau,
     FloatComplex* work,
     int* lwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.cgeqrf;

      // A call with lwork = -1 is a LAPACK workspace-size query, so only the real factorization
      // call produces a decision report.
      if (BridgeManager.Instance.IsLoggingEnabled && *lwork != -1) {
        DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: cgeqrf");
        }
        NMathKernel.RouteNetlibToNative.cgeqrf(m, n, a, lda, tau, work, lwork, info);

      } else {
        // The full m*n count is the size. For example, a 300x50 matrix with a crossover of 150
        // gives 15000 < 22500 and runs natively.
        long n2 = (*n) * (*m);
        long smallMatrix = crossovers_[func];
        // The lwork check applies only to logging. A workspace query at or above the threshold
        // also returns without writing the optimal size into work.
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: cgeqrf");
          }
          NMathKernel.RouteNetlibToNative.cgeqrf(m, n, a, lda, tau, work, lwork, info);
        }
      }
    }

    /// <summary>
    /// LU has no workspace query, so every call is reported when logging is on. Above the threshold
    /// a, ipiv and info are left as they were.
    /// </summary>
    public unsafe void cgetrf__b(
     int* m,
     int* n,
     FloatComplex* a,
     int* lda,
     int* ipiv,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.cgetrf;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: cgetrf");
        }
        NMathKernel.RouteNetlibToNative.cgetrf(m, n, a, lda, ipiv, info);

      } else {
        // Example: a 200x200 matrix with a crossover of 200 gives 40000, which is not below 40000,
        // so the native routine is not called.
        long n2 = (*n) * (*m);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: cgetrf");
          }
          NMathKernel.RouteNetlibToNative.cgetrf(m, n, a, lda, ipiv, info);
        }
      }
    }

    /// <summary>
    /// Singular value decomposition. The routing test matches the logged one, so the report says
    /// where the call actually went.
    /// </summary>
    public unsafe void cgesvd__b(
     char* jobu,
     char* jobvt,
     int* m,
     int* n,
     FloatComplex* a,
     int* lda,
     float* s,
     FloatComplex* u,
     int* ldu,
     FloatComplex* vt,
     int* ldvt,
     FloatComplex* work,
     int* lwork,
     float* rwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.cgesvd;

      if (BridgeManager.Instance.IsLoggingEnabled) {

        // Workspace queries (lwork = -1) are not reported, so a query followed by the real call
        // yields one report.
        if (*lwork != -1) {
          DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
        }
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: cgesvd");
        }
        NMathKernel.RouteNetlibToNative.cgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, rwork, info);

      } else {

        // The m*n product decides routing, so a tall and a wide matrix of equal size route alike.
        long n2 = (*m) * (*n);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: cgesvd");
          }
          NMathKernel.RouteNetlibToNative.cgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, rwork, info);
        }
      }
    }

    /// <summary>
    /// Double-precision gemm. The binding and crossover affect only the logged decision; the call
    /// always goes to the native routine.
    /// </summary>
    public unsafe int dgemm__b(
     char* transa,
     char* transb,
     int* m,
     int* n,
     int* k,
     double* alpha,
     double* a,
     int* lda,
     double* b,
     int* ldb,
     double* beta,
     double* c__,
     int* ldc)

    {
      BridgeFunctions func = BridgeFunctions.dgemm;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
      }

      if (NMathConfiguration.LogVerbose) {
        NMathConfiguration.Log("Native call: dgemm");
      }

      // The native return code is passed straight back to the caller.
      return NMathKernel.RouteNetlibToNative.dgemm(transa, transb, m, n, k, alpha, a, lda, b, ldb,
                               beta, c__, ldc);

    }

    /// <summary>
    /// Real eigenproblem of order n, split into real and imaginary eigenvalue parts; it is routed
    /// by n squared.
    /// </summary>
    public unsafe int dgeev__b(
     char* jobvl,
     char* jobvr,
     int* n,
     double* a,
     int* lda,
     double* wr,
     double* wi,
     double* vl,
     int* ldvl,
     double* vr,
     int* ldvr,
     double* work,
     int* lwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.dgeev;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        DecideBridgeCall_(func, *n, *n, (long)crossovers_[func]);
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: dgeev");
        }
        // CPUOnly returns the native result whatever the size.
        return NMathKernel.RouteNetlibToNative.dgeev(jobvl, jobvr, n, a, lda, wr, wi, vl, ldvl, vr, ldvr, work, lwork, info);

      } else {
        long n2 = (*n) * (*n);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: dgeev");
          }
          return NMathKernel.RouteNetlibToNative.dgeev(jobvl, jobvr, n, a, lda, wr, wi, vl, ldvl, vr, ldvr, work, lwork, info);
        } else {
          // Nothing is computed on this path; the caller receives info exactly as it passed it in.
          return *info;
        }
      }
    }

    /// <summary>
    /// Real QR factorization, using the same size rule as the other geqrf wrappers.
    /// </summary>
    public unsafe void dgeqrf__b(
     int* m,
     int* n,
     double* a,
     int* lda,
     double* tau,
     double* work,
     int* lwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.dgeqrf;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        // lwork = -1 marks a size query, which is left out of the decision log.
        if (*lwork != -1) {
          DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
        }
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: dgeqrf");
        }
        NMathKernel.RouteNetlibToNative.dgeqrf(m, n, a, lda, tau, work, lwork, info);

      } else {
        // Example: 1000x10 gives 10000 elements; against a crossover of 128 (16384) it runs
        // natively.
        long n2 = (*n) * (*m);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: dgeqrf");
          }
          NMathKernel.RouteNetlibToNative.dgeqrf(m, n, a, lda, tau, work, lwork, info);
        }
      }
    }

    /// <summary>
    /// Real LU factorization; the only output written is by the native routine, and only below the
    /// threshold.
    /// </summary>
    public unsafe void dgetrf__b(
     int* m,
     int* n,
     double* a,
     int* lda,
     int* ipiv,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.dgetrf;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: dgetrf");
        }
        NMathKernel.RouteNetlibToNative.dgetrf(m, n, a, lda, ipiv, info);

      } else {
        long n2 = (*n) * (*m);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: dgetrf");
          }
          NMathKernel.RouteNetlibToNative.dgetrf(m, n, a, lda, ipiv, info);
        }
      }
    }

    /// <summary>
    /// Real SVD with no rwork argument, unlike the complex variants.
    /// </summary>
    public unsafe void dgesvd__b(
     char* jobu,
     char* jobvt,
     int* m,
     int* n,
     double* a,
     int* lda,
     double* s,
     double* u,
     int* ldu,
     double* vt,
     int* ldvt,
     double* work,
     int* lwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.dgesvd;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        if (*lwork != -1) {
          DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
        }
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: dgesvd");
        }
        NMathKernel.RouteNetlibToNative.dgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, info);

      } else {

        // At or above crossover squared the method returns with s, u and vt unwritten.
        long n2 = (*m) * (*n);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: dgesvd");
          }
          NMathKernel.RouteNetlibToNative.dgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, info);
        }
      }
    }

    /// <summary>
    /// Builds Q from an earlier QR factorization. Both the report and the routing use n*n; m and k
    /// pass through to the native routine without affecting the decision.
    /// </summary>
    public unsafe void dorgqr__b(
     int* m,
     int* n,
     int* k,
     double* a,
     int* lda,
     double* tau,
     double* work,
     int* lwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.dorgqr;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        if (*lwork != -1) {
          DecideBridgeCall_(func, *n, *n, (long)crossovers_[func]);
        }
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: dorgqr");
        }
        NMathKernel.RouteNetlibToNative.dorgqr(m, n, k, a, lda, tau, work, lwork, info);

      } else {
        // Example: n = 50 with a crossover of 64 gives 2500 < 4096, so the native routine runs
        // regardless of m.
        long n2 = (*n) * (*n);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: dorgqr");
          }
          NMathKernel.RouteNetlibToNative.dorgqr(m, n, k, a, lda, tau, work, lwork, info);
        }
      }
    }

    /// <summary>
    /// Single-precision gemm; like the other gemm wrappers, it runs natively on every call.
    /// </summary>
    public unsafe int sgemm__b(
     char* transa,
     char* transb,
     int* m,
     int* n,
     int* k,
     float* alpha,
     float* a,
     int* lda,
     float* b,
     int* ldb,
     float* beta,
     float* c__,
     int* ldc)

    {
      BridgeFunctions func = BridgeFunctions.sgemm;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        // The crossover lookup happens only when logging is on, so a missing sgemm entry throws
        // only then.
        DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
      }

      if (NMathConfiguration.LogVerbose) {
        NMathConfiguration.Log("Native call: sgemm");
      }

      return NMathKernel.RouteNetlibToNative.sgemm(transa, transb, m, n, k, alpha, a, lda, b, ldb,
                               beta, c__, ldc);

    }

    /// <summary>
    /// Single-precision real eigenproblem; the routing and the entry-state return of info match
    /// dgeev__b.
    /// </summary>
    public unsafe int sgeev__b(
     char* jobvl,
     char* jobvr,
     int* n,
     float* a,
     int* lda,
     float* wr,
     float* wi,
     float* vl,
     int* ldvl,
     float* vr,
     int* ldvr,
     float* work,
     int* lwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.sgeev;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        DecideBridgeCall_(func, *n, *n, (long)crossovers_[func]);
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: sgeev");
        }
        return NMathKernel.RouteNetlibToNative.sgeev(jobvl, jobvr, n, a, lda, wr, wi, vl, ldvl, vr, ldvr, work, lwork, info);

      } else {
        long n2 = (*n) * (*n);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: sgeev");
          }
          return NMathKernel.RouteNetlibToNative.sgeev(jobvl, jobvr, n, a, lda, wr, wi, vl, ldvl, vr, ldvr, work, lwork, info);
        } else {
          // Returns the entry value of info unchanged; no eigenvalues are written.
          return *info;
        }
      }
    }

    /// <summary>
    /// Single-precision QR factorization, routed by m*n.
    /// </summary>
    public unsafe void sgeqrf__b(
     int* m,
     int* n,
     float* a,
     int* lda,
     float* tau,
     float* work,
     int* lwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.sgeqrf;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        // A size query (lwork = -1) is not reported, though it still goes through the routing test
        // below.
        if (*lwork != -1) {
          DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
        }
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: sgeqrf");
        }
        NMathKernel.RouteNetlibToNative.sgeqrf(m, n, a, lda, tau, work, lwork, info);

      } else {
        long n2 = (*n) * (*m);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: sgeqrf");
          }
          NMathKernel.RouteNetlibToNative.sgeqrf(m, n, a, lda, tau, work, lwork, info);
        }
      }
    }

    /// <summary>
    /// Single-precision LU, with no workspace query, so there is no lwork filter on logging.
    /// </summary>
    public unsafe void sgetrf__b(
     int* m,
     int* n,
     float* a,
     int* lda,
     int* ipiv,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.sgetrf;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: sgetrf");
        }
        NMathKernel.RouteNetlibToNative.sgetrf(m, n, a, lda, ipiv, info);

      } else {
        long n2 = (*n) * (*m);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: sgetrf");
          }
          NMathKernel.RouteNetlibToNative.sgetrf(m, n, a, lda, ipiv, info);
        }
      }
    }

    /// <summary>
    /// Single-precision SVD, routed by m*n against the squared crossover.
    /// </summary>
    public unsafe void sgesvd__b(
     char* jobu,
     char* jobvt,
     int* m,
     int* n,
     float* a,
     int* lda,
     float* s,
     float* u,
     int* ldu,
     float* vt,
     int* ldvt,
     float* work,
     int* lwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.sgesvd;

      if (BridgeManager.Instance.IsLoggingEnabled) {

        // Only the real decomposition call is reported, not the lwork = -1 workspace query.
        if (*lwork != -1) {
          DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
        }
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: sgesvd");
        }
        NMathKernel.RouteNetlibToNative.sgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, info);

      } else {

        long n2 = (*m) * (*n);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: sgesvd");
          }
          NMathKernel.RouteNetlibToNative.sgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, info);
        }
      }
    }

    /// <summary>
    /// Single-precision counterpart of dorgqr__b.
    /// </summary>
    public unsafe void sorgqr__b(
     int* m,
     int* n,
     int* k,
     float* a,
     int* lda,
     float* tau,
     float* work,
     int* lwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.sorgqr;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        if (*lwork != -1) { 
          DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
        }
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: sorgqr");
        }
        NMathKernel.RouteNetlibToNative.sorgqr(m, n, k, a, lda, tau, work, lwork, info);

      } else {
        // Routing looks only at the column count n, squared; m and k are passed through unchanged.
        long n2 = (*n) * (*n);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: sorgqr");
          }
          NMathKernel.RouteNetlibToNative.sorgqr(m, n, k, a, lda, tau, work, lwork, info);
        }
      }
    }

    /// <summary>
    /// Double-complex gemm; it always calls the native routine and returns its code.
    /// </summary>
    public unsafe int zgemm__b(
     char* transa,
     char* transb,
     int* m,
     int* n,
     int* k,
     DoubleComplex* alpha,
     DoubleComplex* a,
     int* lda,
     DoubleComplex* b,
     int* ldb,
     DoubleComplex* beta,
     DoubleComplex* c__,
     int* ldc)

    {
      BridgeFunctions func = BridgeFunctions.zgemm;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
      }

      if (NMathConfiguration.LogVerbose) {
        NMathConfiguration.Log("Native call: zgemm");
      }

      return NMathKernel.RouteNetlibToNative.zgemm(
        transa, transb, m, n, k, alpha, a, lda, b, ldb,
        beta, c__, ldc);

    }

    /// <summary>
    /// Double-complex eigenproblem, routed by n squared. At or above the threshold it returns info
    /// as given.
    /// </summary>
    public unsafe int zgeev__b(
     char* jobvl,
     char* jobvr,
     int* n,
     DoubleComplex* a,
     int* lda,
     DoubleComplex* w,
     DoubleComplex* vl,
     int* ldvl,
     DoubleComplex* vr,
     int* ldvr,
     DoubleComplex* work,
     int* lwork,
     double* rwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.zgeev;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        DecideBridgeCall_(func, *n, *n, (long)crossovers_[func]);
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: zgeev");
        }
        return NMathKernel.RouteNetlibToNative.zgeev(jobvl, jobvr, n, a, lda, w, vl, ldvl, vr, ldvr, work, lwork, rwork, info);

      } else {
        long n2 = (*n) * (*n);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: zgeev");
          }
          return NMathKernel.RouteNetlibToNative.zgeev(jobvl, jobvr, n, a, lda, w, vl, ldvl, vr, ldvr, work, lwork, rwork, info);
        } else {
          // Nothing is computed here; w, vl and vr keep their contents.
          return *info;
        }
      }
    }

    /// <summary>
    /// Double-complex QR. The lwork = -1 filter is folded into the logging condition.
    /// </summary>
    public unsafe void zgeqrf__b(
     int* m,
     int* n,
     DoubleComplex* a,
     int* lda,
     DoubleComplex* tau,
     DoubleComplex* work,
     int* lwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.zgeqrf;

      if (BridgeManager.Instance.IsLoggingEnabled && *lwork != -1) {
        DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: zgeqrf");
        }
        NMathKernel.RouteNetlibToNative.zgeqrf(m, n, a, lda, tau, work, lwork, info);

      } else {
        // Example: 400x400 gives 160000; a crossover of 400 squares to the same value, which is
        // not below, so no native call.
        long n2 = (*n) * (*m);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: zgeqrf");
          }
          NMathKernel.RouteNetlibToNative.zgeqrf(m, n, a, lda, tau, work, lwork, info);
        }
      }
    }

    /// <summary>
    /// Double-complex LU, using the same m*n rule.
    /// </summary>
    public unsafe void zgetrf__b(
     int* m,
     int* n,
     DoubleComplex* a,
     int* lda,
     int* ipiv,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.zgetrf;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: zgetrf");
        }
        NMathKernel.RouteNetlibToNative.zgetrf(m, n, a, lda, ipiv, info);

      } else {
        long n2 = (*n) * (*m);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: zgetrf");
          }
          NMathKernel.RouteNetlibToNative.zgetrf(m, n, a, lda, ipiv, info);
        }
      }
    }

    /// <summary>
    /// Double-complex SVD, with rwork passed through to the native routine.
    /// </summary>
    public unsafe void zgesvd__b(
     char* jobu,
     char* jobvt,
     int* m,
     int* n,
     DoubleComplex* a,
     int* lda,
     double* s,
     DoubleComplex* u,
     int* ldu,
     DoubleComplex* vt,
     int* ldvt,
     DoubleComplex* work,
     int* lwork,
     double* rwork,
     int* info)

    {
      BridgeFunctions func = BridgeFunctions.zgesvd;

      if (BridgeManager.Instance.IsLoggingEnabled) {
        // Workspace-size queries are excluded from decision reports.
        if (*lwork != -1) {
          DecideBridgeCall_(func, *n, *m, (long)crossovers_[func]);
        }
      }

      if (processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly) {
        if (NMathConfiguration.LogVerbose) {
          NMathConfiguration.Log("Native call: zgesvd");
        }
        NMathKernel.RouteNetlibToNative.zgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, rwork, info);

      } else {
        // Below crossover squared the native routine runs; otherwise the method returns without
        // output.
        long n2 = (*m) * (*n);
        long smallMatrix = crossovers_[func];
        if (n2 < smallMatrix * smallMatrix) {
          if (NMathConfiguration.LogVerbose) {
            NMathConfiguration.Log("Native call: zgesvd");
          }
          NMathKernel.RouteNetlibToNative.zgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, rwork, info);
        }
      }
    }

    /// <summary>
    /// Returns the shared kernel FFT manager for a 2-D transform of n by m, or null when the size
    /// reaches the threshold on a non-CPUOnly binding. Callers must handle a null result.
    /// </summary>
    public IFFTManager fft2dmgr__b( int n, int m,
                                    FFTPrecision precision,
                                    FFTDomain domain )
    {
      // This is the default for any precision and domain pair not matched below. Only
      // ComplexComplex changes it, so a Single request in another domain still looks up the
      // FFT2_z2z crossover.
      BridgeFunctions func = BridgeFunctions.FFT2_z2z;

      switch ( precision ) {
        case FFTPrecision.Double:
          switch ( domain ) {
            case FFTDomain.ComplexComplex:
              func = BridgeFunctions.FFT2_z2z;
              break;
          } // complex to complex
          break;
        case FFTPrecision.Single:
          switch ( domain ) {
            case FFTDomain.ComplexComplex:
              func = BridgeFunctions.FFT2_c2c;
              break;
          } // complex to complex
          break;

      }

      if( BridgeManager.Instance.IsLoggingEnabled ) {
        DecideConstructEpilog_( func, n, m, crossovers_[func] );
      }

      if( processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly ) {
        // CPUOnly returns the kernel manager regardless of size and skips the crossover lookup
        // unless logging is on.
        return FFTManagerKernel.GetInstance();
      }

      // Example: with a crossover of 512, a 256x1000 grid gives 256000 < 262144 and gets the
      // kernel manager; 512x512 equals 262144 and gets null.
      long n2 = (n) * (m);
      long smallMatrix = crossovers_[func];
      if( n2 < smallMatrix * smallMatrix ) return FFTManagerKernel.GetInstance();
      else return null;
    }

    /// <summary>
    /// 1-D counterpart of fft2dmgr__b. It returns the kernel manager or null by comparing the
    /// length with the crossover squared.
    /// </summary>
    public IFFTManager fft1dmgr__b( int length,
                                    FFTPrecision precision,
                                    FFTDomain domain )
    {
      // This default stands unless the domain is ComplexComplex, in which case precision picks the
      // z2z or c2c entry.
      BridgeFunctions func = BridgeFunctions.FFT1_z2z;

      switch ( precision ) {
        case FFTPrecision.Double:
          switch ( domain ) {
            case FFTDomain.ComplexComplex:
              func = BridgeFunctions.FFT1_z2z;
              break;
          } // complex to complex
          break;
        case FFTPrecision.Single:
          switch ( domain ) {
            case FFTDomain.ComplexComplex:
              func = BridgeFunctions.FFT1_c2c;
              break;
          } // complex to complex
          break;
      }

      if( BridgeManager.Instance.IsLoggingEnabled ) {
        // Uses the single-size report, whose length < crossover squared test matches the routing
        // below.
        DecideConstructEpilog_( func, length, crossovers_[func] );
      }

      if( processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly ) {
        return FFTManagerKernel.GetInstance();
      }

      // The crossover is squared even for a 1-D length. A crossover of 64 admits lengths up to
      // 4095, while a length of 4096 gets null.
      long n = crossovers_[func];
      if( length < n * n ) return FFTManagerKernel.GetInstance();
      else return null;
    }

    private void DecideBridgeCall_(
     BridgeFunctions function,
     int size,
     long crossover )
    {
      if( processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly ) {
        BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                               ProcessorType.CPU,
                                               "All computations routed to CPU" +
                                               String.Format( "; {0} ", size ) );
      } else {
        if( size < crossover ) {
          if( crossover != Int32.MaxValue ) {
            BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                                   ProcessorType.CPU,
                                                   "Below threshold" +
                                                   String.Format( "; {0} < crossover {1} ", size, crossover ) );
          } else {
            BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                                   ProcessorType.CPU,
                                                   "Below threshold" +
                                                   String.Format( "; {0} < crossover Int32.Max ", size ) );
          }
        } else {
          BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                                 ProcessorType.NMath,
                                                 "Above threshold" +
                                                 String.Format( "; {0} >= crossover {1} ", size, crossover ) );
        }
      }
    }

    /// <summary>
    /// Reports the decision a wrapper makes without routing anything. CPUOnly comes first;
    /// otherwise size1*size2 is compared with crossover squared, and at or above it the NMath
    /// processor type is reported. Callers pass n then m.
    /// </summary>
    private void DecideBridgeCall_(
     BridgeFunctions function,
     int size1,
     int size2,
     long crossover )
    {
      if( processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly ) {
        BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                               ProcessorType.CPU,
                                               "All computations routed to CPU" +
                                               String.Format( "; {0}x{1}", size1, size2 ) );
      } else {
        // The crossover is long, so its square cannot overflow even at Int32.MaxValue. Example:
        // 300x200 = 60000 against a crossover of 250 (62500) is reported as CPU.
        if( size1 * size2 < crossover * crossover ) {
          // An Int32.MaxValue crossover is reported by name rather than as a squared number. Every
          // int product is below its square, so that crossover keeps all sizes on the CPU branch.
          if( crossover != Int32.MaxValue ) {
            BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                                   ProcessorType.CPU,
                                                   "Below threshold" +
                                                   String.Format( "; {0}x{1} = {2} < {3} (crossover {4})", size1, size2, size1 * size2, crossover * crossover, crossover ) );
          } else {
            BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                                   ProcessorType.CPU,
                                                   "Below threshold" +
                                                   String.Format( "; {0}x{1} = {2} < Int32.Max * Int32.Max (crossover Int32.Max)", size1, size2, size1 * size2 ) );
          }
        } else {
          // This branch uses the same strict comparison as the routing code, so an equal product
          // lands here.
          BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                                 ProcessorType.NMath,
                                                 "Above threshold" +
                                                 String.Format( "; {0}x{1} = {2} >= {3} (crossover {4})", size1, size2, size1 * size2, crossover * crossover, crossover ) );
        }
      }
    }

    /// <summary>
    /// Reports FFT manager decisions for a 1-D length, using the same length &lt; crossover squared
    /// test as fft1dmgr__b. The report therefore matches what that method returns.
    /// </summary>
    private void DecideConstructEpilog_(
     BridgeFunctions function,
     int size,
     long crossover )
    {
      if( processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly ) {
        BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                               ProcessorType.CPU,
                                               "All computations routed to CPU" +
                                               String.Format( " ; size n {0} ", size ) );
      } else {
        // Example: length 1000 with a crossover of 32 gives 1000 < 1024 and is reported as CPU.
        if( size < crossover * crossover ) {
          BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                                 ProcessorType.CPU,
                                                 "Constructed FFT, Below threshold" +
                                                 String.Format( " ; size n {0} < {1} (crossover {2})", size, crossover * crossover, crossover ) );
        } else {
          BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                                 ProcessorType.NMath,
                                                 "Constructed FFT, Above threshold" +
                                                 String.Format( " ; size n {0} >= {1} (crossover {2})", size, crossover * crossover, crossover ) );
        }
      }
    }

    /// <summary>
    /// 2-D counterpart, matching the n*m test in fft2dmgr__b. Unlike DecideBridgeCall_, it has no
    /// separate wording for an Int32.MaxValue crossover.
    /// </summary>
    private void DecideConstructEpilog_(
     BridgeFunctions function,
     int size1,
     int size2,
     long crossover )
    {
      if( processorBinding_ == BridgeManager.ProcessorBinding.CPUOnly ) {
        BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                               ProcessorType.CPU,
                                               "All computations routed to CPU" +
                                               String.Format( "; {0}x{1}", size1, size2 ) );
      } else {
        if( size1 * size2 < crossover * crossover ) {
          BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                                 ProcessorType.CPU,
                                                 "Constructed FFT, Below threshold" +
                                                 String.Format( "; {0}x{1} = {2} < {3} (crossover {4})", size1, size2, size1 * size2, crossover * crossover, crossover ) );
        } else {
          BridgeManager.Instance.NotifyDecision( DeviceNumber, function,
                                                 ProcessorType.NMath,
                                                 "Constructed FFT, Above threshold" +
                                                 String.Format( "; {0}x{1} = {2} >= {3} (crossover {4})", size1, size2, size1 * size2, crossover * crossover, crossover ) );
        }
      }
    }

    private IComputeDevice device_;
    private BridgeManager.ProcessorBinding processorBinding_;
    /// <summary>
    /// The only constructor overwrites this initial empty dictionary, so all lookups use the table
    /// passed in.
    /// </summary>
    private Dictionary<BridgeFunctions, int> crossovers_ =
     new Dictionary<BridgeFunctions, int>( 10 );

    /// <summary>
    /// Dereferences device_ on each read, so a null device throws as soon as a decision is
    /// reported.
    /// </summary>
    public int DeviceNumber {
      get {
        return device_.DeviceNumber;
      }
    }

  } // class BridgeKernel
} // namespace CenterSpace.NMath.Kernel
