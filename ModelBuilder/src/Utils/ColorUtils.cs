/*
 * Converts a wavelength value into a display colour: it picks red, green and blue levels from a
 * piecewise-linear spectrum table, scales them by an intensity factor that dims the ends of the
 * range, and turns each level into a 0–255 channel through factorAdjust.
 */
using System;
using System.Drawing;

namespace ModelBuilder.Utils
{
    /// <summary>
    /// Utility functions on Graphical Colors
    /// </summary>
    class ColorUtils
    {
        public static System.Drawing.Color getColorFromWaveLength(double Wavelength)
        {
            double gamma = 1.00;
            int intensityMax = 255;

            double factor;
            double Red, Green, Blue;

            // Branches are tested in order, so only the first matching range applies; anything
            // below 249 or above 780 falls to the final dim-red case.
            if ((Wavelength >= 249) && (Wavelength < 350))
            {
                Red = 1;
                Green = 0.5;
                Blue = 1;
            }
            else if ((Wavelength >=349) && (Wavelength < 440))
            {
                Red = -(Wavelength - 440) / (440 - 350);
                Green = 0.0;
                Blue = 1.0;
            }
            else if ((Wavelength >= 440) && (Wavelength < 490))
            {
                Red = 0.0;
                Green = (Wavelength - 440) / (490 - 440);
                Blue = 1.0;
            }
            else if ((Wavelength >= 490) && (Wavelength < 510))
            {
                Red = 0.0;
                Green = 1.0;
                Blue = -(Wavelength - 510) / (510 - 490);
            }
            else if ((Wavelength >= 510) && (Wavelength < 580))
            {
                Red = (Wavelength - 510) / (580 - 510);
                Green = 1.0;
                Blue = 0.0;
            }
            else if ((Wavelength >= 580) && (Wavelength < 645))
            {
                Red = 1.0;
                Green = -(Wavelength - 645) / (645 - 580);
                Blue = 0.0;
            }
            else if ((Wavelength >= 645) && (Wavelength <= 780))
            {
                Red = 1.0;
                Green = 0.0;
                Blue = 0.0;
            }
            else
            {
                Red = 0.25;
                Green = 0.0;
                Blue = 0.0;
            }
        
            // The factor ramps from 0.3 up to 1 across 289–420 and ramps down again from 701;
            // elsewhere it stays 1. For example, 300 gives 0.3 + 0.7 × 11/131 ≈ 0.36.
            if ((Wavelength >= 289) && (Wavelength < 420))
            {
                factor = 0.3 + (0.7 * (Wavelength-289) / (420 - 289));
            }
            else if ((Wavelength >= 420) && (Wavelength < 701))
            {
                factor = 1.0;
            }
            else if ((Wavelength >= 701) && (Wavelength <= 780))
            {
                factor = 0.3 + 0.7 * (780 - Wavelength) / (780 - 700);
            }
            else
            {
                factor = 1.00;
            }

            // Math.Min caps each channel at 255 before Color.FromArgb, which rejects values above
            // 255.
            int r = Math.Min(factorAdjust(Red, factor, intensityMax, gamma), 255);
            int g = Math.Min(factorAdjust(Green, factor, intensityMax, gamma), 255);
            int b = Math.Min(factorAdjust(Blue, factor, intensityMax, gamma), 255);

            return Color.FromArgb(r, g, b);
        }

        private static int factorAdjust(double Color, double Factor, int IntensityMax, double Gamma)
        {
            // A zero level returns 0 directly, so the power is taken only for non-zero levels.
            // With gamma 1 the result is round(255 × level × factor); for example, the dim-red
            // level 0.25 with factor 1 gives 64.
            if (Color == 0.0)
            {
                return 0;
            }
            else
            {
                int final_Color = (int)Math.Round(IntensityMax * Math.Pow(Color * Factor, Gamma));
                return final_Color;
            }
        }
    }
}
