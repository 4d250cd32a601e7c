/*
 * Handles the form's menu, toolbar and tab events. A build first checks the model and then, if
 * nothing fails, locks the UI and starts a background worker. Save goes through Save and
 * SaveModel. SaveModel compiles the plugin, exports the model to a temp file and writes the model
 * file. Opening a file goes through LoadFilePath, which rebuilds the model, the tabs and the tab
 * menus. The handlers share currentModel, currentFileName, the pages of tcModel, userSelectedPCs
 * and results. UpdateCharts reads results and userSelectedPCs to fill every analysis graph for one
 * reference value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using ModelBuilder.Utils;
using ModelBuilder.Data;
using ModelBuilder.Controls;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Serialization;
using ModelBuilder.DeviceView;

namespace ModelBuilder
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Refresh repaints the graph at once so it shows the new wavelength notation, and
		/// Invalidate queues one more paint.
		/// </summary>
		private void mnuSetupAdvancedWavelengthNotationValue_SelectedIndexChanged(object sender, EventArgs e)
		{
			picSpectraGraph.Refresh();
			picSpectraGraph.Invalidate();
		}
		
		/// <summary>
		/// Every check runs even after an earlier one fails, and each failure shows its own
		/// message, so one click can report several problems. blockBuild only collects the outcome,
		/// and the UI is locked and the worker started only when no check set it.
		/// </summary>
		private void mnuBuild_Click(object sender, EventArgs e)
		{
			bool blockBuild = false;
			
			#region References Values Checks
			// An open cell edit in any of the three grids is discarded, not committed, before the
			// model is read. A throw from DetachEditingControl is ignored so that CancelEdit still
			// runs.
			if (gridModelSpectra.CurrentCell != null
                && gridModelSpectra.CurrentCell.IsInEditMode)
            {
                try
                {
                    gridModelSpectra.CurrentCell.DetachEditingControl();
                }
                catch (Exception ex)
                {
                    //Ignore failures.
                }
                gridModelSpectra.CancelEdit();
            }

            if (gridTrainingSet.CurrentCell != null
                && gridTrainingSet.CurrentCell.IsInEditMode)
            {
                try
                {
                    gridTrainingSet.CurrentCell.DetachEditingControl();
                }
                catch (Exception ex)
                {
                    //Ignore failures.
                }
                gridTrainingSet.CancelEdit();
            }

            if (gridReferenceValues.CurrentCell != null
                && gridReferenceValues.CurrentCell.IsInEditMode)
            {
                try
                {
                    gridReferenceValues.CurrentCell.DetachEditingControl();
                }
                catch (Exception ex)
                {
                    //Ignore failures.
                }
                gridReferenceValues.CancelEdit();
            }
            // The checks below read currentModel, so the model and the spectra grid are brought up
            // to date first.
            UpdateModelWithUI();
            SyncModelSpectraGridWithModel();
            // The tab menus are hidden before any check switches the selected tab.
            mnuModelSpectra.Visible = false;
            mnuReferenceValueMenu.Visible = false;
            mnuTrainingSetMenu.Visible = false;
            if (currentModel.KnownValueColumns.Count > 2)
            {
                MessageBox.Show("This version only allows up to two Reference Values for each model.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                blockBuild = true;
            }
            // Each row counts all rows that share its specimen number. For specimens 4, 7, 4, the
            // first row counts 2, so the build is blocked and the loop stops after one message.
            foreach (KnownValueRow row in currentModel.KnownValueRows)
            {
                int knownValueReferences = currentModel.KnownValueRows.Count(x => x.SpecimenNumber == row.SpecimenNumber);
                if (knownValueReferences > 1)
                {
                    MessageBox.Show("More than one reference value was specified for a single specimen number", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    blockBuild = true;
                    break;
                }
            }

            // Entry i sums the ranges of every range row whose KnownValueID matches column i. For
            // columns A and B with rows (A, 2 ranges), (A, 1) and (B, 0), the result is [3, 0], so
            // B has no range.
            int[] spectraRangesPerKnownValue = new int[currentModel.KnownValueColumns.Count];
            for (int i = 0; i < currentModel.KnownValueColumns.Count; i++)
            {
                foreach (SpectraRangeRow row in currentModel.SpectraRangeRows)
                {
                    if (row.KnownValueID == currentModel.KnownValueColumns[i].ID)
                    {
                        spectraRangesPerKnownValue[i] += row.SpectraRanges.Count();
                    }
                }
            }

            bool foundKnownValueWithoutRange = false;
            for (int i = 0; i < currentModel.KnownValueColumns.Count; i++)
            {
                if (spectraRangesPerKnownValue[i] < 1)
                {
                    foundKnownValueWithoutRange = true;
                }
            }

            if (foundKnownValueWithoutRange)
            {
                // Index 2 is the spectra page when all four pages are present in the order
                // LoadFilePath adds them.
                tcModel.SelectedIndex = 2;
                MessageBox.Show("At least one Model Spectra Range must exist for each Reference Value.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                blockBuild = true;
            }

            // Compares only counts: the number of columns against the number of distinct
            // KnownValueIDs among range rows. If this check and the one above both fail, the same
            // message is shown twice.
            if (currentModel.KnownValueColumns.Count > currentModel.SpectraRangeRows.Select(x => x.KnownValueID).Distinct().Count())
            {
                tcModel.SelectedIndex = 2;
                MessageBox.Show("At least one Model Spectra Range must exist for each Reference Value.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                blockBuild = true;
            }

            // Excluded training rows are skipped. Only the first specimen without a reference
            // value is named, because the loop then breaks.
            foreach (TrainingSetRow row1 in currentModel.TrainingSetRows)
            {
                if (!row1.Exclude && currentModel.KnownValueRows.Count(x => x.SpecimenNumber == row1.SpecimenNumber) == 0)
                {
                    tcModel.SelectedIndex = 1;
                    MessageBox.Show("There must be at least one Reference Value for each Specimen in the Training Set.\n\nSpecimen #" + row1.SpecimenNumber + " exists in the Training Set but has no Reference Value.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    blockBuild = true;
                    break;
                }
            }

            // Distinct specimen numbers are counted over all training rows, including excluded
            // ones.
            if (currentModel.TrainingSetRows.Select(x => x.SpecimenNumber).Distinct().Count() < 2)
            {
                tcModel.SelectedIndex = 1;
                MessageBox.Show("There must be at least two specimen represented in the Training Set.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                blockBuild = true;
            }
            #endregion
			
			if (!blockBuild)
            {
                // The toolbar and the graph are disabled so the model cannot change while the
                // worker builds it.
                mnuToolbar.Enabled = false;
                this.UseWaitCursor = true;
                picSpectraGraph.Enabled = false;

                // The tabs are removed and only the build tab is put back, so the user cannot edit
                // inputs while the worker runs; the repeated DoEvents calls let the cleared and
                // re-added tabs paint first. Focus leaves the pages first: Mono's Clear throws when
                // it removes the selected page while a control on it has the focus.
                tcModel.Focus();
                tcModel.TabPages.Clear();

                Application.DoEvents();
                tcModel.Refresh();
                Application.DoEvents();
                Application.DoEvents();

                tcModel.TabPages.Add(tpBuild);
                tcModel.SelectTab(tcModel.TabPages.IndexOf(tpBuild));

                Application.DoEvents();
                Application.DoEvents();

                tcModel.Refresh();
                Application.DoEvents();
                Application.DoEvents();

                userSelectedPCs = new int[currentModel.KnownValueColumns.Count()];

                // Clears the toolbar's internal selection state through reflection, because
                // ClearAllSelections is a non-public ToolStrip method; where that member is absent
                // (Mono), GetMethod returns null and the step is skipped.
                MethodInfo clearAllSelections = typeof(ToolStrip).GetMethod("ClearAllSelections", BindingFlags.Instance | BindingFlags.NonPublic);
                if (clearAllSelections != null) clearAllSelections.Invoke(mnuToolbar, null);

                // Titles are added in column order, so an index in this combo equals a
                // KnownValueColumns index, which is the index that userSelectedPCs and
                // UpdateCharts use.
                cboAnalysisReferenceValues.Items.Clear();
                for (int i = 0; i < currentModel.KnownValueColumns.Count(); i++)
                {
                    cboAnalysisReferenceValues.Items.Add(currentModel.KnownValueColumns[i].Title);
                }

                // -1 means the user has picked no principal component count for that reference
                // value, so UpdateCharts uses the entry marked IsBest.
                userSelectedPCs = new int[currentModel.KnownValueColumns.Count()];
                for (int i = 0; i < userSelectedPCs.Length; i++)
                {
                    userSelectedPCs[i] = -1;
                }

                btnCancel.Enabled = true;
                
                // A new worker is made for each build and only DoWork is attached here. DoWork
                // runs off the UI thread.
                buildProcessBackgroundWorker = new BackgroundWorker();
                buildProcessBackgroundWorker.DoWork += new DoWorkEventHandler(buildProcessBackgroundWorker_DoWork);
                buildProcessBackgroundWorker.RunWorkerAsync();
            }
		}
		
		private void mnuFileSave_Click(object sender, EventArgs e)
		{
			// The result of Save is not used here.
			Save();
		}

		/// <summary>
		/// Shows the save dialog only when currentFileName is blank. Returns false when the dialog
		/// or the lock prompt is cancelled, and otherwise returns what SaveModel returns. Each
		/// early return re-enables the form and clears the wait cursor.
		/// </summary>
		private bool Save()
		{
			this.Enabled = false;
			this.UseWaitCursor = true;
			Application.DoEvents();
			
			if (currentFileName.Trim().Length == 0)
			{
				if (saveModelDialog.ShowDialog() != DialogResult.OK)
				{
					this.Enabled = true;
					this.UseWaitCursor = false;
                    Application.DoEvents();
					return false;
				}
				
				// Each Retry checks the lock again. The loop ends only when the file is free or
				// the user picks Cancel.
				while (FileUtils.IsFileLocked(new FileInfo(saveModelDialog.FileName)))
        		{
	        		if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error saving model", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
	        		{
						this.Enabled = true;
						this.UseWaitCursor = false;
				        Application.DoEvents();
	        			return false;
	        		}
        		}
				
				// currentFileName is set only after the file is known to be free, so a cancelled
				// save keeps the previous name.
				currentFileName = saveModelDialog.FileName;
			}
			
			return SaveModel(currentFileName);
		}
		
		/// <summary>
		/// The parameter has the same name as the field and hides it here. The form is re-enabled
		/// after the try/catch, so it comes back whether the save worked or failed. Any exception
		/// gives a generic message and a false result.
		/// </summary>
		private bool SaveModel(string currentFileName)
		{
			this.Enabled = false;
			this.UseWaitCursor = true;
			Application.DoEvents();
	
			bool result = false;
			try
			{
				this.Text = Path.GetFileNameWithoutExtension(currentFileName) + " - " + getFormTitle();
				UpdateModelWithUI();
				
				// Create Temp File
				string currentTempFileName = Path.GetTempFileName();
				byte[] compiled = new byte[0];
				// A plugin that fails to compile does not stop the save: an empty byte array is
				// stored in its place. resultingPE is read only after CompileModelCode returns
				// true.
				if (CompileModelCode())
				{
					compiled = File.ReadAllBytes(CompilerUtils.resultingPE);
				}
				else
				{
					MessageBox.Show("The plugin for this model failed to compile properly and will be ignored.");
					compiled = new byte[0];
				}
				
				// A failed export stops the save and is reported below as an error.
				Export(currentModel, currentTempFileName, Path.GetFileNameWithoutExtension(currentFileName));
				// Receives the path of the temp file that Export wrote and the compiled plugin
				// bytes.
				F750ModelFileData.Save(currentFileName, currentModel, currentTempFileName, compiled);
				
				result = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error saving model!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				result = false;
			}

			this.Enabled = true;
			this.UseWaitCursor = false;
        	Application.DoEvents();
			
			return result;
		}
		
		private void mnuFileSaveAs_Click(object sender, EventArgs e)
		{
			// FilterIndex is the 1-based index of the filter the user chose. It is stored before
			// the lock check, so cancelling the lock prompt keeps the new value but leaves
			// currentFileName unchanged.
			if (saveModelDialog.ShowDialog() == DialogResult.OK)
			{
				Program.OutputDLLVersion = saveModelDialog.FilterIndex;
				while (FileUtils.IsFileLocked(new FileInfo(saveModelDialog.FileName)))
				{
					if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error saving model", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
					{
						return;
					}
				}
				
				currentFileName = saveModelDialog.FileName;
				// The result of SaveModel is not used here.
				SaveModel(currentFileName);
			}
		}
		
		private void mnuFileNew_Click(object sender, EventArgs e)
		{
			LoadBlankModel();
		}
		
		private void mnuFileOpen_Click(object sender, EventArgs e)
		{
			// The form stays disabled while the dialog and the lock prompt are open, and both
			// return paths re-enable it.
			this.Enabled = false;
			if (openModelDialog.ShowDialog() == DialogResult.OK)
			{
				while (FileUtils.IsFileLocked(new FileInfo(openModelDialog.FileName)))
				{
					if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error loading model", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
					{
						this.Enabled = true;
						return;
					}
				}
				try
				{
					LoadFilePath(openModelDialog.FileName);
				}
				catch (Exception)
				{
					MessageBox.Show("Error loading model!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					// LoadFilePath clears the tabs before loading, so a failure there can leave
					// none. The four input pages are then added back in their usual order; tpBuild
					// is not among them.
					if (tcModel.TabPages.Count == 0)
					{
						tcModel.TabPages.Add(tpTrainingSet);
						tcModel.TabPages.Add(tpReferenceValues);
						tcModel.TabPages.Add(tpModelSpectra);
						tcModel.TabPages.Add(tpDeviceView);
					}
				}
			}
			this.Enabled = true;
		}
		
		/// <summary>
		/// Every character of the full path must be in the allowed set. For example,
		/// "C:\models\tést.modelbuilder" has é, so e.Cancel keeps the dialog open and a warning is
		/// shown.
		/// </summary>
		private void saveModelDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// FTP File Name Validity; the path separator of the running system (\ on Windows, / under
			// Mono on Linux) is allowed too.
			string FTPFileNameCharacterSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789_- :\\." + Path.DirectorySeparatorChar;
			bool fileValid = true;
			for (int i = 0; i < saveModelDialog.FileName.Length; i++)
			{
				// Substring(i, 1) takes one character as a string, so Contains matches that one
				// character.
				if (!FTPFileNameCharacterSet.Contains(saveModelDialog.FileName.Substring(i, 1)))
				{
					fileValid = false;
				}
			}
			e.Cancel = !fileValid;
			if (e.Cancel)
			{
				MessageBox.Show("File names or File path cannot contain symbols or diacritic characters.", saveModelDialog.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		
		/// <summary>
		/// Exceptions from F750ModelFileData.Load are not caught here. mnuFileOpen_Click catches
		/// them, but Form1_Load does not. Tabs are cleared first and re-added only after a load
		/// succeeds.
		/// </summary>
		private void LoadFilePath(string aModel)
		{
			tcModel.TabPages.Clear();
			
			currentModel = F750ModelFileData.Load(aModel);
			
			// The combined element list is rebuilt from the loaded parts in a fixed order: rules,
			// environment, static labels, variable labels, ratio indices, macros.
			currentModel.ScreenElements.Clear();
			currentModel.ScreenElements.AddRange(currentModel.ScreenRules);
			currentModel.ScreenElements.Add(currentModel.SimulatedEnvironment);
			currentModel.ScreenElements.AddRange(currentModel.StaticTextLabels);
			currentModel.ScreenElements.AddRange(currentModel.ProgramVariableLabels);
			currentModel.ScreenElements.AddRange(currentModel.RatioIndices);
			currentModel.ScreenElements.AddRange(currentModel.Macros);
			
			// When the loaded model has no variable labels, LoadDefaultScreen runs before the tabs
			// and the UI are filled.
			if (currentModel.ProgramVariableLabels.Count() == 0)
			{
				LoadDefaultScreen();
			}
			
			this.Text = Path.GetFileNameWithoutExtension(aModel) + " - " + getFormTitle();
			
			// This order makes index 1 the reference values page and index 2 the spectra page,
			// which are the indexes the build checks select.
			tcModel.TabPages.Add(tpTrainingSet);
			tcModel.TabPages.Add(tpReferenceValues);
			tcModel.TabPages.Add(tpModelSpectra);
			tcModel.TabPages.Add(tpDeviceView);
			
			gridReferenceValues.ClearSelection();
			gridTrainingSet.ClearSelection();
			gridModelSpectra.ClearSelection();
			selectedRows.Clear();
			
			UpdateUIWithModel();
			
			// currentFileName is set only after UpdateUIWithModel, so a throw before this line
			// keeps the previous file name.
			currentFileName = aModel;
			
			// Zoom and pan are reset so the new spectra are not shown at the previous file's view.
			picSpectraGraph.Zoom = 1;
			picSpectraGraph.currentY = 0;
			picSpectraGraph.currentX = 0;
			
			tpTrainingSet.Focus();

			// The stored transform name is compared with the enum member names, and the matching
			// menu handler runs as if clicked. Any other value runs no handler.
			if (currentModel.CurrentSpectraType == F750ModelFileData.SpectraTransform.Absorbance.ToString())
			{
				mnuTransformSpectra_Click(mnuTransformABS, null);
			}
			else if (currentModel.CurrentSpectraType == F750ModelFileData.SpectraTransform.FirstDerivative.ToString())
			{
				mnuTransformSpectra_Click(mnuTransform1DA, null);
			}
			else if (currentModel.CurrentSpectraType == F750ModelFileData.SpectraTransform.SecondDerivative.ToString())
			{
				mnuTransformSpectra_Click(mnuTransform2DA, null);
			}
			else if (currentModel.CurrentSpectraType == F750ModelFileData.SpectraTransform.Custom.ToString())
			{
				mnuTransformCustom_Click(mnuTransformCustom, null);
			}

			// Only the selected tab's menu is made visible; the other menus are not hidden here.
			if (tcModel.SelectedTab == tpReferenceValues)
			{
				mnuReferenceValueMenu.Visible = true;
			}
			else if (tcModel.SelectedTab == tpTrainingSet)
			{
				mnuTrainingSetMenu.Visible = true;
			}
			else if (tcModel.SelectedTab == tpModelSpectra)
			{
				mnuModelSpectra.Visible = true;
			}
			else if (tcModel.SelectedTab == tpDeviceView)
			{
				mnuDeviceViewMenu.Visible = true;
			}

			// The screen element list and the preview are refreshed after ScreenElements has been
			// rebuilt above.
			RefreshScreenElementsList();

			ReDrawPreview();
		}
		
		private void mnuFileExit_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		
		private void mnuCheckForUpdates_Click(object sender, EventArgs e)
		{			
			// Saving is offered only when a file name exists. If the save fails or is cancelled,
			// the update check does not run.
			if (currentFileName != "" && MessageBox.Show("Would you like to save changes before continuing?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				if (!Save())
				{
					return;
				}
			}

			// The tabs and the toolbar are disabled while the update call runs, and enabled again
			// after it returns.
			tcModel.Enabled = false;
			mnuToolbar.Enabled = false;
            Application.DoEvents();

			Program.InstallUpdateSyncWithInfo();
            Application.DoEvents();
			
			tcModel.Enabled = true;
			mnuToolbar.Enabled = true;
		}

        private void mnuReleaseNotes_Click(object sender, EventArgs e)
		{
			try
			{
				// Mono's Process.Start refuses a document that is not executable; xdg-open opens it.
				if (Type.GetType("Mono.Runtime") != null)
					Process.Start("xdg-open", "\"" + Path.Combine(Application.StartupPath, "ReleaseNotes.txt") + "\"");
				else
					Process.Start(Application.StartupPath + "\\ReleaseNotes.txt");
			}
			catch (Exception)
			{
				// Any failure to start the viewer shows this message.
				MessageBox.Show("Error loading Release Notes.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		private void mnuSetupTrainingSetupImport_Click(object sender, EventArgs e)
		{
			if (importTrainingSetDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			
			while (FileUtils.IsFileLocked(new FileInfo(importTrainingSetDialog.FileName)))
    		{
        		if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error importing training set", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
        		{
        			return;
        		}
    		}
			
			bool overwriteExistingData = false;
			int incrementSpecimenNumbersBy = 0;
			// The grid holding more than one row is taken to mean a training set already exists.
			if (gridTrainingSet.Rows.Count > 1)
			{
				overwriteExistingData = MessageBox.Show("Would you like to overwrite the existing training set?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

				if (!overwriteExistingData && MessageBox.Show("Would you like to increment specimen numbers automatically?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// The largest value in column 1 becomes the offset for the imported specimen
					// numbers. For cells "3", "12" and "abc", the offset is 12, because a cell
					// that fails to parse or cast is skipped by the catch.
					foreach (DataGridViewRow row in gridTrainingSet.Rows)
					{
						try
						{
							if (int.Parse((string)row.Cells[1].Value) > incrementSpecimenNumbersBy)
							{
								incrementSpecimenNumbersBy = int.Parse((string)row.Cells[1].Value);
							}
						}
						catch (Exception ex)
						{
							//Do nothing
						}
					}
				}
			}

			bool deleteEmptyRecords = false;
			// The empty rows are counted in the file before the import, so the user can decide
			// whether to exclude them.
			int emptyRecords = currentModel.GetEmptyTrainingSetRowCount(importTrainingSetDialog.FileName);
			if (emptyRecords > 0)
			{
				deleteEmptyRecords = MessageBox.Show(emptyRecords + " empty records were found in this training set.  Would you like to exclude these empty records?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			}
			
			// The code is 0, 1 or 2 depending on which transform item is checked.
			// mnuTransformCustom is not tested here, so when it is checked the code stays 0.
			int spectraTransform = 0; // Absorbance
			if (mnuTransformABS.Checked)
			{
				spectraTransform = 0; // Absorbance
			}
			else if (mnuTransform1DA.Checked)
			{
				spectraTransform = 1; // First derivative
			}
			else if (mnuTransform2DA.Checked)
			{
				spectraTransform = 2; // Second derivative
			}
			
			currentModel.ImportTrainingSet(importTrainingSetDialog.FileName, overwriteExistingData, deleteEmptyRecords, spectraTransform, incrementSpecimenNumbersBy);

			UpdateUIWithModel();
			
			tcModel.SelectedTab = tpTrainingSet;
		}

		private void tcModel_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The tab control is disabled while the menus are swapped, so another tab change
			// cannot start partway through.
			Cursor = Cursors.WaitCursor;
			tcModel.Enabled = false;
			UseWaitCursor = true;
			Application.DoEvents();
				// All four tab menus are hidden first, so exactly one is visible afterwards, or
				// none when the build tab is selected.
				mnuTrainingSetMenu.Visible = false;
				mnuModelSpectra.Visible = false;
				mnuReferenceValueMenu.Visible = false;
				mnuDeviceViewMenu.Visible = false;
				
				if (tcModel.SelectedTab == tpReferenceValues)
				{
					mnuReferenceValueMenu.Visible = true;
				}
				else if (tcModel.SelectedTab == tpTrainingSet)
				{
					mnuTrainingSetMenu.Visible = true;
				}
				else if (tcModel.SelectedTab == tpModelSpectra)
				{
					mnuModelSpectra.Visible = true;
				}
				else if (tcModel.SelectedTab == tpDeviceView)
				{
					mnuDeviceViewMenu.Visible = true;
				}
			
			Application.DoEvents();
			
			picSpectraGraph.Invalidate();
			
			// Leave actions run for the page being left. Changes in the reference grid are applied
			// and the spectra grid is synced. Leaving the spectra page hides the wavelength hunt
			// dialog.
			if (previousTabPage == tpReferenceValues)
			{
				ApplyReferenceValueGridChanges();
				SyncModelSpectraGridWithModel();
			}
			else if (previousTabPage == tpModelSpectra)
			{
				HideWavelengthHuntDialog();
			}

			// previousTabPage is updated last so the next change knows which page was left.
			previousTabPage = tcModel.SelectedTab;
			tcModel.Enabled = true;
			UseWaitCursor = false;
			Cursor = Cursors.Default;
			Application.DoEvents();
		}

		void chart_MouseMove(object sender, MouseEventArgs e)
		{
			Point mousePoint = e.Location;
			
			// Mouse moves that report the same point as the last one are ignored, so the tooltip
			// is not rebuilt again and again.
			if (prevPosition.HasValue && mousePoint == prevPosition.Value)
			{
				return;
			}
			tooltip.RemoveAll();
			prevPosition = mousePoint;
			// The hit test covers data points only. Each point hit shows its axis label and first
			// Y value, offset 25 pixels right and up.
			var results = ((Chart) sender).HitTest(mousePoint.X, mousePoint.Y, false, new ChartElementType[]{ChartElementType.DataPoint});
			foreach (var result in results)
			{
				if (result.ChartElementType == ChartElementType.DataPoint)
				{
					var prop = result.Object as DataPoint;
					if (prop != null)
					{
						double pointXPixel = result.ChartArea.AxisY.ValueToPixelPosition(prop.YValues[0]);
		
							// The "#.####" format drops the leading zero: 0.123456 shows as
							// ".1235", and 0 shows as an empty string.
							tooltip.Show(prop.AxisLabel + "\r\n" + prop.YValues[0].ToString("#.####"), (Chart) sender, mousePoint.X + 25, mousePoint.Y - 25);
					}
				}
			}
		}
		
		private void Form1_Load(object sender, EventArgs e)
		{
			// When activation data is present, its first argument is parsed as a URI. An existing
			// file with the .modelbuilder extension is loaded. When activation data is present but
			// no such file matches, neither branch runs, so the graph is not rendered here.
			if (AppDomain.CurrentDomain.SetupInformation.ActivationArguments != null
			    && AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData != null)
			{
				string[] arguments = AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData;
	        	if (arguments.Length > 0)
	        	{
	        		Uri uri = new Uri(arguments[0]);
	        		if (File.Exists(uri.LocalPath)
	        		    && Path.GetExtension(uri.LocalPath).ToLower().Equals(".modelbuilder", StringComparison.InvariantCultureIgnoreCase))
	        		{
		                Enabled = false;
		                Cursor = Cursors.WaitCursor;
		                LoadFilePath(uri.LocalPath);
		                Cursor = Cursors.Default;
						Enabled = true;
	        		}
	        	}
			}
			else
			{
				RenderSpectraGraph();
				picSpectraGraph.Zoom = 1;
				picSpectraGraph.currentY = 0;
				picSpectraGraph.currentX = 0;
			}
			
			// Each bitmap becomes a color table with one entry per column, read from pixel row 1.
			// The images must therefore be at least two pixels high.
			Bitmap blazeImage = Properties.Resources.blazeImage;
			blaze = new Color[blazeImage.Width];
			for (int i = 0; i < blazeImage.Width; i++)
			{
				blaze[i] = blazeImage.GetPixel(i, 1);
			}
			
			Bitmap blazeImage2 = Properties.Resources.gradient1;
			blaze2 = new Color[blazeImage2.Width];
			for (int i = 0; i < blazeImage2.Width; i++)
			{
				blaze2[i] = blazeImage2.GetPixel(i, 1);
			}
			
			Bitmap blazeImage3 = Properties.Resources.blaze_proportional;
			blaze3 = new Color[blazeImage3.Width];
			for (int i = 0; i < blazeImage3.Width; i++)
			{
				blaze3[i] = blazeImage3.GetPixel(i, 1);
			}
			
			// Clean up any temp files left
			foreach (string directory in Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory, "TEMP_*"))
			{
				try
				{
					Directory.Delete(directory, true);	
				}
				catch (Exception ex)
				{
					// ignore failure!
				}
			}
			
			// The file name check is attached during Load, so it applies only after Load has run.
			saveModelDialog.FileOk += new System.ComponentModel.CancelEventHandler(saveModelDialog_FileOk);
		}

		private void picSpectraGraph_KeyUp(object sender, KeyEventArgs e)
		{
			// Puts back the SizeAll cursor when a key is released over the graph.
			picSpectraGraph.Cursor = Cursors.SizeAll;
		}
		
		/// <summary>
		/// -1 means no reference value is selected, and nothing is drawn. results[aReferenceValue]
		/// is indexed by PC count minus 1, and the loop reads entries 1 through the largest
		/// PrincipleComponents value.
		/// </summary>
		private void UpdateCharts(int aReferenceValue)
		{
			if (aReferenceValue == -1)
			{
				return;
			}
			else
			{
				RMSEC = new float[results[aReferenceValue].Count()];
				RMSECV = new float[results[aReferenceValue].Count()];
				CVPRESS = new float[results[aReferenceValue].Count()];
				PRESS = new float[results[aReferenceValue].Count()];
				
				int bestPC = -1;

				for (int i = 1; i <= results[aReferenceValue].Max(x => x.PrincipleComponents); i++)
				{
					// bestPC keeps the last entry marked IsBest. For three entries with the second
					// marked, bestPC is 2 and entry [1] is used. A user choice of 3 replaces it
					// and uses entry [2].
					if (results[aReferenceValue][i - 1].IsBest)
					{
						bestPC = i;
					}
					
					RMSEC[i-1] = (float) results[aReferenceValue][i - 1].RMSEC;
					RMSECV[i-1] = (float) results[aReferenceValue][i - 1].RMSECV;
					CVPRESS[i-1] = (float) results[aReferenceValue][i - 1].CVPRESS;
					PRESS[i-1] = (float) results[aReferenceValue][i - 1].PRESS;
				}
				
				if (userSelectedPCs[aReferenceValue] != -1)
				{
					bestPC = userSelectedPCs[aReferenceValue];
				}

				// A PC count of 0 is raised to 1, so bestPC - 1 below is never -1 from this case.
				if (bestPC == 0)
				{
					bestPC = 1;
				}
				
				// The error-statistic graphs all get the same four arrays and bestPC. The
				// prediction error, regression coefficient and wavelength influence graphs use the
				// values of the selected entry.
				SetupExplainedVarianceGraph(RMSEC, RMSECV, CVPRESS, PRESS, bestPC);
				SetupRootMeanSquareErrorGraph(RMSEC, RMSECV, bestPC, CVPRESS, PRESS);
				SetupModelLinearityGraph(RMSEC, RMSECV, bestPC, CVPRESS, PRESS);
				SetupPredictionErrorGraph(results[aReferenceValue][bestPC - 1].PredictedValues
				                          , results[aReferenceValue][bestPC - 1].CVPredictedValues
				                          , results[aReferenceValue][bestPC - 1].ReferenceValues);
				SetupRPDGraph(RMSEC, RMSECV, bestPC, CVPRESS, PRESS);
				SetupScoresGraph(RMSEC, RMSECV, bestPC, CVPRESS, PRESS);
				SetupRegressionCoefficientsGraph(results[aReferenceValue][bestPC - 1].Wavelengths
				                                 , results[aReferenceValue][bestPC - 1].RegressionCoefficients.ToArray()
				                                 , results[aReferenceValue][bestPC - 1].PrincipleComponentRegressionCoefficients);
				SetupWavelengthInfluenceGraph(results[aReferenceValue][bestPC - 1].Wavelengths
				                                 , results[aReferenceValue][bestPC - 1].RegressionCoefficientWeights);
			}
		}
	}
}
