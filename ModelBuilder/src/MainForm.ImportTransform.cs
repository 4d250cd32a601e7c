/*
 * Handles the main form's menu commands for importing training-set spectra and reference values,
 * for switching the spectra transform, and for editing screen elements and macros. Imports and
 * transforms follow a fixed order: UpdateModelWithUI pushes grid edits into currentModel, the
 * model is changed, then UpdateUIWithModel and RenderSpectraGraph refresh the screen. The
 * mnuTransform* check marks are the shared state that picks the transform. They decide which
 * stored spectra each row shows, which transform code an import receives, and which export type it
 * reads. While long work runs, the form is disabled and shows a wait cursor, which also stops
 * gridTrainingSet_RowsRemoved from reacting to rows rebuilt from code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DeviceDataLibrary;
using FastColoredTextBoxNS;
using Microsoft.Win32;
using ModelBuilder.Utils;
using System.Drawing;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        #region Screen Elements
        private void mnuRemoveScreenElement_Click(object sender, EventArgs e)
        {
            // Relies on an item being selected. After removal the selection moves to the previous
            // item; for example, removing index 3 selects 2. Removing index 0 selects the new
            // first item, and removing the last remaining item disables this menu entry and clears
            // the property grid.
            int currentIndex = lstScreenElements.SelectedIndex;
            currentModel.ScreenElements.RemoveAt(currentIndex);
            RefreshScreenElementsList();
            if (currentIndex > 0)
            {
                lstScreenElements.SelectedIndex = currentIndex - 1;
            }
            else if (lstScreenElements.Items.Count > 0)
            {
                lstScreenElements.SelectedIndex = 0;
            }
            else
            {
                mnuRemoveScreenElement.Enabled = false;
                pgScreenElements.SelectedObject = null;
            }
            // The preview is redrawn in every branch, so it never shows the removed element.
            ReDrawPreview();
        }

        private void mnuDefaultTemplate_Click(object sender, EventArgs e)
        {
            LoadDefaultScreen();
        }

        void pgScreenElements_Validating(object sender, CancelEventArgs e)
        {
        }

        void pgScreenElements_SelectedObjectsChanged(object sender, EventArgs e)
        {
            // Only a Macro selection updates CurrentMacro. Selecting any other element, or none,
            // leaves the previous macro in place.
            if (pgScreenElements.SelectedObject != null && pgScreenElements.SelectedObject.GetType() == typeof(DeviceView.Macro))
            {
                // The exact-type test means an object of a class derived from Macro would not
                // become CurrentMacro.
                CurrentMacro = (DeviceView.Macro)pgScreenElements.SelectedObject;
            }
        }

        /// <summary>
        /// The property grid's editor of Macro.Value: opens the code editor on CurrentMacro's code;
        /// on OK the grid stores the text and pgScreenElements_PropertyValueChanged redraws the
        /// preview.
        /// </summary>
        public class MacroEditor : UITypeEditor
        {
            /// <summary>
            /// Modal style makes the property grid show a button that calls EditValue.
            /// </summary>
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.Modal;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // Reads the name and code from CurrentMacro rather than from the value argument,
                // so it depends on pgScreenElements_SelectedObjectsChanged having stored the macro
                // being edited.
                Dialog dlgMacro = new Dialog(Program.MainForm.CurrentMacro.Name, Program.MainForm.CurrentMacro.Value, true);
                dlgMacro.ShowDialog();
                // On cancel the original value is returned unchanged, so the grid records no edit.
                return dlgMacro.saveChanges ? dlgMacro.fctb.Text : value;
            }
        }
        #endregion

        private void button1_Click_1(object sender, EventArgs e)
        {
        }

        private void mnuABS_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Imports one or more .f750dat or .f750ts files into currentModel. It asks whether to
        /// overwrite existing rows, finds the highest existing specimen number, picks a transform
        /// code from the check marks, and chooses the older or newer importer. aType tells the
        /// newer importer which kind of spectra to read.
        /// </summary>
        private void ImportMeasurementsAndTrainingSets(ExportDataUtils.ExportType aType)
        {
            this.importTrainingSetDialog.Filter = "F750 Training Set and Measurements (*.f750dat; *.f750ts) | *.f750dat;*.f750ts";
            if (this.importTrainingSetDialog.ShowDialog() == DialogResult.OK)
            {

                // Repeats the lock test until the file is free or the user picks Cancel, which
                // abandons the import.
                while (FileUtils.IsFileLocked(new FileInfo(this.importTrainingSetDialog.FileName)))
                {
                    if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error importing", MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                }
                this.Enabled = false;
                this.UseWaitCursor = true;
                //do we need to read normalization spectra
                bool needToReadNormalizationSpectra = false;
                // Only .f750dat files, compared without regard to case, ask the importer to read
                // normalization spectra as well.
                if (Path.GetExtension(this.importTrainingSetDialog.FileName).Equals(".f750dat", StringComparison.InvariantCultureIgnoreCase))
                {
                    needToReadNormalizationSpectra = true;
                }
                while (FileUtils.IsFileLocked(new FileInfo(this.importTrainingSetDialog.FileName)))
                {
                    if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error importing training set", MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // Copies pending grid edits into the model first, so the import works on the
                // latest data.
                this.UpdateModelWithUI();
                //import the data into our model
                bool ovewriteExistingTrainSets = false;
                int lastSpecimenNum = 0;
                // The questions are asked only when the grid holds more than one row. Otherwise
                // the import appends with specimen numbering starting from 0.
                if (gridTrainingSet.Rows.Count > 1)
                {
                    ovewriteExistingTrainSets = (MessageBox.Show("Would you like to overwrite the existing training set?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes);
                    if (!ovewriteExistingTrainSets)
                    {
                        if (MessageBox.Show("Would you like to increment specimen numbers automatically?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                        {
                            // Finds the largest numeric specimen number in column 1. Cells that do
                            // not parse are skipped by the empty catch; for example, cells "3",
                            // "7" and "x" give lastSpecimenNum = 7.
                            foreach (DataGridViewRow row in this.gridTrainingSet.Rows)
                            {
                                try
                                {
                                    if (int.Parse((string)row.Cells[1].Value) > lastSpecimenNum)
                                    { lastSpecimenNum = int.Parse((string)row.Cells[1].Value); }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                bool skipEmptyRecords = false;
                // Transform code passed to the importers: 0 for absorbance, 1 for first
                // derivative, 2 for second derivative. When the custom transform is checked, the
                // code stays 0.
                int transMethod = 0;
                if (mnuTransformABS.Checked) transMethod = 0;
                else if (mnuTransform1DA.Checked) transMethod = 1;
                else if (mnuTransform2DA.Checked) transMethod = 2;
                if (Path.GetExtension(this.importTrainingSetDialog.FileName).Equals(".f750ts"))
                {

                    // The first byte of a .f750ts file is read as its format version. An empty
                    // file makes ReadByte return -1, which falls into the older branch.
                    FileStream fs = File.OpenRead(this.importTrainingSetDialog.FileName);
                    int ver = fs.ReadByte();
                    fs.Close();
                    if (ver < 3)
                    {
                        // Only the older format counts empty records and offers to skip them; the
                        // newer importer is always passed skipEmptyRecords = false.
                        int emptyCount = currentModel.GetEmptyTrainingSetRowCount(this.importTrainingSetDialog.FileName);
                        if (emptyCount > 0)
                        {
                            skipEmptyRecords = (MessageBox.Show(emptyCount + " empty records were found in this training set.  Would you like to exclude these empty records?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes);
                        }
                        currentModel.ImportTrainingSet(this.importTrainingSetDialog.FileName, ovewriteExistingTrainSets, skipEmptyRecords, transMethod, lastSpecimenNum);
                    }
                    else
                    {
                        // The newer importer gets every selected file in FileNames, while the
                        // older one reads only FileName.
                        currentModel.ImportTrainingSetV2(aType, needToReadNormalizationSpectra, this.importTrainingSetDialog.FileNames, ovewriteExistingTrainSets, skipEmptyRecords, transMethod, lastSpecimenNum);
                    }
                }
                else
                {
                    currentModel.ImportTrainingSetV2(aType, needToReadNormalizationSpectra, this.importTrainingSetDialog.FileNames, ovewriteExistingTrainSets, skipEmptyRecords, transMethod, lastSpecimenNum);
                }
                // Rebuilds the grid from the model while the form is still disabled, so
                // gridTrainingSet_RowsRemoved does not write the rebuilt rows back.
                this.UpdateUIWithModel();
                this.tcModel.SelectedTab = this.tpTrainingSet;
                this.Enabled = true;
                this.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Makes the clicked built-in transform the only checked one, then points each row's
        /// Spectra at its stored absorbance, first-derivative or second-derivative array. If sender
        /// is none of the three menu items, the check marks stay as they are. This method is also
        /// called in code with e = null, after a custom transform fails.
        /// </summary>
        private void mnuTransformSpectra_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.UseWaitCursor = true;
            //update check marks
            if (sender == mnuTransformABS)
            {
                this.mnuTransform2DA.Checked = false;
                this.mnuTransform1DA.Checked = false;
                this.mnuTransformCustom.Checked = false;
                this.mnuTransformABS.Checked = true;
            }
            else if (sender == mnuTransform1DA)
            {
                this.mnuTransform2DA.Checked = false;
                this.mnuTransformABS.Checked = false;
                this.mnuTransformCustom.Checked = false;
                this.mnuTransform1DA.Checked = true;
            }
            else if (sender == mnuTransform2DA)
            {
                this.mnuTransform1DA.Checked = false;
                this.mnuTransformABS.Checked = false;
                this.mnuTransformCustom.Checked = false;
                this.mnuTransform2DA.Checked = true;
            }
            if (currentModel != null)
            {
                // Saves grid edits into the model before rows are reassigned and the grid is
                // rebuilt from them.
                UpdateModelWithUI();
                //update the model's spectra
                foreach (var row in this.currentModel.TrainingSetRows)
                {
                    if (this.mnuTransformABS.Checked)
                    {
                        row.Spectra = row.AbsorbanceSpectra;
                        // CurrentSpectraType is set inside the row loop, so with no training rows
                        // it keeps its previous value.
                        this.currentModel.CurrentSpectraType = Data.F750ModelFileData.SpectraTransform.Absorbance.ToString();
                    }
                    else if (this.mnuTransform1DA.Checked)
                    {
                        row.Spectra = row.FirstDerivativeSpectra;
                        this.currentModel.CurrentSpectraType = Data.F750ModelFileData.SpectraTransform.FirstDerivative.ToString();
                    }
                    else if (this.mnuTransform2DA.Checked)
                    {
                        row.Spectra = row.SecondDerivativeSpectra;
                        this.currentModel.CurrentSpectraType = Data.F750ModelFileData.SpectraTransform.SecondDerivative.ToString();
                    }
                }
                UpdateUIWithModel();
                //redraw the graph
                RenderSpectraGraph();
            }
            // Re-enables grid editing, since mnuTransformCustom_Click makes the grid read-only
            // while a custom transform is shown.
            this.gridTrainingSet.ReadOnly = false;
            this.Enabled = true;
            this.UseWaitCursor = false;
        }

        /// <summary>
        /// Imports reference values from a CSV file after a structural check. The file needs at
        /// least two lines, all with the same number of comma-separated fields. The first line
        /// counts as a header if any of its fields does not parse as a float.
        /// </summary>
        private void mnuImportReferenceValue_Click(object sender, EventArgs e)
        {
            if (this.importReferenceValuesDialog.ShowDialog() == DialogResult.OK)
            {
                while (FileUtils.IsFileLocked(new FileInfo(this.importReferenceValuesDialog.FileName)))
                {
                    if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error importing reference values", MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                }
                string[] lines = File.ReadAllLines(this.importReferenceValuesDialog.FileName);
                bool containsHeaders = false;
                bool invalidFile = false; ;
                // A file with fewer than two lines is rejected before any field counting.
                if (lines.Count() < 2)
                { invalidFile = true; }
                else
                {
                    List<int> fieldCounts = new List<int>();
                    foreach (var line in lines)
                    {
                        fieldCounts.Add(line.Split(',').Length);
                    }
                    // Every line must split into the same number of fields; for example, lines
                    // with 3, 3 and 2 fields fail.
                    if (fieldCounts.Distinct().Count() != 1)
                    { invalidFile = true; }
                    else
                    {
                        //the first line could either contain a header (text descriptions) or actual numeric data
                        string[] fields = new string[0];
                        float val = 0;
                        int structCol = 0;
                        fields = lines[0].Split(',');
                        for (int iField = 0; iField < fields.Length; iField++)
                        {
                            if (!float.TryParse(fields[iField], out val))
                            {
                                structCol++;
                            }
                        }
                        // For example, "Specimen #, Dry Matter, TSS" has three non-numeric fields,
                        // so containsHeaders is true and that line is skipped below.
                        containsHeaders = (structCol > 0);
                        int ilines = 0;
                        int nonNumeric = 0;
                        foreach (var line in lines)
                        {
                            if (ilines == 0 && containsHeaders)
                            {
                                //skip it
                                ilines++;
                            }
                            else
                            {
                                fields = line.Split(',');
                                val = 0;
                                // A line counts as non-numeric at its first field that fails to
                                // parse; the break keeps it from being counted more than once.
                                for (int iField = 0; iField < fields.Length; iField++)
                                {
                                    if (!float.TryParse(fields[iField], out val))
                                    {
                                        nonNumeric++;
                                        break;
                                    }
                                }
                            }
                        }
                        // The file is rejected when the count of non-numeric lines equals the
                        // total line count.
                        if ((lines.Count() - nonNumeric) == 0)
                        {
                            invalidFile = true;
                        }
                    }
                }
                if (invalidFile)
                {
                    MessageBox.Show("The reference values file does not appear to be valid.  Values must be stored in CSV format.  For example...\n\nSpecimen #, Dry Matter, TSS\n1, 3.1, 5.6\n2, 3.5, 5.8\n3, 3.6, 5.9\n4, 3.9, 6.3\n\nThese files can be viewed using MS Excel but must be saved as CSV files.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The header flag found above is passed on, so the model's importer knows whether
                // to skip the first line.
                bool overwriteExistingReferenceValues = (MessageBox.Show("Would you like to overwrite the existing reference values?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes);
                currentModel.ImportReferenceValues(this.importReferenceValuesDialog.FileName, overwriteExistingReferenceValues, containsHeaders);
                SyncReferenceValuesGridWithModel();
                this.tcModel.SelectedTab = this.tpReferenceValues;
            }
        }

        /// <summary>
        /// Switches the tab control into search mode: it hides the model tabs, shows tpSearch with
        /// its progress reset, and starts searchSpectraBackgroundWorker_DoWork on a new
        /// BackgroundWorker each time.
        /// </summary>
        private void mnuSuggestSpectra_Click(object sender, EventArgs e)
        {
            mnuToolbar.Enabled = false;
            tcModel.TabPages.Remove(tpTrainingSet);
            tcModel.TabPages.Remove(tpReferenceValues);
            tcModel.TabPages.Remove(tpModelSpectra);
            tcModel.TabPages.Remove(tpModelAnalysis);
            tcModel.TabPages.Remove(tpDeviceView);
            pbSearchProgress.Value = 0;
            btnCancelSearch.Enabled = true;
            lblSearchStatus.Text = "Initializing...";
            tcModel.TabPages.Add(tpSearch);
            tpSearch.Invalidate();
            tpSearch.Refresh();
            // Lets the search tab paint its "Initializing..." state before the background work
            // starts.
            Application.DoEvents();
            searchSpectraBackgroundWorker = new BackgroundWorker();
            searchSpectraBackgroundWorker.DoWork += new DoWorkEventHandler(searchSpectraBackgroundWorker_DoWork);
            // A Cancel handled after the last search ended must not stop this one.
            SearchSpectra.Cancel = false;
            searchSpectraBackgroundWorker.RunWorkerAsync();
        }

        private void mnuLoadDefaultTemplate_Click(object sender, EventArgs e)
        {
            LoadDefaultScreen();
        }

        /// <summary>
        /// Edits, compiles and applies the model's transform macro. A real click (e not null) opens
        /// the editor first, and cancelling the editor disables the macro. A null e skips the
        /// editor and compiles the stored macro as it is.
        /// </summary>
        private void mnuTransformCustom_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.UseWaitCursor = true;
            if (e != null)
            {
                UpdateModelWithUI();

                // The "(empty)" placeholder is replaced with the text of
                // BlankTransformTemplate.cs.txt from the application's directory, so the editor
                // opens on a template.
                if (this.currentModel.TransformMacro == "(empty)")
                { this.currentModel.TransformMacro = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BlankTransformTemplate.cs.txt")); }
                Dialog dlgTransformMacro = new Dialog("Transform Macro", this.currentModel.TransformMacro, true);
                dlgTransformMacro.ShowIcon = false;
                dlgTransformMacro.ShowInTaskbar = false;
                dlgTransformMacro.StartPosition = FormStartPosition.CenterParent;
                dlgTransformMacro.fctb.Text = this.currentModel.TransformMacro;
                dlgTransformMacro.ShowDialog();
                if (dlgTransformMacro.saveChanges)
                {
                    this.currentModel.TransformMacro = dlgTransformMacro.fctb.Text;
                }
                else
                {
                    this.UseWaitCursor = false;
                    this.Enabled = true;
                    this.currentModel.TransformMacroEnabled = false;
                    return;
                }
            }
            // An empty macro only disables the transform; rows and check marks are left as they
            // are.
            if (this.currentModel.TransformMacro == "")
            {
                this.currentModel.TransformMacroEnabled = false;
            }
            else
            {
                bool compileSuccess = false;
                try
                {
                    // The macro is enabled before compiling, and the final enabled state is then
                    // set from compileSuccess.
                    this.currentModel.TransformMacroEnabled = true;
                    compileSuccess = this.CompileModelCode();
                    if (compileSuccess)
                    {
                        // After compiling, a trial run passes the same 308-value ramp (0 to 307)
                        // as all three inputs. Any failure, including an exception caught below,
                        // marks the macro unusable.
                        float[] tmpTestSpec = new float[308];
                        for (int i = 0; i < 308; i++) { tmpTestSpec[i] = i; }
                        compileSuccess = Utils.AssemblyUtils.ExceuteTransform(CompilerUtils.resultingDLL, 285, tmpTestSpec, tmpTestSpec, tmpTestSpec);
                    }
                }
                catch
                {
                    compileSuccess = false;
                }
                this.currentModel.TransformMacroEnabled = compileSuccess;
                if (compileSuccess)
                {
                    // Each row is transformed from copies of its three stored spectra. A missing
                    // array is replaced with 308 zeros, and a row whose transform fails gets 308
                    // zeros as its Spectra.
                    foreach (var row in this.currentModel.TrainingSetRows)
                    {
                        float[] absorbanceSpec = null;
                        float[] firstDerSpec = null;
                        float[] secDerSpec = null;
                        if (row.AbsorbanceSpectra == null) { absorbanceSpec = new float[308]; }
                        else
                        {
                            // Clone gives the macro a new array, so the macro cannot change the
                            // row's stored absorbance data through it.
                            absorbanceSpec = (float[])(row.AbsorbanceSpectra.Clone());
                        }
                        if (row.FirstDerivativeSpectra == null) { firstDerSpec = new float[308]; }
                        else
                        {
                            firstDerSpec = (float[])(row.FirstDerivativeSpectra.Clone());
                        }
                        if (row.SecondDerivativeSpectra == null) { secDerSpec = new float[308]; }
                        else
                        {
                            secDerSpec = (float[])(row.SecondDerivativeSpectra.Clone());
                        }
                        if (ModelBuilder.Utils.AssemblyUtils.ExceuteTransform(CompilerUtils.resultingDLL, 285, absorbanceSpec, firstDerSpec, secDerSpec) == true)
                        {
                            row.Spectra = Utils.AssemblyUtils.TransformResults;
                        }
                        else
                        {
                            row.Spectra = new float[308];
                        }
                    }
                    this.currentModel.CurrentSpectraType = Data.F750ModelFileData.SpectraTransform.Custom.ToString();
                    // The grid stays read-only while custom-transformed spectra are shown;
                    // choosing a built-in transform makes it editable again.
                    this.gridTrainingSet.ReadOnly = true;
                    //Update the checked states
                    this.mnuTransformCustom.Checked = true;
                    this.mnuTransform1DA.Checked = false;
                    this.mnuTransform2DA.Checked = false;
                    this.mnuTransformABS.Checked = false;
                    UpdateUIWithModel();
                    RenderSpectraGraph();
                }
                else
                {
                    this.gridTrainingSet.ReadOnly = false;
                    // If the custom transform was the active one, the check marks move to second
                    // derivative, which is then applied through mnuTransformSpectra_Click with a
                    // null e.
                    if (this.mnuTransformCustom.Checked)
                    {
                        this.currentModel.TransformMacroEnabled = false;
                        this.mnuTransformCustom.Checked = false;
                        this.mnuTransform1DA.Checked = false;
                        MessageBox.Show("Invalid custom transform.  The Transform Macro must compile successfully before it can be applied.  The current transform will now be changed to Second Derivative since this custom transform is not usable.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.mnuTransform2DA.Checked = true;
                        this.mnuTransformABS.Checked = false;
                        mnuTransformSpectra_Click(mnuTransform2DA, null);
                    }
                    else
                    {
                        // If the custom transform was not active, the current transform is kept
                        // and only an error is shown.
                        MessageBox.Show("Invalid custom transform.  The Transform Macro must compile successfully before it can be applied.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            this.UseWaitCursor = false;
            this.Enabled = true;
        }

        /// <summary>
        /// Picks the spectra type to import from the checked transform; with the custom transform
        /// checked it defaults to absorbance. The graph is redrawn after the import.
        /// </summary>
        private void mnuImportTrainingSet_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.UseWaitCursor = true;
            //select type of spectra to import by looking at the current transform
            ExportDataUtils.ExportType spectraTypeToImport = ExportDataUtils.ExportType.AbsorbanceSpectra;
            if (this.mnuTransformABS.Checked) { spectraTypeToImport = ExportDataUtils.ExportType.AbsorbanceSpectra; }
            else if (this.mnuTransform1DA.Checked) { spectraTypeToImport = ExportDataUtils.ExportType.FirstDerivativeAbsorbanceSpectra; }
            else if (this.mnuTransform2DA.Checked) { spectraTypeToImport = ExportDataUtils.ExportType.SecondDerivativeAbsorbanceSpectra; }
            this.ImportMeasurementsAndTrainingSets(spectraTypeToImport);
            RenderSpectraGraph();
            picSpectraGraph.Invalidate();
            this.Enabled = true;
            this.UseWaitCursor = false;
        }

        private void lstStartWavelength_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The graph is redrawn only when the user picks from the list: it has focus, or (under
            // Mono, which does not focus it) its list is dropped down. Selections set from code do
            // not trigger a redraw.
            if (lstStartWavelength.Focused || lstStartWavelength.DroppedDown)
            {
                //redraw the graph
                RenderSpectraGraph();
                picSpectraGraph.Invalidate();
            }
        }

        private void lstEndWavelength_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same rule as lstStartWavelength: only a selection the user makes redraws the graph.
            if (lstEndWavelength.Focused || lstEndWavelength.DroppedDown)
            {
                //redraw the graph
                RenderSpectraGraph();
                picSpectraGraph.Invalidate();
            }
        }

        private void gridTrainingSet_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Acts only while the form is enabled. Rows removed while imports or transforms
            // rebuild the grid with the form disabled are not written back to the model.
            if (this.Enabled)
            {
                this.ApplyTrainingSetGridChanges();
                //redraw the graph
                RenderSpectraGraph();
                picSpectraGraph.Invalidate();
            }
        }

        #region Some Random Utilities
        /// <summary>
        /// Returns the pixel width of the widest item text in the combo box's font, plus 10 pixels
        /// of padding. An empty combo box gives 10.
        /// </summary>
        int DropDownWidth(ToolStripComboBox myCombo)
        {
            int maxWidth = 0, temp = 0;
            foreach (var obj in myCombo.Items)
            {
                temp = TextRenderer.MeasureText(obj.ToString(), myCombo.Font).Width;
                if (temp > maxWidth)
                {
                    maxWidth = temp;
                }
            }
            return maxWidth + 10;
        }
        #endregion

        private void mnuFileImportTrainingset_Click(object sender, EventArgs e)
        {
            // The File menu entry runs the same import as the toolbar command.
            mnuImportTrainingSet_Click(sender, e);
        }

        private void mnuFileImportReferenceValues_Click(object sender, EventArgs e)
        {
            // The File menu entry runs the same import as the toolbar command.
            mnuImportReferenceValue_Click(sender, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only a call with disposing = true frees the designer's components; the base class
            // disposes the form itself in either case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
