/*
 * Exposes special functions (Airy, zeta, polylogarithm, factorial, the gamma and beta families,
 * Bessel, hypergeometric, elliptic and exponential-integral functions) by forwarding each call to
 * a native library through P/Invoke with the cdecl convention. Each public method follows the same
 * path: if NMathConfiguration.LogVerbose is set it logs the native entry name, then it calls the
 * matching extern and returns that result. A few methods change inputs or outputs along the way:
 * GammaLog, Digamma and Beta return NaN for zero or negative integers without calling native code,
 * Zeta adds one, Ellpk and Ellpe pass 1 - m, and BetaIncomplete reorders its arguments. The class
 * has no fields, so calls share only the static logging configuration.
 */
using System;
using System.Runtime.InteropServices;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// Provides access to the special functions native methods.
    /// </summary>
    public sealed class SpecialFunctionsKernel : ISpecialFunctions
    {
        #region Airy

        /// <summary>native code wrapper for Airy</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"airy",
            CallingConvention = CallingConvention.Cdecl)]
        internal extern static unsafe int Airy2(double x, 
				            double *ai, double *aip,
				            double *bi, double *bip);
        ///<summary>Wrapper method for Airy</summary>
        public unsafe int Airy(double x, out double ai, out double aip, out double bi, out double bip)
        {
            // The logged text is the native entry point name, not the public method name. This
            // lets a verbose log be matched against the exports of the native library.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: airy");

            // The out parameters are managed references, so they are pinned here. The native
            // routine can then write its four results straight into the caller's variables. The
            // pin lasts only for this block, and the block spans the whole native call.
            fixed(double *aiPtr = &ai, aipPtr = &aip,
                          biPtr = &bi, bipPtr = &bip) 
            {

                // The native int return is passed back unchanged. No managed code reads it or
                // checks it, so the caller must interpret the status alongside the four outputs.
                return Airy2(x, aiPtr, aipPtr, biPtr, bipPtr);
            }
        }
        #endregion Airy
        #region Zeta

        /// <summary>native code wrapper for Zeta</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"zetac",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double Zetac(double x);
        ///<summary>Wrapper method for Zeta</summary>
        public double Zeta(double x)
        {
            // The log line names the native entry "zetac" even though the public method is Zeta.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: zetac");

            // The native result is shifted up by one before it is returned. For example, a native
            // value of 0.5 becomes 1.5. Removing the "+ 1" would change every Zeta result by
            // exactly one.
            return Zetac(x) + 1;
        }
        #endregion Zeta
        #region Polylog

        /// <summary>native code wrapper for Polylog</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"polylog",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativePolylog(int n, double x);
        ///<summary>Wrapper method for Polylog</summary>
        public double Polylog(int n, double x)
        {
            // The argument names and order match the native signature exactly, so no adaptation is
            // needed before the call.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: polylog");

            // The integer order n and the argument x are forwarded as given. Any domain check on n
            // or x happens only inside the native code.
            return NativePolylog(n, x);
        }
        #endregion Polylog
        #region Factorial

        /// <summary>native code wrapper for Factorial</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"fac",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double Fac(int n);
        ///<summary>Wrapper method for Factorial</summary>
        public double Factorial(int n)
        {
            // Factorial logs "fac", the name of its native export.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: fac");

            // The int argument goes straight to native code, and the native result comes back as a
            // double. No managed check rejects a negative n, so such input reaches the native
            // routine.
            return Fac(n);
        }
        #endregion Factorial
        #region Gamma

        /// <summary>native code wrapper for Gamma</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"gamma",
            CallingConvention = CallingConvention.Cdecl)]
        internal extern static double NativeGamma(double x);
        ///<summary>Wrapper method for Gamma</summary>
        public double Gamma(double x)
        {
            // This wrapper does no managed pole check, unlike GammaLog and Digamma. Every x,
            // including zero and negative integers, reaches the native gamma routine.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: gamma");

            // The result of the native gamma routine is returned unchanged.
            return NativeGamma(x);
        }
        #endregion

        #region GammaLog

        /// <summary>native code wrapper for GammaLog</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"lgam",
            CallingConvention = CallingConvention.Cdecl)]
        internal extern static double Lgam(double x);
        ///<summary>Wrapper method for GammaLog</summary>
        public double GammaLog(double x) 
        { 
            // This guard returns NaN for zero and negative integers. For example, x = -3 or x = 0
            // gives NaN, while x = -2.5 falls through to native code. Negative infinity also
            // returns NaN, because Math.Floor leaves it unchanged. A NaN input fails the "<= 0"
            // test and is passed on.
            if(x <= 0 && x == Math.Floor(x))
                return Double.NaN;

            // Logging comes after the guard, so inputs rejected as NaN never produce a "Native
            // call" log line.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: lgam");

            // Only arguments that are not zero or negative integers get here.
            return Lgam(x);
        }
        #endregion

        #region GammaReciprocal

        /// <summary>native code wrapper for GammaReciprocal</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"rgamma",
            CallingConvention = CallingConvention.Cdecl)]
        internal extern static double Rgamma(double x);
        ///<summary>Wrapper method for GammaReciprocal</summary>
        public double GammaReciprocal(double x) 
        { 
            // GammaReciprocal has no pole guard. Every input, including zero and negative
            // integers, goes to the native routine, which decides the result.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: rgamma");

            // The native result is returned exactly as produced.
            return Rgamma(x);
        }
        #endregion

        #region GammaIncomplete

        /// <summary>native code wrapper for GammaIncomplete</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"igam",
            CallingConvention = CallingConvention.Cdecl)]
        internal extern static double Igam(double a, double x);
        ///<summary>Wrapper method for GammaIncomplete</summary>
        public double GammaIncomplete(double a, double x)
        {
            // The two parameters keep the same order, a then x, in the managed and native
            // signatures.
            if(NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: igam");

            // No range check is done on a or x in managed code.
            return Igam(a, x);
        }
        #endregion GammaIncomplete

        #region GammaIncompleteComplemented

        /// <summary>native code wrapper for GammaIncompleteComplemented</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"igamc",
            CallingConvention = CallingConvention.Cdecl)]
        internal extern static double Igamc(double a, double x);
        ///<summary>Wrapper method for GammaIncompleteComplemented</summary>
        public double GammaIncompleteComplemented(double a, double x)
        {
            // This follows the same pattern as GammaIncomplete, but calls the complemented native
            // entry "igamc".
            if(NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: igamc");

            // The arguments are forwarded in the order a, x.
            return Igamc(a, x);
        }
        #endregion GammaIncompleteComplemented

        #region GammaInverseIncompleteComplemented

        /// <summary>native code wrapper for GammaInverseIncompleteComplemented</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"igami",
            CallingConvention = CallingConvention.Cdecl)]
        internal extern static double Igami(double a, double p);
        ///<summary>Wrapper method for GammaInverseIncompleteComplemented</summary>
        public double GammaInverseIncompleteComplemented(double a, double p)
        {
            // The second argument is named p, not x. It is forwarded to the native routine in that
            // same position.
            if(NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: igami");

            // The native result is returned without any managed check.
            return Igami(a, p);
        }
        #endregion GammaInverseIncompleteComplemented
        #region Digamma

        /// <summary>native code wrapper for Digamma</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"psi",
            CallingConvention = CallingConvention.Cdecl)]
        internal extern static double Psi(double x);
        ///<summary>Wrapper method for Digamma</summary>
        public double Digamma(double x) 
        { 
            // This is the same guard as GammaLog: zero and negative integers return NaN before
            // native code runs. For example, x = -1 gives NaN, while x = -0.5 is passed on.
            if(x <= 0 && x == Math.Floor(x))
                return Double.NaN;

            // Inputs caught by the guard above are not logged.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: psi");

            // Only inputs that are not zero or negative integers reach the native routine.
            return Psi(x);
        }
        #endregion
        #region Beta

        /// <summary>native code wrapper for Beta</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"beta",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeBeta(double a, double b);
        ///<summary>Wrapper method for Beta</summary>
        public double Beta(double a, double b) 
        {
            // Each parameter is checked on its own, and the method returns NaN if either is zero
            // or a negative integer. For example, Beta(-2, 3.5) returns NaN without a native call.
            if(a <= 0 && a == Math.Floor(a))
                return Double.NaN;
            // This second check covers b the same way. Beta(1.5, 0) also returns NaN.
            if(b <= 0 && b == Math.Floor(b))
                return Double.NaN;

            // Logging happens only after both guards have passed.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: beta");

            // Both arguments are forwarded in the same order.
            return NativeBeta(a, b);
        }
        #endregion
        #region BetaIncomplete

        /// <summary>native code wrapper for BetaIncomplete</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"incbet",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double Incbet(double a, double b, double x);
        ///<summary>Wrapper method for BetaIncomplete</summary>
        public double BetaIncomplete(double x, double a, double b) 
        {
            // The public method takes x first, but the native entry expects x last.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: incbet");

            // The arguments are reordered here from (x, a, b) to the native (a, b, x). For
            // example, BetaIncomplete(0.3, 2, 5) calls Incbet(2, 5, 0.3). Swapping them back would
            // silently give wrong results.
            return Incbet(a, b, x);
        }
        #endregion
        #region BesselJ0

        /// <summary>native code wrapper for BesselJ0</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"j0",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeJ0(double x);
        ///<summary>Wrapper method for BesselJ0</summary>
        public double J0(double x)
        {
            // The J0, J1 and Jn wrappers follow the same log-then-forward pattern.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: j0");

            // The native result is returned unchanged.
            return NativeJ0(x);
        }
        #endregion
        #region BesselJ1

        /// <summary>native code wrapper for BesselJ1</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"j1",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeJ1(double x);
        ///<summary>Wrapper method for BesselJ1</summary>
        public double J1(double x)
        {
            // The log entry names "j1".
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: j1");

            // No managed check is made on x.
            return NativeJ1(x);
        }
        #endregion
        #region BesselJN

        /// <summary>native code wrapper for BesselJN</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"jn",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeJn(int n, double x);
        ///<summary>Wrapper method for BesselJN</summary>
        public double Jn(int n, double x)
        {
            // Jn takes an integer order. Jv below takes a double order and calls a separate native
            // entry.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: jn");

            // The order n and the argument x are forwarded in that sequence.
            return NativeJn(n, x);
        }
        #endregion
        #region BesselJv

        /// <summary>native code wrapper for BesselJv</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"jv",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeJv(double n, double x);
        ///<summary>Wrapper method for BesselJv</summary>
        public double Jv(double n, double x)
        {
            // The order is a double here, so a non-integer order such as 0.5 is accepted and
            // passed on as-is.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: jv");

            // The native result is returned unchanged.
            return NativeJv(n, x);
        }
        #endregion

        #region BesselI0

        /// <summary>native code wrapper for BesselI0</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"i0",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeI0(double x);
        ///<summary>Wrapper method for BesselI0</summary>
        public double I0(double x)
        {
            // I0 and I1 use the same logging pattern as the J wrappers.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: i0");

            // No managed check is made on x before the call.
            return NativeI0(x);
        }
        #endregion
        #region BesselI1

        /// <summary>native code wrapper for BesselI1</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"i1",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeI1(double x);
        ///<summary>Wrapper method for BesselI1</summary>
        public double I1(double x)
        {
            // The log entry names "i1".
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: i1");

            // The native result is returned unchanged.
            return NativeI1(x);
        }
        #endregion
        #region BesselIv

        /// <summary>native code wrapper for BesselIv</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"iv",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeIv(double v, double x);
        ///<summary>Wrapper method for BesselIv</summary>
        public double Iv(double n, double x)
        {
            // The public parameter is named n but the native one is v. Both are double orders,
            // forwarded in the first position.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: iv");

            // The order and the argument are passed through in the same sequence.
            return NativeIv(n, x);
        }
        #endregion

        #region BesselK0

        /// <summary>native code wrapper for BesselK0</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"k0",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeK0(double x);
        ///<summary>Wrapper method for BesselK0</summary>
        public double K0(double x)
        {
            // K0, K1 and Kn follow the same pattern.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: k0");

            // The native result is returned; no managed guard is applied to x.
            return NativeK0(x);
        }
        #endregion
        #region BesselK1

        /// <summary>native code wrapper for BesselK1</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"k1",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeK1(double x);
        ///<summary>Wrapper method for BesselK1</summary>
        public double K1(double x)
        {
            // The log entry names "k1".
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: k1");

            // The native result is returned unchanged.
            return NativeK1(x);
        }
        #endregion
        #region BesselKN

        /// <summary>native code wrapper for BesselKN</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"kn",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeKn(int n, double x);
        ///<summary>Wrapper method for BesselKN</summary>
        public double Kn(int n, double x)
        {
            // Kn takes an integer order, like Jn and Yn.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: kn");

            // The order n comes first, then x.
            return NativeKn(n, x);
        }
        #endregion

        #region BesselYn

        /// <summary>native code wrapper for BesselYN</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"yn",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeYn(int n, double x);
        ///<summary>Wrapper method for BesselYN</summary>
        public double Yn(int n, double x)
        {
            // Yn takes an integer order. Yv below takes a double order.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: yn");

            // The arguments are forwarded unchanged.
            return NativeYn(n, x);
        }
        #endregion

        #region BesselY0

        /// <summary>native code wrapper for BesselY0</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"y0",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeY0(double x);
        ///<summary>Wrapper method for BesselY0</summary>
        public double Y0(double x)
        {
            // The log entry names "y0".
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: y0");

            // No managed check is made on x.
            return NativeY0(x);
        }
        #endregion
        #region BesselY1

        /// <summary>native code wrapper for BesselY1</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"y1",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeY1(double x);
        ///<summary>Wrapper method for BesselY1</summary>
        public double Y1(double x)
        {
            // The log entry names "y1".
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: y1");

            // The native result is returned unchanged.
            return NativeY1(x);
        }
        #endregion
        #region BesselYv

        /// <summary>native code wrapper for BesselYv</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"yv",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeYv(double v, double x);
        ///<summary>Wrapper method for BesselYv</summary>
        public double Yv(double v, double x)
        {
            // The order v is a double and goes to the native "yv" entry.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: yv");

            // The order and the argument are forwarded in the same sequence.
            return NativeYv(v, x);
        }
        #endregion

        #region Hyperg

        /// <summary>native code wrapper for Hyperg</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"hyperg",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeHyperg(double a, double b, double x);
        ///<summary>Wrapper method for Hyperg</summary>
        public double Hyperg(double a, double b, double x)
        {
            // Hyperg takes three parameters. Hyp2f1 below takes four and calls a separate native
            // entry.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: hyperg");

            // a, b and x keep their order across the call.
            return NativeHyperg(a, b, x);
        }
        #endregion
        #region Hyp2f1

        /// <summary>native code wrapper for Hyp2f1</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"hyp2f1",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeHyp2f1(double a, double b, double c, double x);
        ///<summary>Wrapper method for Hyp2f1</summary>
        public double Hyp2f1(double a, double b, double c, double x)
        {
            // The log entry names "hyp2f1".
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: hyp2f1");

            // All four arguments are forwarded in the same order, with no managed range check.
            return NativeHyp2f1(a, b, c, x);
        }
        #endregion
        #region Onef2

        /// <summary>native code wrapper for Onef2</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"onef2",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static unsafe double Onef2(double a,
                   double b, double c, double x,
				   double *err);
        #endregion
        #region Threef0

        /// <summary>native code wrapper for Threef0</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"threef0",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static unsafe double Threef0(double a,
                   double b, double c, double x,
				   double *err);
        #endregion
        #region Ellpk

        /// <summary>native code wrapper for Ellpk</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"ellpk",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeEllpk(double x);
        ///<summary>Wrapper method for Ellpk</summary>
        public double Ellpk(double m)
        {
            // Ellpk and Ellpe log before the parameter is transformed.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: ellpk");

            // The native routine receives 1 - m, not m. For example, Ellpk(0.25) calls the native
            // routine with 0.75, and Ellpk(1) calls it with 0. Ellik and Ellie pass m unchanged,
            // so this complement is specific to the complete-integral wrappers.
            return NativeEllpk(1.0 - m);
        }
        #endregion
        #region Ellpe

        /// <summary>native code wrapper for Ellpe</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"ellpe",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeEllpe(double x);
        ///<summary>Wrapper method for Ellpe</summary>
        public double Ellpe(double m)
        {
            // The log entry names "ellpe".
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: ellpe");

            // The complement is applied the same way as in Ellpk: Ellpe(0.1) sends 0.9 to native
            // code.
            return NativeEllpe(1.0 - m);
        }
        #endregion
        #region Ellik

        /// <summary>native code wrapper for Ellik</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"ellik",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeEllik(double phi, double x);
        ///<summary>Wrapper method for Ellik</summary>
        public double Ellik(double phi, double m)
        {
            // Ellik takes an angle and a parameter. Unlike Ellpk, it does not complement m.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: ellik");

            // phi and m go to the native routine exactly as given.
            return NativeEllik(phi, m);
        }
        #endregion
        #region Ellie

        /// <summary>native code wrapper for Ellie</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"ellie",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeEllie(double phi, double x);
        ///<summary>Wrapper method for Ellie</summary>
        public double Ellie(double phi, double m)
        {
            // The log entry names "ellie".
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: ellie");

            // As with Ellik, m is passed through with no 1 - m transform.
            return NativeEllie(phi, m);
        }
        #endregion
        #region Ellpj

        /// <summary>native code wrapper for Ellpj</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"ellpj",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static unsafe double NativeEllpj(double x, 
							double m, double *sn,
							double *cn, double *dn,
							double *phi);
        ///<summary>Wrapper method for Ellpj</summary>
        public unsafe double Ellpj(double x, double m, out double sn, out double cn, out double dn,
            out double phi)
        {
            // Ellpj returns a double and also fills four out values through pointers.
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: ellpj");

            // The four out targets are pinned together for the duration of the native call. This
            // lets the native code write sn, cn, dn and phi directly into the caller's variables.
            fixed (double* snPtr = &sn,
                           cnPtr = &cn,
                           dnPtr = &dn,
                           phiPtr = &phi)
            {
                // x and m come first, then the four output pointers in the native order sn, cn,
                // dn, phi. The native double return value is passed back unchanged.
                return NativeEllpj(x, m, snPtr, 
                                                      cnPtr,
                                                      dnPtr, 
                                                      phiPtr);
            }
        }
        #endregion

        #region Ei

        /// <summary>native code wrapper for Ei</summary>
        [DllImport(@"nmath_sf_x64.dll",
            EntryPoint = @"ei",
            CallingConvention = CallingConvention.Cdecl)]
        private extern static double NativeEi(double x);
        ///<summary>Wrapper method for Ei</summary>
        public double Ei(double x) 
        { 
            // The log entry names "ei".
            if (NMathConfiguration.LogVerbose)
                NMathConfiguration.Log(@"Native call: ei");

            // The native result is returned unchanged, with no managed check on x.
            return NativeEi(x);
        }
        #endregion
    }
}
