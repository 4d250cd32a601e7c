/*
 * Extends the WinForms DataGridView with automatic column upkeep and clipboard copy and paste.
 * Each finished cell edit queues FixColumns, which appends a column once the last column holds
 * text, drops non-static columns without significant data, and renumbers the rest with
 * AutomaticColumnPrefix. LookupColumnNameEvent subscribers may replace each generated title, and
 * RemoveColumnEvent subscribers hear of removals. Ctrl+C copies the selection. Ctrl+V parses
 * tab-separated clipboard text, adds rows and columns as needed, and converts values per column
 * for grids named gridTrainingSet or gridReferenceValues. It then updates the hosting MainForm and
 * runs FixColumns.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Linq;

#endregion

namespace ModelBuilder.Controls
{
    /// <summary>
    /// The three public fields below tune column handling; all event wiring is done in
    /// InitializeComponent.
    /// </summary>
    public class CustomDataGridView : DataGridView
    {
        /// <summary>
        /// Designer container, disposed in Dispose only when it is non-null.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Header texts that FixColumns neither removes nor renumbers; the match is exact on
        /// HeaderText, so changing a static column's header makes it eligible for removal.
        /// </summary>
        public List<string> StaticColumns = new List<string>();
        /// <summary>
        /// Text put before " #n" in generated headers; with the empty default a header reads " #3",
        /// with a leading space.
        /// </summary>
        public string AutomaticColumnPrefix = "";
        /// <summary>
        /// When false, CellEndEdit no longer schedules FixColumns, and paste drops values that fall
        /// past the last column or row instead of adding columns.
        /// </summary>
        public bool AutomaticallyAddAndRemoveColumns = true;

        public CustomDataGridView()
        {
            // Applies the header and cell styles and subscribes the edit, key, mouse, data-error
            // and row-deletion handlers this class relies on.
            InitializeComponent();
        }

        #region enhanced grid editing functions

        /// <summary>
        /// BeginInvoke posts FixColumns to the message loop, so columns are added or removed after
        /// the grid has finished ending the edit, not while the edit is still being committed.
        /// </summary>
        void CustomDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {            
            //fix up any changes in column naming
            if (AutomaticallyAddAndRemoveColumns)
            { this.BeginInvoke(new MethodInvoker(FixColumns)); }
        }
        
        /// <summary>
        /// Carries the number handed to RemoveColumnEvent subscribers; FixColumns fills it with the
        /// removed column's index minus one.
        /// </summary>
        public class RemoveColumnArgs : EventArgs { public int ColumnNumber; public RemoveColumnArgs(int aColumnNo) { ColumnNumber = aColumnNo; } }
        public delegate void RemoveColumnDelegate(RemoveColumnArgs _args);
        public event RemoveColumnDelegate RemoveColumnEvent;

        /// <summary>
        /// With no subscriber the call returns without doing anything.
        /// </summary>
        protected void OnRemoveColumnEvent(int aColumnNumber)
        {            
            if (RemoveColumnEvent == null) { return; }
            RemoveColumnEvent(new RemoveColumnArgs(aColumnNumber));
        } //OnRemoveColumn

        /// <summary>
        /// A LookupColumnNameEvent subscriber may overwrite Title; FixColumns uses whatever Title
        /// holds afterwards as the header.
        /// </summary>
        public class ColumnLookupArgs : EventArgs { public int ColumnNumber; public string Title = ""; public ColumnLookupArgs(int aColumnNo, string aTitle) { ColumnNumber = aColumnNo; Title = aTitle; } }
        public delegate void LookupColumnDelegate(ColumnLookupArgs _args);
        public event LookupColumnDelegate LookupColumnNameEvent;

        /// <summary>
        /// Returns null when nobody subscribes, which FixColumns takes as "use the generated name".
        /// Otherwise it returns the args after every subscriber has run, so the last one to set
        /// Title decides it.
        /// </summary>
        protected ColumnLookupArgs OnLookupColumnNameEvent(int aColumnNumber, string aTitle)
        {
            if (LookupColumnNameEvent == null) { return null; }
            ColumnLookupArgs _args = new ColumnLookupArgs(aColumnNumber,aTitle);
            LookupColumnNameEvent(_args);
            return _args;
        } // OnLookupColumnName

        /// <summary>
        /// Works in three passes: possibly append one empty column, remove non-static columns
        /// without significant data (the last column excepted), then renumber non-static headers
        /// from 1 in grid order. Example: with one static column A, then " #1" holding data, " #2"
        /// empty and " #3" as the empty last column, " #2" is removed, and " #1" and " #3" become "
        /// #1" and " #2".
        /// </summary>
        public void FixColumns()
        {
            //first check to see if last column has any content
            // automatically add another column at the end so 
            // that we always have at least one empty column
            bool canSelfColumn = true;
            
            // Looks only at the last cell of every row, the new-row placeholder included; a single
            // non-blank value there is enough to append a column.
            for (int i = 0; i < this.Rows.Count; i++)
            {
                if (this.Rows[i].Cells[this.Rows[i].Cells.Count - 1].FormattedValue.ToString().Trim().Length != 0)
                { 
                    canSelfColumn = false;
                    break;
                }
            }

            if (!canSelfColumn)
            {         
                DataGridViewColumn newCol = new DataGridViewColumn();
                newCol.CellTemplate = new DataGridViewTextBoxCell();                
                newCol.Width = 150;                

                // Adding this code to maintain the number in the header according 
                // to the position of the dataset
                int ColumnNum = Rows[0].Cells.Count + 1;
                // ColumnNum is the first row's cell count plus one, so with 4 existing columns the
                // name ends " #5", static columns counted too; the renumbering pass below
                // overwrites this header anyway, since the new column is not static.
                string colname = AutomaticColumnPrefix + " #" + ColumnNum.ToString();
                
                // Here the lookup gets ColumnNum, the 1-based count, while the renumbering loop
                // passes the column's grid index minus one.
                ColumnLookupArgs titleChanged = this.OnLookupColumnNameEvent(ColumnNum,colname);
                if (titleChanged != null)
                {
                    newCol.HeaderText = titleChanged.Title;                    
                }
                else
                {
                    newCol.HeaderText = colname;
                }

                newCol.SortMode = DataGridViewColumnSortMode.NotSortable;
                // Add returns the new column's index, which is used to set its width again through
                // the collection.
                int idx = this.Columns.Add(newCol);
                this.Columns[idx].Width = 150;
                // Mono gives the new (*) row no cell for the column while a row typed into it is
                // still being edited, and painting that row then throws; it gets its cell here.
                if (NewRowIndex >= 0 && Rows[NewRowIndex].Cells.Count < Columns.Count)
                { Rows[NewRowIndex].Cells.Add((DataGridViewCell)newCol.CellTemplate.Clone()); }
            }

            // don't remove columns that appear to be empty but have a user defined header
            List<DataGridViewColumn> colsToRemove = new List<DataGridViewColumn>();            

            // find columns that are automatically generated and do not have data
            for (int j = 0; j < this.Columns.Count - 1; j++)
            {  
                // The loop bound Count - 1 leaves out the last column, so the trailing empty
                // column kept by the first pass is never removed here.
                DataGridViewColumn col = this.Columns[j];
                // A column counts as significant if any non-new row holds a value that parses as a
                // float, or trimmed text longer than one character; "7" counts, but a lone "x"
                // does not.
                bool hasSignificantData = false;
                foreach (DataGridViewRow row in this.Rows)
                {
                    if (row.IsNewRow == false)
                    {
                        float dummy = 0f;
                        if (row.Cells[col.Index].FormattedValue != null && row.Cells[col.Index].FormattedValue.ToString().Trim().Length > 0 )
                        {
                            //there is something more than just an empty string
                            if (float.TryParse(row.Cells[col.Index].FormattedValue.ToString(),out dummy))
                            {
                                //is parsable, it is significant
                                hasSignificantData = true;
                                break;
                            }
                            else
                            {
                                //if it is a string requires more than one character
                                if (row.Cells[col.Index].FormattedValue.ToString().Trim().Length > 1)
                                { 
                                    hasSignificantData = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!hasSignificantData)
                {
                    if (!StaticColumns.Contains(this.Columns[j].HeaderText))
                    { colsToRemove.Add(this.Columns[j]); }
                }
            }
            
            // Removal waits until the scan is over, because removing columns during it would shift
            // the indexes of the columns still to be checked.
            foreach (DataGridViewColumn col in colsToRemove)
            {
                // The index is read before Remove, while the column still holds its place; a
                // column at index 4 is reported as 3.
                OnRemoveColumnEvent(col.Index-1); //alert generating event of removed column
                this.Columns.Remove(col); //remove column from grid
            }

            // now update names of remaining columns
            int ColumnCount = 0;
            // ColumnCount advances only for non-static columns, so static columns keep their
            // headers and use up no number.
            for (int j = 0; j < this.Columns.Count; j++) 
            {
                 
                if (!StaticColumns.Contains(this.Columns[j].HeaderText))
                {
                    DataGridViewColumn col = this.Columns[j];
                    string colname = AutomaticColumnPrefix + " #" + (ColumnCount + 1).ToString();
                    ColumnLookupArgs titleChanged = this.OnLookupColumnNameEvent(j-1, colname);
                    if (titleChanged != null)
                    {
                        col.HeaderText = titleChanged.Title;
                    }
                    else
                    {
                        col.HeaderText = colname;
                    }
                    ColumnCount ++;
                }                
            }                                   
        }
       
        #endregion

        #region grid mouse and key events
        /// <summary>
        /// Sets the selection mode from where the press lands: a row header or the top-left area
        /// gives RowHeaderSelect, and a column header gives ColumnHeaderSelect. Presses on cells
        /// leave the mode as it is.
        /// </summary>
        private void gridShared_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView dgvx = (DataGridView)sender;

            DataGridView.HitTestInfo hittest = dgvx.HitTest(e.X, e.Y);
            // HitTest gives ColumnIndex -1 with a row index for a row header, and -1 for both in
            // the top-left header cell or outside any cell.
            if ((hittest.ColumnIndex == -1 && hittest.RowIndex >= 0) || (hittest.ColumnIndex == -1 && hittest.RowIndex == -1))
            {
                if ((dgvx.SelectionMode != DataGridViewSelectionMode.RowHeaderSelect))
                {
                    dgvx.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                }
            }
            else if (hittest.RowIndex == -1)
            {
                if (hittest.ColumnIndex >= 0 && dgvx.SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect)
                {
                    dgvx.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
                }
            }
        }

        /// <summary>
        /// Acts only on Ctrl+C and Ctrl+V. After a paste it pushes the changes to the hosting form
        /// and normalises columns; other keys pass through. The outer catch discards any exception,
        /// so nothing from here reaches the caller.
        /// </summary>
        private void gridShared_KeyDown(object sender, KeyEventArgs e)
        {
            //Code called when CTRL C and CTRL V pressed            
            try
            {
                // Modifiers must equal Control exactly, so Ctrl+Shift+V is ignored.
                if (e.Modifiers != Keys.Control) { return; }

                bool pasteOperation = true;
                switch (e.KeyCode)
                {
                    case Keys.C:
                        CopyToClipboard((DataGridView)sender);
                        pasteOperation = false;
                        break;
                    case Keys.V:
                        break;
                    default:
                        pasteOperation = false;                                         
                        break;
                }

                if (pasteOperation)
                {
                    this.Cursor = Cursors.WaitCursor;
                    e.Handled = true;
                    DataGridView dgvx = null;
                    DataGridViewTextBoxEditingControl textbx = null;
                    try
                    {
                        dgvx = (DataGridView)sender;
                        // After the paste, the grid's fourth ancestor is cast to MainForm to apply
                        // the training-set changes and redraw the spectra graph. Any exception
                        // from the paste, the cast or those calls ends in the message box below,
                        // and column fixing still runs afterwards.
                        PasteClipboardValue(dgvx);

                        ((MainForm)((DataGridView)sender).Parent.Parent.Parent.Parent).ApplyTrainingSetGridChanges();
                        ((MainForm)((DataGridView)sender).Parent.Parent.Parent.Parent).RenderSpectraGraph();
                    }
                    catch (Exception) 
                    { MessageBox.Show("Error pasting data from clipboard!"); }

                    // Column normalisation is skipped for a grid whose first header is "Exclude".
                    if (textbx == null && !((DataGridView)sender).Columns[0].HeaderText.Equals("Exclude"))
                    { FixColumns(); }
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception)
            {
            }
        }

        //Copies all selected cells to the clipboard.
        private void CopyToClipboard(DataGridView aControl)
        {
            // SelectedRows counts only rows selected as whole rows, which the RowHeaderSelect mode
            // set by row-header clicks allows; selecting every cell in cell mode does not pass
            // this test.
            if (aControl.SelectedRows.Count == aControl.Rows.Count && aControl.Name.Equals("gridTrainingSet"))
            {
                // include headers when the whole training set is copied
                aControl.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            }
            else
            {
                aControl.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            }

            //Get the selected cells as one content to put on the clipboard.
            DataObject content = aControl.GetClipboardContent();
            // GetClipboardContent returns null when nothing is selected, and the clipboard is then
            // left as it was.
            if (content != null)
            {                
                Clipboard.SetDataObject(content);
            }
        }

        //Pastes the clipboard value into the selected cells.
        private void PasteClipboardValue(DataGridView aControl)
        {
            //Get the starting cell for the paste
            DataGridViewCell startCell = GetStartCell(aControl);

            //Get the clipboard value in a dictionary
            Dictionary<int, Dictionary<int, string>> clipboardValue = ClipBoardValues(Clipboard.GetText());

            // rowIndex advances once per clipboard row, while colIndex restarts at the start
            // column for each row, so the block lands with its top-left corner on the start cell.
            int rowIndex = startCell.RowIndex;

            bool skipHeader = false;
            // The first clipboard row is dropped as a header when it has more than 200 cells and
            // its cell at position 200 contains "nm".
            if (clipboardValue[0].Keys.Count > 200 && clipboardValue[0][200].ToString().Contains("nm")) { skipHeader = true; }

            if (skipHeader)
            {
                clipboardValue.Remove(0);
            }

            //Check Required number of rows available
            if (clipboardValue.Count > 0)
            {
                // The rows available are counted from the current row, not the start cell, leaving
                // out the last row: 10 rows with the current row at 3 gives 6.
                int rowsRequired = (aControl.Rows.Count - 1 - aControl.CurrentRow.Index);
                // Rows are appended for the shortfall. With 6 available and 8 clipboard rows, 2
                // are added; with exactly 6, zero are added.
                if (rowsRequired <= clipboardValue.Count)
                {
                    int rowsReallyRequired = clipboardValue.Count - rowsRequired;
                    DataGridViewRow[] rowsToAdd = new DataGridViewRow[rowsReallyRequired];
                    for (int rowsAdded = 0; rowsAdded < rowsReallyRequired; rowsAdded++)
                    {
                        rowsToAdd[rowsAdded] = new DataGridViewRow();
                        rowsToAdd[rowsAdded].MinimumHeight = 30;
                    }

                    aControl.Rows.AddRange(rowsToAdd);
                }
            }

            // remove blank column at start
            bool hasBlankCol = false;
            // Only the first clipboard row in dictionary order is tested; if it passes, column 0
            // is dropped from every row, even rows whose first cell was not blank.
            if (aControl.Name.Equals("gridTrainingSet") && clipboardValue.Count > 0 && clipboardValue.Values.First()[0].Trim().Length == 0)
            {
                hasBlankCol = true;
            }
            
            if (hasBlankCol)
            {
                // A new dictionary is built because keys cannot be removed or renumbered while the
                // original is being enumerated.
                var shifted = new Dictionary<int, Dictionary<int, string>>();
                foreach (int row in clipboardValue.Keys)
                {
                    shifted.Add(row, new Dictionary<int, string>());
                    foreach (int col in clipboardValue[row].Keys)
                    {
                        if (col > 0)
                        {
                            shifted[row].Add(col - 1, clipboardValue[row][col]);
                        }
                    }
                }

                clipboardValue = shifted;
            }

            //Iterate through the clipboard values and apply them to the grid
            foreach (int clipboardRowIndex in clipboardValue.Keys)
            {
                int colIndex = startCell.ColumnIndex;
                foreach (int clipboardColumnIndex in clipboardValue[clipboardRowIndex].Keys)
                {
                    // paste directly only into cells that exist
                    if (colIndex <= aControl.Columns.Count - 1 && rowIndex <= aControl.Rows.Count - 1)
                    {
                        DataGridViewCell cell = aControl[colIndex, rowIndex];
                        
                        // gridTrainingSet values are converted by grid column: 0 as bool (false if
                        // unparsable), 1 as int (the string "0" if not), 2 kept as text, and later
                        // columns as float (int 0 if not).
                        if (aControl.Name.Equals("gridTrainingSet"))
                        {
                            if (colIndex == 0)
                            { // Exclude Column
                                bool tmp;
                                if (bool.TryParse(clipboardValue[clipboardRowIndex][clipboardColumnIndex], out tmp))
                                { cell.Value = tmp; }
                                else
                                {
                                     cell.Value = false;                                    
                                }                                
                            }
                            else if (colIndex == 1)
                            { // Label Column
                                int label = 0;
                                if (int.TryParse(clipboardValue[clipboardRowIndex][clipboardColumnIndex], out label))
                                { cell.Value = label; }
                                else
                                { cell.Value = "0"; }
                            }
                            else if (colIndex == 2)
                            { // Id Column
                                cell.Value = clipboardValue[clipboardRowIndex][clipboardColumnIndex];
                            }
                            else if (colIndex > 2)
                            { // Spectra Columns
                                float spectraVal = 0.0f;
                                if (float.TryParse(clipboardValue[clipboardRowIndex][clipboardColumnIndex], out spectraVal))
                                { cell.Value = spectraVal; }
                                else
                                { cell.Value = 0; }
                              
                            }
                        }
                        else if (aControl.Name.Equals("gridReferenceValues"))
                        {
                            // Column 0 must parse as int, and other columns as float once "%" is
                            // removed, so "12.5%" becomes 12.5; a value that doesn't parse leaves
                            // the cell unchanged.
                            if (colIndex == 0) // label 
                            { 
                                int label;
                                if (int.TryParse(clipboardValue[clipboardRowIndex][clipboardColumnIndex], out label))
                                { cell.Value = label; }
                            }
                            else // ref var
                            {
                                float refVal;
                                if (float.TryParse(clipboardValue[clipboardRowIndex][clipboardColumnIndex].Replace("%",""), out refVal))
                                { cell.Value = refVal; }
                            }
                        }
                        else
                        {
                            // Any other grid gets the raw clipboard string.
                            cell.Value = clipboardValue[clipboardRowIndex][clipboardColumnIndex];
                        }
                    }
                    else
                    {
                        // Past the right or bottom edge, new columns copying the previous column's
                        // cell template are appended until colIndex exists. The value is then
                        // written as a raw string, without the per-grid conversion.
                        if (AutomaticallyAddAndRemoveColumns)
                        {
                            while (colIndex >= aControl.Columns.Count)
                            {
                                aControl.Columns.Add(new DataGridViewColumn(aControl.Columns[colIndex - 1].CellTemplate));
                            }
                            aControl[colIndex, rowIndex].Value = clipboardValue[clipboardRowIndex][clipboardColumnIndex];
                        }
                    }
                    colIndex++;
                }
                rowIndex++;
            }
        }

        //Returns the upper-left cell of the selected cells, or null if nothing is selected.
        private DataGridViewCell GetStartCell(DataGridView dgView)
        {
            if (dgView.SelectedCells.Count == 0)
            {
                return null;
            }
            else
            {
                // Starting from the bottom-right corner, the lowest row and the lowest column over
                // all selected cells are taken separately. Selected cells at (column 2, row 5) and
                // (column 4, row 1) give column 2, row 1, even though that cell is not selected.
                int rowIndex = dgView.Rows.Count - 1;
                int colIndex = dgView.Columns.Count - 1;
                foreach (DataGridViewCell dgvCell in dgView.SelectedCells)
                {
                    if (dgvCell.RowIndex < rowIndex)
                    {
                        rowIndex = dgvCell.RowIndex;
                    }
                    if (dgvCell.ColumnIndex < colIndex)
                    {
                        colIndex = dgvCell.ColumnIndex;
                    }
                }
                return dgView[colIndex, rowIndex];
            }
        }

        //Returns a dictionary of rows and columns that represents the clipboardValue
        private Dictionary<int, Dictionary<int, string>> ClipBoardValues(string clipboardValue)
        {
            Dictionary<int, Dictionary<int, string>> copyValues = new Dictionary<int, Dictionary<int, string>>();
            // Lines are split on '\r' only, and the '\n' of each CRLF pair is stripped from the
            // cells below; text with bare '\n' line endings therefore stays a single line.
            String[] lines = clipboardValue.Split(new[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i <= lines.Length - 1; i++)
            {
                // Whitespace-only pieces are skipped, but i still advances, so keys can have gaps:
                // "a\r\n\r\nb" yields keys 0 and 2. Paste increments its row per key, so a gap
                // adds no blank grid row.
                if (lines[i].Trim().Length > 0)
                {
                    copyValues[i] = new Dictionary<int, string>();
                    String[] lineContent = lines[i].Split('\t');

                    if (lineContent.Length == 0)
                        copyValues[i][0] = "";
                    else
                    {
                        for (int j = 0; j <= lineContent.Length - 1; j++)
                        {
                            // Removing '\n' strips the newline left at the start of every line
                            // after the first.
                            copyValues[i][j] = lineContent[j].Replace("\n", "");
                        }
                    }
                }
            }
            return copyValues;
        }
        #endregion

        private void CustomDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError keeps the grid from showing its default error dialog, and Cancel
            // is set for every error.
            e.Cancel = true;
        }

        private void CustomDataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The wait cursor stays from UserDeletingRow until UserDeletedRow restores the
            // default.
            Cursor = Cursors.WaitCursor;
        }

        private void CustomDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            Cursor = Cursors.Default;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Mono never raises ColumnHeaderMouseDoubleClick, so a double-click on a column
            // header raises it here.
            HitTestInfo hit = HitTest(e.X, e.Y);
            // Type.GetType("Mono.Runtime") is non-null only on Mono, so on other runtimes the
            // grid's own event is not raised twice.
            if (Type.GetType("Mono.Runtime") != null && hit.Type == DataGridViewHitTestType.ColumnHeader)
            { OnColumnHeaderMouseDoubleClick(new DataGridViewCellMouseEventArgs(hit.ColumnIndex, -1, e.X, e.Y, e)); }
        }

        private void CustomDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
         
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;

            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 12F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DefaultCellStyle = dataGridViewCellStyle2;

            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 12F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.Size = new System.Drawing.Size(311, 261);
            this.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CustomDataGridView_CellEndEdit);
            this.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.CustomDataGridView_DataError);
            this.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.CustomDataGridView_EditingControlShowing);
            this.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.CustomDataGridView_UserDeletedRow);
            this.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.CustomDataGridView_UserDeletingRow);

            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridShared_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridShared_MouseDown);

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
