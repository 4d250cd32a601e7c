/*
 * Builds and refreshes the main window's training-set and reference-value grids from currentModel,
 * and lets the user rename reference-value columns in place. SetupGrids creates the starting
 * columns and one empty row in each grid, and the Sync methods rebuild every column and row from
 * the model's rows later on. Renaming a header uses a hidden text box inside the grid: a
 * double-click shows it over the header, Validating rejects duplicate names, and Validated writes
 * the title back to both the header and the model. Cell edits in either grid are checked with
 * ValidateNumericCell, and a valid reference-value edit restarts a short timer that redraws the
 * graph.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ModelBuilder.Utils;
using ModelBuilder.Controls;
using System.Deployment.Application;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;
using System.Windows.Forms.DataVisualization.Charting;
using ModelBuilder.Data;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Single-line editor placed over a reference-value column header during a rename; created
        /// once by SetupReferenceValuesGridEditColumnTextbox and hidden when no rename is in
        /// progress.
        /// </summary>
        System.Windows.Forms.TextBox referenceValuesColumnHeaderEditBox;
        /// <summary>
        /// Header cell being renamed; set on double-click and reset to null by Validated, so a null
        /// here means no rename is active and Validating does nothing.
        /// </summary>
        System.Windows.Forms.DataGridViewCell referenceValuesHeaderCell = null;
        /// <summary>
        /// Set by PreviewKeyDown when Enter or Tab meets a duplicate name; while true, KeyDown
        /// marks key presses as handled.
        /// </summary>
        bool cancelReferenceValuesColumnHeaderEditBoxKeyPress = false;

        Color[] blaze, blaze2, blaze3;
        
        DoubleVector[] niplsReferenceValuesVector;
        DoubleMatrix[] niplsSpectraMatrix;

        ArrayList niplsSpectraData;
        ArrayList niplsReferenceValuesData;

        float[] niplsBCoefficients;
        DoubleVector[] niplsRegressionCoefficients;

        ArrayList[] niplsWavelengths;
        float[][] individualRMSEC;

        int CurrentOffset = 0;
        bool trainingSetGridChanged = false;
        private Control actcontrol;
        private Point preloc;
        int[] userSelectedPCs = null;
        TabPage previousTabPage = null;
        Point? prevPosition = null;
        ModelBuilder.Utils.NIPALSUtils.NIPALSResults[][] results;
        BackgroundWorker searchSpectraBackgroundWorker;
        BackgroundWorker buildProcessBackgroundWorker;

        float[] RMSEC;
        float[] RMSECV;
        float[] CVPRESS;
        float[] PRESS;

        bool ignoreSuggestSpectraR2Change = false;
        bool updatingScoresPlot = false;
        public DeviceView.Macro CurrentMacro = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer graphRedrawOnDelay;
        private System.Windows.Forms.Splitter splitter;
        private System.Windows.Forms.Panel pnlTabPanel;
        private System.Windows.Forms.TabControl tcModel;
        private System.Windows.Forms.TabPage tpTrainingSet;
        private CustomDataGridView gridTrainingSet;
        private System.Windows.Forms.TabPage tpReferenceValues;
        private CustomDataGridView gridReferenceValues;
        private System.Windows.Forms.TabPage tpModelSpectra;
        private CustomDataGridView gridModelSpectra;
        private System.Windows.Forms.TabPage tpDeviceView;
        private System.Windows.Forms.Panel pnlDeviceViewPropertyGrid;
        private System.Windows.Forms.Panel pnlScreenElements;
        private System.Windows.Forms.SaveFileDialog saveModelDialog;
        private System.Windows.Forms.OpenFileDialog openModelDialog;
        private System.Windows.Forms.ToolStripMenuItem mnuBuild;
        private System.Windows.Forms.ToolStripMenuItem mnuReleaseNotes;
        private MultitouchCanvas picSpectraGraph;
        private System.Windows.Forms.MenuStrip mnuToolbar;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuFileNew;
        private System.Windows.Forms.ToolStripSeparator mnuBR0;
        private System.Windows.Forms.ToolStripMenuItem mnuFileOpen;
        private System.Windows.Forms.ToolStripSeparator mnuFileBR1;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSaveAs;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSave;
        private System.Windows.Forms.ToolStripMenuItem mnuSetup;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem overlaysToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem someBigListToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem oneIveAlreadyAddedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sugarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem wavelengthNotationToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox mnuSetupAdvancedWavelengthNotationValue;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvanced;
        private System.Windows.Forms.ToolStripMenuItem mnuCheckForUpdates;
        private System.Windows.Forms.ToolStripSeparator mnuFileBR2;
        private System.Windows.Forms.ToolStripMenuItem mnuFileExit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ContextMenuStrip mnuRemoveRow;
        private System.Windows.Forms.ToolStripMenuItem mnuRemoveColumn;
        private System.Windows.Forms.ContextMenuStrip mnuRemoveColumnPopup;
        private System.Windows.Forms.OpenFileDialog importTrainingSetDialog;
        private System.Windows.Forms.OpenFileDialog importReferenceValuesDialog;
        private System.Windows.Forms.ToolStripMenuItem mnuExport;
        private System.Windows.Forms.SaveFileDialog exportModelDialog;
        private System.Windows.Forms.TabPage tpModelAnalysis;
        private System.Windows.Forms.ComboBox cboAnalysisGraph;
        private System.Windows.Forms.Label lblGraph;
        private System.Windows.Forms.ComboBox cboAnalysisReferenceValues;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblReferenceValues;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartRMSE;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartPredictionError;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartRegressionCoefficients;
        private System.Windows.Forms.TabPage tpBuild;
        private System.Windows.Forms.Label lblBuildStatus;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ProgressBar buildProgress;
        private System.Windows.Forms.Panel pnlWavelengthHunt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cboHuntingReferenceValues;
        private System.Windows.Forms.Label lblMinimumR2Value;
        private System.Windows.Forms.Label lblMinimumR2;
        private System.Windows.Forms.TrackBar trkMinimumR2;
        private System.Windows.Forms.Splitter splitWavelengthHunt;
        private System.Windows.Forms.Label lblReferenceValueContent;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lblWavelengthCorrelationR2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblExcludedWavelengthsCaption;
        private System.Windows.Forms.TextBox txtExcludedWavelengths;
        private System.Windows.Forms.TabPage tpSearch;
        private System.Windows.Forms.Button btnCancelSearch;
        private System.Windows.Forms.ProgressBar pbSearchProgress;
        private System.Windows.Forms.Label lblSearchStatus;
        private System.Windows.Forms.Timer updateReferenceValuesGridAsync;
        private System.Windows.Forms.ContextMenuStrip copyReCoData;
        private System.Windows.Forms.ToolStripMenuItem mnuCopyReCoData;
        private System.Windows.Forms.ContextMenuStrip graphMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuResetView;
        private System.Windows.Forms.ContextMenuStrip copyPCData;
        private System.Windows.Forms.ToolStripMenuItem copyPCsToClipboard;
        private System.Windows.Forms.ContextMenuStrip copyPredictionErrorMenu;
        private System.Windows.Forms.ToolStripMenuItem menuCopyPredicitionErrorToClipboard;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartModelLinearity;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartExplainedVariance;
        private System.Windows.Forms.ToolStripMenuItem mnuClearSelection;
        private System.Windows.Forms.ToolStripMenuItem mnuInvertSelection;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartRPD;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartScores;
        private System.Windows.Forms.ComboBox lstPC2;
        private System.Windows.Forms.ComboBox lstPC1;
        private System.Windows.Forms.Label lblPCs;
        private System.Windows.Forms.ContextMenuStrip copyScoresData;
        private System.Windows.Forms.ToolStripMenuItem mnuCopyScoresData;
        private System.Windows.Forms.CheckBox chkDrawPrincipleComponents;
        private System.Windows.Forms.ComboBox lstPrincipleComponents;
        private System.Windows.Forms.Label lstPrincipleComponentsLabel;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartWavelengthInfluence;
        private System.Windows.Forms.ContextMenuStrip copyWavelengthInfluence;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.Panel picPreview;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblUserDefinedText10;
        private System.Windows.Forms.Label lblNofM;
        private System.Windows.Forms.Label lblUserDefinedText9;
        private System.Windows.Forms.Label lblUserDefinedText8;
        private System.Windows.Forms.Label lblUserDefinedText7;
        private System.Windows.Forms.Label lblUserDefinedText6;
        private System.Windows.Forms.Label lblUserDefinedText5;
        private System.Windows.Forms.Label lblUserDefinedText4;
        private System.Windows.Forms.Label lblUserDefinedText3;
        private System.Windows.Forms.Label lblUserDefinedText2;
        private System.Windows.Forms.Label lblUserDefinedText1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.MenuStrip mnuDeviceViewScreenElements;
        private System.Windows.Forms.ToolStripComboBox lstScreenElements;
        private System.Windows.Forms.ToolStripMenuItem mnuAddScreenElement;
        private System.Windows.Forms.ToolStripMenuItem mnuAddStaticText;
        private System.Windows.Forms.ToolStripMenuItem mnuAddProgramVariable;
        private System.Windows.Forms.ToolStripMenuItem mnuAddRatioIndex;
        private System.Windows.Forms.ToolStripMenuItem mnuAddRule;
        private System.Windows.Forms.ToolStripMenuItem mnuRemoveScreenElement;
        private System.Windows.Forms.ToolStripMenuItem mnuTransformMacro;
        public System.Windows.Forms.PropertyGrid pgScreenElements;
        private System.Windows.Forms.ErrorProvider errDeviceView;
        private System.Windows.Forms.MenuStrip mnuTrainingSetMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuImportTrainingSet;
        private System.Windows.Forms.ToolStripMenuItem mnuTransformTrainingSet;
        private System.Windows.Forms.ToolStripMenuItem mnuTransformABS;
        private System.Windows.Forms.ToolStripMenuItem mnuTransform1DA;
        private System.Windows.Forms.ToolStripMenuItem mnuTransform2DA;
        private System.Windows.Forms.ToolStripMenuItem mnuTransformCustom;
        private System.Windows.Forms.MenuStrip mnuReferenceValueMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuImportReferenceValue;
        private System.Windows.Forms.MenuStrip mnuModelSpectra;
        private System.Windows.Forms.ToolStripMenuItem mnuSuggestSpectra;
        private System.Windows.Forms.MenuStrip mnuDeviceViewMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem mnuLoadDefaultTemplate;
        private System.Windows.Forms.ToolStripMenuItem excludedWavelengthsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox lstStartWavelength;
        private System.Windows.Forms.ToolStripMenuItem endToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox lstEndWavelength;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mnuFileImport;
        private System.Windows.Forms.ToolStripMenuItem mnuFileImportTrainingset;
        private System.Windows.Forms.ToolStripMenuItem mnuFileImportReferenceValues;

        /// <summary>
        /// The training-set grid is built first, then the reference-value grid, then the
        /// model-spectra grid.
        /// </summary>
        private void SetupGrids()
        {
            SetupTrainingSetGrid();
            SetupReferenceValuesGrid();
            SetupModelSpectraGrid();
        }

        /// <summary>
        /// Gives the reference-value grid fixed header and row sizes, a Specimen # column, a first
        /// value column and one empty row, then wires up validation and the header editor.
        /// </summary>
        private void SetupReferenceValuesGrid()
        {
            // Actually change the header font
            gridReferenceValues.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(gridReferenceValues.Font.Name, 11, FontStyle.Regular);

            // Prevent users from changing the height of rows
            gridReferenceValues.RowTemplate.MinimumHeight = 40;

            // Change the header text
            gridReferenceValues.TopLeftHeaderCell.Value = String.Empty;

            // Prevent users from changing the height of columns
            gridReferenceValues.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // A fixed 45-pixel header row with resizing turned off, so the header editor sized
            // from the header cell covers it exactly.
            gridReferenceValues.ColumnHeadersHeight = 45;
            gridReferenceValues.RowHeadersWidth = 30;
            gridReferenceValues.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;

            // Setup my custom cell header handling

            gridReferenceValues.StaticColumns.Add("Specimen #");
            gridReferenceValues.AutomaticColumnPrefix = "Reference Value";


            // Setup the grid columns
            DataGridViewColumn dgvcEditableColumn = new DataGridViewColumn();
            dgvcEditableColumn.CellTemplate = new DataGridViewTextBoxCell();
            dgvcEditableColumn.Width = 150;
            dgvcEditableColumn.HeaderText = "Specimen #";
            dgvcEditableColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            gridReferenceValues.Columns.Add(dgvcEditableColumn);

            dgvcEditableColumn = new DataGridViewColumn();
            dgvcEditableColumn.CellTemplate = new DataGridViewTextBoxCell();
            dgvcEditableColumn.Width = 150;
            dgvcEditableColumn.HeaderText = "Reference Value #1";
            dgvcEditableColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            gridReferenceValues.Columns.Add(dgvcEditableColumn);

            // Add an empty row. The rows will be redefined once the user imports training set or moves the wl slider, but at least
            // the row will be there from the start.
            
            gridReferenceValues.Rows.Add(new DataGridViewRow());

            // Setup events
            gridReferenceValues.CellValidating += new DataGridViewCellValidatingEventHandler(gridReferenceValues_CellValidating);

            // Setup the column renaming control
            SetupReferenceValuesGridEditColumnTextbox();
        }

        /// <summary>
        /// Rebuilds every column and row of the reference-value grid from currentModel: a Specimen
        /// # column, one column per KnownValueColumns entry titled with its Title, and one row per
        /// KnownValueRows entry, then widens the grid to fit all columns.
        /// </summary>
        private void SyncReferenceValuesGridWithModel()
        {
            KnownValueRow row = null;
            // Starts at 1 so the value buffer always has at least one value slot, even when no row
            // holds any value.
            int rvcount = 1;

            // Finds the longest value list. Example: rows holding 2 and 3 values give rvcount 3,
            // so RowValues has 4 slots, one for the specimen number and three for values.
            for (int i = 0; i < currentModel.KnownValueRows.Count; i++)
            {
                if (currentModel.KnownValueRows[i].Values.Count() > rvcount)
                {
                    rvcount = currentModel.KnownValueRows[i].Values.Count();
                }
            }

            DataGridViewRow[] rows = new DataGridViewRow[currentModel.KnownValueRows.Count];
            // Reused for every row; slot 0 and every value slot are rewritten on each pass, so
            // nothing carries over from the previous row.
            string[] RowValues = new string[(rvcount + 1)];

            // Columns are rebuilt from scratch, so any column the user added but the model lacks
            // disappears here.
            gridReferenceValues.Columns.Clear();

            DataGridViewColumn dgvc = new DataGridViewColumn();
            dgvc.CellTemplate = new DataGridViewTextBoxCell();
            dgvc.CellTemplate.Value = String.Empty;
            dgvc.Width = 200;
            dgvc.HeaderText = "Specimen #";

            gridReferenceValues.Columns.Add(dgvc);

            // Grid column i+1 holds model column i, because grid column 0 is Specimen #; Validated
            // relies on the same offset.
            for (int i = 0; i < currentModel.KnownValueColumns.Count; i++)
            {
                DataGridViewColumn dgvic = new DataGridViewColumn();
                dgvic.CellTemplate = new DataGridViewTextBoxCell();
                dgvic.Width = 200;
                dgvic.HeaderText = currentModel.KnownValueColumns[i].Title;
                dgvic.SortMode = DataGridViewColumnSortMode.NotSortable;

                int idx = gridReferenceValues.Columns.Add(dgvic);
                gridReferenceValues.Columns[idx].Width = 200;
            }

            gridReferenceValues.Rows.Clear();

            // Fills one grid row per model row, turning each stored value into text for its cell.
            for (int i = 0; i < rows.Count(); i++)
            {
                row = currentModel.KnownValueRows[i];
                float[] CellValues = new float[currentModel.ModelWavelengths.Length];

                rows[i] = new DataGridViewRow();
                rows[i].MinimumHeight = 40;
                rows[i].Resizable = DataGridViewTriState.False;

                RowValues[0] = row.SpecimenNumber.ToString();

                for (int j = 1; j < RowValues.Length; j++)
                {
                    // A value that is missing from a short row, or stored as NaN, becomes a null,
                    // so its cell shows blank.
                    if (j - 1 >= row.Values.Count || float.IsNaN(row.Values[j - 1]))
                    {
                        RowValues[j] = null;
                    }
                    else
                    {
                        // Values are shown with two decimals, so 3.14159 is displayed as 3.14.
                        RowValues[j] = row.Values[j - 1].ToString("0.00");
                    }
                }

                // For a row with fewer values than the longest row, the last slot is set to an
                // empty string instead of null.
                if (row.Values.Count < rvcount)
                {
                    RowValues[RowValues.Length - 1] = "";
                }

                // Rows can hold more values than there are columns; .NET drops the extra values,
                // Mono's CreateCells throws, so only one value per column is passed.
                rows[i].CreateCells(gridReferenceValues, RowValues.Take(gridReferenceValues.Columns.Count).ToArray());
            }

            // Rows are added in one AddRange call, and only when the model has at least one row.
            if (rows.Count() > 0)
            {
                gridReferenceValues.Rows.AddRange(rows);
            }

            // Sizes the grid to its content: all column widths plus the row header and 20 pixels.
            // Example: Specimen # plus two value columns at 200 each, with the 30-pixel row
            // header, gives 600 + 30 + 20 = 650.
            gridReferenceValues.Width = gridReferenceValues.Columns.GetColumnsWidth(DataGridViewElementStates.None) + gridReferenceValues.RowHeadersWidth + 20;

            gridReferenceValues.FixColumns();
        }

        /// <summary>
        /// Checks a reference-value cell edit and schedules a graph redraw, but does nothing while
        /// the form is disabled or a header rename is open.
        /// </summary>
        private void gridReferenceValues_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!Enabled) return;

            if (!referenceValuesColumnHeaderEditBox.Visible)
            {
                // ValidateNumericCell decides whether the cell value is accepted and can cancel
                // the edit through e.
                ValidateNumericCell(sender, e);

                // Turning the timer off and back on restarts its countdown, so a run of quick
                // edits leads to one redraw 100 ms after the last one.
                graphRedrawOnDelay.Enabled = false;
                graphRedrawOnDelay.Enabled = true;
                graphRedrawOnDelay.Interval = 100;
            }
        }

        /// <summary>
        /// Opens the header editor over the double-clicked column header, filled with the current
        /// title.
        /// </summary>
        private void gridReferenceValues_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Column 0 is Specimen # and cannot be renamed; the row-header column has index -1 and
            // is rejected here too.
            if (e.ColumnIndex < 1) return;
          
            referenceValuesHeaderCell = gridReferenceValues.Columns[e.ColumnIndex].HeaderCell;

            // For a header click e.RowIndex is -1, which gives the header cell's rectangle in grid
            // coordinates; the editor is a child of the grid, so those coordinates place it
            // directly over the header.
            Rectangle cellRect = gridReferenceValues.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
            referenceValuesColumnHeaderEditBox.Width = referenceValuesHeaderCell.Size.Width;
            referenceValuesColumnHeaderEditBox.Height = referenceValuesHeaderCell.Size.Height;
            referenceValuesColumnHeaderEditBox.Left = cellRect.Left;
            referenceValuesColumnHeaderEditBox.Top = cellRect.Top;
            if (referenceValuesHeaderCell.Value != null)
                referenceValuesColumnHeaderEditBox.Text = referenceValuesHeaderCell.Value.ToString();

            // The selection is cleared before the editor takes focus, so no cell stays highlighted
            // during the rename.
            gridReferenceValues.ClearSelection();
            referenceValuesColumnHeaderEditBox.Show();
            referenceValuesColumnHeaderEditBox.Focus();
        }

        /// <summary>
        /// Creates the header editor once, wires its validation and key handlers, and adds it to
        /// the grid hidden.
        /// </summary>
        private void SetupReferenceValuesGridEditColumnTextbox()
        {
            referenceValuesColumnHeaderEditBox = new System.Windows.Forms.TextBox();
            referenceValuesColumnHeaderEditBox.Multiline = false;
            // With CausesValidation on, moving focus away from the editor raises Validating and,
            // if that is not cancelled, Validated, which is where a rename is committed.
            referenceValuesColumnHeaderEditBox.CausesValidation = true;
            referenceValuesColumnHeaderEditBox.Validating += new System.ComponentModel.CancelEventHandler(referenceValuesColumnHeaderEditBox_Validating);
            referenceValuesColumnHeaderEditBox.Validated += new System.EventHandler(referenceValuesColumnHeaderEditBox_Validated);
            // Enter and Tab are not taken as text; PreviewKeyDown uses them to run the duplicate
            // check instead.
            referenceValuesColumnHeaderEditBox.AcceptsReturn = false;
            referenceValuesColumnHeaderEditBox.AcceptsTab = false;
            referenceValuesColumnHeaderEditBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(referenceValuesColumnHeaderEditBox_PreviewKeyDown);
            referenceValuesColumnHeaderEditBox.KeyDown += new KeyEventHandler(referenceValuesColumnHeaderEditBox_KeyDown);

            gridReferenceValues.Controls.Add(referenceValuesColumnHeaderEditBox);
            referenceValuesColumnHeaderEditBox.Hide();
        }

        /// <summary>
        /// Stops the key from reaching the editor while
        /// cancelReferenceValuesColumnHeaderEditBoxKeyPress is set; PreviewKeyDown runs first for
        /// the same key and sets that flag.
        /// </summary>
        void referenceValuesColumnHeaderEditBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (cancelReferenceValuesColumnHeaderEditBoxKeyPress)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rejects a new header name that another column already uses; a cancelled Validating keeps
        /// focus in the editor so the user has to change the text.
        /// </summary>
        void referenceValuesColumnHeaderEditBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Mono also validates the hidden box when the form closes: with no header being
            // edited there is nothing to check.
            if (referenceValuesHeaderCell == null) return;

            // Check to see if another column has the same name (case insensitive comparison)
            String name = referenceValuesColumnHeaderEditBox.Text.ToUpper();

            // The column being renamed is skipped, so keeping its current name is allowed.
            for (int i = 0; i < gridReferenceValues.Columns.Count; i++)
                if (i != referenceValuesHeaderCell.ColumnIndex && gridReferenceValues.Columns[i].HeaderCell.Value.ToString().ToUpper().Equals(name))
                    e.Cancel = true;

            // An accepted name hides the editor and sends focus back to the grid; Validated then
            // writes the name back.
            if (!e.Cancel)
            {
                referenceValuesColumnHeaderEditBox.Hide();
                gridReferenceValues.Focus();
            }
        }

        /// <summary>
        /// Runs the duplicate-name check when Enter or Tab is pressed, because with AcceptsReturn
        /// and AcceptsTab off these keys do not reach the editor as text.
        /// </summary>
        void referenceValuesColumnHeaderEditBox_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
            {
                CancelEventArgs args = new CancelEventArgs();
                referenceValuesColumnHeaderEditBox_Validating(sender, args);
                // Remembers the result so KeyDown can swallow the key when the name was rejected.
                cancelReferenceValuesColumnHeaderEditBoxKeyPress = args.Cancel;
            }
        }

        /// <summary>
        /// Commits an accepted rename: writes the text to the header, widens the column to fit,
        /// hides and clears the editor, and updates or adds the model column.
        /// </summary>
        void referenceValuesColumnHeaderEditBox_Validated(object sender, EventArgs e)
        {
            if (referenceValuesHeaderCell != null)
            {
                String name = (String)referenceValuesHeaderCell.Value;
                String newValue = referenceValuesColumnHeaderEditBox.Text;

                referenceValuesHeaderCell.Value = referenceValuesColumnHeaderEditBox.Text;

                // The title is measured in gridModelSpectra's default cell font and padded by 100
                // pixels, so a title 80 pixels wide gives a column 180 pixels wide.
                float width = this.gridModelSpectra.CreateGraphics().MeasureString(referenceValuesHeaderCell.Value.ToString(), gridModelSpectra.DefaultCellStyle.Font).Width;

                gridReferenceValues.Columns[referenceValuesHeaderCell.ColumnIndex].Width = (int)width + 100;

                referenceValuesColumnHeaderEditBox.Hide();
                referenceValuesColumnHeaderEditBox.Clear();

                // Grid column i maps to model column i-1. Example: renaming grid column 3 while
                // the model has 2 columns gives 2 <= 2, so a new KnownValueColumn is added;
                // renaming column 2 retitles model column 1.
                if (currentModel.KnownValueColumns.Count <= referenceValuesHeaderCell.ColumnIndex - 1)
                    currentModel.KnownValueColumns.Add(new Data.KnownValueColumn(currentModel, newValue));
                else
                    currentModel.KnownValueColumns[referenceValuesHeaderCell.ColumnIndex - 1].Title = newValue;
                
                // Cleared last so a later Validating, with no rename active, returns at once.
                referenceValuesHeaderCell = null;
            }
        }

        /// <summary>
        /// Builds the training-set grid: a read-only Exclude check box column, Specimen # and
        /// Spectra Name text columns, one column per model wavelength, and one starting row.
        /// </summary>
        private void SetupTrainingSetGrid()
        {
            // Actually change the header font
            gridTrainingSet.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(gridTrainingSet.Font.Name, 11, FontStyle.Regular);

            gridTrainingSet.DoubleBuffered(true);

            // Prevent users from changing the height of rows
            gridTrainingSet.RowTemplate.MinimumHeight = 40;

            // Change the header text
            gridTrainingSet.TopLeftHeaderCell.Value = String.Empty;

            // Prevent users from changing the height of columns
            gridTrainingSet.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // Replaced by 45 further down, so the header row ends up 45 pixels tall.
            gridTrainingSet.ColumnHeadersHeight = 35;
            gridTrainingSet.RowHeadersWidth = 30;
            gridTrainingSet.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;

            gridTrainingSet.AutomaticallyAddAndRemoveColumns = false;

            // Setup the grid columns
            DataGridViewCheckBoxColumn dgvcExcludeColumn = new DataGridViewCheckBoxColumn();
            dgvcExcludeColumn.CellTemplate = new DataGridViewCheckBoxCell();
            dgvcExcludeColumn.CellTemplate.Value = String.Empty;
            dgvcExcludeColumn.Width = 120;
            dgvcExcludeColumn.HeaderText = "Exclude";
            // Ticked by gridTrainingSet_CellClick alone: Mono's own toggle runs after that handler
            // and its value, committed later, would undo an untick.
            dgvcExcludeColumn.ReadOnly = true;

            gridTrainingSet.Columns.Add(dgvcExcludeColumn);

            DataGridViewColumn dgvcSpecimenNumbersColumn = new DataGridViewColumn();
            dgvcSpecimenNumbersColumn.CellTemplate = new DataGridViewTextBoxCell();
            dgvcSpecimenNumbersColumn.CellTemplate.Value = String.Empty;
            dgvcSpecimenNumbersColumn.Width = 200;
            dgvcSpecimenNumbersColumn.HeaderText = "Specimen #";
            gridTrainingSet.Columns.Add(dgvcSpecimenNumbersColumn);

            DataGridViewColumn dgvcSpecimenTitlesColumn = new DataGridViewColumn();
            dgvcSpecimenTitlesColumn.CellTemplate = new DataGridViewTextBoxCell();
            dgvcSpecimenTitlesColumn.CellTemplate.Value = String.Empty;
            dgvcSpecimenTitlesColumn.Width = 300;
            dgvcSpecimenTitlesColumn.HeaderText = "Spectra Name";
            gridTrainingSet.Columns.Add(dgvcSpecimenTitlesColumn);

            DataGridViewColumn[] dgvcCells = new DataGridViewColumn[currentModel.ModelWavelengths.Length + 2];

            // One column per entry in currentModel.ModelWavelengths, with a header such as "900
            // nm" for a wavelength of 900 and a default cell value of "0".
            for (int i = 0; i < currentModel.ModelWavelengths.Length; i++)
            {
                dgvcCells[i] = new DataGridViewColumn();
                dgvcCells[i].CellTemplate = new DataGridViewTextBoxCell();
                dgvcCells[i].CellTemplate.Value = "0";
                dgvcCells[i].Width = 120;
                dgvcCells[i].MinimumWidth = 120;
                dgvcCells[i].HeaderText = currentModel.ModelWavelengths[i] + " nm";

                gridTrainingSet.Columns.Add(dgvcCells[i]);
                // Set once the column is in the grid: Mono sizes a DisplayedCells column as it is
                // added, before the new row has its cell, and throws.
                dgvcCells[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            }

            // These settings repeat the ones above, except that the header height becomes 45.
            gridTrainingSet.TopLeftHeaderCell.Value = String.Empty;
            gridTrainingSet.ColumnHeadersHeight = 45;
            gridTrainingSet.RowHeadersWidth = 30;
            gridTrainingSet.RowHeadersWidthSizeMode =  DataGridViewRowHeadersWidthSizeMode.DisableResizing;

            // The starting row gets a new Guid in its Tag, while rows built from the model carry
            // the model row's ID.
            DataGridViewRow dr = new DataGridViewRow();
            dr.Tag = Guid.NewGuid();

            gridTrainingSet.Rows.Add(dr);
        }


        /// <summary>
        /// Rebuilds every training-set row from currentModel.TrainingSetRows, then flags each row
        /// whose specimen number has no matching reference-value row.
        /// </summary>
        public void SyncTrainingSetGridWithModel()
        {
            DataGridViewRow[] rows = new DataGridViewRow[currentModel.TrainingSetRows.Count];
            // The buffer has a fixed 309 slots: Exclude, Specimen #, Name, and up to 306 spectral
            // values. It is reused across rows, so every slot is rewritten on each pass.
            object[] data = new object[309];

            TrainingSetRow row = null;

            gridTrainingSet.Rows.Clear();

            for (int i = 0; i < rows.Count(); i++)
            {
                // If reading the model row throws, a new blank TrainingSetRow is shown in its
                // place, so the grid row count still matches the model's row count.
                try
                {
                    row = currentModel.TrainingSetRows[i];
                } catch
                {
                    row = new Data.TrainingSetRow(currentModel);
                }

                rows[i] = new DataGridViewRow();
                rows[i].HeaderCell.Value = "";
                rows[i].MinimumHeight = 40;
                rows[i].Resizable = DataGridViewTriState.False;

                // The Tag links each grid row back to its model row through the row's ID.
                rows[i].Tag = row.ID;

                // A bool, which Mono's check box draws ticked (it draws the string "True" empty).
                data[0] = row.Exclude;

                // Excluded rows are drawn in gray and all other rows in black, so excluded
                // specimens stand out.
                if (row.Exclude)
                {
                    rows[i].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
                }
                else
                {
                    rows[i].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                }
                data[1] = row.SpecimenNumber.ToString();
                data[2] = row.Name;

                // A row with no Spectra shows zeros in every spectral column. Values past the end
                // of Spectra show as blank cells.
                for (int j = 3; j < data.Length; j++)
                {
                    if (row.Spectra == null)
                    {
                        data[j] = "0";
                    }
                    else if (row.Spectra.Length > j - 3)
                    {
                        // Example: a row with 200 spectral values fills slots 3 to 202 as text and
                        // leaves slots 203 to 308 null.
                        data[j] = row.Spectra[j - 3].ToString();
                    }
                    else
                    {
                        data[j] = null;
                    }
                }
                // The same data buffer is passed for each row; its values are copied into the new
                // row's cells.
                rows[i].CreateCells(gridTrainingSet, data);
            }

            if (rows.Count() != 0)
            {
                gridTrainingSet.Rows.AddRange(rows);
            }

            // Checks every row now in the grid, including the ones just added; a specimen number
            // that does not parse as an integer is skipped.
            foreach (DataGridViewRow row1 in gridTrainingSet.Rows)
            {
                int specimenNumber = 0;
                if (int.TryParse((row1.Cells[1] == null || row1.Cells[1].Value == null) ? "" : row1.Cells[1].Value.ToString(), out specimenNumber))
                {
                    // Example: a row with specimen number 12 gets this error text when no
                    // KnownValueRows entry has SpecimenNumber 12.
                    if (currentModel.KnownValueRows.Where(x => x.SpecimenNumber == specimenNumber).Count() == 0)
                    {
                        row1.ErrorText = "No reference value exists for this specimen";
                    }
                }
            }
        }

        /// <summary>
        /// Checks numeric columns only: column 0 (Exclude) and column 2 (Spectra Name) are skipped,
        /// so Specimen # and every wavelength column go through ValidateNumericCell.
        /// </summary>
        private void gridTrainingSet_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                if (e.ColumnIndex > 0 && e.ColumnIndex != 2)
                    ValidateNumericCell(sender, e);
            }
            catch (Exception )
            {
                // Any exception during the check rejects the edit, so the cell stays in edit mode
                // with the value the user typed.
                e.Cancel = true;
            }
        }
    }
}
