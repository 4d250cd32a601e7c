/*
 * Routes FFT and dense linear-algebra requests for one compute device, deciding per call whether
 * the host implementation applies. A kernel holds a device, a processor binding and a table of
 * crossover sizes keyed by function. The two FFT selectors read all three of these. They return
 * the host FFT manager when the binding is Host, when the architecture is CPU-only, or when the
 * problem is below the squared crossover, and they return null otherwise. The native section
 * forwards each single, double, single-complex and double-complex LAPACK or BLAS call by pointer
 * to LapackNativeBindings. When verbose logging is on, it first logs the routine name, plus the
 * arguments for sgeev and dgemm.
 */
#region Using directives

using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;
using CenterSpace.NMath.Core;

using ProcessorBinding = CenterSpace.NMath.Core.BridgeManager.ProcessorBinding;

#endregion

namespace App.LinearAlgebra
{
  #region class BridgeKernel

  /// <summary>
  /// All three pieces of state can be changed through properties, so FFT selection results change
  /// as soon as Device, ProcessorBinding or Crossovers is reassigned.
  /// </summary>
  class BridgeKernel : IBridgeKernel {

    /// <summary>
    /// Supplies DeviceNumber. The ProcessorBinding setter dereferences it unless the CPU-only check
    /// short-circuits first, so it must be non-null before that setter runs.
    /// </summary>
    private IComputeDevice device;
    private ProcessorBinding processorBinding;
    /// <summary>
    /// Maps each FFT creation function to a crossover edge length. The selectors square this value,
    /// so an entry of 64 means 4096 elements. The constructor replaces this initial empty
    /// dictionary with its argument.
    /// </summary>
    private Dictionary<BridgeFunctions,int> crossovers = new Dictionary<BridgeFunctions,int>(10);

    /// <summary>
    /// Stores all three arguments as given, including the binding. The Host forcing in the
    /// ProcessorBinding setter is not applied here, so a passed-in binding is kept even when the
    /// device number is negative.
    /// </summary>
    public BridgeKernel(IComputeDevice device, ProcessorBinding processorBinding, Dictionary<BridgeFunctions,int> crossovers) {

      this.device = device;
      this.processorBinding = processorBinding;
      this.crossovers = crossovers;

    }


    /// <summary>
    /// The FFT selectors read this property rather than the field, so they see whatever the setter
    /// last stored.
    /// </summary>
    public ProcessorBinding ProcessorBinding {
      get { return processorBinding; }
      set
      {

        // Any one of these three conditions forces Host and discards value. For example, a device
        // number of -1 makes every assignment store Host.
        if(NMathConfiguration.Architecture == NMathConfiguration.ArchitectureType.CPUOnly || device.DeviceNumber < 0 || BridgeManager.GpuUnlicensed) {
          // if the computation device is the CPU then use only the host CPUs
          // if no NVIDIA devices available, or no GPU devices licensed, then must use CPU
          processorBinding = ProcessorBinding.Host;
        } else {
          // Reached only with a non-CPU-only architecture, a device number of zero or more, and
          // licensed GPU use.
          processorBinding = value;
        }
      }

    }

    /// <summary>
    /// Replacing the device does not re-run the binding checks. The binding keeps its previous
    /// value until ProcessorBinding is assigned again.
    /// </summary>
    public IComputeDevice Device {
      get { return device; }
      set { device = value; }
    }

    /// <summary>
    /// Replaced as a whole by reference. The selectors throw KeyNotFoundException when the function
    /// key they look up is missing from the table.
    /// </summary>
    public Dictionary<BridgeFunctions,int> Crossovers {
      get { return crossovers; }
      set { crossovers = value; }
    }

    /// <summary>
    /// Delegates to the current device, so it throws if device is null.
    /// </summary>
    public int DeviceNumber {
      get { return device.DeviceNumber; }
    }

    #region Create FFT Manager routine

