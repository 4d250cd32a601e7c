/*
 * Handles mouse, menu and keyboard events for the form's analysis charts, training-set grid,
 * reference-values grid and screen-element editor. Several handlers pick a one-based
 * principal-component count for the current reference value. They scan the results list for
 * entries flagged IsBest and keep the last one, then let userSelectedPCs override that choice when
 * it is not -1. Hover handlers highlight one chart point by enlarging its marker or setting its
 * label, and reset the other points. The wavelength-influence handlers also set chartPixel and
 * invalidate picSpectraGraph. The screen-element handlers add to currentModel.ScreenElements,
 * rebuild lstScreenElements, select the new item and redraw the preview.
 */
namespace ModelBuilder
{
    using ModelBuilder.Controls;
    using ModelBuilder.DeviceView;
    using ModelBuilder.Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using System.Xml.Serialization;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Restores the highlight on the sender chart for the chosen principal-component count when
        /// the mouse leaves. The sender is cast to Chart, so the chart needs at least three series
        /// with index-aligned points.
        /// </summary>
        private void chartPCGraphsCommon_MouseLeave(object sender, EventArgs e)
        {
            // Any exception, such as a SelectedIndex of -1 or a missing series, is discarded.
            // Styling already applied to earlier points is kept.
            try
            {
                // Stays -1 when no entry is flagged and no user choice exists. Then selectedPC - 1
                // is -2, no point matches, and every point is drawn small and unlabelled.
                int selectedPC = -1;

                        // Scans indexes 0 to max(PrincipleComponents) - 1, so the list must hold
                        // at least that many entries. When several entries are flagged, the last
                        // one wins: flags at indexes 1 and 3 give selectedPC = 4.
                        int x = 1;
                        while (x <= results[cboAnalysisReferenceValues.SelectedIndex].Max(elem => elem.PrincipleComponents))
                        {
                            if (results[cboAnalysisReferenceValues.SelectedIndex][x - 1].IsBest)
                            {
                                selectedPC = x;
                            }
                            x++;
                        }

                // A count the user picked overrides the flagged best entry.
                if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
                    selectedPC = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];

                // Series[2] sets the loop length. Series[0] and Series[1] are read at the same i,
                // so they need at least as many points.
                for (int i = 0; i < ((Chart)sender).Series[2].Points.Count(); i++)
                {
                    // selectedPC is one-based and point indexes are zero-based, so count 3
                    // highlights point 2.
                    if (i == selectedPC - 1)
                    {
                        ((Chart)sender).Series[1].Points[i].MarkerSize = 10;
                        ((Chart)sender).Series[2].Points[i].MarkerSize = 10;

                        ((Chart)sender).Series[1].Points[i].Label = ((Chart)sender).Series[1].Points[i].YValues[0].ToString("F2");
                        ((Chart)sender).Series[1].Points[i].Font = new Font(((Chart)sender).Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[1].Points[i].LabelForeColor = ((Chart)sender).Series[1].Color;

                        ((Chart)sender).Series[2].Points[i].Label = ((Chart)sender).Series[2].Points[i].YValues[0].ToString("F2");
                        ((Chart)sender).Series[2].Points[i].Font = new Font(((Chart)sender).Series[2].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[2].Points[i].LabelForeColor = ((Chart)sender).Series[2].Color;

                        ((Chart)sender).Series[0].Points[i].Label = "";
                        ((Chart)sender).Series[0].Points[i].Font = new Font(((Chart)sender).Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[0].Points[i].LabelForeColor = Color.Black;
                    }
                    else
                    {
                        ((Chart)sender).Series[1].Points[i].MarkerSize = 5;
                        ((Chart)sender).Series[2].Points[i].MarkerSize = 5;

                        ((Chart)sender).Series[1].Points[i].Label = "";
                        ((Chart)sender).Series[2].Points[i].Label = "";
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Invalidating the spectra graph makes it repaint after the grid selection changes.
        /// </summary>
        private void mnuClearSelection_Click(object sender, EventArgs e)
        {
            gridTrainingSet.ClearSelection();
            picSpectraGraph.Invalidate();
        }

        /// <summary>
        /// Inverts the training-set row selection. The local selectedRows list hides the form's
        /// field of the same name, so that field is left unchanged here.
        /// </summary>
        private void mnuInvertSelection_Click(object sender, EventArgs e)
        {
            // The indexes are copied first because ClearSelection empties SelectedRows.
            List<int> selectedRows = new List<int>();
            foreach (DataGridViewRow row in this.gridTrainingSet.SelectedRows)
            {
                selectedRows.Add(row.Index);
            }

            this.gridTrainingSet.ClearSelection();

            for(int i=0; i< this.gridTrainingSet.Rows.Count;i++)
            {
                // The new-row placeholder is skipped so it never becomes selected. With rows 0 to
                // 3 and rows 1 and 3 selected, rows 0 and 2 end up selected.
                if (!this.gridTrainingSet.Rows[i].IsNewRow)
                {
                    this.gridTrainingSet.Rows[i].Selected = !selectedRows.Contains(i);
                }
            }

            picSpectraGraph.Invalidate();
        }
        /// <summary>
        /// Clear and invert are only offered while at least one row is selected.
        /// </summary>
        private void graphMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            this.mnuClearSelection.Visible = this.gridTrainingSet.SelectedRows.Count > 0;
            this.mnuInvertSelection.Visible = this.gridTrainingSet.SelectedRows.Count > 0;
        }
        /// <summary>
        /// Selects the training-set rows of the specimen under a clicked prediction-error point.
        /// The unfiltered hit test gates the action, while the DataPoint-filtered result supplies
        /// the point index.
        /// </summary>
        private void chartPredictionError_MouseClick(object sender, MouseEventArgs e)
        {
            HitTestResult result = chartPredictionError.HitTest(e.X, e.Y, ChartElementType.DataPoint);
            HitTestResult result2 = chartPredictionError.HitTest(e.X, e.Y);

            if ((result2 != null) && (result2.PointIndex != -1))
            {
                // Without Ctrl, the click replaces both the grid selection and the form's
                // selectedRows list. With Ctrl held, it adds to them.
                if (ModifierKeys != Keys.Control)
                {
                    gridTrainingSet.ClearSelection();
                    selectedRows.Clear();
                }

                bool first = false;

                // The point index is mapped to a specimen ID through the first result entry's
                // SpecimenIDs. The points must therefore be in the same order as that array.
                int selectedRow = results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenIDs[result.PointIndex];

                // One specimen can own several training rows, and each row whose SpecimenNumber
                // matches is selected.
                for (int i = 0; i < this.currentModel.TrainingSetRows.Count; i++)
                {
                    if (this.currentModel.TrainingSetRows[i].SpecimenNumber == selectedRow)
                    {
                        selectedRows.Add(i);
                        // Full-row mode is forced so that Rows[i].Selected highlights the whole
                        // row.
                        gridTrainingSet.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                        gridTrainingSet.Rows[i].Selected = true;
                        // Only the first match is scrolled into view.
                        if (!first)
                        {
                            first = true;
                            this.gridTrainingSet.FirstDisplayedScrollingRowIndex =
                                this.gridTrainingSet.Rows[i].Index;
                        }
                    }
                }
                // Refresh repaints right away rather than queuing a repaint as Invalidate does.
                this.picSpectraGraph.Refresh();
            }
        }

        /// <summary>
        /// Labels the hovered point of the scores chart with its specimen and coordinates, and
        /// clears the labels of the other points.
        /// </summary>
        private void chartScores_MouseMove(object sender, MouseEventArgs e)
        {

            HitTestResult result = chartScores.HitTest(e.X, e.Y, ChartElementType.DataPoint);
            HitTestResult result2 = chartScores.HitTest(e.X, e.Y);

            // A hit on any other named series returns early, leaving the current labels in place.
            if (result2.Series != null && !result2.Series.Name.StartsWith("Specimen Scores for Principle Components"))
            {
                return;
            }

            // Both hit tests must report a series and a point. Otherwise the else branch resets
            // every point.
            if ((result2 != null) && result2.PointIndex != -1 && result2.Series != null && result.Series != null && result2.Series.Name.Length > 0)
            {
                chartScores.Series[1].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
                for (int i = 0; i < chartScores.Series[0].Points.Count(); i++)
                {
                    if (i == result.PointIndex)
                    {
                        chartScores.Series[0].Points[i].MarkerSize = 10;
                        string label = "";
                        // A non-blank title is added in parentheses. ID 12 with title "A" gives
                        // "#12 (A) ", and ID 12 with a blank title gives "#12".
                        if (results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenTitles[i].ToString().Trim().Length > 0)
                        {
                            label = "#" + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenIDs[i].ToString()
                                    + " (" + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenTitles[i].ToString().Trim() + ") ";
                        }
                        else
                        {
                            label = "#" + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenIDs[i].ToString();
                        }

                        // Both branches of each check format the same way. xVal is taken from the
                        // Y value and yVal from the X value, so the label lists Y before X.
                        string xVal = "";
                        string yVal = "";
                        if (chartScores.Series[0].Points[i].YValues[0] < 0.0001 && chartScores.Series[0].Points[i].YValues[0] > 0)
                        {
                            xVal = chartScores.Series[0].Points[i].YValues[0].ToString("#0.00e+00");
                        }
                        else
                        {
                            xVal = chartScores.Series[0].Points[i].YValues[0].ToString("#0.00e+00");
                        }
                        if (chartScores.Series[0].Points[i].YValues[0] < 0.0001 && chartScores.Series[0].Points[i].YValues[0] > 0)
                        {
                            yVal = chartScores.Series[0].Points[i].XValue.ToString("#0.00e+00");
                        }
                        else
                        {
                            yVal = chartScores.Series[0].Points[i].XValue.ToString("#0.00e+00");
                        }

                        // This produces two lines, for example "Specimen #12 (A) " followed by the
                        // Y and X values joined by " x ".
                        chartScores.Series[0].Points[i].Label = new StringBuilder("Specimen ")
                                                                    .Append(label)
                                                                    .Append("\n")
                                                                    .Append(xVal)
                                                                    .Append(" x ")
                                                                    .Append(yVal).ToString();

                        // The label may sit outside the plot area, and overlapped labels are not
                        // hidden. This keeps the label visible for points near the edges.
                        chartScores.Series[0].SmartLabelStyle.AllowOutsidePlotArea = LabelOutsidePlotAreaStyle.Yes;

                        chartScores.Series[0].SmartLabelStyle.IsOverlappedHidden = false;
                        chartScores.Series[0].SmartLabelStyle.CalloutBackColor = Color.White;
                        chartScores.Series[0].SmartLabelStyle.CalloutStyle = LabelCalloutStyle.None;
                        chartScores.Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
                        chartScores.Series[0].SmartLabelStyle.MaxMovingDistance = int.MaxValue;
                        chartScores.Series[0].Points[i].Font = new Font(chartScores.Series[0].Points[i].Font.FontFamily, 12, FontStyle.Bold);
                        chartScores.Series[0].Points[i].LabelForeColor = Color.Red;
                        // The same text is also shown as the form's title.
                        this.Text = "Specimen " + label + "\n" + xVal + " x " + yVal;
                    }
                    else
                    {
                        chartScores.Series[0].Points[i].MarkerSize = 5;
                        chartScores.Series[0].Points[i].Label = "";

                    }
                }
            }
            else
            {
                // When nothing valid is under the cursor, every marker returns to size 5 with no
                // label.
                for (int i = 0; i < chartScores.Series[0].Points.Count(); i++)
                {
                    {
                        chartScores.Series[0].Points[i].MarkerSize = 5;
                        chartScores.Series[0].Points[i].Label = "";

                    }
                }

            }
        }
        
        /// <summary>
        /// Rebuilds the scores graph when the user changes a principal-component combo box. The
        /// Focused check and the updatingScoresPlot flag skip changes that did not come from the
        /// user.
        /// </summary>
        private void lstPC1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((ComboBox)sender).Focused && !updatingScoresPlot)
            {
                // Starts at 0, not -1 as in the other handlers. With no user choice and no flagged
                // entry, 0 is passed to SetupScoresGraph.
                int selectedPC = 0;
                if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
                    selectedPC = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];

                if (selectedPC == 0)
                {

                    int x = 1;
                    while (x <= results[cboAnalysisReferenceValues.SelectedIndex].Max(elem => elem.PrincipleComponents))
                    {
                        if (results[cboAnalysisReferenceValues.SelectedIndex][x - 1].IsBest)
                        {
                            selectedPC = x;
                        }
                        x++;
                    }
                }

                // Keeps the two axes on different components. If both point at the last item, PC1
                // steps down, so with five items both at 4, PC1 becomes 3. Otherwise PC2 steps up.
                if (lstPC1.SelectedIndex == lstPC2.SelectedIndex)
                {
                    if (lstPC2.SelectedIndex == this.lstPC2.Items.Count - 1)
                    {
                        lstPC1.SelectedIndex -= 1;
                    }
                    else
                    {
                        lstPC2.SelectedIndex += 1;
                    }
                }

                SetupScoresGraph(RMSEC, RMSECV, selectedPC, CVPRESS, PRESS);
            }
        }
        /// <summary>
        /// Ctrl+X copies the selected cells to the clipboard and then blanks each cell.
        /// </summary>
        private void gridReferenceValues_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.X)
            {
                Clipboard.SetDataObject(this.gridReferenceValues.GetClipboardContent());
                // The blanking writes an empty string into every selected cell, addressed by
                // column and then row.
                for (int i = 0; i < this.gridReferenceValues.SelectedCells.Count; i++)
                {
                    this.gridReferenceValues[this.gridReferenceValues.SelectedCells[i].ColumnIndex, this.gridReferenceValues.SelectedCells[i].RowIndex].Value = "";
                }
            }
            else if (e.KeyCode == Keys.Delete && this.gridReferenceValues.SelectionMode == DataGridViewSelectionMode.ColumnHeaderSelect)
            {
                int index = this.gridReferenceValues.CurrentCell.ColumnIndex;
            }
        }

