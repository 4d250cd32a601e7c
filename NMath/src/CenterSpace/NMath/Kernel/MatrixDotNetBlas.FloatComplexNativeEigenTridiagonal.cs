/*
 * Wraps native LAPACK and BLAS routines for complex single-precision data, plus one
 * double-precision routine, as private unsafe methods that take every argument by pointer in the
 * Fortran style. When verbose logging is on, each method logs the routine name, then forwards the
 * pointers to LapackNativeBindings; one method instead forwards to the current bridge kernel. Some
 * wrappers allocate and pin the workspace the routine needs, so callers don't pass it. Results and
 * error codes come back through the output pointers, above all info.
 */
using System;
using System.Security;

using CenterSpace.NMath.Core;
using App.LinearAlgebra;


namespace CenterSpace.NMath.Kernel {
public partial class MatrixDotNetBlas : KernelBase, Matrix.IMatrixKernel 
{
#region Unsafe invokers
/// <summary>
/// Double-precision packed symmetric eigen solver, unlike its float neighbours. The caller supplies
/// every workspace array, including work, iwork and ifail.
/// </summary>
private unsafe static void SymmetricPackedEigenExpert (char* jobz, char* range, char* uplo, int* n, double* ap, double* vl, double* vu, int* il, int* iu, double* abstol, int* m, double* w, double* z, int* ldz, double* work, int* iwork, int* ifail, int* info)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: dspevx");
	}
	int ret = LapackNativeBindings.Dspevx(jobz,range,uplo,n,ap,vl,vu,il,iu,abstol,m,w,z,ldz,work,iwork,ifail,info);
}

private unsafe static void ComplexGeneralEigenExpert (char* balanc, char* jobvl, char* jobvr, char* sense, int* n, FloatComplex* a, int* lda, FloatComplex* w, FloatComplex* vl, int* ldvl, FloatComplex* vr, int* ldvr, int* ilo, int* ihi, float* scale, float* abnrm, float* rconde, float* rcondv, float* rwork, int* info)
{
	// Workspace size is n*(n+4) complex elements, so n = 3 gives 21. The size is passed to cgeevx
	// by address as lwork.
	int lwork = *n * (*n + 4);
	// The managed array is pinned only for the duration of the native call. Pinning an empty array
	// (n = 0) yields a null pointer.
	fixed (FloatComplex* work = new FloatComplex [lwork])
	{
		if (NMathConfiguration.LogVerbose)
		{
			NMathConfiguration.Log("Native call: cgeevx");
		}
		int ret = LapackNativeBindings.Cgeevx(balanc,jobvl,jobvr,sense,n,a,lda,w,vl,ldvl,vr,ldvr,ilo,ihi,scale,abnrm,rconde,rcondv,work,&lwork,rwork,info);
	}
}

/// <summary>
/// Casts the current bridge kernel to BridgeKernel, so any other kernel type throws
/// InvalidCastException. No logging happens here, and the caller must supply work and lwork.
/// </summary>
private unsafe static void ComplexGeneralSolveViaBridge (char* jobvl, char* jobvr, int* n, FloatComplex* a, int* lda, FloatComplex* w, FloatComplex* vl, int* ldvl, FloatComplex* vr, int* ldvr, FloatComplex* work, int* lwork, float* rwork, int* info)
{
		((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).Cgeev(jobvl,jobvr,n,a,lda,w,vl,ldvl,vr,ldvr,work,lwork,rwork,info);
}

/// <summary>
/// Undoes balancing on eigenvectors, using the ilo, ihi and scale values that the balancing step
/// reported, such as those filled in by cgeevx.
/// </summary>
private unsafe static void ComplexBalanceBackTransform (char* job, char* side, int* n, int* ilo, int* ihi, float* scale, int* m, FloatComplex* v, int* ldv, int* info)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cgebak");
	}
	int ret = LapackNativeBindings.Cgebak(job,side,n,ilo,ihi,scale,m,v,ldv,info);
}

private unsafe static void HermitianPackedEigenExpert (char* jobz, char* range, char* uplo, int* n, FloatComplex* ap, float* vl, float* vu, int* il, int* iu, float* abstol, int* m, float* w, FloatComplex* z, int* ldz, float* rwork, int* iwork, int* ifail, int* info)
{
	// Allocates 2n complex workspace elements, so n = 4 gives 8. Taking the address of element [0]
	// throws IndexOutOfRangeException when n is zero, before chpevx runs.
	fixed (FloatComplex* work = &(new FloatComplex [2 * *n])[0])
	{
		if (NMathConfiguration.LogVerbose)
		{
			NMathConfiguration.Log("Native call: chpevx");
		}
		int ret = LapackNativeBindings.Chpevx(jobz,range,uplo,n,ap,vl,vu,il,iu,abstol,m,w,z,ldz,work,rwork,iwork,ifail,info);
	}
}

private unsafe static void ComplexTriangularPackedMultiply (char* uplo, char* trans, char* diag, int* n, FloatComplex* ap, FloatComplex* x, int* incx)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: ctpmv");
	}
	LapackNativeBindings.Ctpmv(uplo,trans,diag,n,ap,x,incx);
}

/// <summary>
/// Computes y = alpha*x + y in place on y, stepping through each vector by its own increment.
/// </summary>
private unsafe static void ComplexScaledVectorAdd (int* n, FloatComplex* alpha, FloatComplex* x, int* incx, FloatComplex* y, int* incy)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: caxpy");
	}
	int ret = LapackNativeBindings.Caxpy(n,alpha,x,incx,y,incy);
}