    /// <summary>
    /// Creates an FFT Manager to perform FFTs.
    /// </summary>
    /// <param name="nd3">the x dimension</param>
    /// <param name="nd4">the y dimension</param>
    /// <param name="precision">the precision of the FFT</param>
    /// <param name="domain">the domain of the FFT</param>
    /// <returns>the FFT manager to manager the setup and execution of the FFTs</returns>
    public IFFTManager SelectFftManagerForDims(int nd3, int nd4, FFTPrecision precision, FFTDomain domain) {

      // Default key. Single-precision requests of either domain and double-precision non-complex
      // requests keep it, so only double-precision complex requests read a separate crossover
      // entry.
      BridgeFunctions function = BridgeFunctions.clfftCreateFFTManager;      
      
      if (precision == FFTPrecision.Single) {
        
          if (domain == FFTDomain.Complex) {           
            function = BridgeFunctions.clfftCreateFFTManager;           
          }
      
      } else {
        
          if (domain == FFTDomain.Complex) {
            
            function = BridgeFunctions.clfftCreateFFTManager_doubleComplex;
          }      
      }

      // decide whether we are using a coprocessor (or not)

      // use the host
      if (ProcessorBinding == ProcessorBinding.Host) {        // use CPUs        
        // The Host and CPU-only checks come before the dictionary lookup, so in those cases the
        // crossover table is never read and may lack the key.
        return NMathKernel.FFTManagerKernel.GetInstance(); 
      
      } else if(NMathConfiguration.Architecture == NMathConfiguration.ArchitectureType.CPUOnly) {
        // there is no GPU, so use the CPU
        return NMathKernel.FFTManagerKernel.GetInstance();       
      }

      // if the size of the request exceeds the crossover then use the co-processor
      long crossOver = crossovers[function];
      // Compares the element count with the squared crossover. With a crossover of 64 the
      // threshold is 4096: a 32 by 64 transform (2048) gets the host manager, while 128 by 64
      // (8192) falls through.
      if (nd3 * nd4 < crossOver * crossOver)
        return NMathKernel.FFTManagerKernel.GetInstance(); // perform the CPU version

      // Null means no host manager was chosen, and callers must test for it before use.
      return null;
    
    }

    #endregion

    #region Create FFTI Manager routine

    /// <summary>
    /// Creates an FFTI Manager to perform inverse FFTs.
    /// </summary>
    /// <param name="size">the length of the vector to perform FFTI against</param>
    /// <param name="precision">the precision of the FFTI</param>
    /// <param name="domain">the domain of the FFTI</param>
    /// <returns>the FFTI manager to managet the setup and execution of the FFTIs</returns>
    public IFFTManager SelectFftManagerForLength(int size, FFTPrecision precision, FFTDomain domain) {

      // Uses the same key selection as the two-dimensional selector, but over the inverse-FFT
      // entries of the crossover table.
      BridgeFunctions function = BridgeFunctions.clfftCreateFFTIManager;      
      
      if (precision == FFTPrecision.Single) {
       
          if (domain == FFTDomain.Complex) {          
            function = BridgeFunctions.clfftCreateFFTIManager;           
          }
      
      } else {
        
          if (domain == FFTDomain.Complex) {
            
            function = BridgeFunctions.clfftCreateFFTIManager_doubleComplex;
          }      
      }

      // decide whether we are using a coprocessor (or not)

      // use the host
      if (ProcessorBinding == ProcessorBinding.Host) {
        // use CPUs        
        return NMathKernel.FFTManagerKernel.GetInstance();       
      } else if (NMathConfiguration.Architecture == NMathConfiguration.ArchitectureType.CPUOnly) {
        // there is no GPU, so use the CPU
        return NMathKernel.FFTManagerKernel.GetInstance();       
      }

      // if the size of the request exceeds the crossover then use the GPU
      long crossOver = crossovers[function];
      // The one-dimensional length is still compared with the square of the crossover. With a
      // crossover of 32 the threshold is 1024, so length 1000 gets the host manager and length
      // 2048 returns null.
      if (size < crossOver * crossOver)
        return NMathKernel.FFTManagerKernel.GetInstance(); // perform the CPU version

      // Reached only for a non-Host binding, a non-CPU-only architecture and a length at or above
      // the squared crossover.
      return null;
    
    }

    #endregion Create FFTI Manager routine

    #region native function calls

