/*
 * Thin static wrappers that pass Fortran-style pointer arguments straight to single-precision
 * LAPACK and BLAS routines for band, triangular, packed, QR, SVD and Schur work, plus two
 * double-precision ones (dtpmv, daxpy). Most wrappers first log the native routine name when
 * NMathConfiguration.LogVerbose is set and then call LapackNativeBindings. Three wrappers instead
 * cast BridgeManager.Instance.CurrentBridgeKernel to BridgeKernel and call it, with no logging.
 * Results come back only through the pointed-to buffers and the info argument, so callers must
 * supply valid, correctly sized memory and read info after each call.
 */
using System;
using System.Security;
using App.LinearAlgebra;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{
    public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
    {
        // --------------------------------------------------------------------
        // Wrapped FORTRAN subroutines -- The hairy underbelly
        // --------------------------------------------------------------------
        #region Wrapped FORTRAN subroutines -- The hairy underbelly

        #region Methods from LAPACK sec 2.3.3.2- Band Matrices

        #region Factoring and Equation Solving Routines

            #region Computational Routines

        #region Cholesky Factorization

        unsafe static void FactorPositiveBand(char* uplo, int* n, int* kd, float* ab, int* ldab, int* infoRef)
        {
            // The log line is written before the native call, so it appears even if the routine
            // then reports an error through infoRef.
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: spbtrf");
            }

            // Cholesky-factors a symmetric positive definite band matrix in place in ab, which
            // needs ldab >= kd+1 rows (kd=2 gives 3); a positive info means a leading minor is not
            // positive definite and the factor is incomplete.
            LapackNativeBindings.Spbtrf(uplo, n, kd, ab, ldab, infoRef);
        }

        #endregion Cholesky Factorization


            #region LU Factorization with Partial Pivoting

        /// <summary>
        /// Per LAPACK sgbtrf, ab must leave kl extra rows for fill-in from pivoting, so ldab &gt;=
        /// 2*kl+ku+1; for kl=1, ku=2 that is 6 rows, and pivotArray needs min(m,n) entries.
        /// </summary>
        unsafe static void FactorGeneralBand(int* m, int* n, int* kl, int* ku,
            float* ab, int* ldab, int* pivotArray, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgbtrf");
            }

            // On return ab holds the L and U factors and pivotArray the 1-based row swaps; both
            // must be handed unchanged to SolveGeneralBand or EstimateGeneralBandCondition.
            LapackNativeBindings.Sgbtrf(m, n, kl, ku, ab, ldab, pivotArray, infoRef);
        }

        #endregion LU Factorization with Partial Pivoting


        #region General Linear Equation Solvers

        #region Cholesky Solve

        /// <summary>
        /// Expects ab already factored by FactorPositiveBand with the same uplo, n and kd; b is
        /// overwritten with the nrhs solution columns, each ldb apart.
        /// </summary>
        unsafe static void SolvePositiveBand(char* uplo, int* n, int* kd, int* nrhs, float* ab,
            int* ldab, float* b, int* ldb, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: spbtrs");
            }

            // The native routine does not refactor, so passing an unfactored ab gives a wrong
            // solution rather than an error.
            LapackNativeBindings.Spbtrs(uplo, n, kd, nrhs, ab, ldab, b, ldb, infoRef);
        }

        #endregion Cholesky Solve

        #region LU Solve

        /// <summary>
        /// trans picks whether A, its transpose or its conjugate transpose is solved, using the
        /// factors and pivots from FactorGeneralBand with matching kl and ku.
        /// </summary>
        unsafe static void SolveGeneralBand(char* trans, int* n, int* kl, int* ku, int* nrhs,
            float* ab, int* ldab, int* pivotArray, float* b, int* ldb, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgbtrs");
            }

            LapackNativeBindings.Sgbtrs(trans, n, kl, ku, nrhs, ab, ldab, pivotArray, b, ldb, infoRef);
        }
        #endregion LU Solve
        #endregion General Linear Equation Solvers


        #region Estimators of Reciprocal Condition Numbers

        #region Condition Number for Cholesky

        /// <summary>
        /// anorm must be the 1-norm of the original matrix computed before factoring, since ab here
        /// holds the Cholesky factor; rcond receives the reciprocal estimate, near zero when the
        /// matrix is close to singular.
        /// </summary>
        unsafe static void EstimatePositiveBandCondition(char* uplo, int* n, int* kd, float* ab, int* ldab,
            float* anorm, float* rcond, float* work, int* iwork, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: spbcon");
            }

            LapackNativeBindings.Spbcon(uplo, n, kd, ab, ldab, anorm, rcond, work, iwork, infoRef);
        }

        #endregion Condition Number for Cholesky

        #region Condition Number for General

        /// <summary>
        /// norm selects the 1-norm or infinity-norm estimate, and anorm must be that same norm of
        /// the unfactored matrix; ab and ipiv come from FactorGeneralBand.
        /// </summary>
        unsafe static void EstimateGeneralBandCondition(char* norm, int* n, int* kl, int* ku, float* ab,
            int* ldab, int* ipiv, float* anorm, float* rcond, float* work, int* iwork, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgbcon");
            }

            LapackNativeBindings.Sgbcon(norm, n, kl, ku, ab, ldab, ipiv, anorm, rcond, work, iwork, infoRef);
        }

        #endregion Condition Number for General

        #endregion Estimators of Reciprocal Condition Numbers
        #endregion Computational Routines
        #endregion Factoring and Equation Solving Routines
        #endregion Methods from LAPACK sec 2.3.3.2- Band Matrices


        #region Sec 2.3.3.3- Triangular Matrices

        #region Computational Routines

        #region Orthogonal and Triangular Routines

        /// <summary>
        /// Forwards to Sgeqrf on the bridge kernel rather than LapackNativeBindings, and does not
        /// check LogVerbose; the cast throws if the current bridge kernel is not a BridgeKernel.
        /// </summary>
        unsafe static void GenerateOrthogonalQ(int* mRef, int* nRef, float* a, int* ldaRef, float* tau,
            float* work, int* lWorkRef, int* infoRef)
        {
            ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).Sgeqrf(mRef, nRef, a,
                ldaRef, tau, work, lWorkRef, infoRef);
        }

        /// <summary>
        /// jpvt entries set nonzero on input fix those columns to the front, and zero entries are
        /// free to be pivoted; a call with lwork of -1 only writes the optimal workspace size into
        /// work[0].
        /// </summary>
        unsafe static void QrFactorWithPivoting(int* mRef, int* nRef, float* a, int* ldaRef, int* jpvt, float* tau,
            float* work, int* lworkRef, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgeqp3");
            }

            int a1 = LapackNativeBindings.Sgeqp3(mRef, nRef, a, ldaRef, jpvt, tau, work, lworkRef, infoRef);
        }

        /// <summary>
        /// a and tau must be the reflectors from a QR factorization; side and trans choose whether
        /// c is overwritten with Q*C, Q'*C, C*Q or C*Q', with k the reflector count.
        /// </summary>
        unsafe static void ApplyQToMatrix(char* side, char* trans, int* mRef, int* nRef, int* k, float* a,
            int* ldaRef, float* tau, float* c, int* ldcRef, float* work, int* lWorkRef, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sormqr");
            }

            LapackNativeBindings.Sormqr(side, trans, mRef, nRef, k, a, ldaRef, tau, c, ldcRef, work,
                lWorkRef, infoRef);
        }

        /// <summary>
        /// Forwards to Sorgqr on the bridge kernel, which builds the explicit m-by-n Q in a from k
        /// reflectors and tau; this path also skips verbose logging.
        /// </summary>
        unsafe static void ApplyQrReflectors(int* mRef, int* nRef, int* k, float* a, int* ldaRef,
            float* tau, float* work, int* lWorkRef, int* infoRef)
        {
            ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).Sorgqr(mRef, nRef, k, a,
                ldaRef, tau, work, lWorkRef, infoRef);
        }

        /// <summary>
        /// Works on a dense Cholesky factor in a, not a band one, so anorm must again be the 1-norm
        /// of the matrix before factoring.
        /// </summary>
        unsafe static void EstimateSymmetricPositiveCondition(char* uploRef, int* nRef, float* a, int* ldaRef, float* anorm,
            float* rcond, float* work, int* iWork, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: spocon");
            }

            LapackNativeBindings.Spocon(uploRef, nRef, a, ldaRef, anorm, rcond, work, iWork, infoRef);
        }

        /// <summary>
        /// Overwrites x in place with the triangular product; incx is the stride between vector
        /// elements, so 1 means contiguous storage.
        /// </summary>
        unsafe static void MultiplyTriangularVector(char* uploRef, char* transRef, char* diagRef, int* nRef,
            float* a, int* ldaRef, float* x, int* incxRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: strmv");
            }

            LapackNativeBindings.Strmv(uploRef, transRef, diagRef, nRef, a, ldaRef, x,incxRef);
        }

        /// <summary>
        /// Takes doubles although the other wrappers take floats; a is packed column-wise into
        /// n(n+1)/2 elements, for example 10 for n=4.
        /// </summary>
        unsafe static void MultiplyPackedTriangularDouble(char* uploRef, char* transRef, char* diagRef, int* nRef,
            double* a, double* x, int* incxRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dtpmv");
            }

            LapackNativeBindings.Dtpmv(uploRef, transRef, diagRef, nRef, a, x, incxRef);
        }

        /// <summary>
        /// Solves with a packed triangular a directly, so no factoring step is needed; a positive
        /// info means a zero diagonal entry and the matrix is singular.
        /// </summary>
        unsafe static void SolvePackedTriangular(char* uploRef, char* trans, char* diagRef, int* nRef,
            int* nrhsRef, float* a, float* b, int* ldbRef, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: stptrs");
            }

            LapackNativeBindings.Stptrs(uploRef, trans, diagRef, nRef, nrhsRef, a, b, ldbRef, infoRef);
        }

        /// <summary>
        /// Needs no anorm argument because the routine computes the norm from the packed triangle
        /// itself.
        /// </summary>
        unsafe static void EstimatePackedTriangularCondition(char* normRef, char* uploRef, char* diagRef, int* nRef,
            float* a, float* rcond, float* work, int* iwork, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: stpcon");
            }

            LapackNativeBindings.Stpcon(normRef, uploRef, diagRef, nRef, a, rcond, work, iwork, infoRef);
        }

        /// <summary>
        /// Replaces the packed triangle in a with its inverse in place, so the original matrix is
        /// lost unless the caller has copied it.
        /// </summary>
        unsafe static void InvertPackedTriangular(char* uploRef, char* diagRef, int* nRef,
            float* a, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: stptri");
            }

            LapackNativeBindings.Stptri(uploRef, diagRef, nRef, a, infoRef);
        }

        /// <summary>
        /// Dense counterpart of the packed estimator: the triangle is read from a with leading
        /// dimension ldaRef.
        /// </summary>
        unsafe static void EstimateTriangularCondition(char* normRef, char* uploRef, char* diagRef, int* nRef,
            float* a, int* ldaRef, float* rcond, float* work, int* iwork, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: strcon");
            }
            LapackNativeBindings.Strcon(normRef, uploRef, diagRef, nRef, a, ldaRef, rcond, work, iwork, infoRef);
        }
        #endregion Orthogonal and Triangular Routines

        #endregion Computational Routines


        #region Decomposition Routines
        #region Singular Value Decomposition Using Divide and Conquer Algorithm

        /// <summary>
        /// jobz controls whether all, some, overwritten or no singular vectors are produced; s
        /// receives min(m,n) singular values in descending order, and iwork needs 8*min(m,n)
        /// integers.
        /// </summary>
        unsafe static void ComputeSvd(char* jobzRef, int* mRef, int* nRef,
            float* a, int* ldaRef, float* s, float* u, int* lduRef,
            float* vt, int* ldvtRef, float* work, int* lWorkRef,
            int* iwork, int* infoRef)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgesdd");
            }

            // Uses the divide-and-conquer routine; a is destroyed unless it is chosen to receive
            // vectors, and a positive info means the iteration did not converge.
            LapackNativeBindings.Sgesdd(jobzRef, mRef, nRef, a, ldaRef, s, u, lduRef, vt, ldvtRef,
                work, lWorkRef, iwork, infoRef);
        }

        #endregion Singular Value Decomposition Using Divide and Conquer Algorithm

        #region Singular Value Decomposition

        /// <summary>
        /// Routes the standard SVD through the bridge kernel's Sgesvd, with separate jobu and jobvt
        /// flags instead of one jobz, and without logging.
        /// </summary>
        unsafe static void ComputeSvdViaBridge(char* jobuRef, char* jobvtRef, int* mRef, int* nRef,
            float* a, int* ldaRef, float* s, float* u, int* lduRef,
            float* vt, int* ldvtRef, float* work, int* lWorkRef, int* infoRef)
        {
            ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).Sgesvd(jobuRef, jobvtRef,
                mRef, nRef, a, ldaRef, s, u, lduRef, vt, ldvtRef, work, lWorkRef, infoRef);
        }

        #endregion Singular Value Decomposition


        #region Schur Factorization Driver

        /// <summary>
        /// selectFuncRef is an unmanaged function pointer the native code calls back only when sort
        /// requests ordering; bwork, n entries, is likewise used only for sorting.
        /// </summary>
        unsafe static void ComputeSchurDecomposition(char* jobVsRef, char* sortRef,
                       void* selectFuncRef, int* nRef, float* a,
                       int* ldaRef, int* sdim, float* wr,
                       float* wi, float* vs, int* ldvsRef,
                       float* work, int* lWorkRef, int* bwork, int* infoRef)
        {
            // On return a holds the quasi-triangular Schur form, wr and wi the real and imaginary
            // eigenvalue parts, and sdim the count of selected eigenvalues.
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgees");
            }

            LapackNativeBindings.Sgees(jobVsRef,
                                 sortRef,
                                 selectFuncRef,
                                 nRef,
                                 a,
                                 ldaRef,
                                 sdim,
                                 wr,
                                 wi,
                                 vs,
                                 ldvsRef,
                                 work,
                                 lWorkRef,
                                 bwork,
                                 infoRef);
        }
        #endregion Schur Factorization Driver

        #endregion Decomposition Routines
        #endregion Sec 2.3.3.3- Triangular Matrices



        #region BLAS

        /// <summary>
        /// Computes y = da*x + y over n elements using strides incx and incy; y is modified in
        /// place and x is only read.
        /// </summary>
        unsafe static void AddScaledVectorDouble(int* n, double* da, double* x, int* incx, double* y, int* incy)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: daxpy");
            }

            LapackNativeBindings.Daxpy(n, da, x, incx, y, incy);
        }
        #endregion BLAS

        #endregion Wrapped FORTRAN subroutines -- The hairy underbelly
    }
}
