/*
 * Draws three charts on the form, each with one point per principal component: root mean square
 * error, model linearity (R²), and the ratio of reference-value deviation to standard error. Each
 * method clears its chart and builds a highlight series plus a blue calibration line and a red
 * cross-validation line at x = 1..n. It then fixes the axis ranges and restyles the points so that
 * only the 1-based selected component gets a visible highlight, larger markers and two-decimal
 * labels. The RMSE chart reads only its arrays. The linearity and deviation charts also read the
 * form's results for the reference value selected in cboAnalysisReferenceValues.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using DeviceDataLibrary;

using ModelBuilder.Utils;

namespace ModelBuilder {
    /// <summary>
    /// Model Builder Main Form / GUI
    /// 
    /// The model builder builds models for use in calculating reference values from spectra.
    /// A model takes in a pack of like spectra, parses it into arrays, and then uses NIPALS and a number of principle components to run regression against the reference value of each spectra.
    /// The graphs show, per number of principle components, the linearity of the cross validated and uncross validated models, root mean squared error, and the ratio of deviation to error.
    /// </summary>
    public partial class MainForm : Form {


        #region Graphs


        // Root Mean Square Error Graph:
        private void SetupRootMeanSquareErrorGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, int aSelectedPC, float[] aCVPRESS, float[] aPRESS) {
            // Clearing first lets each call rebuild the chart from scratch, so repeated calls
            // never stack old series.
            chartRMSE.Series.Clear();

            chartRMSE.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartRMSE.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chartRMSE.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartRMSE.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            chartRMSE.Legends[0].HeaderSeparator = System.Windows.Forms.DataVisualization.Charting.LegendSeparatorStyle.DoubleLine;

            System.Windows.Forms.DataVisualization.Charting.Series seriesRMSEC = new System.Windows.Forms.DataVisualization.Charting.Series("RMSEC");
            System.Windows.Forms.DataVisualization.Charting.Series seriesRMSECV = new System.Windows.Forms.DataVisualization.Charting.Series("RMSECV");
            // This series is the selection highlight. It keeps its default chart type and has one
            // point per component, and only the selected point is later made visible.
            System.Windows.Forms.DataVisualization.Charting.Series seriesSelectionIndicator = new System.Windows.Forms.DataVisualization.Charting.Series("User Selection");

            seriesRMSEC.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesRMSEC.Color = Color.FromArgb(196, Color.Blue);
            chartRMSE.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            chartRMSE.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";
            chartRMSE.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartRMSE.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";

            seriesRMSECV.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesRMSECV.Color = Color.FromArgb(196, Color.Red);

            // aRMSECV_PCs is indexed with the same i, so it must be at least as long as
            // aRMSEC_PCs. An empty aRMSEC_PCs adds no points, but Max below would throw on an
            // empty array.
            for (int i = 0; i < aRMSEC_PCs.Length; i++) {
                seriesRMSEC.Points.AddXY(i + 1, aRMSEC_PCs[i]);
                seriesRMSECV.Points.AddXY(i + 1, aRMSECV_PCs[i]);
                // Every highlight point is as tall as the Y axis maximum set below, so the visible
                // one reaches the top of the plot.
                seriesSelectionIndicator.Points.AddXY(i + 1, Math.Max(aRMSECV_PCs.Max(), aRMSEC_PCs.Max()) * 1.2);
            }

            // Points sit at x = 1..n, so an axis from 0 to n + 1 leaves one empty unit on each
            // side. For example, 5 components give an axis from 0 to 6.
            chartRMSE.ChartAreas[0].AxisX.Minimum = 0;
            chartRMSE.ChartAreas[0].AxisX.Maximum = aRMSEC_PCs.Length + 1;
            chartRMSE.ChartAreas[0].AxisX.IntervalOffset = 1;

            // Padding the lowest and highest error of either series by 20% keeps both lines off
            // the plot edges. For example, errors from 0.5 to 2.0 give an axis from 0.4 to 2.4.
            chartRMSE.ChartAreas[0].AxisY.Minimum = Math.Min(aRMSECV_PCs.Min(), aRMSEC_PCs.Min()) * 0.8;
            chartRMSE.ChartAreas[0].AxisY.Maximum = Math.Max(aRMSECV_PCs.Max(), aRMSEC_PCs.Max()) * 1.2;

            chartRMSE.ChartAreas[0].AxisX.Title = "Principle Components";
            chartRMSE.ChartAreas[0].AxisY.Title = "Root Mean Square Error";

            // The order of these Add calls fixes the indexes used below: 0 is the highlight, 1 is
            // RMSEC and 2 is RMSECV. Changing the order would style the wrong series.
            chartRMSE.Series.Add(seriesSelectionIndicator);
            chartRMSE.Series.Add(seriesRMSEC);
            chartRMSE.Series.Add(seriesRMSECV);

            chartRMSE.Series[0].Color = Color.FromArgb(128, SystemColors.Highlight);
            for (int i = 0; i < aRMSEC_PCs.Length; i++) {
                chartRMSE.Series[1].Points[i].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chartRMSE.Series[2].Points[i].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;

                // aSelectedPC is 1-based and i is 0-based. For example, aSelectedPC = 3 highlights
                // i = 2, the point drawn at x = 3.
                if (i == aSelectedPC - 1) {
                    chartRMSE.Series[1].Points[i].MarkerSize = 10;
                    chartRMSE.Series[2].Points[i].MarkerSize = 10;

                    chartRMSE.Series[0].Points[i].Color = Color.FromArgb(128, SystemColors.Highlight);
                    // F2 rounds the plotted error to two decimals, so 1.23456 is shown as "1.23".
                    chartRMSE.Series[1].Points[i].Label = chartRMSE.Series[1].Points[i].YValues[0].ToString("F2");
                    // The bold label font is size 8 and keeps the point's current font family.
                    chartRMSE.Series[1].Points[i].Font = new Font(chartRMSE.Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                    chartRMSE.Series[1].Points[i].LabelForeColor = chartRMSE.Series[1].Color;
                    chartRMSE.Series[2].Points[i].Label = chartRMSE.Series[2].Points[i].YValues[0].ToString("F2");
                    chartRMSE.Series[2].Points[i].Font = new Font(chartRMSE.Series[2].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                    chartRMSE.Series[2].Points[i].LabelForeColor = chartRMSE.Series[2].Color;
                    chartRMSE.Series[0].Points[i].LabelForeColor = Color.Black;
                }
                else {
                    // An alpha of zero makes every unselected highlight point invisible without
                    // removing it, so the series still holds one point per component.
                    chartRMSE.Series[0].Points[i].Color = Color.FromArgb(0, SystemColors.Highlight);
                    chartRMSE.Series[1].Points[i].MarkerSize = 5;
                    chartRMSE.Series[2].Points[i].MarkerSize = 5;
                }
            }
        }


        // Model Linearity Graph:
        private void SetupModelLinearityGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, int aSelectedPC, float[] aCVPRESS, float[] aPRESS) {
            chartModelLinearity.Series.Clear();

            chartModelLinearity.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartModelLinearity.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chartModelLinearity.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartModelLinearity.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            chartModelLinearity.Legends[0].HeaderSeparator = System.Windows.Forms.DataVisualization.Charting.LegendSeparatorStyle.DoubleLine;

            System.Windows.Forms.DataVisualization.Charting.Series seriesSelectionIndicator = new System.Windows.Forms.DataVisualization.Charting.Series("User Selection");
            System.Windows.Forms.DataVisualization.Charting.Series seriesRSquared = new System.Windows.Forms.DataVisualization.Charting.Series("Prediction R²");
            System.Windows.Forms.DataVisualization.Charting.Series seriesCVRSquared = new System.Windows.Forms.DataVisualization.Charting.Series("Cross Validation R²");


            seriesRSquared.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesRSquared.Color = Color.FromArgb(196, Color.Blue);

            seriesCVRSquared.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesCVRSquared.Color = Color.FromArgb(196, Color.Red);

            chartModelLinearity.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            chartModelLinearity.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";
            chartModelLinearity.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartModelLinearity.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";

            for (int i = 0; i < aRMSEC_PCs.Length; i++) {
                seriesSelectionIndicator.Points.AddXY(i + 1, Math.Max(aRMSECV_PCs.Max(), aRMSEC_PCs.Max()) * 1.2);
                // Each R² value is clamped into the range 0.01 to 0.99 before plotting. For
                // example, 1.0 becomes 0.99 and -0.3 becomes 0.01, so every point stays inside the
                // fixed 0 to 1 Y axis. The results row for the selected reference value must hold
                // at least as many entries as aRMSEC_PCs.
                seriesRSquared.Points.AddXY(i + 1, Math.Max(Math.Min(results[cboAnalysisReferenceValues.SelectedIndex][i].GoodnessOfFit, 0.99), 0.01));
                seriesCVRSquared.Points.AddXY(i + 1, Math.Max(Math.Min(results[cboAnalysisReferenceValues.SelectedIndex][i].CVGoodnessOfFit, 0.99), 0.01));
            }

            // Unlike the RMSE chart, this X axis runs from 0.5 to n + 0.5. That leaves half a unit
            // on each side of the points at 1..n.
            chartModelLinearity.ChartAreas[0].AxisX.Minimum = 0.5;
            chartModelLinearity.ChartAreas[0].AxisX.Maximum = aRMSEC_PCs.Length + 0.5;
            chartModelLinearity.ChartAreas[0].AxisX.IntervalOffset = 0.5;

            // R² is a proportion, so the Y axis is fixed at 0 to 1 instead of being derived from
            // the data.
            chartModelLinearity.ChartAreas[0].AxisY.Minimum = 0;
            chartModelLinearity.ChartAreas[0].AxisY.Maximum = 1;

            chartModelLinearity.ChartAreas[0].AxisX.Title = "Principle Components";
            chartModelLinearity.ChartAreas[0].AxisY.Title = "Model Linearity";

            // The series indexes follow the Add order: 0 is the highlight, 1 is the prediction R²
            // line and 2 is the cross-validation R² line.
            chartModelLinearity.Series.Add(seriesSelectionIndicator);
            chartModelLinearity.Series.Add(seriesRSquared);
            chartModelLinearity.Series.Add(seriesCVRSquared);


            chartModelLinearity.Series[0].Color = Color.FromArgb(128, SystemColors.Highlight);
            for (int i = 0; i < aRMSEC_PCs.Length; i++) {
                chartModelLinearity.Series[1].Points[i].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chartModelLinearity.Series[2].Points[i].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;

                if (i == aSelectedPC - 1) {
                    chartModelLinearity.Series[1].Points[i].MarkerSize = 10;
                    chartModelLinearity.Series[2].Points[i].MarkerSize = 10;

                    chartModelLinearity.Series[0].Points[i].Color = Color.FromArgb(128, SystemColors.Highlight);
                    // The label repeats the same clamp used for the plotted value, so the text
                    // always matches the point. For example, a fit of 0.987 is shown as "0.99".
                    chartModelLinearity.Series[1].Points[i].Label = Math.Max(Math.Min(results[cboAnalysisReferenceValues.SelectedIndex][i].GoodnessOfFit, 0.99), 0.01).ToString("F2");
                    chartModelLinearity.Series[1].Points[i].Font = new Font(chartModelLinearity.Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                    chartModelLinearity.Series[1].Points[i].LabelForeColor = chartModelLinearity.Series[1].Color;
                    chartModelLinearity.Series[2].Points[i].Label = Math.Max(Math.Min(results[cboAnalysisReferenceValues.SelectedIndex][i].CVGoodnessOfFit, 0.99), 0.01).ToString("F2");
                    chartModelLinearity.Series[2].Points[i].Font = new Font(chartModelLinearity.Series[2].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                    chartModelLinearity.Series[2].Points[i].LabelForeColor = chartModelLinearity.Series[2].Color;
                    chartModelLinearity.Series[0].Points[i].LabelForeColor = Color.Black;
                }
                else {
                    // Hiding unselected highlight points with an alpha of zero keeps one highlight
                    // point per component.
                    chartModelLinearity.Series[0].Points[i].Color = Color.FromArgb(0, SystemColors.Highlight);
                    chartModelLinearity.Series[1].Points[i].MarkerSize = 5;
                    chartModelLinearity.Series[2].Points[i].MarkerSize = 5;
                }
            }
        }


        // Ratio of Performance to Deviation Graph:
        private void SetupRPDGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, int aSelectedPC, float[] aCVPRESS, float[] aPRESS) {
            chartRPD.Series.Clear();

            chartRPD.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartRPD.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chartRPD.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartRPD.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            chartRPD.Legends[0].HeaderSeparator = System.Windows.Forms.DataVisualization.Charting.LegendSeparatorStyle.DoubleLine;

            System.Windows.Forms.DataVisualization.Charting.Series seriesSelectionIndicator = new System.Windows.Forms.DataVisualization.Charting.Series("User Selection");
            System.Windows.Forms.DataVisualization.Charting.Series seriesRPD = new System.Windows.Forms.DataVisualization.Charting.Series("Prediction");
            System.Windows.Forms.DataVisualization.Charting.Series seriesCVRPD = new System.Windows.Forms.DataVisualization.Charting.Series("Cross Validation");


            seriesRPD.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesRPD.Color = Color.FromArgb(196, Color.Blue);

            seriesCVRPD.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesCVRPD.Color = Color.FromArgb(196, Color.Red);

            chartRPD.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            chartRPD.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";
            chartRPD.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartRPD.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";

            // One deviation serves as the numerator for every component. It comes from the
            // reference values stored with the selected component, so aSelectedPC must be a valid
            // 1-based index into that results row.
            float deviation = MathUtils.StandardDeviation(results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].ReferenceValues.ToArray());
            // max starts at zero and tracks the largest ratio from either series. Both the
            // highlight height and the Y axis top depend on it.
            float max = 0;

            for (int i = 0; i < aRMSEC_PCs.Length; i++) {
                // The standard error is held at no less than 0.001. This caps the ratio
                // at deviation / 0.001 and avoids dividing by zero. For example, a deviation of
                // 2.5 and an error of 0.5 give a ratio of 5.0.
                seriesRPD.Points.AddXY(i + 1, deviation / Math.Max(results[cboAnalysisReferenceValues.SelectedIndex][i].StandardError, 0.001));
                // Reading the value back from the point just added gives the ratio as the chart
                // stored it, cast back to float for max.
                if (seriesRPD.Points[i].YValues[0] > max) {
                    max = (float)seriesRPD.Points[i].YValues[0];
                }
                
                // The cross-validation ratio uses the same deviation and floor as the prediction
                // ratio, but divides by CVStandardError. For example, with a deviation of 3.0,
                // errors of 0.6 and 1.2 give 5.0 and 2.5.
                seriesCVRPD.Points.AddXY(i + 1, deviation / Math.Max(results[cboAnalysisReferenceValues.SelectedIndex][i].CVStandardError, 0.001));
                if (seriesCVRPD.Points[i].YValues[0] > max) {
                    max = (float)seriesCVRPD.Points[i].YValues[0];
                }
            }

            // The highlight points are added in a second loop because their height needs the final
            // max, which is known only after every ratio has been computed.
            for (int i = 0; i < aRMSEC_PCs.Length; i++) {
                // With the ratios 5.0 and 2.5 from the example above, max is 5.0 and each
                // highlight point is 5.5 tall, matching the Y axis top.
                seriesSelectionIndicator.Points.AddXY(i + 1, max * 1.1);
            }

            chartRPD.ChartAreas[0].AxisX.Minimum = 0.5;
            chartRPD.ChartAreas[0].AxisX.Maximum = aRMSEC_PCs.Length + 0.5;
            chartRPD.ChartAreas[0].AxisX.IntervalOffset = 0.5;

            // The Y axis starts at zero so the bars and lines show ratios against an absolute
            // baseline. Its top is 10% above the largest ratio.
            chartRPD.ChartAreas[0].AxisY.Minimum = 0;
            chartRPD.ChartAreas[0].AxisY.Maximum = max * 1.1;

            chartRPD.ChartAreas[0].AxisX.Title = "Principle Components";
            chartRPD.ChartAreas[0].AxisY.Title = "Error/Deviation Ratio";

            // The series indexes follow the Add order: 0 is the highlight, 1 is the prediction
            // ratio and 2 is the cross-validation ratio.
            chartRPD.Series.Add(seriesSelectionIndicator);
            chartRPD.Series.Add(seriesRPD);
            chartRPD.Series.Add(seriesCVRPD);

            chartRPD.Series[0].Color = Color.FromArgb(128, SystemColors.Highlight);
            for (int i = 0; i < aRMSEC_PCs.Length; i++) {
                chartRPD.Series[1].Points[i].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chartRPD.Series[2].Points[i].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;

                // As in the other charts, only the component at x = aSelectedPC gets large
                // markers, labels and a visible highlight.
                if (i == aSelectedPC - 1) {
                    chartRPD.Series[1].Points[i].MarkerSize = 10;
                    chartRPD.Series[2].Points[i].MarkerSize = 10;

                    chartRPD.Series[0].Points[i].Color = Color.FromArgb(128, SystemColors.Highlight);
                    // The label is the stored ratio rounded to two decimals, so 5.0 is shown as
                    // "5.00".
                    chartRPD.Series[1].Points[i].Label = chartRPD.Series[1].Points[i].YValues[0].ToString("F2");
                    chartRPD.Series[1].Points[i].Font = new Font(chartRPD.Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                    chartRPD.Series[1].Points[i].LabelForeColor = chartRPD.Series[1].Color;
                    chartRPD.Series[2].Points[i].Label = chartRPD.Series[2].Points[i].YValues[0].ToString("F2");
                    chartRPD.Series[2].Points[i].Font = new Font(chartRPD.Series[2].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                    chartRPD.Series[2].Points[i].LabelForeColor = chartRPD.Series[2].Color;
                    chartRPD.Series[0].Points[i].LabelForeColor = Color.Black;
                }
                else {
                    // Unselected components keep small markers of size 5 and a fully transparent
                    // highlight point.
                    chartRPD.Series[0].Points[i].Color = Color.FromArgb(0, SystemColors.Highlight);
                    chartRPD.Series[1].Points[i].MarkerSize = 5;
                    chartRPD.Series[2].Points[i].MarkerSize = 5;
                }
            }
        }


        #endregion
    }
}
