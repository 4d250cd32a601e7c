/*
 * Maps spectrometer pixels to wavelengths with a cubic polynomial and derives each pixel's width
 * from its neighbours. The smoothing methods add a symmetric nine-tap weighted sum of an
 * absorbance array into a caller-supplied output. CalculateLinearlyInterpolatedSpectra then
 * resamples such a smoothed array onto equal-width buckets starting at 285, blending the one or
 * two pixels each bucket overlaps.
 */
using System;
using System.Windows.Forms;

namespace DeviceDataLibrary
{
    public class Utils
    {
        #region Public Functions

        public static float pixelWavelength(float C0, float C1, float C2, float C3, int aPixel)
        {
            // Evaluates C0 + C1·p + C2·p² + C3·p³; for example, C0 = 300, C1 = 0.5, C2 = C3 = 0
            // and pixel 10 give 305.
            return (float)((float)C0 + (float)(C1 * (float)aPixel) + (float)(C2 * Math.Pow(aPixel, 2.0)) + (float)(C3 * Math.Pow(aPixel, 3.0)));
        }

        public static float sizeOfPixel(float C0, float C1, float C2, float C3, int aPixel)
        {
            float wavelengthBefore = pixelWavelength(C0, C1, C2, C3, aPixel - 1);
            float wavelengthAtPixel = pixelWavelength(C0, C1, C2, C3, aPixel);
            float wavelengthAfter = pixelWavelength(C0, C1, C2, C3, aPixel + 1);
            // Averages the gaps to the previous and next pixel, which reduces to (after - before)
            // / 2; a linear C1 = 0.5 makes every pixel 0.5 wide, and pixel 0 evaluates the
            // polynomial at -1.
            return (((wavelengthAtPixel - wavelengthBefore) / 2.0F) + ((wavelengthAfter - wavelengthAtPixel) / 2.0F));
        }

        public static void CalculateSmoothed2ndDerivativeAbsorbanceSpectra(float[] smoothedDerivativeAbsorbanceSpectra, float[] absorbanceSpectra)
        {
            float[] SGCoeff = { -0.02164502f, -0.018398268f, -0.008658008f, 0.0075757587f, 0.030303031f, 0.030303031f, 0.0075757587f, -0.008658008f, -0.018398268f };
            // Output index i + 4 is the centre of a window over inputs i to i + 8. Because i stays
            // below Length - 9, only outputs 4 to Length - 6 are written: with 20 inputs, outputs
            // 4 to 14 change.
            for (int i = 0; i < absorbanceSpectra.Length - SGCoeff.Length; i++)
            {
                for (int j = 1; j <= (SGCoeff.Length - 1) / 2; j++)
                {
                    // Values are added with +=, so the output must start at zero. Inputs i + 3
                    // down to i take SGCoeff[1] to [4], and inputs i + 5 up to i + 8 take
                    // SGCoeff[8] down to [5], so equal distances from the centre share equal
                    // weights.
                    smoothedDerivativeAbsorbanceSpectra[i + 4] += absorbanceSpectra[i + j - 1] * SGCoeff[(SGCoeff.Length - 1) / 2 - (j - 1)];
                    smoothedDerivativeAbsorbanceSpectra[i + 4] += absorbanceSpectra[i + j + 4] * SGCoeff[SGCoeff.Length - j];
                }
                smoothedDerivativeAbsorbanceSpectra[i + 4] += absorbanceSpectra[i + 4] * SGCoeff[0];
            }
            SGCoeff = null;
        }

        /// <summary>
        /// Performs the same windowed sum, with the same coefficients and bounds, as the method
        /// above.
        /// </summary>
        public static void CalculateSmoothed2ndDerivativeAbsorbanceSpectra2(float[] smoothedDerivativeAbsorbanceSpectra, float[] absorbanceSpectra)
        {
            float[] SGCoeff = { -0.02164502f, -0.018398268f, -0.008658008f, 0.0075757587f, 0.030303031f, 0.030303031f, 0.0075757587f, -0.008658008f, -0.018398268f };
            for (int i = 0; i < absorbanceSpectra.Length - SGCoeff.Length; i++)
            {
                for (int j = 1; j <= (SGCoeff.Length - 1) / 2; j++)
                {
                    smoothedDerivativeAbsorbanceSpectra[i + 4] += absorbanceSpectra[i + j - 1] * SGCoeff[(SGCoeff.Length - 1) / 2 - (j - 1)];
                    smoothedDerivativeAbsorbanceSpectra[i + 4] += absorbanceSpectra[i + j + 4] * SGCoeff[SGCoeff.Length - j];
                }
                smoothedDerivativeAbsorbanceSpectra[i + 4] += absorbanceSpectra[i + 4] * SGCoeff[0];
            }
            SGCoeff = null;
        }

