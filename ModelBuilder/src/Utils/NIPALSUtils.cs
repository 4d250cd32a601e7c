namespace ModelBuilder.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using CenterSpace.NMath.Core;
    using CenterSpace.NMath.Stats;

    /// <summary>
    /// Indirect calls calculations to the NMath Mathematical library
    /// </summary>
    class NIPALSUtils
    {
        /// <summary>
        /// Progress of ExecuteNIPALS for one reference value, from 0 to 1
        /// </summary>
        public delegate void ProgressChangedEventHandler(string aStatus, double aProgress);

        /// <summary>
        /// Raised from the thread that runs ExecuteNIPALS
        /// </summary>
        public static event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Set by the caller to stop ExecuteNIPALS, which clears it and throws
        /// OperationCanceledException
        /// </summary>
        public static bool Cancel = false;

        /// <summary>
        /// Holds the results of an execured NIPALS DoubleMatrix
        /// </summary>
        public class NIPALSResults
        {
            /// <summary>
            /// Regression coefficients of the calculated model
            /// </summary>
            public DoubleVector RegressionCoefficients;

            /// <summary>
            /// Number of principal components used for the NIPALS matrix 
            /// </summary>
            public int PrincipleComponents;

            /// <summary>
            /// Set on the component count with the lowest RMSECV
            /// </summary>
            public bool IsBest;

            /// <summary>
            /// Intercept of the regression
            /// </summary>
            public double InterceptCoefficient;

            /// <summary>
            /// Root mean squared error
            /// </summary>
            public double RMSEC;
            /// <summary>
            /// Root mean squared cross-validation
            /// </summary>
            public double RMSECV;

            /// <summary>
            /// </summary>
            public double GoodnessOfFit;
            /// <summary>
            /// 1 - CVPRESS / sum of squares of the reference values around their mean
            /// </summary>
            public double CVGoodnessOfFit;

            /// <summary>
            /// Sums of squared errors of the predictions and of the cross-validation predictions
            /// </summary>
            public double PRESS;
            public double CVPRESS;

            /// <summary>
            /// Sample standard deviations of those errors
            /// </summary>
            public double StandardError;
            public double CVStandardError;
            /// <summary>
            /// </summary>
            public float[] IndividualRMSECV;
            /// <summary>
            /// </summary>
            public float[] IndividualRMSEC;

            /// <summary>
            /// </summary>
            public float[] PredictedValues;
            /// <summary>
            /// </summary>
            public float[] CVPredictedValues;
            /// <summary>
            /// </summary>
            public float[] ReferenceValues;

            /// <summary>
            /// Wavelength of each matrix column, set by the caller
            /// </summary>
            public float[] Wavelengths;

            /// <summary>
            /// Lowest and highest training value of each matrix column
            /// </summary>
            public double[] SpectraPixelMinimums;
            public double[] SpectraPixelMaximums;

            /// <summary>
            /// Share of each column in the summed terms |value × coefficient| of all training
            /// rows; the shares add up to 1
            /// </summary>
            public double[] RegressionCoefficientWeights;

            /// <summary>
            /// What each component adds to the regression coefficients, filled by the caller
            /// </summary>
            public List<double[]> PrincipleComponentRegressionCoefficients = new List<double[]>();

            /// <summary>
            /// Specimen number and name of each matrix row
            /// </summary>
            public int[] SpecimenIDs;
            public string[] SpecimenTitles;

            /// <summary>
            /// [specimen, pc]: the centred row times the coefficients that component pc adds,
            /// which is its score scaled by its loading on the reference value
            /// </summary>
            public double[,] Scores;
        }

        private static void CheckCancel()
        {
            if (Cancel)
            {
                Cancel = false;
                throw new OperationCanceledException("Model build cancelled.");
            }
        }

        /// <summary>
        /// Fits and cross-validates every component count from aMinPCs to aMaxPCs.
        /// </summary>
        /// <param name="aTitle">Reference value, named in the progress</param>
        /// <param name="aReferenceIndex">Column of the reference value</param>
        /// <param name="aSpecimenIDs">Specimen number of each row</param>
        /// <param name="aSpecimenNames">Specimen name of each row</param>
        /// <param name="aSourceData">One row per specimen, one column per wavelength</param>
        /// <param name="aReferenceValues">Reference value of each row</param>
        /// <param name="aMinPCs">Principal components</param>
        /// <param name="aMaxPCs">Principal components</param>
        /// <returns>Element n holds the model with aMinPCs + n components</returns>
        public static NIPALSResults[] ExecuteNIPALS(string aTitle, int aReferenceIndex, int[] aSpecimenIDs, string[] aSpecimenNames, DoubleMatrix aSourceData, DoubleVector aReferenceValues, int aMinPCs, int aMaxPCs)
        {
            List<NIPALSResults> results = new List<NIPALSResults>();
            int rows = aSourceData.Rows;
            int cols = aSourceData.Cols;

            double[] means = new double[cols];
            double[] minimums = new double[cols];
            double[] maximums = new double[cols];
            for (int j = 0; j < cols; j++)
            {
                minimums[j] = double.MaxValue;
                maximums[j] = double.MinValue;
                for (int i = 0; i < rows; i++)
                {
                    means[j] += aSourceData[i, j] / rows;
                    minimums[j] = Math.Min(minimums[j], aSourceData[i, j]);
                    maximums[j] = Math.Max(maximums[j], aSourceData[i, j]);
                }
            }
            double meanReference = 0;
            for (int i = 0; i < rows; i++)
            {
                meanReference += aReferenceValues[i] / rows;
            }

            int carried = aMinPCs;
            for (int pcs = aMinPCs; pcs <= aMaxPCs; pcs++)
            {
                CheckCancel();
                if (ProgressChanged != null)
                {
                    ProgressChanged(aTitle + ": " + pcs + " principal components", (double)(pcs - aMinPCs) / (aMaxPCs - aMinPCs + 1));
                }

                NIPALSResults result;
                try
                {
                    result = ExecuteNIPALS(aSourceData, aReferenceValues, pcs, pcs);
                    carried = pcs;
                }
                catch (Exception ex) when (results.Count > 0 && !(ex is OperationCanceledException))
                {
                    // A count the data cannot carry adds no component: it keeps the model of the
                    // last count the data carries, as callers read element n as aMinPCs + n
                    // components for every count up to aMaxPCs.
                    result = ExecuteNIPALS(aSourceData, aReferenceValues, carried, carried);
                    result.PrincipleComponents = pcs;
                }

                double total = 0;
                double meanError = 0;
                double meanCVError = 0;
                for (int i = 0; i < rows; i++)
                {
                    result.PRESS += Math.Pow(aReferenceValues[i] - result.PredictedValues[i], 2);
                    result.CVPRESS += Math.Pow(aReferenceValues[i] - result.CVPredictedValues[i], 2);
                    total += Math.Pow(aReferenceValues[i] - meanReference, 2);
                    meanError += (aReferenceValues[i] - result.PredictedValues[i]) / rows;
                    meanCVError += (aReferenceValues[i] - result.CVPredictedValues[i]) / rows;
                }
                result.CVGoodnessOfFit = 1 - result.CVPRESS / total;
                result.StandardError = Math.Sqrt(Math.Max(0, result.PRESS - rows * meanError * meanError) / (rows - 1));
                result.CVStandardError = Math.Sqrt(Math.Max(0, result.CVPRESS - rows * meanCVError * meanCVError) / (rows - 1));

                result.SpecimenIDs = aSpecimenIDs;
                result.SpecimenTitles = aSpecimenNames;
                result.SpectraPixelMinimums = minimums;
                result.SpectraPixelMaximums = maximums;

                double influence = 0;
                result.RegressionCoefficientWeights = new double[cols];
                for (int j = 0; j < cols; j++)
                {
                    for (int i = 0; i < rows; i++)
                    {
                        result.RegressionCoefficientWeights[j] += Math.Abs(aSourceData[i, j] * result.RegressionCoefficients[j]);
                    }
                    influence += result.RegressionCoefficientWeights[j];
                }
                for (int j = 0; j < cols; j++)
                {
                    result.RegressionCoefficientWeights[j] /= influence;
                }

                // The components of a NIPALS fit do not change when more are added, so component c
                // adds the coefficients of element c less those of element c - 1 (from one
                // component on, as the callers ask).
                results.Add(result);
                result.Scores = new double[rows, results.Count];
                for (int c = 0; c < results.Count; c++)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        double added = results[c].RegressionCoefficients[j] - (c > 0 ? results[c - 1].RegressionCoefficients[j] : 0);
                        for (int i = 0; i < rows; i++)
                        {
                            result.Scores[i, c] += (aSourceData[i, j] - means[j]) * added;
                        }
                    }
                }
            }

            // The lowest RMSECV marks the best model; the first of equals wins.
            int best = 0;
            for (int i = 1; i < results.Count; i++)
            {
                if (results[i].RMSECV < results[best].RMSECV)
                {
                    best = i;
                }
            }
            results[best].IsBest = true;

            if (ProgressChanged != null)
            {
                ProgressChanged(aTitle + ": done", 1.0);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Fits aPCs components to all rows but aLeftOutRow and predicts aSource with that fit.
        /// </summary>
        private static DoubleVector PredictLeftOut(DoubleMatrix aSourceData, DoubleVector aReferenceValues, int aLeftOutRow, int aPCs, DoubleMatrix aSource)
        {
            CheckCancel();
            DoubleMatrix trainingData = new DoubleMatrix(aSourceData.Rows - 1, aSourceData.Cols);
            double[] trainingReferences = new double[aSourceData.Rows - 1];
            for (int i = 0, row = 0; i < aSourceData.Rows; i++)
            {
                if (i == aLeftOutRow)
                    continue;
                for (int j = 0; j < aSourceData.Cols; j++)
                    trainingData[row, j] = aSourceData[i, j];
                trainingReferences[row++] = aReferenceValues[i];
            }

            PLS1NipalsAlgorithm algorithm = new PLS1NipalsAlgorithm();
            new PLS1(algorithm).Calculate(trainingData, new DoubleVector(trainingReferences), aPCs);
            return algorithm.Predict(aSource);
        }

        /// <summary>
        /// </summary>
        /// <param name="aSourceData"></param>
        /// <param name="aReferenceValues"></param>
        /// <param name="aMinPCs">Principal components</param>
        /// <param name="aMaxPCs">Principal components</param>
        /// <returns></returns>
        public static NIPALSResults ExecuteNIPALS(DoubleMatrix aSourceData, DoubleVector aReferenceValues, int aMinPCs = 1, int aMaxPCs = 13)
        {
            // Leave-one-out cross-validation refits once per sample for each tried component
            // count, so cost grows with rows × (aMaxPCs - aMinPCs + 1).
            PLS1NipalsAlgorithm algorithm = new PLS1NipalsAlgorithm();
            PLS1CrossValidation xv = new PLS1CrossValidation(new PLS1NipalsAlgorithm(), new LeaveOneOutSubsets());
            // test root mean square prediction error for range of
            // number of principle components from aMinPCs to aMaxPCs
            int numPCs = -1;
            double bestRMSCE = double.MaxValue;

            for (int i = aMinPCs; i <= aMaxPCs; i++)
            {
                // Counts where the algorithm fails leave IsGood false and are skipped.
                xv.DoCrossValidation(aSourceData, aReferenceValues, i);
                if (xv.IsGood)
                {
                    // get the square root of the average mean square error
                    double rootMeanSqErr = Math.Sqrt(xv.AverageMeanSqrError);

                    // if this is the lowest error, keep track of the number of components
                    if (rootMeanSqErr < bestRMSCE)
                    {
                        numPCs = i;
                        bestRMSCE = rootMeanSqErr;
                    }
                }
            }

            // Thrown only when no component count in the range gave a good cross-validation.
            if (numPCs == -1)
            {
                throw new Exception("Error finding best number of components");
            }

            double RMSCV = bestRMSCE;

            // The cross-validation fits its own algorithm, so RegressionVector read below comes
            // from this final fit with numPCs components.
            PLS1 pls1 = new PLS1(algorithm);

            pls1.Calculate(aSourceData, aReferenceValues, numPCs);
            double temp = 0;

            double total = 0;

            // Intercept is the mean residual of the fit without intercept: average of reference
            // minus X·coefficients over all rows.
            for (int i = 0; i < aSourceData.Rows; i++)
            {
                temp = 0.0;
                for (int j = 0; j < aSourceData.Cols; j++)
                {
                    temp = temp + (aSourceData[i, j] * algorithm.RegressionVector[j]);
                }
                total = total + ((double)aReferenceValues[i] - temp);
            }

            double intercept = (float)(total / (double)aSourceData.Rows);

            NIPALSResults RetVal = new NIPALSResults();

            RetVal.PredictedValues = new float[aSourceData.Rows];
            RetVal.CVPredictedValues = new float[aSourceData.Rows];
            RetVal.IndividualRMSEC = new float[aSourceData.Rows];
            RetVal.ReferenceValues = new float[aSourceData.Rows];

            for (int i = 0; i < aSourceData.Rows; i++)
            {
                temp = 0.0;

                for (int j = 0; j < aSourceData.Cols; j++)
                {
                    temp += aSourceData[i, j] * algorithm.RegressionVector[j];
                }

                temp += intercept;

                // The root of one squared residual: its absolute value.
                RetVal.IndividualRMSEC[i] = (float)Math.Abs((double)aReferenceValues[i] - temp);
                RetVal.PredictedValues[i] = (float)temp;
                RetVal.ReferenceValues[i] = (float)aReferenceValues[i];
            }

            // Repeated with the chosen count so xv.Results and Calculator describe that model.
            xv.DoCrossValidation(aSourceData, aReferenceValues, numPCs);

            RetVal.IndividualRMSECV = new float[xv.Results.Length];

            for (int i = 0; i < xv.Results.Length; i++)
            {
                // Row i is assumed to match xv.Results[i], which relies on leave-one-out giving
                // one result per row in row order.
                DoubleMatrix source = new DoubleMatrix(1, aSourceData.Cols);

                for (int j = 0; j < aSourceData.Cols; j++)
                    source[0, j] = aSourceData[i, j];

                // Predicts with the fold that leaves row i out.
                DoubleVector vec = PredictLeftOut(aSourceData, aReferenceValues, i, numPCs, source);

                RetVal.CVPredictedValues[i] = (float)vec[0];

                PLS1CrossValidationResult result = xv.Results[i];

                RetVal.IndividualRMSECV[i] = (float)Math.Sqrt(result.MeanSqrError);
            }

            PLS1Anova anova = new PLS1Anova(pls1);

            RetVal.PrincipleComponents = numPCs;
            RetVal.InterceptCoefficient = intercept;
            RetVal.RMSEC = anova.RootMeanSqrErrorPrediction;
            RetVal.RMSECV = RMSCV;
            RetVal.GoodnessOfFit = anova.CoefficientOfDetermination;
            RetVal.RegressionCoefficients = algorithm.RegressionVector;

            return RetVal;
        }
    }
}
