namespace ModelBuilder.Utils
{
    using System;
    using System.Windows.Forms;
    using CenterSpace.NMath.Core;
    using CenterSpace.NMath.Stats;

    /// <summary>
    /// Indirect calls calculations to the NMath Mathematical library
    /// </summary>
    class WindowHuntingUtils
    {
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
            PLS1CrossValidation xv = new PLS1CrossValidation(algorithm, new LeaveOneOutSubsets());
            // test root mean square prediction error for range of
            // number of principle components from aMinPCs to aMaxPCs
            int numPCs = -1;
            double bestRMSCE = double.MaxValue;

            for (int i = aMinPCs; i <= aMaxPCs; i++)
            {
                // Counts where the algorithm fails leave IsGood false and are skipped.
                xv.DoCrossValidation(aSourceData, aReferenceValues, (int)i);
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

            // Sharing algorithm means RegressionVector read below comes from this final fit with
            // numPCs components.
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

                // Square root of the absolute residual, not of its square; a residual of 4 gives
                // 2.
                RetVal.IndividualRMSEC[i] = (float)Math.Sqrt(Math.Abs((double)aReferenceValues[i] - temp));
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

                // Predicts with xv.Calculator as left after the last cross-validation fold.
                DoubleVector vec = xv.Calculator.Predict(source);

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