        /// <summary>
        /// Copies the scores as CSV text with a header line. ID and title are wrapped in quotes
        /// with a leading space, and the X and Y values are written raw.
        /// </summary>
        private void mnuCopyScoresData_Click(object sender, EventArgs e)
        {
            string scoresData = string.Empty;
            scoresData += "Specimen #, Title, X, Y" + Environment.NewLine;
            // The number of rows comes from Series[0]. SpecimenIDs and SpecimenTitles must hold at
            // least that many entries.
            for (int i = 0; i < ((Chart)chartScores).Series[0].Points.Count; i++)
            {
                scoresData += "\" " + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenIDs[i] + "\",\" "
                                    + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenTitles[i] + "\","
                                    + ((Chart)chartScores).Series[0].Points[i].XValue + "," + ((Chart)chartScores).Series[0].Points[i].YValues[0] + Environment.NewLine;
                }
            Clipboard.SetText(scoresData);
        }

        private void picSpectraGraph_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Toggling the checkbox reruns the graph-selection handler so the current graph is
        /// redrawn.
        /// </summary>
        private void chkDrawPrincipleComponents_CheckedChanged(object sender, EventArgs e)
        {
            this.cboGraph_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Stores the user's component choice and redraws the graph. List position 0 stands for
        /// component 1.
        /// </summary>
        private void lstPrincipleComponents_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection is reset to the first item. That assignment raises this event
            // again, and the second call runs with index 0.
            if (lstPrincipleComponents.SelectedIndex == -1)
            {
                lstPrincipleComponents.SelectedIndex = 0;
                return;
            }

            if (this.lstPrincipleComponents.Visible)
            {
                // The redraw, shown with a wait cursor, only happens when the stored choice
                // actually changes. Position 2 stores 3.
                if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != (this.lstPrincipleComponents.SelectedIndex + 1))
                {
                    userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] = this.lstPrincipleComponents.SelectedIndex + 1;
                    this.Cursor = Cursors.WaitCursor;
                    cboGraph_SelectedIndexChanged(sender, e);
                    this.Cursor = Cursors.Default;
                }
                // Focus is put back on the list after the redraw.
                lstPrincipleComponents.Focus();
            }
        }



        /// <summary>
        /// Clears every influence label and marker and sets chartPixel to -1. Invalidating the
        /// spectra graph lets it repaint with no wavelength chosen.
        /// </summary>
        private void chartWavelengthInfluence_MouseLeave(object sender, EventArgs e)
        {
            for (int i = 0; i < chartWavelengthInfluence.Series[0].Points.Count(); i++)
            {
                {
                    chartWavelengthInfluence.Series[0].Points[i].MarkerSize = 5;
                    chartWavelengthInfluence.Series[0].Points[i].Label = "";
                }
            }
            chartPixel = -1;
            this.picSpectraGraph.Invalidate();
        }

        /// <summary>
        /// Labels the hovered influence point with its percentage and wavelength, and sets
        /// chartPixel from that wavelength's position in the model.
        /// </summary>
        private void chartWavelengthInfluence_MouseMove(object sender, MouseEventArgs e)
        {
            HitTestResult result = chartWavelengthInfluence.HitTest(e.X, e.Y, ChartElementType.DataPoint);
            HitTestResult result2 = chartWavelengthInfluence.HitTest(e.X, e.Y);

            // chartPixel is reset on every move, so it stays -1 unless a point is hit.
            chartPixel = -1;
            if (result2 != null && result2.PointIndex != -1 && result2.ChartElementType != ChartElementType.Nothing)
            {

                chartWavelengthInfluence.Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = false;

                // A count is worked out for every reference value, but only the selected one is
                // used below. Entries with no user choice and no flagged result keep the array
                // default of 0.
                int[] bestCoefficient = new int[cboAnalysisReferenceValues.Items.Count];
                for (int w = 0; w < cboAnalysisReferenceValues.Items.Count; w++)
                {
                    if (userSelectedPCs[w] != -1)
                    {
                        bestCoefficient[w] = userSelectedPCs[w];
                    }
                    else
                    {
                        int z = 1;
                        while (z <= results[w].Max(elem => elem.PrincipleComponents))
                        {
                            if (results[w][z - 1].IsBest)
                            {
                                bestCoefficient[w] = z;
                            }
                            z++;

                        }
                    }
                }


                for (int i = 0; i < chartWavelengthInfluence.Series[0].Points.Count(); i++)
                {
                    if (i == result.PointIndex)
                    {
                        // The index used into results is kept at 0 or above.
                        int bestCoefficientValue = bestCoefficient[cboAnalysisReferenceValues.SelectedIndex] - 1;
                        if (bestCoefficientValue < 0)
                            bestCoefficientValue = 0;
                        // XValue serves as an index into Wavelengths. For a Y value of 12.345 and
                        // a wavelength of 850 the label reads "12.35% @ 850 nm".
                        chartWavelengthInfluence.Series[0].Points[i].Label = chartWavelengthInfluence.Series[0].Points[i].YValues[0].ToString("F2") + "% @ " + this.results[cboAnalysisReferenceValues.SelectedIndex][bestCoefficientValue].Wavelengths[(int)chartWavelengthInfluence.Series[0].Points[i].XValue] + " nm";
                        // IndexOf returns -1 when the wavelength is not among ModelWavelengths, so
                        // chartPixel then becomes -2. A position of 10 gives a chartPixel of 9.
                        int actual = Array.IndexOf(currentModel.ModelWavelengths, results[cboAnalysisReferenceValues.SelectedIndex][bestCoefficientValue].Wavelengths[(int)chartWavelengthInfluence.Series[0].Points[i].XValue]);

                        chartPixel = actual - 1;
                        chartWavelengthInfluence.Series[0].Points[i].Font = new Font(chartWavelengthInfluence.Series[0].Points[i].Font.FontFamily, 11F, FontStyle.Bold);
                        chartWavelengthInfluence.Series[0].Points[i].LabelForeColor = Color.Black;
                        this.picSpectraGraph.Invalidate();
                    }
                    else
                    {
                        chartWavelengthInfluence.Series[0].Points[i].Label = "";
                    }
                }
            }
            else
            {
                // Only the labels are cleared here. Marker sizes are left as they are, and the
                // spectra graph is not invalidated.
                for (int i = 0; i < chartWavelengthInfluence.Series[0].Points.Count(); i++)
                {
                    chartWavelengthInfluence.Series[0].Points[i].Label = "";
                }
            }
        }

        /// <summary>
        /// Copies the wavelengths and regression coefficient weights for the chosen component count
        /// as CSV text.
        /// </summary>
        private void mnuWavelengthInfluenceContext_Click(object sender, EventArgs e)
        {
            // Needs a flagged entry or a user choice. Otherwise selectedPC stays -1 and the index
            // selectedPC - 1 is -2.
            int selectedPC = -1;

            {
                {
                    int x = 1;
                    while (x <= results[cboAnalysisReferenceValues.SelectedIndex].Max(elem => elem.PrincipleComponents))
                    {
                        if (results[cboAnalysisReferenceValues.SelectedIndex][x - 1].IsBest)
                        {
                            selectedPC = x;
                        }
                        x++;
                    }
                }

                if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
                    selectedPC = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];
            }

            string data = "";
            data += "Wavelength, Regression Coefficient Weights";
            data += Environment.NewLine;
            // Each line pairs a wavelength with the weight at the same index, so the weights array
            // must be at least as long as Wavelengths.
            for (int i = 0; i < results[cboAnalysisReferenceValues.SelectedIndex][selectedPC - 1].Wavelengths.Length; i++)
            {
                data += results[cboAnalysisReferenceValues.SelectedIndex][selectedPC - 1].Wavelengths[i].ToString() + ", ";
                data += results[cboAnalysisReferenceValues.SelectedIndex][selectedPC - 1].RegressionCoefficientWeights[i].ToString();
                data += Environment.NewLine;
            }
            Clipboard.SetText(data);
        }

        private void pgScreenElements_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Renaming an element updates its entry in the list so the list shows the new Name.
            if (e.ChangedItem.Label == "Name")
            {
                lstScreenElements.Items[lstScreenElements.SelectedIndex] = e.ChangedItem.Value;
            }
            // Any property change redraws the device preview. Mono's property grid lets an
            // exception from here end the program, so it is reported here.
            try
            {
                this.ReDrawPreview();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error rendering screen preview!\r\n\r\n" + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds a static text element. Its default name uses the current list count plus one, so
        /// three items give "StaticText_4". The list mirrors ScreenElements in order, so the last
        /// list item is the new element.
        /// </summary>
        private void mnuAddStaticText_Click(object sender, EventArgs e)
        {
            StaticTextLabel staticText = new StaticTextLabel();
            staticText.Name = "StaticText_" + (lstScreenElements.Items.Count + 1);
            this.currentModel.ScreenElements.Add(staticText);
            RefreshScreenElementsList();
            lstScreenElements.SelectedIndex = lstScreenElements.Items.Count - 1;
            ReDrawPreview();
        }

        /// <summary>
        /// Follows the same add, rebuild, select and redraw steps, with a ratio index label.
        /// </summary>
        private void mnuAddRatioIndex_Click(object sender, EventArgs e)
        {
            RatioIndexLabel ratioLabel = new RatioIndexLabel();
            ratioLabel.Name = "RatioIndex_" + (lstScreenElements.Items.Count + 1);
            this.currentModel.ScreenElements.Add(ratioLabel);
            RefreshScreenElementsList();
            lstScreenElements.SelectedIndex = lstScreenElements.Items.Count - 1;
            ReDrawPreview();
        }

        /// <summary>
        /// Follows the same steps, with a program variable label.
        /// </summary>
        private void mnuAddProgramVariable_Click(object sender, EventArgs e)
        {
            ProgramVariableLabel variable = new ProgramVariableLabel();
            variable.Name = "ProgramVariable_" + (lstScreenElements.Items.Count + 1);
            this.currentModel.ScreenElements.Add(variable);
            RefreshScreenElementsList();
            lstScreenElements.SelectedIndex = lstScreenElements.Items.Count - 1;
            ReDrawPreview();
        }

        /// <summary>
        /// Follows the same steps, with a screen rule.
        /// </summary>
        private void mnuAddRule_Click(object sender, EventArgs e)
        {
            ScreenRule rule = new ScreenRule();
            rule.Name = "Rule_" + (lstScreenElements.Items.Count + 1);
            this.currentModel.ScreenElements.Add(rule);
            RefreshScreenElementsList();
            lstScreenElements.SelectedIndex = lstScreenElements.Items.Count - 1;
            ReDrawPreview();
        }

        /// <summary>
        /// Follows the same steps, with a macro.
        /// </summary>
        private void macroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Macro macro = new Macro();
            macro.Name = "Macro_" + (lstScreenElements.Items.Count + 1);
            this.currentModel.ScreenElements.Add(macro);
            RefreshScreenElementsList();
            lstScreenElements.SelectedIndex = lstScreenElements.Items.Count - 1;
            ReDrawPreview();
        }

        /// <summary>
        /// Rebuilds the list from ScreenElements in order, so list indexes match element indexes.
        /// </summary>
        private void RefreshScreenElementsList()
        {
            lstScreenElements.Items.Clear();
            foreach (ScreenElement element in this.currentModel.ScreenElements)
            {
                // The exact type check means only a SimulatedEnvironment itself gets the fixed
                // caption. Any other type shows its Name.
                if (element.GetType() == typeof(SimulatedEnvironment))
                {
                    lstScreenElements.Items.Add("Simulated Device State");
                }
                else
                {
                    lstScreenElements.Items.Add(element.Name);
                }
            }
            // The first item is selected when no selection is left after the rebuild and the list
            // is not empty. The add handlers then move the selection to the new item.
            if (lstScreenElements.SelectedIndex == -1 && lstScreenElements.Items.Count > 0)
            {
                lstScreenElements.SelectedIndex = 0;
            }
        }
    }
}
