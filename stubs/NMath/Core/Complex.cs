// Stand-in for the NMath core complex numbers (CenterSpace.NMath.Core): blittable [Real, Imag]
// pairs handed to native BLAS/LAPACK by pointer, with the arithmetic the kernel uses.
using System.Runtime.InteropServices;

namespace CenterSpace.NMath.Core
{
  [StructLayout( LayoutKind.Sequential )]
  public struct DoubleComplex
  {
    public double Real;
    public double Imag;

    public DoubleComplex( double real, double imag )
    {
      Real = real;
      Imag = imag;
    }

    public static implicit operator DoubleComplex( double x )
    {
      return new DoubleComplex( x, 0 );
    }

    public static implicit operator DoubleComplex( FloatComplex x )
    {
      return new DoubleComplex( x.Real, x.Imag );
    }

    public static DoubleComplex operator +( DoubleComplex a, DoubleComplex b )
    {
      return new DoubleComplex( a.Real + b.Real, a.Imag + b.Imag );
    }

    public static DoubleComplex operator -( DoubleComplex a, DoubleComplex b )
    {
      return new DoubleComplex( a.Real - b.Real, a.Imag - b.Imag );
    }

    public static DoubleComplex operator *( DoubleComplex a, DoubleComplex b )
    {
      return new DoubleComplex( a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real );
    }

    public static DoubleComplex operator /( DoubleComplex a, DoubleComplex b )
    {
      double d = b.Real * b.Real + b.Imag * b.Imag;
      return new DoubleComplex( ( a.Real * b.Real + a.Imag * b.Imag ) / d, ( a.Imag * b.Real - a.Real * b.Imag ) / d );
    }
  }

  /// <summary>
  /// Only multiplication is defined on FloatComplex here; the library type also adds, subtracts and
  /// divides.
  /// </summary>
  [StructLayout( LayoutKind.Sequential )]
  public struct FloatComplex
  {
    public float Real;
    public float Imag;

    public FloatComplex( float real, float imag )
    {
      Real = real;
      Imag = imag;
    }

    public FloatComplex( double real, double imag )
    {
      Real = (float)real;
      Imag = (float)imag;
    }

    public static implicit operator FloatComplex( float x )
    {
      return new FloatComplex( x, 0f );
    }

    public static FloatComplex operator *( FloatComplex a, FloatComplex b )
    {
      return new FloatComplex( a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real );
    }
  }
}
