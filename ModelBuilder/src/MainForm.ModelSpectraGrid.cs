/*
 * Runs the main form's spectra-range grid and the spectra graph beside it. The grid has one row
 * per known-value column of the current model, and each cell holds one wavelength range as text
 * such as "703 - 706 nm". SetupModelSpectraGrid prepares an empty grid and hooks validation.
 * SyncModelSpectraGridWithModel first reconciles the model's SpectraRangeRows with its
 * KnownValueColumns and then rebuilds every grid column and row from the model. Each committed
 * edit passes through gridModelSpectra_CellValidating, which snaps the range to model wavelengths
 * and then calls ApplyModelSpectraGridChanges and RenderSpectraGraph. The rest turns spectra into
 * plot points, selects training rows by Ctrl-clicking their lines, and handles zoom and view
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ModelBuilder.Utils;
using System.Diagnostics;
using System.Data.Common;
using System.Windows.Forms.DataVisualization.Charting;
using ModelBuilder.Data;
using System.Drawing.Printing;
using System.Windows.Forms.VisualStyles;
using ModelBuilder.Controls;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Gives the grid its fixed header sizes and a single placeholder column and row, so it
        /// shows something before any model is synced. It attaches the validation handler, so it
        /// should run only once per grid.
        /// </summary>
        private void SetupModelSpectraGrid()
        {
            // Set the data grid font size
            this.gridModelSpectra.ColumnHeadersDefaultCellStyle.Font = new Font(gridModelSpectra.Font.Name, 11, FontStyle.Regular);

            this.gridModelSpectra.RowTemplate.MinimumHeight = 40;
            this.gridModelSpectra.TopLeftHeaderCell.Value = "";
            this.gridModelSpectra.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridModelSpectra.ColumnHeadersHeight = 45;
            this.gridModelSpectra.RowHeadersWidth = 30;
            this.gridModelSpectra.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridModelSpectra.AutomaticColumnPrefix = "Range";

            this.gridModelSpectra.AllowUserToAddRows = false;
            this.gridModelSpectra.AllowUserToDeleteRows = false;

            // This column and the empty row below it are discarded when
            // SyncModelSpectraGridWithModel clears the columns and rows.
            DataGridViewColumn newCol = new System.Windows.Forms.DataGridViewColumn();
            newCol.CellTemplate = new DataGridViewTextBoxCell();
            newCol.Width = 150;
            newCol.HeaderText = "Range #1";
            newCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            newCol.HeaderCell.Style.Font = gridModelSpectra.ColumnHeadersDefaultCellStyle.Font;
            newCol.SortMode = DataGridViewColumnSortMode.NotSortable;
            newCol.Width = 150;
            this.gridModelSpectra.Columns.Add(newCol);


            this.gridModelSpectra.Rows.Add(new System.Windows.Forms.DataGridViewRow());


            // Every cell commit is routed through range normalisation and then on to the model and
            // the graph.
            this.gridModelSpectra.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(gridModelSpectra_CellValidating);
        }

        /// <summary>
        /// Brings the model into a consistent state and then redraws the grid from it. Rows with no
        /// matching known-value column are dropped, empty ranges are purged, and every column
        /// without a row gets a new one. The grid is then rebuilt with enough columns for the
        /// longest row plus one spare. Rows and columns are paired by index, so row i takes its
        /// header title from KnownValueColumns[i].
        /// </summary>
        private void SyncModelSpectraGridWithModel()
        {
            // Matches are collected first and removed afterwards, because removing from
            // SpectraRangeRows during the foreach would invalidate its enumerator.
            List<SpectraRangeRow> colsToRemove = new List<SpectraRangeRow>();
            foreach(SpectraRangeRow row in currentModel.SpectraRangeRows)
            {
                if (currentModel.KnownValueColumns.Count(x => x.ID == row.KnownValueID) == 0)
                {
                    colsToRemove.Add(row);
                }
            }

            while(colsToRemove.Count > 0)
            {
                currentModel.SpectraRangeRows.Remove(colsToRemove[0]);
                colsToRemove.RemoveAt(0);
            }

            foreach(SpectraRangeRow spectraRow in currentModel.SpectraRangeRows)
            {
                List<SpectraRange> remove = new List<SpectraRange>();
                foreach(SpectraRange range in spectraRow.SpectraRanges)
                {
                    // Blank ranges are removed here, so any range that survives to the column
                    // count below is non-empty.
                    if (range.Range == "")
                    {
                        remove.Add(range);
                    }
                }

                foreach (SpectraRange range in remove)
                {
                    spectraRow.SpectraRanges.Remove(range);
                }
            }

            // After this loop every known-value column has at least one SpectraRangeRow carrying
            // its ID, so indexing SpectraRangeRows by column position below does not run short.
            foreach (KnownValueColumn col in currentModel.KnownValueColumns)
            {
                if (currentModel.SpectraRangeRows.Count(x => x.KnownValueID == col.ID) == 0)
                {
                    SpectraRangeRow row = new SpectraRangeRow(currentModel, col.ID);
                    row.KnownValueID = col.ID;
                    currentModel.SpectraRangeRows.Add(row);
                }
            }

            DataGridViewRow[] rows = new DataGridViewRow[currentModel.KnownValueColumns.Count()];
            // Find the maximum number of spectra ranges.

            SpectraRangeRow r = null;
            // The count starts at 1, so at least one column is built even when no row has a range.
            int max = 1;
            for (int i = 0; i < currentModel.KnownValueColumns.Count(); i++)
            {
                for (int x = 0; x < currentModel.SpectraRangeRows[i].SpectraRanges.Count(); x++)
                {
                    if (currentModel.SpectraRangeRows[i].SpectraRanges.Count() > max)
                    {
                        max = currentModel.SpectraRangeRows[i].SpectraRanges.Count();
                    }
                }
            }

            // The flag ends false as soon as any row holds a non-empty range. The break leaves
            // only the inner loop, but a single hit is enough.
            bool hasBlanks = true;
            for (int i = 0; i < max; i++)
            {
                for (int x = 0; x < currentModel.SpectraRangeRows.Count(); x++ )
                {
                    r = currentModel.SpectraRangeRows[x];
                    if (r.SpectraRanges.Count > 0 && r.SpectraRanges.Count() > i)
                    {
                        if (r.SpectraRanges[i].Range != "")
                        {
                            hasBlanks = false;
                            break;
                        }
                    }
                }
            }

            // One trailing empty column is added where the user can type a new range. For example,
            // rows holding 2 and 1 ranges give max 2, which becomes 3 columns.
            if (!hasBlanks)
            {
                max ++;
            }

            this.gridModelSpectra.Columns.Clear();
            for (int i = 0; i < max; i++)
            {
                DataGridViewColumn newCol = new System.Windows.Forms.DataGridViewColumn();
                newCol.CellTemplate = new DataGridViewTextBoxCell();
                newCol.Width = 150;
                newCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                newCol.HeaderText = "Range #" + (i + 1);
                newCol.SortMode = DataGridViewColumnSortMode.NotSortable;
                int index = this.gridModelSpectra.Columns.Add(newCol);
                this.gridModelSpectra.Columns[index].Width = 150;
            }

            float cWidth = 0;
            float width = 0;
            // Measures each row header text so the header column can be sized to the widest title.
            Graphics g = gridModelSpectra.CreateGraphics();
            gridModelSpectra.Rows.Clear();

            for (int i = 0; i < currentModel.SpectraRangeRows.Count(); i++)
            {
                r = currentModel.SpectraRangeRows[i];
                
                rows[i] = new DataGridViewRow();
                rows[i].HeaderCell.Value = "Spectra for " + currentModel.KnownValueColumns[i].Title;
                rows[i].HeaderCell.Style.Font = gridModelSpectra.ColumnHeadersDefaultCellStyle.Font;
                width = g.MeasureString(rows[i].HeaderCell.Value.ToString(), gridModelSpectra.DefaultCellStyle.Font).Width;
                if (width > cWidth)
                {
                    cWidth = width;
                }
                rows[i].MinimumHeight = 40;
                rows[i].Resizable = DataGridViewTriState.False;

                // A row with no ranges is seeded with a default range, both in the grid cell and
                // as a SpectraRange added to the model.
                if (r.SpectraRanges.Count == 0)
                {

                    string[] vals = { "729 - 975 nm" };
                    rows[i].CreateCells(gridModelSpectra, vals);
                    SpectraRange sr = new SpectraRange(r);
                    sr.Range = "729nm - 975 nm";
                    r.SpectraRanges.Add(sr);
                }
                else
                {
                    // Slots beyond a row's range count stay null, which shows as empty cells. With
                    // max 3 and one range, vals is {range, null, ""}.
                    String[] vals = new string[max];
                    for (int x = 0; x < max; x++)
                    {
                        if ((r.SpectraRanges.Count - 1) >= x)
                        {
                            vals[x] = r.SpectraRanges[x].Range;
                        }
                    }

                    // If the row is shorter than the column count, its last slot is set explicitly
                    // to an empty string, giving the row an editable blank at the end.
                    if (r.SpectraRanges.Count < max)
                    {
                        vals[vals.Length - 1] = "";
                    }

                    rows[i].CreateCells(gridModelSpectra, vals);
                }
            }

            this.gridModelSpectra.Rows.AddRange(rows);
            // The 40 pixels of padding keep the longest title off the header edge. The grid width
            // then grows to fit all columns, the header and a 20-pixel margin.
            this.gridModelSpectra.RowHeadersWidth = (int)cWidth + 40;
            this.gridModelSpectra.Width = this.gridModelSpectra.Columns.GetColumnsWidth(DataGridViewElementStates.None) + this.gridModelSpectra.RowHeadersWidth + 20;
        }

        /// <summary>
        /// Normalises a committed range cell in place. It never leaves the user stuck in a cell:
        /// text that is valid is rewritten to its snapped form, and text that is invalid is
        /// replaced by blank, with Cancel cleared in both cases. Afterwards the model and the graph
        /// are refreshed.
        /// </summary>
        private void gridModelSpectra_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                // While the form is disabled, edits are accepted without any validation or
                // refresh.
                if (!this.Enabled)
                {
                    return;
                }

                if (gridModelSpectra.Rows[e.RowIndex].IsNewRow)
                {
                    e.Cancel = true;
                    return;
                }

                // Validating also fires when focus merely passes through a cell. Only real edits
                // are normalised.
                if (!gridModelSpectra.IsCurrentCellInEditMode)
                {
                    return;
                }

                string str = e.FormattedValue.ToString();
                e.Cancel = !ValidateModelSpectraRange(ref str);
                if (e.Cancel)
                {
                    // For invalid input, text that is only whitespace is kept as typed and any
                    // other text is cleared. Either way the cell ends up blank, and Cancel is
                    // cleared so focus can move on.
                    if (str.Trim().Length == 0)
                    {
                        gridModelSpectra.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = str;
                        gridModelSpectra.EditingControl.Text = str;
                        gridModelSpectra.UpdateCellValue(e.ColumnIndex, e.RowIndex);
                        e.Cancel = false;
                    }
                    else
                    {
                        gridModelSpectra.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
                        gridModelSpectra.EditingControl.Text = "";
                        gridModelSpectra.UpdateCellValue(e.ColumnIndex, e.RowIndex);
                        e.Cancel = false;
                    }

                }
                else
                {
                    // The cell value, the editor text and the display are all set, so the snapped
                    // text such as "703 - 706 nm" replaces what the user typed.
                    gridModelSpectra.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = str;
                    gridModelSpectra.EditingControl.Text = str;
                    gridModelSpectra.UpdateCellValue(e.ColumnIndex, e.RowIndex);
                }

                ApplyModelSpectraGridChanges();
                RenderSpectraGraph();
            }
            catch (Exception)
            {
                // Any exception keeps the cell in edit mode rather than committing a partial
                // change.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Parses "a - b nm" and snaps both ends to entries of currentModel.ModelWavelengths. On
        /// success aValue is rewritten as "start - stop nm" and true is returned. Any parse or
        /// index failure returns false. For example, with wavelengths 700, 703 and 706, the input
        /// "701-704nm" gives indices 1 and 2 and the text "703 - 706 nm".
        /// </summary>
        private bool ValidateModelSpectraRange(ref string aValue)
        {
            try
            {
                // A leading minus sign also splits, so "-975" becomes {"", "975"}. Input with a
                // second dash yields three parts and is rejected.
                string[] valueRange = aValue.Replace("nm", "").Split('-');

                if (valueRange.Length != 2)
                {
                    return false;
                }

                int startIndex = -1, stopIndex = -1;
                float[] range;
                float tempWL = 0;
                // An unparseable lower bound becomes 0, so "-975" reads as 0 to 975. An
                // unparseable upper bound makes float.Parse throw, and the catch returns false.
                if (!float.TryParse(valueRange[0], out tempWL))
                {
                    valueRange[0] = "0";
                }

                // Bounds are ordered, so "975 - 729" is treated the same as "729 - 975".
                if (float.Parse(valueRange[0]) < float.Parse(valueRange[1]))
                {
                    range = new float[] { float.Parse(valueRange[0]), float.Parse(valueRange[1]) };
                }
                else
                {
                    range = new float[] { float.Parse(valueRange[1]), float.Parse(valueRange[0]) };
                }

                // Each index is the first wavelength at or above its bound. The scan stops once
                // the upper index is found.
                for (int i = 0; i < currentModel.ModelWavelengths.Length; i++)
                {
                    if (currentModel.ModelWavelengths[i] >= range[0] && startIndex == -1)
                    {
                        startIndex = i;
                    }

                    if (currentModel.ModelWavelengths[i] >= range[1] && stopIndex == -1)
                    {
                        stopIndex = i;
                        break;
                    }
                }

                // If we don't find a starting wavelength index we set the start to the beginning of the range.
                if (startIndex == -1)
                {
                    startIndex = 0;
                }

                // An upper bound above every wavelength is clamped to the last one.
                if (stopIndex == -1)
                {
                    stopIndex = currentModel.ModelWavelengths.Length - 1;
                }

                // If the user selects a range of spectra which is within one half the spectral response of the camera we just take into 
                // consideration the two wavelengths both the selected ones.
                if (startIndex == stopIndex)
                {
                    // Ensures the range spans at least two wavelengths. If both ends fall on the
                    // last index, this steps past the array, and the catch returns false.
                    stopIndex++;
                }

                aValue = currentModel.ModelWavelengths[startIndex] + " - " + currentModel.ModelWavelengths[stopIndex] + " nm";
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A cell-validating handler for numeric grids. It rejects text that is non-blank and does
        /// not parse as a double. Blank text is accepted, and a cancel already set by an earlier
        /// handler is left alone.
        /// </summary>
        private void ValidateNumericCell(object sender, DataGridViewCellValidatingEventArgs e)
        {
            double value = 0;
            DataGridView grid = (DataGridView)sender;
            if (!e.Cancel && !double.TryParse(e.FormattedValue.ToString(), out value) && (e.FormattedValue.ToString().Trim().Length > 0))
            {
                e.Cancel = true;
            }
        } // ValidateNumericCell

        /// <summary>
        /// Fills randomColors with 65,535 random colours. Each one is redrawn until its HSB
        /// brightness is at least 0.5, so every entry is a lighter colour. Each channel comes from
        /// Next(0, 255), which gives 0 to 254.
        /// </summary>
        private void SetRandomColors()
        {
            randomColors = new Color[UInt16.MaxValue];
            Random random = new Random();

            for (int i = 0; i < randomColors.Length; i++)
            {
                while(true)
                {
                    randomColors[i] = Color.FromArgb(random.Next(0, 255), random.Next(0, 255), random.Next(0, 255));
                    if (randomColors[i].GetBrightness() >= 0.5)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Converts one spectrum into polyline points for the graph. The clone keeps the caller's
        /// array untouched while indices outside the chosen wavelength window are zeroed. Only
        /// points near the visible, zoomed part of the picture are emitted, and the list always
        /// ends with a point at the right edge on the zero line.
        /// </summary>
        private System.Drawing.PointF[] getPointsFromValues(float aWidth, float min, float max, float aHeight, float[] aValues)
        {
            float[] values = (float[])aValues.Clone();

            try
            {
                // The start text maps to an index as (value - 285) / 3. A start of 300 gives 5, so
                // indices 0 to 4 are zeroed. Parse or index errors stop the zeroing silently.
                for (int i = 0; i < (int.Parse(lstStartWavelength.Text) - 285) / 3; i++)
                {
                    values[i] = 0;
                }
            }
            catch { }

            try
            {
                // The same mapping applies from the end wavelength's index up to index 307. If the
                // array is shorter, the exception ends the loop early.
                for (int i = (int.Parse(lstEndWavelength.Text) - 285) / 3; i < 308; i++)
                {
                    values[i] = 0;
                }
            }
            catch { }

            // Only a negative (panned-left) offset counts. It is expressed as a fraction of the
            // control width and used to skip points left of the view.
            float currentX = (float)Math.Abs(Math.Min(this.picSpectraGraph.currentX, 0) / this.picSpectraGraph.Width);
            float width = (float)(this.picSpectraGraph.Width * this.picSpectraGraph.Zoom);

            float interval = aWidth / 306;
            List<PointF> points = new List<PointF>();
            PointF p = new PointF();

            // d and l are the shares of the value span above and below zero. The zero line sits at
            // aHeight * d, measured from the top.
            var d = Math.Abs(max) / (Math.Abs(min) + Math.Abs(max));
            var l = Math.Abs(min) / (Math.Abs(min) + Math.Abs(max));

            float zeroRefLine = aHeight * (float)d;

            float smallOffset = 0;

            // Scaling happens after the zero line is placed, so the zero line uses the full height
            // while peaks reach only 85% of it. With min -1, max 3 and height 400, the zero line
            // is at 300, a value of 3 plots at 45 and a value of -1 at 385.
            aHeight = aHeight * 0.85f;

            // We would always be able to see from 0nm.
            for (int i = 0; i < values.Length; i++)
            {
                float j = interval * i;
                // Points are kept from the panned offset up to two control widths beyond it.
                if (j > width * currentX && j < width * currentX + (picSpectraGraph.Width * 2))
                {
                    p.X = ((float)Math.Min(j, aWidth)) - interval;
                    if (values[i] < 0)
                    {
                        p.Y = ((float)(zeroRefLine + ((values[i] / min) * (aHeight * l)) - (smallOffset / 2)));
                    }
                    else
                    {
                        p.Y = ((float)(zeroRefLine - ((values[i] / max) * (aHeight * d)) - (smallOffset / 2)));
                    }
                    // When min and max are both zero, the division gives NaN, and the point is
                    // pinned to the top.
                    if (Double.IsNaN(p.Y))
                    {
                        p.Y = 0;
                    }

                    points.Add(p);
                }
            }

            points.Add(new PointF(aWidth, zeroRefLine - smallOffset / 2));

            return points.ToArray();
        }

        /// <summary>
        /// Recomputes the graph data and then rebuilds the background bitmap at the control's
        /// current size. The data must be updated first so that the bitmap reflects it. Timing is
        /// logged around the work.
        /// </summary>
        public void RenderSpectraGraph()
        {
            LogUtils.Start(new StackFrame().GetMethod().Name);
            UpdateSpectraGraphData();
            BuildSpectraGraphBitmap(this.picSpectraGraph.Width, this.picSpectraGraph.Height);
            LogUtils.Stop(new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Ctrl-click hit test: selects the training-set row whose spectrum line passes under the
        /// cursor. Points are rebuilt at the zoomed bitmap size, and the click is shifted by the
        /// pan offset. Pen widths from 1 to 4 are then tried in turn until the hits settle.
        /// </summary>
        private void picSpectraGraph_MouseUp(object sender, MouseEventArgs e)
        {
            if (Control.ModifierKeys.HasFlag(Keys.Control))
            {
                this.Cursor = Cursors.WaitCursor;
                float[] pointMinMax = getPointsMinMax();
                float min = pointMinMax[0];
                float max = pointMinMax[1];
                int selectedIndex = -1;
                int count = -1;
                int topWidth = 5;

                // Slots stay null for excluded rows, or when min equals max, and null slots are
                // skipped in the hit test.
                PointF[][] points = new PointF[gridTrainingSet.Rows.Count - 1][];

                // If min and max are equal the graph is collapsed, because there is not traning data.
                if (min != max)
                {
                    for (int i = 0; i < currentModel.TrainingSetRows.Count(); i++)
                    {
                        if (!currentModel.TrainingSetRows[i].Exclude)
                        {
                            points[i] = getPointsFromValues((int)(picSpectraGraph.BackgroundImage.Width * picSpectraGraph.Zoom), min, max, (int)(picSpectraGraph.BackgroundImage.Height * picSpectraGraph.Zoom), currentModel.TrainingSetRows[i].Spectra);
                        }
                    }
                }

                var p = new PointF(e.X - (float)(picSpectraGraph.currentX * picSpectraGraph.Zoom), e.Y - (float)(picSpectraGraph.currentY * picSpectraGraph.Zoom));
                var path = new System.Drawing.Drawing2D.GraphicsPath();

                // The step topWidth / 5 is 1, so the pen widths tried are 1, 2, 3 and 4.
                for (int z = 1; z < topWidth; z += topWidth / 5)
                {
                    selectedIndex = -1;
                    count = -1;
                    for (int i = 0; i < gridTrainingSet.Rows.Count - 1; i++)
                    {
                        if (min != max)
                        {
                            PointF[] pts = points[i];

                            if (pts != null && pts.Count() > 2)
                            {
                                path.Reset();
                                path.AddLines(pts);
                                if (path.IsOutlineVisible(p, new Pen(Color.Black, (float)z)))
                                {
                                    count++;
                                    selectedIndex = i;
                                }
                            }
                        }
                    }

                    // Because count starts at -1, a count of 0 means one hit. The search widens
                    // the pen only when nothing was hit or exactly two lines were hit. It stops on
                    // one hit or on three or more, and selectedIndex is the last row hit.
                    if (count != 1 && count != -1)
                    {
                        break;
                    }
                }

                if (selectedIndex != -1)
                {
                    if (this.gridTrainingSet.SelectionMode != DataGridViewSelectionMode.FullRowSelect)
                    {
                        this.gridTrainingSet.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    }

                    // Ctrl+Shift selects only the clicked row. Ctrl alone toggles that row within
                    // the current selection.
                    if (Control.ModifierKeys.HasFlag(Keys.Shift))
                    {
                        this.gridTrainingSet.ClearSelection();
                        gridTrainingSet.Rows[selectedIndex].Selected = true;
                    }
                    else
                    {
                        gridTrainingSet.Rows[selectedIndex].Selected = !gridTrainingSet.Rows[selectedIndex].Selected;
                    }
                }

                // Any hit forces an immediate repaint so the selection shows on the graph.
                if (count > -1)
                {
                    picSpectraGraph.Invalidate();
                    picSpectraGraph.Refresh();
                }
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Sets the picture cursor. The plus keys raise zoom by 0.1 and the minus keys lower it by
        /// 0.1, and no bounds are applied here.
        /// </summary>
        private void picSpectraGraph_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Control)
            {
                this.picSpectraGraph.Cursor = Cursors.SizeAll;
            }
            else
            {
                this.picSpectraGraph.Cursor = Cursors.Default;
            }

            if (e.KeyCode == Keys.Oemplus || e.KeyCode == Keys.Add)
            {
                this.picSpectraGraph.Zoom += 0.1D;
                return;
            }

            if (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract)
            {
                this.picSpectraGraph.Zoom -= 0.1D;
            }
        }

        private void picSpectraGraph_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds data and bitmap as RenderSpectraGraph does, then restores zoom 1 and a zero pan
        /// offset. Invalidate schedules the repaint with the reset view.
        /// </summary>
        private void ResetSpectraGraphView()
        {
            UpdateSpectraGraphData();
            BuildSpectraGraphBitmap(this.picSpectraGraph.Width, this.picSpectraGraph.Height);
            this.picSpectraGraph.Zoom = 1;
            this.picSpectraGraph.currentY = 0;
            this.picSpectraGraph.currentX = 0;
            this.picSpectraGraph.Invalidate();
        }
    }
}