private unsafe static void ComplexSymmetricPackedMultiply (char* uplo, int* n, FloatComplex* alpha, FloatComplex* ap, FloatComplex* x, int* incx, FloatComplex* beta, FloatComplex* y, int* incy)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cspmv");
	}
	int ret = LapackNativeBindings.Cspmv(uplo,n,alpha,ap,x,incx,beta,y,incy);
}

/// <summary>
/// select is passed as an untyped pointer because it is a function pointer to the sorting
/// predicate. That predicate is consulted only when sort requests ordering.
/// </summary>
private unsafe static void ComplexSchurDecomposition (char* jobvs, char* sort, void* select, int* n, FloatComplex* a, int* lda, int* sdim, FloatComplex* w, FloatComplex* vs, int* ldvs, FloatComplex* work, int* lwork, float* rwork, int* bwork, int* info)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cgees");
	}
	int ret = LapackNativeBindings.Cgees(jobvs,sort,select,n,a,lda,sdim,w,vs,ldvs,work,lwork,rwork,bwork,info);
}

private unsafe static void ComplexBandedMultiply (char* trans, int* m, int* n, int* kl, int* ku, FloatComplex* alpha, FloatComplex* a, int* lda, FloatComplex* x, int* incx, FloatComplex* beta, FloatComplex* y, int* incy)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cgbmv");
	}
	int ret = LapackNativeBindings.Cgbmv(trans,m,n,kl,ku,alpha,a,lda,x,incx,beta,y,incy);
}

/// <summary>
/// Unconjugated complex dot product. The sum is written through the result pointer rather than
/// returned.
/// </summary>
private unsafe static void ComplexDotProduct (FloatComplex* result, int* n, FloatComplex* x, int* incx, FloatComplex* y, int* incy)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cdotu");
	}
		LapackNativeBindings.Cdotu(result,n,x,incx,y,incy);
}

/// <summary>
/// LU-factors the tridiagonal matrix in place. The overwritten dl, d and du, together with the new
/// du2 and ipiv, must be passed unchanged to cgttrs or cgtcon afterwards.
/// </summary>
private unsafe static void ComplexTridiagonalFactor (int* n, FloatComplex* dl, FloatComplex* d, FloatComplex* du, FloatComplex* du2, int* ipiv, int* info)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cgttrf");
	}
	LapackNativeBindings.Cgttrf(n,dl,d,du,du2,ipiv,info);
}

/// <summary>
/// Requires the factorization output from cgttrf. The right-hand sides in b are overwritten with
/// the solution.
/// </summary>
private unsafe static void ComplexTridiagonalSolve (char* trans, int* n, int* nrhs, FloatComplex* dl, FloatComplex* d, FloatComplex* du, FloatComplex* du2, int* ipiv, FloatComplex* b, int* ldb, int* info)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cgttrs");
	}
	LapackNativeBindings.Cgttrs(trans,n,nrhs,dl,d,du,du2,ipiv,b,ldb,info);
}

private unsafe static void ComplexTridiagonalConditionEstimate (char* norm, int* n, FloatComplex* dl, FloatComplex* d, FloatComplex* du, FloatComplex* du2, int* ipiv, float* anorm, float* rcond, int* info)
{
	// Allocates 2n complex workspace elements. anorm must be the norm of the original matrix,
	// taken before factoring.
	fixed (FloatComplex* work = &(new FloatComplex [*n * 2])[0])
	{
		if (NMathConfiguration.LogVerbose)
		{
			NMathConfiguration.Log("Native call: cgtcon");
		}
		int ret = LapackNativeBindings.Cgtcon(norm,n,dl,d,du,du2,ipiv,anorm,rcond,work,info);
	}
}

/// <summary>
/// Factors the Hermitian positive definite tridiagonal matrix as L*D*L^H. d holds the real diagonal
/// and e the complex off-diagonal, and both are overwritten.
/// </summary>
private unsafe static void PositiveDefiniteTridiagonalFactor (int* n, float* d, FloatComplex* e, int* info)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cpttrf");
	}
	LapackNativeBindings.Cpttrf(n,d,e,info);
}

/// <summary>
/// Expects d and e as factored by cpttrf. uplo selects how e is interpreted.
/// </summary>
private unsafe static void PositiveDefiniteTridiagonalSolve (char* uplo, int* n, int* nrhs, float* d, FloatComplex* e, FloatComplex* b, int* ldb, int* info)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cpttrs");
	}
	int ret = LapackNativeBindings.Cpttrs(uplo,n,nrhs,d,e,b,ldb,info);
}

/// <summary>
/// Estimates the reciprocal condition number from the cpttrf factors. The caller provides the real
/// workspace rwork.
/// </summary>
private unsafe static void PositiveDefiniteTridiagonalConditionEstimate (int* n, float* d, FloatComplex* e, float* anorm, float* rcond, float* rwork, int* info)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cptcon");
	}
	int ret = LapackNativeBindings.Cptcon(n,d,e,anorm,rcond,rwork,info);
}

/// <summary>
/// Computes the Cholesky factor of a packed Hermitian positive definite matrix in place in ap. info
/// reports a non-positive-definite failure.
/// </summary>
private unsafe static void PositiveDefinitePackedCholesky (char* uplo, int* n, FloatComplex* ap, int* info)
{
	if (NMathConfiguration.LogVerbose)
	{
		NMathConfiguration.Log("Native call: cpptrf");
	}
	int ret = LapackNativeBindings.Cpptrf(uplo,n,ap,info);
}
#endregion Unsafe invokers
}
}
