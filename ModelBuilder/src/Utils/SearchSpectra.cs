namespace ModelBuilder.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ModelBuilder.Data;

    /// <summary>
    /// Wavelength hunt: how closely the training spectra at each single model wavelength follow
    /// each reference value
    /// </summary>
    public class SearchSpectra
    {
        /// <summary>
        /// R² of one wavelength against one reference value
        /// </summary>
        public class WavelengthHuntResults
        {
            /// <summary>
            /// Wavelength in nm, a value of ModelWavelengths
            /// </summary>
            public float Pixel;

            /// <summary>
            /// R² of the straight line fit of the reference values on the spectra at Pixel; 0
            /// where it cannot be fitted
            /// </summary>
            public double R2;
        }

        /// <summary>
        /// Progress of WavelengthHunt, from 0 to 1
        /// </summary>
        public delegate void ProgressChangedEventHandler(string aStatus, double aProgress);

        /// <summary>
        /// Raised from the thread that runs WavelengthHunt
        /// </summary>
        public static event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Set by the caller to stop WavelengthHunt, which clears it and throws
        /// OperationCanceledException
        /// </summary>
        public static bool Cancel = false;

        /// <summary>
        /// </summary>
        /// <param name="aModel">Model with training rows and reference values</param>
        /// <returns>One list per KnownValueColumn, one entry per model wavelength in order</returns>
        public static List<WavelengthHuntResults>[] WavelengthHunt(F750ModelFileData aModel)
        {
            List<WavelengthHuntResults>[] RetVal = new List<WavelengthHuntResults>[aModel.KnownValueColumns.Count];
            int steps = RetVal.Length * aModel.ModelWavelengths.Length;

            for (int column = 0; column < RetVal.Length; column++)
            {
                RetVal[column] = new List<WavelengthHuntResults>();

                // The included training rows, each with the reference value of its specimen as
                // BuildModel pairs them; rows without a value in this column are left out.
                List<float[]> spectra = new List<float[]>();
                List<double> referenceValues = new List<double>();
                foreach (TrainingSetRow row in aModel.TrainingSetRows)
                {
                    KnownValueRow knownValues = aModel.KnownValueRows.FirstOrDefault(x => x.SpecimenNumber == row.SpecimenNumber);
                    if (!row.Exclude && knownValues != null && !float.IsNaN(knownValues.Values[column]))
                    {
                        spectra.Add(row.Spectra);
                        referenceValues.Add(knownValues.Values[column]);
                    }
                }

                double[] yVals = referenceValues.ToArray();
                double[] xVals = new double[yVals.Length];
                for (int pixel = 0; pixel < aModel.ModelWavelengths.Length; pixel++)
                {
                    if (Cancel)
                    {
                        Cancel = false;
                        throw new OperationCanceledException("Search for model spectra cancelled.");
                    }

                    for (int i = 0; i < xVals.Length; i++)
                    {
                        xVals[i] = spectra[i][pixel];
                    }

                    double rsquared, yintercept, slope;
                    MathUtils.LinearRegression(xVals, yVals, 0, xVals.Length, out rsquared, out yintercept, out slope);

                    WavelengthHuntResults result = new WavelengthHuntResults();
                    result.Pixel = aModel.ModelWavelengths[pixel];
                    // Too few rows or a flat wavelength give NaN or infinity.
                    result.R2 = double.IsNaN(rsquared) || double.IsInfinity(rsquared) ? 0 : rsquared;
                    RetVal[column].Add(result);

                    if (ProgressChanged != null)
                    {
                        ProgressChanged("Searching " + aModel.KnownValueColumns[column].Title + " at " + result.Pixel + "nm", (double)(column * aModel.ModelWavelengths.Length + pixel + 1) / steps);
                    }
                }
            }

            return RetVal;
        }
    }
}
