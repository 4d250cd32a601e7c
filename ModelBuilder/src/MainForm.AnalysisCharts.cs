using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Threading;

namespace ModelBuilder
{
	public partial class MainForm
	{
      private void SetupScoresGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, int aSelectedPC, float[] aCVPRESS, float[] aPRESS)
      {
        // Stays true for the whole rebuild, since clearing and reselecting lstPC1 and lstPC2 below
        // raises their selection events.
        updatingScoresPlot = true;
        this.chartScores.Titles.Clear();
        this.chartScores.Series.Clear();
        this.chartScores.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
        this.chartScores.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
        this.chartScores.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
        this.chartScores.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
        this.chartScores.Annotations.Clear();

        // The old choices are read before the lists are cleared, because clearing resets
        // SelectedIndex to -1.
        int xPlot = lstPC1.SelectedIndex;
        int yPlot = lstPC2.SelectedIndex;

        // With nothing chosen the plot is component 1 against component 2, and 1 against 1 becomes
        // that same pair. With only one component, index 1 falls back to 0 below and both axes
        // show component 1.
        if (xPlot == -1) xPlot = 0;
        if (yPlot == -1)
        {
          if (lstPC2.Items.Count > 1)
            yPlot = 1;
          else
            yPlot = 0;
        }
        if (yPlot == 0 && xPlot == 0)
        {
          xPlot = 0;
          yPlot = 1;
        }

        lstPC1.Items.Clear();
        lstPC2.Items.Clear();

        for (int Count = 0; Count < aSelectedPC; Count++)
        {
          lstPC1.Items.Add(Count + 1);
          lstPC2.Items.Add(Count + 1);
        }

        // A choice beyond the new list falls back to the first component, e.g. index 4 when only 3
        // components remain.
        lstPC1.SelectedIndex = (xPlot >= lstPC1.Items.Count) ?
          0 : xPlot;
        lstPC2.SelectedIndex = (yPlot >= lstPC2.Items.Count) ?
          0 : yPlot;

        Series scoreSeries = new Series("Specimen Scores for Principle Components " + (lstPC1.SelectedIndex + 1) + " and " + (lstPC2.SelectedIndex + 1));
        Series lineSeries1 = new Series("");
        Series lineSeries2 = new Series("");

        lineSeries1.IsVisibleInLegend = false;
        lineSeries2.IsVisibleInLegend = false;

        scoreSeries.ChartType = SeriesChartType.Point;
        scoreSeries.Color = Color.FromArgb(196, Color.Blue);

        lineSeries1.ChartType = SeriesChartType.Line;
        lineSeries1.Color = Color.FromArgb(196, Color.Black);

        lineSeries2.ChartType = SeriesChartType.Line;
        lineSeries2.Color = Color.FromArgb(196, Color.Black);

        chartScores.ChartAreas[0].AxisY.ScaleView.Zoomable = true;

        List<double> xVals = new List<double>();
        List<double> yVals = new List<double>();

        // One point per specimen, taken from the model with aSelectedPC components, which must be
        // at least 1. The Scores columns are the chosen components, 0-based.
        for (int k = 0; k < results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].ReferenceValues.Length; k++)
        {
          xVals.Add(results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].Scores[k, lstPC1.SelectedIndex]);
          yVals.Add(results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].Scores[k, lstPC2.SelectedIndex]);
          scoreSeries.Points.AddXY(xVals[k], yVals[k]);
        }

        // Each axis is symmetric about zero with a 5% margin: x scores from -3 to 2 give -3.15 to
        // 3.15. An empty score list makes Min throw.
        double AxisXMin = (Math.Max(Math.Abs(xVals.Min()), Math.Abs(xVals.Max()))) * -1.05;
        double AxisXMax = (Math.Max(Math.Abs(xVals.Min()), Math.Abs(xVals.Max()))) *  1.05;
        double AxisYMin = (Math.Max(Math.Abs(yVals.Min()), Math.Abs(yVals.Max()))) * -1.05;
        double AxisYMax = (Math.Max(Math.Abs(yVals.Min()), Math.Abs(yVals.Max()))) *  1.05;

        // The guide lines sit at half of each axis maximum, e.g. x = 1.575 for a maximum of 3.15,
        // and span the full opposite axis.
        lineSeries1.Points.AddXY(AxisXMax / 2, AxisYMin);
        lineSeries1.Points.AddXY(AxisXMax / 2, AxisYMax);
        lineSeries2.Points.AddXY(AxisXMin, AxisYMax / 2);
        lineSeries2.Points.AddXY(AxisXMax, AxisYMax / 2);

        chartScores.Series.Add(scoreSeries);
        chartScores.Series.Add(lineSeries1);
        chartScores.Series.Add(lineSeries2);

        // The fixed limits are set after RecalculateAxesScale, so the automatic scale does not
        // replace them.
        chartScores.ChartAreas[0].RecalculateAxesScale();
        chartScores.ChartAreas[0].AxisX.Minimum = AxisXMin;
        chartScores.ChartAreas[0].AxisX.Maximum = AxisXMax;
        chartScores.ChartAreas[0].AxisY.Minimum = AxisYMin;
        chartScores.ChartAreas[0].AxisY.Maximum = AxisYMax;
        chartScores.ChartAreas[0].AxisY.LabelStyle.Format = "G4";
        chartScores.ChartAreas[0].AxisX.LabelStyle.Format = "G4";

        updatingScoresPlot = false;
      }

      /// <summary>
      /// Shows, per component count, the percentage drop in PRESS and in cross-validated PRESS from
      /// the one-component model, with a bar marking the selection. All arrays need at least
      /// aRMSEC_PCs.Length entries.
      /// </summary>
      private void SetupExplainedVarianceGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, float[] aCVPRESS, float[] aPRESS, int aSelectedPC)
      {
        chartExplainedVariance.Series.Clear();
        this.chartExplainedVariance.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
        this.chartExplainedVariance.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
        this.chartExplainedVariance.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
        this.chartExplainedVariance.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
        this.chartExplainedVariance.ChartAreas[0].AxisX2.MajorGrid.Enabled = false;
        this.chartExplainedVariance.ChartAreas[0].AxisX2.MinorGrid.Enabled = false;
        this.chartExplainedVariance.ChartAreas[0].AxisY2.MajorGrid.Enabled = false;
        this.chartExplainedVariance.ChartAreas[0].AxisY2.MinorGrid.Enabled = false;

        this.chartExplainedVariance.Legends[0].HeaderSeparator = LegendSeparatorStyle.DoubleLine;

        Series varianceExplainedCrossValidation = new Series("CV Variance Explained");
        Series varianceExplained = new Series("Variance Explained");
        Series selectedPrincipleComponent = new Series("User Selection");

        varianceExplainedCrossValidation.ChartType = SeriesChartType.Line;
        varianceExplainedCrossValidation.Color = Color.FromArgb(196, Color.Red);

        varianceExplained.ChartType = SeriesChartType.Line;
        varianceExplained.Color = Color.FromArgb(196, Color.Blue);

        chartExplainedVariance.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
        chartExplainedVariance.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";
        chartExplainedVariance.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
        chartExplainedVariance.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";
        // The secondary axis stays hidden but still scales the selection bars from 0 to 100.
        chartExplainedVariance.ChartAreas[0].AxisY2.Enabled = AxisEnabled.False;

        List<float> yCVVals = new List<float>();
        List<float> yVals = new List<float>();

        for (int i = 0; i < aRMSEC_PCs.Length; i++)
        {
          // Percent reduction against the first entry, clamped to [-100, 100]: PRESS 50 then 20
          // gives 60, and growth past double gives -100. With a zero first PRESS the first point
          // is NaN and later positive ones clamp to -100.
          yCVVals.Add(Math.Max(-100, Math.Min(100, (aCVPRESS[0] - aCVPRESS[i]) / aCVPRESS[0] * 100)));
          yVals.Add(Math.Max(-100, Math.Min(100, (aPRESS[0] - aPRESS[i]) / aPRESS[0] * 100)));
        }

        for (int i = 0; i < aRMSEC_PCs.Length; i++)
        {
          varianceExplainedCrossValidation.Points.AddXY(i + 1, yCVVals[i]);
          varianceExplained.Points.AddXY(i + 1, yVals[i]);
          // Every component gets a bar of height 100 on the secondary axis; the loop below leaves
          // only the selected one visible.
          selectedPrincipleComponent.Points.AddXY(i + 1, 100);
        }

        // Half-unit padding keeps the first and last components off the plot edge, and the offset
        // puts ticks on whole component numbers.
        chartExplainedVariance.ChartAreas[0].AxisX.Minimum = 0.5;
        chartExplainedVariance.ChartAreas[0].AxisX.Maximum = aRMSEC_PCs.Length + 0.5;
        chartExplainedVariance.ChartAreas[0].AxisX.IntervalOffset = 0.5;
        chartExplainedVariance.ChartAreas[0].AxisY.Minimum = -100;
        chartExplainedVariance.ChartAreas[0].AxisY.Maximum = 100;
        chartExplainedVariance.ChartAreas[0].AxisX.Title = "Principle Components";
        chartExplainedVariance.ChartAreas[0].AxisY.Title = "Variance Explained";

        chartExplainedVariance.ChartAreas[0].AxisY2.Minimum = 0;
        chartExplainedVariance.ChartAreas[0].AxisY2.Maximum = 100;
        selectedPrincipleComponent.YAxisType = AxisType.Secondary;

        // The add order fixes the indices used below: 0 selection bars, 1 cross-validated, 2
        // calibration.
        chartExplainedVariance.Series.Add(selectedPrincipleComponent);
        chartExplainedVariance.Series.Add(varianceExplainedCrossValidation);
        chartExplainedVariance.Series.Add(varianceExplained);

        chartExplainedVariance.Series[0].Color = Color.FromArgb(128, SystemColors.Highlight);

        for (int i = 0; i < aRMSEC_PCs.Length; i++)
        {
          chartExplainedVariance.Series[1].Points[i].MarkerStyle = MarkerStyle.Circle;
          chartExplainedVariance.Series[2].Points[i].MarkerStyle = MarkerStyle.Circle;

          // aSelectedPC is 1-based, so point i stands for i + 1 components.
          if (i == aSelectedPC - 1)
          {
            chartExplainedVariance.Series[1].Points[i].MarkerSize = 10;
            chartExplainedVariance.Series[2].Points[i].MarkerSize = 10;
            chartExplainedVariance.Series[0].Points[i].Color = Color.FromArgb(128, SystemColors.Highlight);

            chartExplainedVariance.Series[1].Points[i].Label = chartExplainedVariance.Series[1].Points[i].YValues[0].ToString("F2");
            chartExplainedVariance.Series[1].Points[i].Font = new Font(chartExplainedVariance.Series[1].Points[i].Font.FontFamily, 8.0f, FontStyle.Bold);
            chartExplainedVariance.Series[1].Points[i].LabelForeColor = chartExplainedVariance.Series[1].Color;

            chartExplainedVariance.Series[2].Points[i].Label = chartExplainedVariance.Series[2].Points[i].YValues[0].ToString("F2");
            chartExplainedVariance.Series[2].Points[i].Font = new Font(chartExplainedVariance.Series[2].Points[i].Font.FontFamily, 8.0f, FontStyle.Bold);
            chartExplainedVariance.Series[2].Points[i].LabelForeColor = chartExplainedVariance.Series[2].Color;
          }
          else
          {
            // Alpha 0 hides the bar for every component but the selected one.
            chartExplainedVariance.Series[0].Points[i].Color = Color.FromArgb(0, SystemColors.Highlight);
            chartExplainedVariance.Series[1].Points[i].MarkerSize = 5;
            chartExplainedVariance.Series[2].Points[i].MarkerSize = 5;
          }
        }
      }

      /// <summary>
      /// Wheel forward zooms both axes to half the current view, centred on the cursor: a view of 0
      /// to 10 with the cursor at 4 becomes 1.5 to 6.5. Wheel back does nothing here.
      /// </summary>
      private void chart_MouseWheel(object sender, MouseEventArgs e)
      {
        Chart tmpChart = (Chart)sender;
        try
        {
          if (e.Delta > 0)
          {
            double XminTemp = tmpChart.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
            double XmaxTemp = tmpChart.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
            double YminTemp = tmpChart.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
            double YmaxTemp = tmpChart.ChartAreas[0].AxisY.ScaleView.ViewMaximum;

            double posXStart = tmpChart.ChartAreas[0].AxisX.PixelPositionToValue(e.Location.X) - (XmaxTemp - XminTemp) / 4;
            double posXFinish = tmpChart.ChartAreas[0].AxisX.PixelPositionToValue(e.Location.X) + (XmaxTemp - XminTemp) / 4;
            double posYStart = tmpChart.ChartAreas[0].AxisY.PixelPositionToValue(e.Location.Y) - (YmaxTemp - YminTemp) / 4;
            double posYFinish = tmpChart.ChartAreas[0].AxisY.PixelPositionToValue(e.Location.Y) + (YmaxTemp - YminTemp) / 4;

            tmpChart.ChartAreas[0].AxisX.ScaleView.Zoom(posXStart, posXFinish);
            tmpChart.ChartAreas[0].AxisY.ScaleView.Zoom(posYStart, posYFinish);
          }
        }
        catch
        {

        }
      }

      private void cboGraph_SelectedIndexChanged(object sender, EventArgs e)
      {
        // Every chart and helper control is hidden first, and each branch below shows only its
        // own.
        this.picSpectraGraph.Invalidate();
        chartRegressionCoefficients.Visible = false;
        chartRMSE.Visible = false;
        chartPredictionError.Visible = false;
        chartExplainedVariance.Visible = false;
        chartModelLinearity.Visible = false;
        chartRPD.Visible = false;
        chartScores.Visible = false;
        chartWavelengthInfluence.Visible = false;
        lblPCs.Visible = false;
        lstPC1.Visible = false;
        lstPC2.Visible = false;
        chkDrawPrincipleComponents.Visible = false;
        lstPrincipleComponents.Visible = false;
        lstPrincipleComponentsLabel.Visible = false;

        int selectedRefValue = cboAnalysisReferenceValues.SelectedIndex;

        // Entry i - 1 of results is taken as the model with i components, so the highest
        // PrincipleComponents must not exceed the entry count.
        RMSEC = new float[results[selectedRefValue].Count()];
        RMSECV = new float[results[selectedRefValue].Count()];
        CVPRESS = new float[results[selectedRefValue].Count()];
        PRESS = new float[results[selectedRefValue].Count()];

        // The last entry marked IsBest wins. A user choice other than -1 then overrides it, and 0
        // becomes 1.
        int SelectedPC = -1;
        for (int i = 1; i <= results[selectedRefValue].Max(x => x.PrincipleComponents); i++)
        {
          if (results[selectedRefValue][i - 1].IsBest)
            SelectedPC = i;
          RMSEC[i - 1] = (float)results[selectedRefValue][i - 1].RMSEC;
          RMSECV[i - 1] = (float)results[selectedRefValue][i - 1].RMSECV;
          CVPRESS[i - 1] = (float)results[selectedRefValue][i - 1].CVPRESS;
          PRESS[i - 1] = (float)results[selectedRefValue][i - 1].PRESS;
        }
        if (userSelectedPCs[selectedRefValue] != -1)
          SelectedPC = userSelectedPCs[selectedRefValue];
        if (SelectedPC == 0)
          SelectedPC = 1;

        // The branch numbers must follow the item order of cboAnalysisGraph.
        if (cboAnalysisGraph.SelectedIndex == 0)
        {
          chartExplainedVariance.Visible = true;
          SetupExplainedVarianceGraph(RMSEC, RMSECV, CVPRESS, PRESS, SelectedPC);
        }
        else if (cboAnalysisGraph.SelectedIndex == 1)
        {
          chartRMSE.Visible = true;
          SetupRootMeanSquareErrorGraph(RMSEC, RMSECV, SelectedPC, CVPRESS, PRESS);
        }
        else if (cboAnalysisGraph.SelectedIndex == 2)
        {
          chartModelLinearity.Visible = true;
          SetupModelLinearityGraph(RMSEC, RMSECV, SelectedPC, CVPRESS, PRESS);
        }
        else if (cboAnalysisGraph.SelectedIndex == 3)
        {
          chartPredictionError.Visible = true;
          SetupPredictionErrorGraph(results[selectedRefValue][SelectedPC - 1].PredictedValues,
          results[selectedRefValue][SelectedPC - 1].CVPredictedValues,
          results[selectedRefValue][SelectedPC - 1].ReferenceValues);
          if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
            lstPrincipleComponents.SelectedIndex = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] - 1;
          else
            lstPrincipleComponents.SelectedIndex = SelectedPC - 1;
          lstPrincipleComponents.Visible = true;
          lstPrincipleComponentsLabel.Visible = true;
        }
        else if (cboAnalysisGraph.SelectedIndex == 4)
        {
          chartRegressionCoefficients.Visible = true;
          SetupRegressionCoefficientsGraph(results[selectedRefValue][SelectedPC - 1].Wavelengths,
          results[selectedRefValue][SelectedPC - 1].RegressionCoefficients.ToArray(),
          results[selectedRefValue][SelectedPC - 1].PrincipleComponentRegressionCoefficients);
          chkDrawPrincipleComponents.Visible = true;
          if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
            lstPrincipleComponents.SelectedIndex = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] - 1;
          else
            lstPrincipleComponents.SelectedIndex = SelectedPC - 1;
          lstPrincipleComponents.Visible = true;
          lstPrincipleComponentsLabel.Visible = true;
        }
        else if (cboAnalysisGraph.SelectedIndex == 5)
        {
          chartRPD.Visible = true;
          SetupRPDGraph(RMSEC, RMSECV, SelectedPC, CVPRESS, PRESS);
        }
        else if (cboAnalysisGraph.SelectedIndex == 6)
        {
          chartScores.Visible = true;
          lblPCs.Visible = true;
          lstPC1.Visible = true;
          lstPC2.Visible = true;

          // Forces the newly shown list controls to paint before the scores graph is built.
          this.lblPCs.Refresh();
          this.lstPC1.Refresh();
          this.lstPC2.Refresh();
          SetupScoresGraph(RMSEC, RMSECV, SelectedPC, CVPRESS, PRESS);
        }
        else if (cboAnalysisGraph.SelectedIndex == 7)
        {
          chartWavelengthInfluence.Visible = true;
          SetupWavelengthInfluenceGraph(results[selectedRefValue][SelectedPC - 1].Wavelengths,
            results[selectedRefValue][SelectedPC - 1].RegressionCoefficientWeights);
        }
      }

      private void cboReferenceValues_SelectedIndexChanged(object sender, EventArgs e)
      {
        UpdateCharts(cboAnalysisReferenceValues.SelectedIndex);
      }

      /// <summary>
      /// Focus goes back to the parent, so wheel events stop reaching the chart once the pointer
      /// leaves.
      /// </summary>
      private void chart_MouseLeave(object sender, EventArgs e)
      {
        Chart chart = (Chart)sender;
        if (chart.Focused)
        {
          chart.Parent.Focus();
        }
      }

      /// <summary>
      /// Taking focus on entry lets the chart receive MouseWheel events, which go to the focused
      /// control.
      /// </summary>
      private void chart_MouseEnter(object sender, EventArgs e)
      {
        Chart chart = (Chart)sender;
        if (chart.Focused == false)
        {
          chart.Focus();
        }
      }

      private void btnCancel_Click(object sender, EventArgs e)
      {
        // Focus leaves the build page first: Mono throws when the selected page is removed
        // while a control on it (this button) has the focus.
        tcModel.Focus();
        // Blocks until the flag reads false again, pumping messages meanwhile so the form keeps
        // painting and handling input.
        ModelBuilder.Utils.NIPALSUtils.Cancel = true;
        #region Wait for cancel
        while (ModelBuilder.Utils.NIPALSUtils.Cancel == true)
        {
          Application.DoEvents();
        }
        #endregion
        this.Cursor = System.Windows.Forms.Cursors.Default;
        lblBuildStatus.Text = "Model Build Cancelled!";
        btnCancel.Enabled = false;
        // The cancelled status is painted and pending messages handled before the pause and the
        // page removal.
        tpBuild.Invalidate();
        tpBuild.Refresh();
        Application.DoEvents();
        Thread.Sleep(250);
        mnuToolbar.Enabled = true;
        tcModel.Enabled = true;
        this.picSpectraGraph.Enabled = true;
        // The page goes last, after focus was moved to tcModel at the top.
        this.tcModel.TabPages.Remove(tpBuild);
      }
    }
}
