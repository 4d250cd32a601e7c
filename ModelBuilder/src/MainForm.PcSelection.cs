/*
 * Handles the training-set grid clicks, a delayed redraw timer, three clipboard exports and the
 * mouse handlers of the principal-component charts. Results are looked up per reference value
 * through cboAnalysisReferenceValues.SelectedIndex, and each entry of that list is read as the
 * model with one more component than its index. userSelectedPCs holds one PC count per reference
 * value, and -1 means nothing has been clicked. chartPCGraphsCommon_MouseDown writes it;
 * chartPCGraphsCommon_MouseMove and mnuReCoContext_Click read it and fall back to the result
 * flagged IsBest. The charts are expected to carry three series with equal point counts, where
 * point j stands for j+1 components.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using FastColoredTextBoxNS;

using ModelBuilder.Utils;
using ModelBuilder.Controls;

using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;

using DataVisualization = System.Windows.Forms.DataVisualization;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Clicks on the header row are ignored. A click in column 0 flips the row's outlier state
        /// and greys or restores its text. A click in any other column only re-applies the grid and
        /// marks the spectra graph for repainting.
        /// </summary>
        private void gridTrainingSet_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                // potentially toggle outlier status for the specimen spectrum
                if (e.ColumnIndex == 0)
                {
                    // The new value is taken from EditedFormattedValue of CurrentCell, not from
                    // the stored cell value, because a checkbox click may not be committed yet. It
                    // is then negated and written back. The column is read-only, so this handler is
                    // the only one that toggles the box.
                    bool exclude = !bool.Parse(gridTrainingSet.CurrentCell.EditedFormattedValue.ToString());
                    gridTrainingSet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = exclude;

                    // The new value itself is tested, not the cell: Mono drops a value written to
                    // the new (*) row, so that cell can read back null.
                    if (exclude)
                    {
                        // Grey text marks an excluded row. Update paints the invalidated area at
                        // once instead of waiting for the next paint message.
                        gridTrainingSet.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.Gray;
                        gridTrainingSet.Update();
                    }
                    else
                    {
                        gridTrainingSet.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.Black;
                        gridTrainingSet.Update();
                    }

                    // The toggled value and the row colour are both already in place when
                    // ApplyTrainingSetGridChanges runs.
                    ApplyTrainingSetGridChanges();
					
                    // EndEdit commits any edit the click left open. The graph is then invalidated
                    // so it repaints, and the cell invalidation plus a full Refresh make the
                    // checkbox show its new state.
                    gridTrainingSet.EndEdit();
                    picSpectraGraph.Invalidate();
                    gridTrainingSet.InvalidateCell(e.ColumnIndex, e.RowIndex);
                    gridTrainingSet.Refresh();
                }
                else
                {
                    // Clicks in other columns do not end the edit, but they still re-apply the
                    // grid and mark the spectra graph for repainting.
                    ApplyTrainingSetGridChanges();
					
                    picSpectraGraph.Invalidate();
                }
			}
        }

        private void gridReferenceValues_SelectionChanged(object sender, EventArgs e)
        {

        }

        private void tcModel_Validating(object sender, CancelEventArgs e)
        {

        }

		/// <summary>
		/// Switching the timer off first makes it tick once for each time it is enabled, so one
		/// apply and one redraw follow each enable.
		/// </summary>
		void graphRedrawOnDelay_Tick(object sender, EventArgs e)
        {
			graphRedrawOnDelay.Enabled = false;
			
            ApplyReferenceValueGridChanges();
			
            RenderSpectraGraph();
        }

        private void splitter_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the regression model for the current reference value to the clipboard as
        /// comma-separated text. The PC count is the last result flagged IsBest, replaced by the
        /// user's click when userSelectedPCs holds something other than -1. The result index is
        /// that count minus one. Example: results holding 1, 2 and 3 PCs with IsBest on the second
        /// give selectedPCs 2, so results[...][1] is read.
        /// </summary>
        private void mnuReCoContext_Click(object sender, EventArgs e)
        {
            int selectedPCs = -1;
			
			for (int pc = 1; pc <= results[cboAnalysisReferenceValues.SelectedIndex].Max(x => x.PrincipleComponents); pc++)
			{
				if (results[cboAnalysisReferenceValues.SelectedIndex][pc - 1].IsBest)
				{ 
					selectedPCs = pc;
				}
			}
			
			if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
			{
				selectedPCs = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];
			}
			
            string allCofs = "";
            // The text starts with one line holding only the intercept, and the table header
            // follows it.
            allCofs += "Intercept Coefficient (B0), " + results[cboAnalysisReferenceValues.SelectedIndex][selectedPCs - 1].InterceptCoefficient.ToString() + "\r\n";
			
			allCofs += "Wavelength, Regression Coefficient, ";

			// The header gets one PC column per component of the chosen model, so a 3-PC model
			// yields PC1, PC2, PC3. The values per row come from
			// PrincipleComponentRegressionCoefficients.Count, so the two counts have to agree for
			// the columns to line up.
			for (int pc = 0; pc < results[cboAnalysisReferenceValues.SelectedIndex][selectedPCs - 1].PrincipleComponents; pc++)
			{
				allCofs += "PC" + (pc + 1) + ", ";
			}
			
			allCofs += "\r\n";
            // Each wavelength gets one row: the wavelength, its overall coefficient, then each
            // component's coefficient at the same index i. RegressionCoefficients and every per-PC
            // array must therefore be at least as long as Wavelengths. Every field, including the
            // last, is followed by ", ".
            for (int i = 0; i < results[cboAnalysisReferenceValues.SelectedIndex][selectedPCs - 1].Wavelengths.Length; i++)
            {
                allCofs += results[cboAnalysisReferenceValues.SelectedIndex][selectedPCs - 1].Wavelengths[i].ToString() + ", ";
                
                allCofs += results[cboAnalysisReferenceValues.SelectedIndex][selectedPCs - 1].RegressionCoefficients[i].ToString() + ", ";

                for (int pc = 0; pc < results[cboAnalysisReferenceValues.SelectedIndex][selectedPCs - 1].PrincipleComponentRegressionCoefficients.Count; pc++)
                {
                    allCofs += results[cboAnalysisReferenceValues.SelectedIndex][selectedPCs - 1].PrincipleComponentRegressionCoefficients[pc][i].ToString() + ", ";
                }

                allCofs += "\r\n";
            }
			
			Clipboard.SetText(allCofs);

        }

        /// <summary>
        /// Subtracts element by element in place, changing aTarget and leaving aValuesToSubtract as
        /// it is. Example: [5, 7] minus [1, 2] leaves aTarget as [4, 5]. The loop runs over
        /// aTarget.Length, so a shorter second array throws IndexOutOfRangeException.
        /// </summary>
        private void SubtractOneArrayFromAnother(double[] aTarget, double[] aValuesToSubtract)
        {
            for (int index = 0; index < aTarget.Length; index++)
            {
                aTarget[index] = aTarget[index] - aValuesToSubtract[index];
            }
        }

        private void mnuResetView_Click(object sender, EventArgs e)
        {
            ResetSpectraGraphView();
		}

        /// <summary>
        /// Copies the fit statistics of every result for the current reference value, one line per
        /// result. The first field is the list position plus one rather than the stored
        /// PrincipleComponents, which matches the count-minus-one layout. Lines end with \n alone,
        /// unlike the \r\n used by the coefficient export.
        /// </summary>
        private void copyPCsToClipboard_Click(object sender, EventArgs e)
        {
            string pcStats = "";
            pcStats += "Principle Components, R2, CVR2, RMSEC, RMSECV, PRESS, PRESSCV\n";
            for (int pc = 0; pc < results[cboAnalysisReferenceValues.SelectedIndex].Count(); pc++)
            {
                pcStats += (pc + 1) + "," + results[cboAnalysisReferenceValues.SelectedIndex][pc].GoodnessOfFit + "," + results[cboAnalysisReferenceValues.SelectedIndex][pc].CVGoodnessOfFit + ",";
                pcStats += results[cboAnalysisReferenceValues.SelectedIndex][pc].RMSEC + "," + results[cboAnalysisReferenceValues.SelectedIndex][pc].RMSECV + ",";
                pcStats += results[cboAnalysisReferenceValues.SelectedIndex][pc].PRESS + "," + results[cboAnalysisReferenceValues.SelectedIndex][pc].CVPRESS + "\n";
            }
            Clipboard.SetText(pcStats);
        }

        /// <summary>
        /// Builds one line per entry of PredictionErrorGraphPredictionValues. The reference and CV
        /// prediction arrays are read at the same index, so they must be at least as long. Specimen
        /// IDs and titles always come from the first result of the current reference value,
        /// whatever PC count is selected.
        /// </summary>
        private void menuCopyPredicitionErrorToClipboard_Click(object sender, EventArgs e)
        {
            string error = "";
            error += "Specimen #, Title, Reference Value, Prediction, Cross Validation Prediction\n";
            for (int individual = 0; individual < PredictionErrorGraphPredictionValues.Count(); individual++)
            {
                error += results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenIDs[individual] + "," + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenTitles[individual] + "," + PredictionErrorGraphReferenceValues[individual] + "," + PredictionErrorGraphPredictionValues[individual] + "," + PredictionErrorGraphCVPredictionValues[individual] + "\n";
            }
            Clipboard.SetText(error);
        }

        /// <summary>
        /// Selects a PC count by clicking a point. The chart takes focus first, so it becomes the
        /// active control.
        /// </summary>
        void chartPCGraphsCommon_MouseDown(object sender, MouseEventArgs e)
        {
            ((DataVisualization.Charting.Chart)sender).Focus();
			
			
            // xClick comes from a hit test limited to data points, while result comes from a
            // general hit test. xClick is checked as well, since xClick.PointIndex is what gets
            // used, so a click that misses the data points themselves selects nothing.
            var xClick = ((DataVisualization.Charting.Chart)sender).HitTest(e.X, e.Y, DataVisualization.Charting.ChartElementType.DataPoint);
            // Hit testing
            DataVisualization.Charting.HitTestResult result = ((DataVisualization.Charting.Chart)sender).HitTest(e.X, e.Y);
            // Both hits must name a point. Otherwise the click changes nothing, userSelectedPCs
            // included.
            if (result != null && result.PointIndex != -1 && xClick != null && xClick.PointIndex != -1)
            {
                // The X value of the clicked point is the PC count, not the point index. With
                // points at X = 1, 2, 3, a click on X = 3 selects 3 and highlights point j = 2.
                var pcComboSelectedIndex = (int)((DataVisualization.Charting.Chart)sender).Series[0].Points[xClick.PointIndex].XValue;

                // The loop runs over the point count of series 0 but also indexes series 1 and 2,
                // so all three need as many points. The chosen point gets size-10 markers and a
                // half-transparent highlight (alpha 128) on series 0. Every other series-0 point
                // gets alpha 0, which hides it.
                for (int j = 0; j < ((DataVisualization.Charting.Chart)sender).Series[0].Points.Count(); j++)
                {
                    ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].MarkerStyle = DataVisualization.Charting.MarkerStyle.Circle;
                    ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].MarkerStyle = DataVisualization.Charting.MarkerStyle.Circle;

                    if (j == pcComboSelectedIndex - 1)
                    {
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].MarkerSize = 10;
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].MarkerSize = 10;
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].Color = Color.FromArgb(128, SystemColors.Highlight);
                    }
                    else
                    {
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].Color = Color.FromArgb(0, SystemColors.Highlight);
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].MarkerSize = 5;
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].MarkerSize = 5;
                    }
                }

				// Stored per reference value, this replaces IsBest in the mouse-move handler and
				// in the coefficient export.
				userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] = pcComboSelectedIndex;
				
                Cursor = Cursors.WaitCursor;
                Cursor = Cursors.Default;
            }		
		}

        /// <summary>
        /// Keeps labels and marker sizes in step with the pointer. While the pointer is over a
        /// point, that point and the clicked one are labelled; otherwise only the selected point
        /// is. selectedPCs is worked out as in mnuReCoContext_Click, but only the off-point branch
        /// uses it.
        /// </summary>
        void chartPCGraphsCommon_MouseMove(object sender, MouseEventArgs e)
        {
            // result counts only data points and supplies the hovered index, while hitTest below
            // decides which branch runs.
            DataVisualization.Charting.HitTestResult result = ((DataVisualization.Charting.Chart)sender).HitTest(e.X, e.Y, DataVisualization.Charting.ChartElementType.DataPoint);

            // hit test after a point has been selected

            DataVisualization.Charting.HitTestResult hitTest = ((DataVisualization.Charting.Chart)sender).HitTest(e.X, e.Y);
			
			int selectedPCs = -1;
			
			for (int pc = 1; pc <= results[cboAnalysisReferenceValues.SelectedIndex].Max(x => x.PrincipleComponents); pc++)
			{
				if (results[cboAnalysisReferenceValues.SelectedIndex][pc - 1].IsBest)
				{ 
					selectedPCs = pc;
				}
			}
			
			if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
			{
				selectedPCs = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];
                
			}
			
            if (hitTest != null && hitTest.PointIndex != -1 && hitTest.ChartElementType != DataVisualization.Charting.ChartElementType.Nothing)
            {
                ((DataVisualization.Charting.Chart)sender).Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = true;
                ((DataVisualization.Charting.Chart)sender).Series[1].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
                ((DataVisualization.Charting.Chart)sender).Series[2].SmartLabelStyle.IsMarkerOverlappingAllowed = false;

                // A point that is both clicked and hovered takes the first branch. This branch
                // compares with userSelectedPCs itself, so before any click (-1, giving j == -2)
                // no point is emphasised while the pointer is over a point. Labels show Y values
                // to two decimals (F2). The clicked point's labels use the series colour, while
                // the hovered point's labels use its own point colour and a 14-pt font on series
                // 0.
                for (int j = 0; j < ((DataVisualization.Charting.Chart)sender).Series[2].Points.Count(); j++)
                {
                    // keep track of index labels
                    if (j == userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] - 1)
                    {
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].MarkerSize = 10;
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].MarkerSize = 10;
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Label = ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].YValues[0].ToString("F2");
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Font = new Font(((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Font.FontFamily, 8, FontStyle.Bold);
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].LabelForeColor = ((DataVisualization.Charting.Chart)sender).Series[1].Color;
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Label = ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].YValues[0].ToString("F2");
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Font = new Font(((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Font.FontFamily, 8, FontStyle.Bold);
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].LabelForeColor = ((DataVisualization.Charting.Chart)sender).Series[2].Color;
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].Label = "";
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].Font = new Font(((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Font.FontFamily, 8, FontStyle.Bold);
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].LabelForeColor = Color.Black;
                    }
                    else if (j == result.PointIndex) // point index is the circle used to mark hover
                    {
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].MarkerSize = 5;
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].MarkerSize = 5;
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Label = ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].YValues[0].ToString("F2");
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Font = new Font(((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Font.FontFamily, 8, FontStyle.Bold);
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].LabelForeColor = ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Color;
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Label = ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].YValues[0].ToString("F2");
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Font = new Font(((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Font.FontFamily, 8, FontStyle.Bold);
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].LabelForeColor = ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Color;
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].Label = "";
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].Font = new Font(((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Font.FontFamily, 14, FontStyle.Bold);
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].LabelForeColor = Color.Black;
                    }
                    else // all other unselected points
                    {
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].MarkerSize = 5;
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].MarkerSize = 5;
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Label = "";
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Label = "";
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].Label = "";
                    }
                }
            }
            else
            {
                // With the pointer off every point, the selected count (the click, else IsBest)
                // gets size-10 markers and F2 labels, and the rest shrink to 5. Example: IsBest at
                // 4 components with no click emphasises j = 3.
                for (int j = 0; j < ((DataVisualization.Charting.Chart)sender).Series[2].Points.Count(); j++)
                {
                    if (j == selectedPCs - 1)
                    {
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].MarkerSize = 10;
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].MarkerSize = 10;
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Label = ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].YValues[0].ToString("F2");
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Font = new Font(((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Font.FontFamily, 8, FontStyle.Bold);
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].LabelForeColor = ((DataVisualization.Charting.Chart)sender).Series[1].Color;
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Label = ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].YValues[0].ToString("F2");
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Font = new Font(((DataVisualization.Charting.Chart)sender).Series[2].Points[j].Font.FontFamily, 8, FontStyle.Bold);
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].LabelForeColor = ((DataVisualization.Charting.Chart)sender).Series[2].Color;
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].Label = "";
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].Font = new Font(((DataVisualization.Charting.Chart)sender).Series[1].Points[j].Font.FontFamily, 8, FontStyle.Bold);
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].LabelForeColor = Color.Black;
                    }
                    else
                    {
                        ((DataVisualization.Charting.Chart)sender).Series[1].Points[j].MarkerSize = 5;
                        ((DataVisualization.Charting.Chart)sender).Series[2].Points[j].MarkerSize = 5;
                        ((DataVisualization.Charting.Chart)sender).Series[0].Points[j].Label = "";
                    }
                }
            }
        }
    }
}
