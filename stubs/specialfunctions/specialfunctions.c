/* Stand-in for nmath_sf_x64.dll, the native special-functions library that 002's
   SpecialFunctionsKernel calls, which no registry serves. It exports each name the kernel imports
   and calls, with the arguments and return value of its declaration and the value its wrapper
   documents, and hands on to GSL (Debian libgsl27). GSL's error handler is turned off, so a
   domain error comes back as GSL's NaN (or a nonzero status) instead of aborting the program.
   Built as libnmath_sf.so by NMath/NMath.csproj; NMath.dll.config maps
   nmath_sf_x64.dll to it. */
#include <math.h>
#include <gsl/gsl_errno.h>
#include <gsl/gsl_math.h>
#include <gsl/gsl_sf.h>
#include <gsl/gsl_cdf.h>

#define PREC GSL_PREC_DOUBLE

__attribute__((constructor)) static void error_handler_off(void)
{
    gsl_set_error_handler_off();
}

/* Ai, Ai', Bi, Bi' at x; returns 0, or the first nonzero GSL status (Bi overflows past x ~ 104). */
int airy(double x, double *ai, double *aip, double *bi, double *bip)
{
    gsl_sf_result r[4];
    int s[4] = { gsl_sf_airy_Ai_e(x, PREC, &r[0]), gsl_sf_airy_Ai_deriv_e(x, PREC, &r[1]),
                 gsl_sf_airy_Bi_e(x, PREC, &r[2]), gsl_sf_airy_Bi_deriv_e(x, PREC, &r[3]) };

    *ai = r[0].val; *aip = r[1].val; *bi = r[2].val; *bip = r[3].val;
    return s[0] ? s[0] : s[1] ? s[1] : s[2] ? s[2] : s[3];
}

/* zeta(x) - 1 (the wrapper adds the 1). */
double zetac(double x) { return gsl_sf_zetam1(x); }

/* Li_n(x): n = -1, 0, 1 in closed form, n = 2 GSL's dilogarithm; for n >= 3 and -1 <= x <= 1
   (NaN elsewhere, and for n < -1) the sum of x^k / k^n for 0 <= x <= 1/2, the expansion in
   mu = log x for 1/2 < x < 1, Li_n(x) = sum over k != n-1 of zeta(n-k) mu^k / k!
   + mu^(n-1) / (n-1)! (H(n-1) - log(-mu)), zeta(n) at 1, and for x < 0 the duplication
   Li_n(x) = 2^(1-n) Li_n(x^2) - Li_n(-x). */
double polylog(int n, double x)
{
    double sum = 0, term, t, mu;
    int k;

    switch (n) {
    case -1: return x / ((1 - x) * (1 - x));
    case 0: return x / (1 - x);
    case 1: return -gsl_sf_log_1plusx(-x);
    case 2: return gsl_sf_dilog(x);
    }
    if (n < -1 || x < -1 || x > 1)
        return GSL_NAN;
    if (x < 0)
        return ldexp(polylog(n, x * x), 1 - n) - polylog(n, -x);
    if (x <= 0.5) {
        for (k = 1, term = x; ; k++, term *= x) {
            sum += t = term / pow(k, n);
            if (t <= 1e-17 * sum)
                return sum;
        }
    }
    if (x == 1)
        return gsl_sf_zeta_int(n);
    mu = log(x);
    for (k = 0, term = 1; k < 60; k++, term *= mu / k)
        sum += term * (k == n - 1 ? gsl_sf_psi_int(n) + M_EULER - log(-mu) : gsl_sf_zeta_int(n - k));
    return sum;
}

double fac(int n) { return n < 0 ? GSL_NAN : gsl_sf_fact(n); }
double gamma(double x) { return gsl_sf_gamma(x); }
double lgam(double x) { return gsl_sf_lngamma(x); }
double rgamma(double x) { return gsl_sf_gammainv(x); }
double igam(double a, double x) { return gsl_sf_gamma_inc_P(a, x); }
double igamc(double a, double x) { return gsl_sf_gamma_inc_Q(a, x); }
/* The x at which igamc(a, x) = p. */
double igami(double a, double p) { return gsl_cdf_gamma_Qinv(p, a, 1); }
double psi(double x) { return gsl_sf_psi(x); }
double beta(double a, double b) { return gsl_sf_beta(a, b); }
double incbet(double a, double b, double x) { return gsl_sf_beta_inc(a, b, x); }

/* Bessel functions. GSL's real orders must be >= 0: an integral order goes to GSL's integer-order
   function (which takes negative orders and x), a negative one comes from the reflections
   J_-v = cos(v pi) J_v - sin(v pi) Y_v, Y_-v = sin(v pi) J_v + cos(v pi) Y_v,
   I_-v = I_v + 2/pi sin(v pi) K_v. */
#define INTEGRAL(v) ((v) == floor(v) && fabs(v) < 1e6)