        public static void CalculateLinearlyInterpolatedSpectra(float C0,
                                                                float C1,
                                                                float C2,
                                                                float C3,
                                                                int bucketWidth,
                                                                float[] spectrometerWavelengths,
                                                                ref float[] interpolatedDerivativeAbsorbanceSpectra,
                                                                float[] smoothedDerivativeAbsorbanceSpectra)
        {
            #region Interpolation

            float cWidth = bucketWidth / 2.0F;
            // Integer division sets the bucket count: a bucketWidth of 3 gives 306 buckets centred
            // at 285, 288 … 1200. A bucketWidth of 0 throws DivideByZeroException, and widths
            // above 918 give an empty result.
            int NUM_OF_OUTPUT_PIXELS = 918 / bucketWidth;
            int[] outputWvs = new int[NUM_OF_OUTPUT_PIXELS];

            for (int i = 0; i < NUM_OF_OUTPUT_PIXELS; i++)
            {
                outputWvs[i] = 285 + i * bucketWidth;
            }

            // Replaces the caller's array through ref. The index and weight arrays start at zero,
            // so a bucket that fails the range test yields 0 when the first two smoothed values
            // are finite.
            interpolatedDerivativeAbsorbanceSpectra = new float[NUM_OF_OUTPUT_PIXELS];
            ushort[] SmoothedDerivativeIndex = new ushort[NUM_OF_OUTPUT_PIXELS];
            float[] m = new float[NUM_OF_OUTPUT_PIXELS];
            float[] b = new float[NUM_OF_OUTPUT_PIXELS];

            // Buckets are kept only when strictly between the upper edge of the first pixel and
            // the upper edge of the last.
            float _w_start = spectrometerWavelengths[0] + sizeOfPixel(C0, C1, C2, C3, 0) / 2.0F;
            float _w_end = spectrometerWavelengths[spectrometerWavelengths.Length - 1] + sizeOfPixel(C0, C1, C2, C3, (spectrometerWavelengths.Length - 1)) / 2.0F;
            float w_start = 0.0F,
                  w_end = 0.0F,
                  _w = 0.0F,
                  _width = 0.0F,
                  _w2 = 0.0F,
                  _width2 = 0.0F,
                  m1 = 0.0F,
                  b1 = 0.0F;

            // Loop to create output spectra by performing the linear interpolation
            for (int outputPixel = 0; outputPixel < outputWvs.Length; outputPixel++)
            {
                // Calculate the start and end wavelengths of the current bucket
                w_start = outputWvs[outputPixel] - cWidth;
                w_end = outputWvs[outputPixel] + cWidth;

                // If the bucket is within the bounds of the spectrometer wavelengths
                if (w_start > _w_start && w_end < _w_end)
                {
                    // Find the Raw SMOOTHED DERIVATIvE ABSORBANCE pixel containing the START BUCKET
                    for (int spectrometerPixel = 0; spectrometerPixel < spectrometerWavelengths.Length - 1; spectrometerPixel++)
                    {
                        // _w and _w2 are this pixel's lower and upper edges and _w3 the next
                        // pixel's upper edge; the centres come from the array and the widths from
                        // the polynomial.
                        _width = sizeOfPixel(C0, C1, C2, C3, spectrometerPixel);
                        _w = spectrometerWavelengths[spectrometerPixel] - _width / 2.0F;

                        _w2 = spectrometerWavelengths[spectrometerPixel] + _width / 2.0F;
                        _width2 = sizeOfPixel(C0, C1, C2, C3, spectrometerPixel + 1);
                        float _w3 = spectrometerWavelengths[spectrometerPixel + 1] + _width2 / 2.0F;

                        // If the wavelength MAX is greater than the START BUCKET
                        if (_w2 >= w_start)
                        {
                            // Record the index of the SmoothedDerivativeAbsorbance spectra containing the START BUCKET
                            SmoothedDerivativeIndex[outputPixel] = (ushort)spectrometerPixel;
                            // If current pixel contains the ENTIRE BUCKET
                            bool isEntirelyInPixel = _w <= w_start && _w2 >= w_end;

                            // Calculate the interpolation weights
                            m1 = 0.0F;
                            b1 = 0.0F;
                            // If the current pixel contains the ENTIRE BUCKET
                            if (isEntirelyInPixel)
                            {
                                // Weight the left pixel by the share of the bucket in it
                                m1 = bucketWidth / _width;
                                // Make the right interpolation NOT be used
                                b1 = 0.0F;
                            }

                            // If the BUCKET spans 2 PIXELS
                            else
                            {
                                // For bucket 299.5–300.5, a pixel centred at 299.2 with width 1
                                // (edges 298.7–299.7) and a next pixel centred at 300.2 with width
                                // 1 (upper edge 300.7) give m1 = 0.2 and b1 = 0.8.
                                m1 = (_w2 - w_start) / _width;
                                b1 = 1.0F - (_w3 - w_end) / _width2;
                            }

                            m[outputPixel] = m1;
                            b[outputPixel] = b1;

                            // Keeps the first pixel whose upper edge reaches the bucket start;
                            // that is the pixel holding the start only if the wavelengths rise
                            // with the index.
                            break;
                        }
                    }
                }
            }

            // Perform the interpolation
            for (int outputPixel = 0; outputPixel < outputWvs.Length; outputPixel++)
            {
                // Reads the stored pixel and the next one; the search stops at Length - 2, so the
                // smoothed array must be as long as spectrometerWavelengths.
                interpolatedDerivativeAbsorbanceSpectra[outputPixel] = (smoothedDerivativeAbsorbanceSpectra[SmoothedDerivativeIndex[outputPixel]] * m[outputPixel]) +
                                                                        (smoothedDerivativeAbsorbanceSpectra[SmoothedDerivativeIndex[outputPixel] + 1] * b[outputPixel]);
                // NaN Check
                if (interpolatedDerivativeAbsorbanceSpectra[outputPixel] != interpolatedDerivativeAbsorbanceSpectra[outputPixel])
                {
                    // NaN is the only float value that is not equal to itself, so NaN results
                    // become 0.
                    interpolatedDerivativeAbsorbanceSpectra[outputPixel] = 0.0F;
                }
                if (Double.IsNaN(interpolatedDerivativeAbsorbanceSpectra[outputPixel]))
                {
                    interpolatedDerivativeAbsorbanceSpectra[outputPixel] = 0.0F;
                }
            }


            #endregion

        }

        #endregion
    }
}
