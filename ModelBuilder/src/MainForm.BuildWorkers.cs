/*
 * Runs the main form's two long background jobs, the wavelength hunt and the model build, and
 * draws three model analysis charts. Each DoWork handler marshals UI work onto the UI thread with
 * Invoke and runs the heavy computation on the worker thread between those calls. When the work
 * finishes, the handler removes the progress tab and adds the working tabs back. It pumps messages
 * with short sleeps so repaints appear, then re-enables the menu, tab control and spectra graph.
 * The hunt stores its output on currentModel and derives default R² thresholds for each reference
 * column; the build stores into results and checks cross-validation fit. Each Setup method clears
 * one chart and rebuilds its series and axes from the arrays passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;
using ModelBuilder;
using ModelBuilder.Controls;
using ModelBuilder.Data;
using ModelBuilder.Properties;
using ModelBuilder.Utils;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using Windows7.Multitouch.WinForms;
using Windows7.Multitouch;
using System.Xml.Serialization;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
		/// <summary>
		/// Runs on the background worker's thread, so every control access is wrapped in Invoke;
		/// only the WavelengthHunt call itself runs off the UI thread.
		/// </summary>
		private void searchSpectraBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
            // Resets the progress bar and hides the hunt dialog before the search starts, so a
            // dialog left over from an earlier hunt is not on screen while results are replaced.
            Invoke(new MethodInvoker(() =>
                                         {
                                             pbSearchProgress.Value = 0;
                                             HideWavelengthHuntDialog();
                                         }));
			// The long-running search; its per-column result sets are read below, both by
			// ApplyHuntResults and by the default R² calculation.
			this.currentModel.huntingResults = SearchSpectra.WavelengthHunt(this.currentModel);
            // Everything after the search runs as one block on the UI thread, so the tab changes,
            // grid sync and threshold setup cannot interleave with user input.
            Invoke(new MethodInvoker(() =>
                                         {
                                             this.lblSearchStatus.Text = "Search Complete!";
                                             this.btnCancelSearch.Enabled = false;

                                             // Invalidate followed by Refresh forces an immediate
                                             // synchronous repaint, so the finished status is
                                             // drawn before the tab is taken away.
                                             this.pbSearchProgress.Invalidate();
                                             this.pbSearchProgress.Refresh();
                                             this.btnCancelSearch.Invalidate();
                                             this.btnCancelSearch.Refresh();
                                             this.lblSearchStatus.Invalidate();
                                             this.lblSearchStatus.Refresh();

                                             this.tpSearch.Invalidate();
                                             this.tpSearch.Refresh();
                                             // Pumps messages for about 1.25 seconds (25 × 50 ms)
                                             // so the "Search Complete!" state stays visible
                                             // before the search tab is removed.
                                             for (int i = 0; i < 25; i++)
                                             {
                                                 Application.DoEvents();
                                                 System.Threading.Thread.Sleep(50);
                                             }
											 // The search tab is swapped out and the four working
											 // tabs are appended after it, in a fixed order; the
											 // tab strip shows them in that order.
											 this.tcModel.TabPages.Remove(this.tpSearch);
											
                                             this.tcModel.TabPages.Add(this.tpTrainingSet);
                                             this.tcModel.TabPages.Add(this.tpReferenceValues);
                                             this.tcModel.TabPages.Add(this.tpModelSpectra);
                                             this.tcModel.TabPages.Add(this.tpDeviceView);
                                             
                                             // Selection is cleared before the grid is synced and
                                             // the tab is selected; row 0 is selected explicitly
                                             // further down, after the graph data is ready.
                                             this.gridModelSpectra.ClearSelection();

                                             this.tcModel.SelectTab(this.tpModelSpectra);
                                             // A shorter pump (about 0.25 s) lets the newly
                                             // selected tab lay out before the grid is filled.
                                             for (int i = 0; i < 25; i++)
                                             {
                                                 Application.DoEvents();
                                                 System.Threading.Thread.Sleep(10);
                                             }

                                             this.SyncModelSpectraGridWithModel();

                                             // Rebuilt from scratch so the combo's item indexes
                                             // line up with KnownValueColumns indexes, which the
                                             // loops below and SelectedIndex = 0 rely on.
                                             this.cboHuntingReferenceValues.Items.Clear();
                                             foreach (KnownValueColumn colToCheck in currentModel.KnownValueColumns)
                                             {
                                                 this.cboHuntingReferenceValues.Items.Add(colToCheck.Title);
                                             }
                                             // Index i is used on both KnownValueColumns and
                                             // SpectraRangeRows, so SpectraRangeRows must hold at
                                             // least as many rows as there are known value
                                             // columns.
                                             for (int i = 0; i < currentModel.KnownValueColumns.Count; i++)
                                             {
                                                 // a value of 0.15f is slightly arbitrary, but it seems to tend to produce a fairly liberal set of suggestions
                                                 this.currentModel.SpectraRangeRows[i].WavelengthHuntMinimumR2 = 0.15f;
                                                 // Applied after the minimum R² is set, so the
                                                 // suggestions for column i are filtered with the
                                                 // 0.15 threshold.
                                                 this.ApplyHuntResults(i);
                                             }

                                             // calculate the default R2 values

                                             this.currentModel.DefaultSuggestSpectraR2s.Clear();
                                             //generate some intelligent default R2 values
                                             for (int huntIdx = 0; huntIdx < this.currentModel.huntingResults.Length; huntIdx++)
                                             {
                                                 // Both start at 0 and stay 0 when the query below
                                                 // throws, so a column without usable results gets a
                                                 // default of 0.
                                                 double minR2 = 0;
                                                 double maxR2 = 0;
                                                 try
                                                 {
                                                     // Only results with R² above zero count toward the
                                                     // minimum; if none qualify, Min on the empty
                                                     // sequence throws and the catch below takes over.
                                                     minR2 = (from o in this.currentModel.huntingResults[huntIdx] where o.R2 > 0  select o).Min(r => r.R2);
                                                     // The default is placed 75% of the way from the
                                                     // lowest positive R² to the highest. For example,
                                                     // with min 0.2 and max 0.6 the default is 0.2 + 0.4
                                                     // × 0.75 = 0.5.
                                                     maxR2 = ((from o in this.currentModel.huntingResults[huntIdx] select o).Max(r => r.R2) - minR2)*0.75 + minR2;
                                                 }
                                                 catch (Exception)
                                                 {
                                                     minR2 = 0;
                                                     maxR2 = 0;
                                                 }
                                                 // One default is added per hunt result, in the same
                                                 // order, so DefaultSuggestSpectraR2s[k] belongs to
                                                 // huntingResults[k].
                                                 this.currentModel.DefaultSuggestSpectraR2s.Add(maxR2);
                                                 // A -1 is appended alongside each default, giving
                                                 // SelectedSuggestSpectraR2s one new entry per hunt
                                                 // result.
                                                 this.currentModel.SelectedSuggestSpectraR2s.Add(-1);
                                             }

                                             // Expects at least one known value column; item 0
                                             // matches KnownValueColumns[0] and huntingResults[0].
                                             this.cboHuntingReferenceValues.SelectedIndex = 0;

                                             // The warning depends only on whether trkMinimumR2 is
                                             // enabled at this point, after the combo selection
                                             // above.
                                             if (!this.trkMinimumR2.Enabled)
                                             {
                                                 MessageBox.Show("ModelBuilder was unable to find a linear correlation between the spectra and your reference values.",
                                                     this.Text,
                                                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                             }
                                             // Scales the first column's default into the
                                             // trackbar's integer range; for example, 0.5 becomes
                                             // 50. The empty catch leaves the trackbar unchanged
                                             // if the value is out of its range or no default
                                             // exists.
                                             try
                                             {
                                                this.trkMinimumR2.Value = (int)(this.currentModel.DefaultSuggestSpectraR2s[0] * 100);
                                             }
                                             catch
                                             {            
                                             }
                                             
                                             // Assumes the model spectra grid has at least one row
                                             // after SyncModelSpectraGridWithModel.
                                             this.gridModelSpectra.Rows[0].Selected = true;
                                             this.RenderSpectraGraph();
                                             // The graph is rendered before the dialog is shown,
                                             // so the dialog opens over an up-to-date spectra
                                             // graph.
                                             this.ShowWavelengthHuntDialog();

                                             for (int i = 0; i < 25; i++)
                                             {
                                                 Application.DoEvents();
                                                 System.Threading.Thread.Sleep(10);
                                             }

                                             // The menu, tab control and spectra graph are
                                             // re-enabled only at the very end, after the tabs,
                                             // thresholds and graph are all in place.
                                             this.mnuToolbar.Enabled = true;
                                             this.tcModel.Enabled = true;
                                             this.picSpectraGraph.Enabled = true;
                                         }
                                        ));
    	}

        /// <summary>
        /// Worker-thread handler for the model build. The try covers the build, the fit check and
        /// the success UI block, so any exception leads to the recovery path below.
        /// </summary>
        private void buildProcessBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Invoke(new MethodInvoker(() =>
                                             {
                                                 buildProgress.Value = 0;
                                             }));
                // BuildModel runs on the worker thread; its output goes into the results field,
                // which the fit check below reads.
                results = this.BuildModel();

                // Only the first entry of results is examined for the fit check and the error
                // arrays.
                int bestSpectraRow = 0;
                // Both arrays are sized to the number of entries in results[0]. The loop writes
                // index i - 1 up to the largest PrincipleComponents value, so that value must not
                // exceed the entry count.
                float[] allRMSEC = new float[results[bestSpectraRow].Count()];
                float[] allRMSECV = new float[results[bestSpectraRow].Count()];
                bool hasGoodFit = false;

                // Assumes entry i - 1 holds the variation with i principal components. For
                // example, with a maximum of 5 components, entries 0 to 4 are read.
                for (int i = 1; i <= results[bestSpectraRow].Max(x => x.PrincipleComponents); i++)
                {
                    // Once any variation has a cross-validation goodness of fit above 0.5,
                    // hasGoodFit stays true; later entries only fill the error arrays.
                    if (!hasGoodFit)
                        hasGoodFit = results[bestSpectraRow][i - 1].CVGoodnessOfFit > .5;
                    allRMSEC[i - 1] = (float)results[bestSpectraRow][i - 1].RMSEC;
                    allRMSECV[i - 1] = (float)results[bestSpectraRow][i - 1].RMSECV;
                }

                // All UI changes after the build are made in one Invoke, so tab changes and graph
                // refreshes happen in sequence on the UI thread.
                Invoke(new MethodInvoker(() =>
                                             {
                                                 this.lblBuildStatus.Text = "Model Built Successfully!";

                                                 this.buildProgress.Invalidate();
                                                 this.buildProgress.Refresh();
                                                 this.btnCancel.Invalidate();
                                                 this.btnCancel.Refresh();
                                                 this.lblBuildStatus.Invalidate();
                                                 this.lblBuildStatus.Refresh();

                                                 this.tpBuild.Invalidate();
                                                 this.tpBuild.Refresh();
                                                 // Holds the success status on screen for about 1.25
                                                 // seconds (25 × 50 ms) before the build tab is
                                                 // removed.
                                                 for (int i = 0; i < 25; i++)
                                                 {
                                                     Application.DoEvents();
                                                     System.Threading.Thread.Sleep(50);
                                                 }

                                                 // When the index is not 0, assigning 0 changes it
                                                 // and relies on the combo's change event to redraw
                                                 // the analysis graphs.
                                                 if (cboAnalysisReferenceValues.SelectedIndex == 0)
                                                 {
                                                     // cboReferenceValues_SelectedIndexChanged doesn't automatically fire (yet), so we need to refresh
                                                     // the model analysis graphs ourselves
                                                     cboReferenceValues_SelectedIndexChanged(null, null);

                                                 } else
                                                 {
                                                     // Setting the index here changes the selection, so
                                                     // the change event refreshes the graphs rather than
                                                     // a direct call.
                                                     cboAnalysisReferenceValues.SelectedIndex = 0;
                                                 }
                                                 // Same pattern for the graph selector: call the
                                                 // handler directly when already at 0, otherwise let
                                                 // the index change trigger it.
                                                 if (cboAnalysisGraph.SelectedIndex == 0)
                                                 {
                                                     // cboGraph_SelectedIndexChanged doesn't automatically fire (yet), so we need to refresh
                                                     // the model analysis graphs ourselves
                                                     this.cboGraph_SelectedIndexChanged(null, null);
                                                 }
                                                 else
                                                 {
                                                     cboAnalysisGraph.SelectedIndex = 0;
                                                 }

                                                 // Unlike the hunt path, this also adds the model
                                                 // analysis tab and selects it, so the user lands on
                                                 // the new model's results.
                                                 this.tcModel.TabPages.Remove(this.tpBuild);
                                                 Application.DoEvents();
                                                 this.tcModel.TabPages.Add(this.tpTrainingSet);
                                                 this.tcModel.TabPages.Add(this.tpReferenceValues);
                                                 this.tcModel.TabPages.Add(this.tpModelSpectra);
                                                 this.tcModel.TabPages.Add(this.tpDeviceView);
                                                 this.tcModel.TabPages.Add(this.tpModelAnalysis);
                                                 this.tcModel.SelectTab(this.tpModelAnalysis);
                                                 // Repeated DoEvents calls around Refresh let the tab
                                                 // control process the removals, additions and
                                                 // selection before the warning dialog can open.
                                                 Application.DoEvents();
                                                 Application.DoEvents();
                                                 this.tcModel.Refresh();
                                                 Application.DoEvents();
                                                 Application.DoEvents();
                                                 // Shown after the analysis tab is visible, so the
                                                 // user can see the graphs behind the warning.
                                                 if (!hasGoodFit)
                                                 {
                                                     MessageBox.Show(
                                                         "None of the variations of this model have a cross validation prediciton R² (Goodness of Fit) over 0.50.  This indicates the model is not usable.",
                                                         "This model appears to be invalid", MessageBoxButtons.OK, 
                                                         MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                                 }

                                                 // Restores the controls disabled during the build;
                                                 // UseWaitCursor is turned off only here and in the
                                                 // error path.
                                                 this.btnCancel.Enabled = false;
                                                 this.UseWaitCursor = false;
                                                 this.mnuToolbar.Enabled = true;
                                                 this.tcModel.Enabled = true;
                                                 this.picSpectraGraph.Enabled = true;
                                             }
                ));
                // Returns explicitly so the success path never falls through to the error recovery
                // below.
                return;
            }
            catch (Exception ex)
            {
                // Recovery puts back the four working tabs and removes any model analysis tab, so
                // a failed build leaves no stale analysis results visible.
                Invoke(new MethodInvoker(() =>
                {
                    this.tcModel.TabPages.Remove(this.tpBuild);
                    Application.DoEvents();
                    this.tcModel.TabPages.Add(this.tpTrainingSet);
                    this.tcModel.TabPages.Add(this.tpReferenceValues);
                    this.tcModel.TabPages.Add(this.tpModelSpectra);
                    this.tcModel.TabPages.Add(this.tpDeviceView);
                    
                    if (this.tcModel.TabPages.Contains(this.tpModelAnalysis))
                    {
                        this.tcModel.TabPages.Remove(this.tpModelAnalysis);
                    }
                    
                    // Returns the user to the training set tab, the first of the working tabs.
                    this.tcModel.SelectTab(this.tpTrainingSet);
                    Application.DoEvents();
                    Application.DoEvents();
                    this.tcModel.Refresh();
                    Application.DoEvents();
                    Application.DoEvents();

                    // The same controls as on success are re-enabled, so the form stays usable
                    // after a failed build.
                    this.btnCancel.Enabled = false;
                    this.UseWaitCursor = false;
                    this.mnuToolbar.Enabled = true;
                    this.tcModel.Enabled = true;
                    this.picSpectraGraph.Enabled = true;
                }));
                // This message box is raised from the worker thread after the UI has been
                // restored, and it reports only the exception's message.
                MessageBox.Show("Fatal error building model.\n\nError: " + ex.Message, "Model Builder");
            }
        }

        /// <summary>
        /// Rebuilds the regression coefficient chart. Points are placed at index positions 0..n-1,
        /// not at wavelength values, and each index gets a custom label holding its wavelength.
        /// aWavelengths and every array in aPrincipleComponentReCos must be at least as long as
        /// aValues, and aValues must not be empty because Min and Max throw on an empty array.
        /// </summary>
        private void SetupRegressionCoefficientsGraph(float[] aWavelengths, double[] aValues, List<double[]> aPrincipleComponentReCos)
        {
            // Clearing series and titles first means repeated calls replace the chart's contents
            // instead of stacking series.
            this.chartRegressionCoefficients.Series.Clear();
            this.chartRegressionCoefficients.Titles.Clear();
            
            this.chartRegressionCoefficients.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            this.chartRegressionCoefficients.ChartAreas[0].AxisX.MinorGrid.Enabled = false;

            this.chartRegressionCoefficients.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            this.chartRegressionCoefficients.ChartAreas[0].AxisY.MinorGrid.Enabled = false;

            this.chartRegressionCoefficients.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            this.chartRegressionCoefficients.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";

            this.chartRegressionCoefficients.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            this.chartRegressionCoefficients.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";

            // Create series
            Series s = new Series("Regression Coefficients");
            s.ChartType = SeriesChartType.Line;
            s.Color = Color.FromArgb(255, Color.Blue);
            s.MarkerStyle = MarkerStyle.Circle;
            s.MarkerSize = 3;
            s.BorderWidth = 3;
            s.MarkerColor = Color.Blue;

            Series bars = new Series("Bars");
            bars.IsVisibleInLegend = false;
            bars.Color = Color.FromArgb(64, Color.Silver);

            this.chartRegressionCoefficients.Series.Add(s);

            List<Series> sPrincipleComponentReco = new List<Series>();
            // One series is created for each principal component's coefficient array and named PC
            // 1, PC 2 and so on.
            for (int pcReco = 0; pcReco < aPrincipleComponentReCos.Count; pcReco++)
            {
                float pc = pcReco + 1;
                Series newSeries = new Series("PC " + pc);
                newSeries.ChartType = SeriesChartType.Line;
                newSeries.MarkerStyle = MarkerStyle.Circle;

                // colour and transparency depend on the principal component number
                float saturation = 1 - (float)Math.Max(Math.Min(pc / 12f, 1f), 0.01f);
                newSeries.Color = Color.FromArgb(255 - (int)(32 * saturation), getColorForBrightness3(saturation));
                newSeries.BorderWidth = 2;
                newSeries.MarkerSize = 2;
                sPrincipleComponentReco.Add(newSeries);
                // Component series are always built and filled with points but are added to the
                // chart only when chkDrawPrincipleComponents is checked.
                if (this.chkDrawPrincipleComponents.Checked)
                {
                    this.chartRegressionCoefficients.Series.Add(newSeries);                        
                }
            }

            this.chartRegressionCoefficients.ChartAreas[0].AxisX.CustomLabels.Clear();
            for (int i = 0; i < aValues.Length; i++)
            {
                for (int pc = 0; pc < sPrincipleComponentReco.Count; pc++)
                {
                    // Component curves share the main curve's index positions, so each point lines
                    // up with the same wavelength label.
                    sPrincipleComponentReco[pc].Points.AddXY(i, aPrincipleComponentReCos[pc][i]);
                }

                s.Points.AddXY(i, aValues[i]);
                bars.Points.AddXY(aWavelengths[i], aValues[i]);
                bars.Points.AddXY(i, aValues[i]);

                // Each custom label spans the interval [i, i+1) and shows that index's wavelength,
                // replacing numeric index labels.
                this.chartRegressionCoefficients.ChartAreas[0].AxisX.CustomLabels.Add(i, i + 1, aWavelengths[i].ToString());
            }

            this.chartRegressionCoefficients.ChartAreas[0].AxisX.Title = "Wavelength";
            this.chartRegressionCoefficients.ChartAreas[0].AxisY.Title = "Regression Coefficient Value";

            // The range from -1 to the wavelength count leaves a one-unit margin on the left of
            // index 0 and to the right of the last point.
            this.chartRegressionCoefficients.ChartAreas[0].AxisX.Minimum = -1;
            this.chartRegressionCoefficients.ChartAreas[0].AxisX.Maximum = aWavelengths.Count();

            // The Y range covers only the main coefficients; component curves are not considered
            // when sizing the axis.
            this.chartRegressionCoefficients.ChartAreas[0].AxisY.Minimum = aValues.Min();
            this.chartRegressionCoefficients.ChartAreas[0].AxisY.Maximum = aValues.Max();
            this.chartRegressionCoefficients.ChartAreas[0].AxisX.LabelStyle.Enabled = false;
            this.chartRegressionCoefficients.ChartAreas[0].AxisX.LabelStyle.Format = "#.## nm";
        }

        /// <summary>
        /// Rebuilds the wavelength influence column chart with one column per index and wavelength
        /// custom labels. As in the coefficient chart, aWavelengths must be at least as long as
        /// aValues, and aValues must not be empty.
        /// </summary>
        private void SetupWavelengthInfluenceGraph(float[] aWavelengths, double[] aValues)
        {
            this.chartWavelengthInfluence.Series.Clear();
            this.chartWavelengthInfluence.Titles.Clear();

            this.chartWavelengthInfluence.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            this.chartWavelengthInfluence.ChartAreas[0].AxisX.MinorGrid.Enabled = false;

            this.chartWavelengthInfluence.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            this.chartWavelengthInfluence.ChartAreas[0].AxisY.MinorGrid.Enabled = false;

            // Only a single series is plotted, so the legend is turned off.
            this.chartWavelengthInfluence.Legends[0].Enabled = false;

            this.chartWavelengthInfluence.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            // The percent format multiplies values by 100 for display; for example, 0.25 is shown
            // as 25%.
            this.chartWavelengthInfluence.ChartAreas[0].AxisY.LabelStyle.Format = "##.##%";

            this.chartWavelengthInfluence.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            this.chartWavelengthInfluence.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";

            // Create series
            Series s = new Series("Wavelength Influence");
            s.ChartType = SeriesChartType.Column;
            s.Color = Color.FromArgb(255, Color.Blue);
            s.MarkerStyle = MarkerStyle.None;
            s.MarkerSize = 2;
            s.BorderWidth = 2;
            s.MarkerColor = Color.Blue;

            this.chartWavelengthInfluence.Series.Add(s);

            this.chartWavelengthInfluence.ChartAreas[0].AxisX.CustomLabels.Clear();
            for (int i = 0; i < aValues.Length; i++)
            {
                s.Points.AddXY(i, aValues[i]);
                // Each column is coloured by its value as a fraction of the largest value. For
                // example, with a maximum of 0.4, a value of 0.1 is passed as 0.25.
                s.Points[s.Points.Count - 1].Color = getColorForBrightness((float)(aValues[i] / aValues.Max())); 
                // The "##" format rounds each wavelength to a whole number, so 1450.6 is labelled
                // 1451.
                this.chartWavelengthInfluence.ChartAreas[0].AxisX.CustomLabels.Add(i, i + 1, aWavelengths[i].ToString("##"));
            }

            this.chartWavelengthInfluence.ChartAreas[0].AxisX.Title = "Wavelength";
            this.chartWavelengthInfluence.ChartAreas[0].AxisY.Title = "Average Prediction Influence";

            // One unit of margin is left on each side, the same as on the coefficient chart.
            this.chartWavelengthInfluence.ChartAreas[0].AxisX.Minimum = -1;
            this.chartWavelengthInfluence.ChartAreas[0].AxisX.Maximum = aWavelengths.Count();

            this.chartWavelengthInfluence.ChartAreas[0].AxisY.Minimum = aValues.Min();
            this.chartWavelengthInfluence.ChartAreas[0].AxisY.Maximum = aValues.Max();
            this.chartWavelengthInfluence.ChartAreas[0].AxisX.LabelStyle.Enabled = false;
            this.chartWavelengthInfluence.ChartAreas[0].AxisX.LabelStyle.Format = "#.## nm";
        }

        /// <summary>
        /// Draws predicted against reference values for both the full training set and cross
        /// validation. aCVPredictionValues and aReferenceValues must be at least as long as
        /// aPredictionValues, and all three must be non-empty because Min and Max are taken over
        /// them.
        /// </summary>
        private void SetupPredictionErrorGraph(float[] aPredictionValues, float[] aCVPredictionValues, float[] aReferenceValues)
        {
            // The arrays are kept in form fields, so they stay reachable after this call returns.
            PredictionErrorGraphPredictionValues = aPredictionValues;
            PredictionErrorGraphCVPredictionValues = aCVPredictionValues;
            PredictionErrorGraphReferenceValues = aReferenceValues;

            this.chartPredictionError.Series.Clear();

            this.chartPredictionError.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            this.chartPredictionError.ChartAreas[0].AxisX.MinorGrid.Enabled = false;

            this.chartPredictionError.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            this.chartPredictionError.ChartAreas[0].AxisY.MinorGrid.Enabled = false;

            // Create series
            Series s = new Series("Full Training Set Prediction");
            Series crossValidation = new Series("Cross Validation Predicton");
            Series perfectPrediction = new Series("Perfect Prediction");
            Series referenceValues = new Series("Reference Value");

            this.chartPredictionError.Titles.Clear();

            this.chartPredictionError.ChartAreas[0].AxisX.Title = "Reference Values";
            this.chartPredictionError.ChartAreas[0].AxisY.Title = "Predicted Values";

            referenceValues.IsVisibleInLegend = true;
            perfectPrediction.IsVisibleInLegend = true;

            // Training predictions are drawn in semi-transparent blue and cross-validation
            // predictions in red, so the two sets of points can be told apart where they overlap.
            s.ChartType = SeriesChartType.Point;
            s.Color = Color.FromArgb(196, Color.Blue);
            s.MarkerStyle = MarkerStyle.Circle;

            this.chartPredictionError.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            this.chartPredictionError.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";

            this.chartPredictionError.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            this.chartPredictionError.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";

            crossValidation.ChartType = SeriesChartType.Point;
            crossValidation.MarkerStyle = MarkerStyle.Circle;
            crossValidation.Color = Color.FromArgb(196, Color.Red);

            perfectPrediction.ChartType = SeriesChartType.Line;
            perfectPrediction.Color = Color.Gray;

            referenceValues.ChartType = SeriesChartType.Point;
            referenceValues.MarkerStyle = MarkerStyle.Circle;
            referenceValues.Color = Color.FromArgb(128, Color.Black);


            for (int i = 0; i < aPredictionValues.Length; i++)
            {
                s.Points.AddXY(aReferenceValues[i], aPredictionValues[i]);
                crossValidation.Points.AddXY(aReferenceValues[i], aCVPredictionValues[i]);
                // Reference values are plotted against themselves, so these points lie on the
                // diagonal and mark where a perfect prediction would fall.
                referenceValues.Points.AddXY(aReferenceValues[i], aReferenceValues[i]);
            }

            // The perfect prediction series is a single line from (min, min) to (max, max) of the
            // reference values, the y = x line across the data.
            perfectPrediction.Points.AddXY(aReferenceValues.Min(), aReferenceValues.Min());
            perfectPrediction.Points.AddXY(aReferenceValues.Max(), aReferenceValues.Max());
            // The line is added before the point series, so the points are drawn over it.
            this.chartPredictionError.Series.Add(perfectPrediction);
            this.chartPredictionError.Series.Add(s);
            this.chartPredictionError.Series.Add(crossValidation);
            this.chartPredictionError.Series.Add(referenceValues);

            // leave a margin beyond the min/max of the points
            this.chartPredictionError.ChartAreas[0].AxisX.Minimum = aReferenceValues.Min() * 0.90;
            // When the smallest reference is 0, the 90% rule gives no margin, so the axis starts
            // at -1 and the interval offset of 1 keeps the grid intervals aligned to whole values
            // from 0.
            if (this.chartPredictionError.ChartAreas[0].AxisX.Minimum == 0)
            {
                this.chartPredictionError.ChartAreas[0].AxisX.Minimum = -1;
                this.chartPredictionError.ChartAreas[0].AxisX.IntervalOffset = 1;

            }
            // The X maximum is 10% above the largest reference value. For example, a maximum of 50
            // gives 55.
            this.chartPredictionError.ChartAreas[0].AxisX.Maximum = aReferenceValues.Max() * 1.10;

            // The Y range spans all three arrays with a 1% margin on each side. For example, an
            // overall minimum of 8 gives 7.92, and a maximum of 60 gives 60.6.
            this.chartPredictionError.ChartAreas[0].AxisY.Minimum = Math.Min(Math.Min(aPredictionValues.Min(), aCVPredictionValues.Min()), aReferenceValues.Min()) * 0.99;
            this.chartPredictionError.ChartAreas[0].AxisY.Maximum = Math.Max(Math.Max(aPredictionValues.Max(), aCVPredictionValues.Max()), aReferenceValues.Max()) * 1.01;
        }
    }
}
