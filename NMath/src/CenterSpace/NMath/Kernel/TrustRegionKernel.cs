/*
 * Wraps a native trust-region nonlinear least-squares solver and a native finite-difference
 * Jacobian routine, both driven by a reverse-communication loop. Each routine follows the same
 * order: init fills an opaque context handle, solve is called repeatedly and returns a request
 * code, managed code answers by filling pinned buffers through the user's delegates, get reads the
 * final statistics, and delete frees the context in a finally block. Solve handles the
 * unconstrained case and SolveWithBoundaryContraints the bounded case. Both fall back to
 * ComputeJacobian when no Jacobian delegate is supplied. Callbacks receive the pinned x array
 * itself; nothing is copied back from the native side.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Analysis;


namespace CenterSpace.NMath.Kernel
{

/// <summary>
///  Wrapper class for native Trust Region code
/// </summary>
[SuppressUnmanagedCodeSecurity]
public class TrustRegionKernel : KernelBase, ITrustRegionKernel
{
    #region Constructors

   /// <summary>
   /// Class constructor
   /// </summary>
   public TrustRegionKernel() : base()
   {
   }

    #endregion

    #region TrustRegionKernel Members

   /// <summary>
   /// Minimizes the residuals returned by objective_function over the n values of x starting at
   /// xOffset, with m residuals per evaluation. Iteration counts, the stop criterion and the
   /// residual norms come back through the ref parameters.
   /// </summary>
   public void Solve(int n, int m, TrustRegionFunction objective_function,
         double[] x, int xOffset, TrustRegionFunction jacobian_function, double[] eps,
         int max_iterations, int max_trial_step_iterations, double initial_step_bound,
         ref int num_iterations, ref int stop_criterion, ref double initial_residual,
         ref double final_residual)
   {
     // fx receives m residuals and jacx receives m*n Jacobian entries on each request; the native
     // solver reads both through the pinned pointers passed to every solve call.
     double[] fx = new double[ m ];
     double[] jacx = new double[ m*n ];

     // The context starts as zero, is filled by init through ref, and the same value must reach
     // solve, get and delete.
     IntPtr context = new IntPtr();

     unsafe
     {
     // Pinning at x[xOffset] makes the native side see only the n values from the offset, while
     // the delegates still get the whole array; for example, with n = 2 and xOffset = 3, the
     // native solver works on x[3] and x[4].
     fixed (double* pX = &x[xOffset],
           pEps = eps, pFx = fx, pJacx = jacx)
     {

    if ( NMathConfiguration.LogVerbose )
       NMathConfiguration.Log( "Native call: dtrnlsp_init" );

       int iresult  = dtrnlsp_init( ref context, ref n, ref m, pX, pEps, ref max_iterations,
           ref max_trial_step_iterations, ref initial_step_bound );

       // Init sits outside the try block, so a failed init throws without reaching delete.
       if ( iresult != successResult )
       {
         throw new Exception( String.Format("Error in dtrnlsp_init. Result = {0}.", iresult) );
       }

       try
       {
         int  iter = 0;

         while( true )
         {

           if ( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: dtrnlsp_solve" );

       if ( dtrnlsp_solve( ref context, pFx, pJacx, ref iter ) != successResult )
       {
         throw new Exception( "Error in dtrnlsp_solve" );
       }

           // Codes -1 through -6 end the loop; any code other than 1 or 2 simply calls solve again
           // without touching the buffers.
           if ( iter == -1 || iter == -2 ||iter == -3 || iter == -4 || iter == -5 || iter == -6 ) break;

           // Code 1 asks for residuals at the current x; the delegate must return at least m
           // values or Array.Copy throws.
           if ( iter == 1 )
             Array.Copy( objective_function(x), fx, fx.Length );
           else if ( iter == 2 )
           {
              // Code 2 asks for the Jacobian; a supplied delegate must return at least m*n values.
              if ( jacobian_function != null )
                 Array.Copy( jacobian_function(x), jacx, jacx.Length );
              else
              {
                 // xs holds a private copy of the offset slice, because ComputeJacobian works on
                 // an array starting at index 0.
                 double[] xs = new double[ n ];
                 Array.Copy( x, xOffset, xs, 0, n );
                 // The adapter writes each point requested by ComputeJacobian back into the offset
                 // slice and evaluates the full array, so the objective sees the same layout as
                 // for code 1 requests.
                 ComputeJacobian( n, m, delegate( double[] v ) { Array.Copy( v, 0, x, xOffset, n ); return objective_function( x ); }, xs, ref jacx, eps[0] );
                 // Copies xs back into the slice, replacing whatever point the adapter last wrote
                 // there.
                 Array.Copy( xs, 0, x, xOffset, n );
              }
       }
         }

         if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dtrnlsp_get" );

         // Copies the run statistics from the context into the caller's ref parameters; this must
         // happen before delete releases the context.
         if ( dtrnlsp_get( ref context, ref num_iterations, ref stop_criterion,
               ref initial_residual, ref final_residual ) != successResult )
         {
          throw new Exception( "Error in dtrnlsp_get" );
       }

    }
    finally
    {
        if ( NMathConfiguration.LogVerbose )
           NMathConfiguration.Log( "Native call: dtrnlsp_delete" );

        // Runs in finally so the context is released even when solve, get or a user delegate
        // throws.
        if ( dtrnlsp_delete( ref context ) != successResult )
        {
         throw new Exception( "Error in dtrnlsp_delete" );
      }
       }
      }
     }
   }

   /// <summary>
   /// Works like Solve but keeps x within lower_bounds and upper_bounds, which are pinned and
   /// handed to init; here x has no offset and is pinned from index 0.
   /// </summary>
   public void SolveWithBoundaryContraints( int n, int m, TrustRegionFunction objective_function,
         double[] x, double[] lower_bounds, double[] upper_bounds,
         TrustRegionFunction jacobian_function, double[] eps,
         int max_iterations, int max_trial_step_iterations, double initial_step_bound,
         ref int num_iterations, ref int stop_criterion, ref double initial_residual,
         ref double final_residual )
   {
     double[] fx = new double[ m ];
     double[] jacx = new double[ m*n ];

     IntPtr context = new IntPtr();

     unsafe
     {
      fixed (double* pX = x, pLB = lower_bounds,
                    pUB = upper_bounds, pEps = eps, pFx = fx, pJacx = jacx)
      {

    if ( NMathConfiguration.LogVerbose )
       NMathConfiguration.Log( "Native call: dtrnlspbc_init" );

       if ( dtrnlspbc_init( ref context, ref n, ref m, pX, pLB, pUB,
          pEps, ref max_iterations, ref max_trial_step_iterations,
          ref initial_step_bound ) != successResult )
       {
         throw new Exception("Error in dtrnlspbc_init");
       }

       try
       {
         int  iter = 0;

         while( true )
         {

           if ( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: dtrnlspbc_solve" );

           if ( dtrnlspbc_solve( ref context, pFx, pJacx, ref iter ) != successResult )
        {
         throw new Exception( "Error in dtrnlspbc_solve" );
        }

           // Same termination codes as in Solve; other codes fall through to the request handling
           // below.
           if ( iter == -1 || iter == -2 ||iter == -3 || iter == -4 || iter == -5 || iter == -6 )
              break;

           if ( iter == 1 )
             Array.Copy( objective_function( x ), fx, fx.Length );
           else if ( iter == 2 )
           {
              if ( jacobian_function != null )
                 Array.Copy( jacobian_function(x), jacx, jacx.Length );
              else
                 ComputeJacobian( n, m, objective_function, x, ref jacx, eps[0] );
           }
         }

         if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dtrnlspbc_get" );

         if ( dtrnlspbc_get( ref context, ref num_iterations,
               ref stop_criterion, ref initial_residual, ref final_residual ) != successResult )
       {
         throw new Exception( "Error in dtrnlspbc_get" );
       }
      }
      finally
      {
        if ( NMathConfiguration.LogVerbose )
           NMathConfiguration.Log( "Native call: dtrnlspbc_delete" );
        // Frees the bounded-solver context whether or not the loop completed.
        if ( dtrnlspbc_delete( ref context ) != successResult )
        {
         throw new Exception( "Error in dtrnlspbc_delete" );
      }
       }
      }
    }
   }

   /// <summary>
   /// Estimates the m-by-n Jacobian of objective_function at x by finite differences. The native
   /// routine requests evaluations at points it sets in x, and the result is written into jacx
   /// through its pinned pointer rather than by replacing the array.
   /// </summary>
   public void ComputeJacobian( int n, int m, TrustRegionFunction objective_function,
         double[] x, ref double[] jacx, double tolerance )
   {
     IntPtr context = new IntPtr();
     double[] fx1 = new double[ m ];
     double[] fx2 = new double[ m ];

     unsafe
     {
      // x is pinned here as well; when called from SolveWithBoundaryContraints it is already
      // pinned, and nested fixed statements on the same array are allowed.
      fixed (double* pX = x, pJacx = jacx, pFx1 = fx1, pFx2 = fx2)
      {

    if ( NMathConfiguration.LogVerbose )
       NMathConfiguration.Log( "Native call: djacobi_init" );

    // The tolerance passed here is eps[0] when called from either solver.
    int iresult = djacobi_init( ref context, ref n, ref m, pX, pJacx, ref tolerance );

    if ( iresult != successResult )
    {
          throw new Exception( String.Format("Error: {0}, in djacobi_init", iresult ) );
    }

       try
       {
     int  iter = 0;

         while( true )
         {
       if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: djacobi_solve" );

           // fx1 and fx2 are passed on every call, so the values stored on the previous request
           // are what the native side reads next.
           if ( djacobi_solve( ref context, pFx1, pFx2, ref iter ) != successResult )
           {
               throw new Exception( "Error in djacobi_solve" );
           }

           // Code 1 fills fx1 and code 2 fills fx2, each with at least m values; code 0 means the
           // Jacobian is complete, and any other code calls solve again.
           if ( iter == 1 )
             Array.Copy( objective_function(x), fx1, fx1.Length );
           else if ( iter == 2 )
             Array.Copy( objective_function(x), fx2, fx2.Length );
           else if ( iter == 0 )
             break;

      }
    }
       finally
       {
         if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: djacobi_delete" );

         // Releases the Jacobian context on both normal completion and exceptions.
         if ( djacobi_delete( ref context ) != successResult )
       {
         throw new Exception( "Error in djacobi_delete" );
      }
       }
      }
     }
   }
    #endregion

    #region Native functions

   /// <summary>
   /// Every native entry takes the context by ref, so that init can store the handle and later
   /// calls can reuse it, and takes its scalars by reference using the Cdecl convention.
   /// </summary>
   [DllImport("nmath_native_x64.dll", EntryPoint = "dtrnlsp_init_", CallingConvention = CallingConvention.Cdecl)]
   private unsafe static extern int dtrnlsp_init( ref  IntPtr context, ref int n,   ref int m,
                       double *x, double *eps, ref int max_iterations,
         ref int max_trial_step_iterations, ref double initial_step_bound );

   /// <summary>
   /// Every native status is compared with this value, and any other value raises an exception.
   /// </summary>
   static int successResult = 1501 ; //status::success

   [DllImport("nmath_native_x64.dll", EntryPoint = "dtrnlsp_check_", CallingConvention = CallingConvention.Cdecl)]
   private unsafe static extern int dtrnlsp_check( ref IntPtr context, ref int n,   ref int m,
                       double *x, double *fx, double *eps, int *result );

   [DllImport("nmath_native_x64.dll", EntryPoint = "dtrnlsp_solve_", CallingConvention = CallingConvention.Cdecl)]
   private unsafe static extern int dtrnlsp_solve( ref  IntPtr context, double *fx, double *jacx,
                     ref int iter);

   [DllImport("nmath_native_x64.dll", EntryPoint = "dtrnlsp_get_", CallingConvention = CallingConvention.Cdecl)]
   private static extern int dtrnlsp_get( ref  IntPtr context, ref int num_iterations,
                    ref int stop_criterion, ref double initial_residual,
                    ref double final_residual);

   [DllImport("nmath_native_x64.dll", EntryPoint = "dtrnlsp_delete_", CallingConvention = CallingConvention.Cdecl)]
   private static extern int dtrnlsp_delete( ref  IntPtr context );


   [DllImport("nmath_native_x64.dll", EntryPoint = "dtrnlspbc_init_", CallingConvention = CallingConvention.Cdecl)]
   private unsafe static extern int dtrnlspbc_init( ref  IntPtr context, ref int n,   ref int m,
                       double *x, double *lower_bounds, double *upper_bounds, double *eps,
                       ref int max_iterations,
         ref int max_trial_step_iterations, ref double initial_step_bound );

   [DllImport("nmath_native_x64.dll", EntryPoint = "dtrnlspbc_check_", CallingConvention = CallingConvention.Cdecl)]
   private unsafe static extern int dtrnlspbc_check( ref IntPtr context, ref int n,   ref int m,
                       double *x, double *fx, double *lower_bounds, double *upper_bounds,
                       double *eps, int *result );

   [DllImport("nmath_native_x64.dll", EntryPoint = "dtrnlspbc_solve_", CallingConvention = CallingConvention.Cdecl)]
   private unsafe static extern int dtrnlspbc_solve( ref  IntPtr context, double *fx, double *jacx,
                     ref int iter);

   [DllImport("nmath_native_x64.dll", EntryPoint = "dtrnlspbc_get_", CallingConvention = CallingConvention.Cdecl)]
   private static extern int dtrnlspbc_get( ref  IntPtr context, ref int num_iterations,
                    ref int stop_criterion, ref double initial_residual,
                    ref double final_residual);

   [DllImport("nmath_native_x64.dll", EntryPoint = "dtrnlspbc_delete_", CallingConvention = CallingConvention.Cdecl)]
   private static extern int dtrnlspbc_delete( ref  IntPtr context );

   /// <summary>
   /// Starts a finite-difference session writing into jacx, with the step governed by tolerance.
   /// </summary>
   [DllImport("nmath_native_x64.dll", EntryPoint = "djacobi_init_", CallingConvention = CallingConvention.Cdecl)]
   private unsafe static extern int djacobi_init( ref IntPtr context,  ref int n, ref int m,
                       double *x, double *jacx,  ref double tolerance );

   [DllImport("nmath_native_x64.dll", EntryPoint = "djacobi_solve_", CallingConvention = CallingConvention.Cdecl)]
   private unsafe static extern int djacobi_solve( ref  IntPtr context, double *y1, double *y2,
                    ref int iter );

   [DllImport("nmath_native_x64.dll", EntryPoint = "djacobi_delete_", CallingConvention = CallingConvention.Cdecl)]
   private static extern int djacobi_delete( ref  IntPtr context );

    #endregion
}
}