    /// <summary>
    /// The wrappers below pass every pointer straight through without copying. Callers must keep
    /// each buffer fixed in memory for the duration of the call and sized as the dimension and
    /// leading-dimension arguments require. Results come back through the same buffers and, for
    /// LAPACK routines, through *info.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Sgesvd(char *jobu, char *jobvt, int *m,int *n, float *a, int *lda, float *s, float *u, int *ldu, float *vt,int *ldvt, float *work, int *lwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sgesvd");
      int result = LapackNativeBindings.Sgesvd(jobu,jobvt,m,n,a,lda,s,u,ldu,vt,ldvt,work,lwork,info);
    }

    /// <summary>
    /// The product is written into the buffer behind c, and the binding's integer result is
    /// returned unchanged.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public int Sgemm(char *transa, char *transb, int *m, int *n, int *k, float *alpha, float *a, int *lda, float *b, int *ldb, float *beta, float *c, int *ldc) {
      if (NMathConfiguration.LogVerbose) {
        NMathConfiguration.Log("Native call: sgemm");
      }

      int result = LapackNativeBindings.Sgemm(transa, transb, m, n, k, alpha, a, lda, b, ldb, beta, c, ldc);

      return result;
    }

    [HandleProcessCorruptedStateExceptions]
    unsafe public int Sgeev(char *jobvl, char *jobvr, int *n, float *a, int *lda,
            float *wr, float *wi, float *vl, int *ldvl, float *vr,
            int *ldvr, float *work, int *lwork, int *info) {

      // Dereferences every pointer and logs only the first element of each array. With verbose
      // logging on, every pointer must be non-null, including vl and vr when no eigenvectors are
      // requested. Logging runs before the call, so info shows its incoming value.
      if(NMathConfiguration.LogVerbose) {
        NMathConfiguration.Log(" jobvl: " + jobvl->ToString());
        NMathConfiguration.Log(" jobvr: " + jobvr->ToString());
        NMathConfiguration.Log(" n: " + *n);
        NMathConfiguration.Log(" a: " + *a);
        NMathConfiguration.Log(" lda: " + *lda);
        NMathConfiguration.Log(" wr: " + *wr);
        NMathConfiguration.Log(" wi: " + *wi);
        NMathConfiguration.Log(" vl: " + *vl);
        NMathConfiguration.Log(" ldvl: " + *ldvl);
        NMathConfiguration.Log(" vr: " + *vr);
        NMathConfiguration.Log(" ldvr: " + *ldvr);
        NMathConfiguration.Log(" work: " + *work);
        NMathConfiguration.Log(" lwork: " + *lwork);
        NMathConfiguration.Log(" info: " + *info);
      }

      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sgeev");

      // Real and imaginary parts of the eigenvalues come back in the separate arrays wr and wi.
      int result = LapackNativeBindings.Sgeev(jobvl, jobvr, n, a, lda,wr,wi,vl,ldvl,vr,ldvr,work,lwork,info);
      return result;
    }

    /// <summary>
    /// Builds the orthogonal factor from the reflectors and tau left by a QR factorization, so it
    /// is called after Sgeqrf on the same a and tau.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Sorgqr(int *m, int *n, int *k, float *a, int *lda, float *tau, float *work, int *lwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sorgqr");
      int result = LapackNativeBindings.Sorgqr(m, n, k, a, lda, tau, work, lwork, info);
  
    }

    /// <summary>
    /// Overwrites a with R above the diagonal and the Householder reflectors below it, and tau
    /// receives their scalar factors.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Sgeqrf(int *m, int *n, float *a, int *lda, float *tau, float *work, int *lwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sgeqrf");
      int result = LapackNativeBindings.Sgeqrf(m, n, a, lda, tau, work, lwork, info);
    }

    /// <summary>
    /// Factors a in place into L and U. ipiv receives the row interchanges and needs room for
    /// min(m, n) entries.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Sgetrf(int *m, int *n, float *a, int *lda, int *ipiv, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sgetrf");
      int result = LapackNativeBindings.Sgetrf(m, n, a, lda, ipiv, info);
    }

    /// <summary>
    /// The double-precision wrappers mirror the single-precision ones argument for argument, with
    /// double buffers in place of float.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Dgesvd(char *jobu, char *jobvt, int *m, int *n,
        double *a, int *lda, double *s, double *u, int *ldu, double *vt,
        int *ldvt, double *work, int *lwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: dgesvd");
      int result = LapackNativeBindings.Dgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, info);
    }

    [HandleProcessCorruptedStateExceptions]
    unsafe public int Dgemm(char *transa, char *transb, int *m, int *n, int *k, double *alpha, double *a, int *lda, double *b, int *ldb, double *beta, double *c, int *ldc) {
      // Like the sgeev dump, this dereferences each pointer and logs the scalars alpha and beta
      // with the first elements of a, b and c, so all of them must be valid when verbose logging
      // is on.
      if (NMathConfiguration.LogVerbose) {
        NMathConfiguration.Log(" dgemm__b");
        NMathConfiguration.Log(" transa: " + transa->ToString());
        NMathConfiguration.Log(" transb: " + transb->ToString());
        NMathConfiguration.Log(" m: " + *m);
        NMathConfiguration.Log(" n: " + *n);
        NMathConfiguration.Log(" k: " + *k);
        NMathConfiguration.Log(" alpha: " + *alpha);
        NMathConfiguration.Log(" a: " + *a);
        NMathConfiguration.Log(" lda: " + *lda);
        NMathConfiguration.Log(" b: " + *b);
        NMathConfiguration.Log(" ldb: " + *ldb);
        NMathConfiguration.Log(" beta: " + *beta);
        NMathConfiguration.Log(" c: " + *c);
        NMathConfiguration.Log(" ldc: " + *ldc);
      }


      // These logs use the same flag as the dump above, so a verbose log shows the arguments, then
      // the CPU marker, then the call name, in that order.
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log(" dgemm CPU");        
      }


      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: dgemm");


      int result = LapackNativeBindings.Dgemm(transa, transb, m, n, k, alpha, a, lda, b, ldb, beta, c, ldc);

      return result;
    }

    /// <summary>
    /// Returns the binding's result, while LAPACK status is also written to *info.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public int Dgeev(char *jobvl, char *jobvr, int *n, double *a, int *lda,
        double *wr, double *wi, double *vl, int *ldvl, double *vr,
        int *ldvr, double *work, int *lwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: dgeev");
      int result = LapackNativeBindings.Dgeev(jobvl, jobvr, n, a, lda, wr, wi, vl, ldvl, vr, ldvr, work, lwork, info);
      return result;
    }

    [HandleProcessCorruptedStateExceptions]
    unsafe public void Dorgqr(int *m, int *n, int *k, double *a, int *lda, double *tau, double *work, int *lwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: dorgqr");
      int result = LapackNativeBindings.Dorgqr(m, n, k, a, lda, tau, work, lwork, info);
    }

    [HandleProcessCorruptedStateExceptions]
    unsafe public void Dgeqrf(int *m, int *n, double *a, int *lda, double *tau, double *work, int *lwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: dgeqrf");
      // The binding's return value is not kept, so the caller learns the outcome only through
      // *info.
      LapackNativeBindings.Dgeqrf(m, n, a, lda, tau, work, lwork, info);
    }

    [HandleProcessCorruptedStateExceptions]
    unsafe public void Dgetrf(int *m, int *n, double *a, int *lda, int *ipiv, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: dgetrf");
      // The pivot and status results reach the caller only through ipiv and *info.
      LapackNativeBindings.Dgetrf(m, n, a, lda, ipiv, info);
    }

    /// <summary>
    /// Complex SVD takes an extra real workspace, rwork, in float here. The singular values in s
    /// stay real even though the matrices are complex.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Cgesvd(char *jobu, char *jobvt, int *m, int *n, FloatComplex *a,
      int *lda, float *s, FloatComplex *u, int *ldu, FloatComplex *vt,
      int *ldvt, FloatComplex *work, int *lwork, float *rwork, int *info) {

      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: cgesvd");

      int result = LapackNativeBindings.Cgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, rwork,
      info);
    }

    /// <summary>
    /// Here alpha and beta are complex scalars, passed by pointer like the matrices.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public int Cgemm(char *transa, char *transb, int *m, int *n, int *k, FloatComplex *alpha, FloatComplex *a, int *lda, FloatComplex *b, int *ldb, FloatComplex *beta, FloatComplex *c, int *ldc) {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: cgemm");
      int result = LapackNativeBindings.Cgemm(transa, transb, m, n, k, alpha, a, lda, b, ldb, beta, c, ldc);

      return result;
    }

    /// <summary>
    /// Unlike the real routines, the eigenvalues come back in one complex array, w, and an extra
    /// float rwork workspace is needed.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public int Cgeev(char *jobvl, char *jobvr, int *n, FloatComplex *a, int *lda,
        FloatComplex *w, FloatComplex *vl, int *ldvl, FloatComplex *vr,
        int *ldvr, FloatComplex *work, int *lwork, float *rwork, int *info) {

      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: cgeev");

      int result =LapackNativeBindings.Cgeev(jobvl, jobvr, n, a, lda, w, vl, ldvl, vr, ldvr, work, lwork,
        rwork, info);

      return result;
    }

    /// <summary>
    /// Single-complex QR uses the same in-place layout as Sgeqrf, with complex tau and work.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Cgeqrf(int *m, int *n, FloatComplex *a, int *lda, FloatComplex *tau, FloatComplex *work, int *lwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: cgeqrf");
      int result = LapackNativeBindings.Cgeqrf(m, n, a, lda, tau, work, lwork, info);
    }

    /// <summary>
    /// Single-complex LU uses the same pivot convention as Sgetrf.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Cgetrf(int *m, int *n, FloatComplex *a, int *lda, int *ipiv, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: cgetrf");
      int result = LapackNativeBindings.Cgetrf(m, n, a, lda, ipiv, info);
    }

    /// <summary>
    /// Double-complex SVD takes a double rwork, and s is returned as double.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Zgesvd(char *jobu, char *jobvt, int *m, int *n, DoubleComplex *a, int *lda, double *s, DoubleComplex *u, int *ldu, DoubleComplex *vt, int *ldvt, DoubleComplex *work, int *lwork, double *rwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: zgesvd");
      int result = LapackNativeBindings.Zgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, rwork, info);
    }

    /// <summary>
    /// Double-complex product; the result goes into c and the binding's value is returned.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public int Zgemm(char *transa, char *transb, int *m, int *n, int *k, DoubleComplex *alpha, DoubleComplex *a, int *lda, DoubleComplex *b, int *ldb, DoubleComplex *beta, DoubleComplex *c, int *ldc) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: zgemm");

      int result = LapackNativeBindings.Zgemm(transa, transb, m, n, k, alpha, a, lda, b, ldb, beta, c, ldc);
           
      return result;
    }

    /// <summary>
    /// Double-complex eigenvalues go into the single array w, alongside a double rwork workspace.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public int Zgeev(char *jobvl, char *jobvr, int *n, DoubleComplex *a, int *lda, DoubleComplex *w, DoubleComplex *vl, int *ldvl, DoubleComplex *vr, int *ldvr, DoubleComplex *work, int *lwork, double *rwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: zgeev");

      int result = LapackNativeBindings.Zgeev(jobvl, jobvr, n, a, lda, w, vl, ldvl, vr, ldvr, work, lwork, rwork,
        info);

      return result;
    }

    /// <summary>
    /// Double-complex QR, matching the other geqrf wrappers.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Zgeqrf(int *m, int *n, DoubleComplex *a, int *lda, DoubleComplex *tau, DoubleComplex *work, int *lwork, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: zgeqrf");
      int result = LapackNativeBindings.Zgeqrf(m, n, a, lda, tau, work, lwork, info);
    }

    /// <summary>
    /// Double-complex LU; as in Dgetrf, status is returned only through *info.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    unsafe public void Zgetrf(int *m, int *n, DoubleComplex *a, int *lda, int *ipiv, int *info) {
      if(NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: zgetrf");
      LapackNativeBindings.Zgetrf(m, n, a, lda, ipiv, info);
    }
    #endregion
  }

  #endregion

}