double j0(double x) { return gsl_sf_bessel_J0(x); }
double j1(double x) { return gsl_sf_bessel_J1(x); }
double jn(int n, double x) { return gsl_sf_bessel_Jn(n, x); }
double y0(double x) { return gsl_sf_bessel_Y0(x); }
double y1(double x) { return gsl_sf_bessel_Y1(x); }
double yn(int n, double x) { return gsl_sf_bessel_Yn(n, x); }
double i0(double x) { return gsl_sf_bessel_I0(x); }
double i1(double x) { return gsl_sf_bessel_I1(x); }
double k0(double x) { return gsl_sf_bessel_K0(x); }
double k1(double x) { return gsl_sf_bessel_K1(x); }
double kn(int n, double x) { return gsl_sf_bessel_Kn(n, x); }

double jv(double v, double x)
{
    if (INTEGRAL(v))
        return gsl_sf_bessel_Jn((int)v, x);
    if (v < 0)
        return cos(-v * M_PI) * gsl_sf_bessel_Jnu(-v, x) - sin(-v * M_PI) * gsl_sf_bessel_Ynu(-v, x);
    return gsl_sf_bessel_Jnu(v, x);
}

double yv(double v, double x)
{
    if (INTEGRAL(v))
        return gsl_sf_bessel_Yn((int)v, x);
    if (v < 0)
        return sin(-v * M_PI) * gsl_sf_bessel_Jnu(-v, x) + cos(-v * M_PI) * gsl_sf_bessel_Ynu(-v, x);
    return gsl_sf_bessel_Ynu(v, x);
}

double iv(double v, double x)
{
    if (INTEGRAL(v))
        return gsl_sf_bessel_In((int)v, x);
    if (v < 0)
        return gsl_sf_bessel_Inu(-v, x) + M_2_PI * sin(-v * M_PI) * gsl_sf_bessel_Knu(-v, x);
    return gsl_sf_bessel_Inu(v, x);
}

/* Confluent 1F1(a; b; x) and Gauss 2F1(a, b; c; x). GSL's 2F1 takes |x| < 1: x = 1 comes from
   Gauss's sum (finite when c - a - b > 0), x <= -1 from Pfaff's
   2F1(a, b; c; x) = (1 - x)^-a 2F1(a, c - b; c; x / (x - 1)). */
double hyperg(double a, double b, double x) { return gsl_sf_hyperg_1F1(a, b, x); }

double hyp2f1(double a, double b, double c, double x)
{
    if (x == 1)
        return c - a - b <= 0 ? GSL_POSINF
            : gsl_sf_gamma(c) * gsl_sf_gamma(c - a - b) * gsl_sf_gammainv(c - a) * gsl_sf_gammainv(c - b);
    if (x <= -1)
        return pow(1 - x, -a) * gsl_sf_hyperg_2F1(a, c - b, c, x / (x - 1));
    return gsl_sf_hyperg_2F1(a, b, c, x);
}

/* Elliptic integrals of parameter m (GSL's own functions take the modulus k = sqrt(m), so these
   use Carlson's forms, which take any m < 1): the complete K and E receive m1 = 1 - m; the
   incomplete F(phi | m) and E(phi | m) reduce phi to [-pi/2, pi/2] and add 2 K or 2 E per pi. */
double ellpk(double m1) { return m1 == 0 ? GSL_POSINF : gsl_sf_ellint_RF(0, m1, 1, PREC); }

double ellpe(double m1)
{
    return m1 == 0 ? 1 : gsl_sf_ellint_RF(0, m1, 1, PREC) - (1 - m1) / 3 * gsl_sf_ellint_RD(0, m1, 1, PREC);
}

double ellik(double phi, double m)
{
    double n = floor(phi / M_PI + 0.5), s = sin(phi - n * M_PI), c = cos(phi - n * M_PI);

    return s * gsl_sf_ellint_RF(c * c, 1 - m * s * s, 1, PREC) + (n != 0 ? 2 * n * ellpk(1 - m) : 0);
}

double ellie(double phi, double m)
{
    double n = floor(phi / M_PI + 0.5), s = sin(phi - n * M_PI), c = cos(phi - n * M_PI);

    return s * gsl_sf_ellint_RF(c * c, 1 - m * s * s, 1, PREC)
        - m / 3 * s * s * s * gsl_sf_ellint_RD(c * c, 1 - m * s * s, 1, PREC) + (n != 0 ? 2 * n * ellpe(1 - m) : 0);
}

/* Jacobi sn, cn, dn of u and parameter m (|m| <= 1), and the amplitude phi (sn = sin phi,
   cn = cos phi), taken on the branch nearest pi u / (2 K(m)); returns GSL's status. */
double ellpj(double u, double m, double *sn, double *cn, double *dn, double *phi)
{
    int status = gsl_sf_elljac_e(u, m, sn, cn, dn);
    double a = atan2(*sn, *cn), near = M_PI * u / (2 * ellpk(1 - m));

    *phi = a + 2 * M_PI * floor((near - a) / (2 * M_PI) + 0.5);
    return status;
}

double ei(double x) { return gsl_sf_expint_Ei(x); }
