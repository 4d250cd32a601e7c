/*
 * Keeps the loaded model object and the form's three grids (training set, reference values, model
 * spectra) in step, and draws a device-screen preview whose labels can be dragged. The Apply
 * methods read each grid back into currentModel, rebuilding its row lists; training rows are
 * reused when the GUID in a grid row's Tag matches an existing row. UpdateUIWithModel goes the
 * other way through the three Sync methods. LoadBlankModel seeds a new model with one default row,
 * column and range and a default screen layout, then refreshes the grids and preview.
 * ReDrawPreview builds one label per entry in the AssemblyUtils arrays, and the three mouse
 * handlers share actcontrol and preloc to drag a label and store its new location on the selected
 * screen element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Reflection;
using Microsoft.Win32;
using System.Drawing;

using ModelBuilder.Data;
using ModelBuilder.Utils;
using ModelBuilder.Controls;
using DeviceDataLibrary;
using ModelBuilder.DeviceView;
using Label = ModelBuilder.DeviceView.Label;

namespace ModelBuilder
{
	public partial class MainForm : Form
	{
		#region Event Handlers

		/// <summary>
		/// Removes the value column at the given index from the model, then the range row and the
		/// model spectra grid row at the same index, since each value column is paired with one
		/// range row. Any exception from these removals is caught and ignored, so the steps after
		/// the failing one are skipped.
		/// </summary>
		private void gridReferenceValues_RemoveColumnEvent(CustomDataGridView.RemoveColumnArgs _args)
		{
			// Only acts when ColumnNumber is a valid index into KnownValueColumns, that is at most
			// Count - 1.
			if((currentModel.KnownValueColumns.Count() - 1) >= _args.ColumnNumber)
			{
				try
				{
					currentModel.KnownValueColumns.RemoveAt(_args.ColumnNumber);

					if (currentModel.SpectraRangeRows.Count >= _args.ColumnNumber)
					{
						currentModel.SpectraRangeRows.RemoveAt(_args.ColumnNumber);
					}

					if (gridModelSpectra.Rows.Count >= _args.ColumnNumber)
					{
						gridModelSpectra.Rows.RemoveAt(_args.ColumnNumber);
					}
				}
				catch (Exception) { }
			}
		}



		/// <summary>
		/// Supplies a reference grid column's header from the model's value column at the same
		/// index; an out-of-range number leaves _args.Title as it was.
		/// </summary>
		private void gridReferenceValues_LookupColumnNameEvent(CustomDataGridView.ColumnLookupArgs _args)
		{
			if ((currentModel.KnownValueColumns.Count() - 1) >= _args.ColumnNumber)
			{
				_args.Title = currentModel.KnownValueColumns[_args.ColumnNumber].Title;
			}
		}

		/// <summary>
		/// Search progress callback. Invoke runs the update on the UI thread and waits for it to
		/// finish, so this can be called from a worker thread.
		/// </summary>
		private void searchSpectraProcessChanged(string aStatus, double aProgress)
		{
            this.Invoke(new MethodInvoker(() =>
			{
                // NaN cast to int would not give a usable bar value, so it is shown as 0.
                if (double.IsNaN(aProgress))
                {
                    aProgress = 0.0;
                }
                
				// aProgress is a fraction; 0.425 becomes 42 because the cast truncates.
				this.pbSearchProgress.Value = (int)(aProgress * 100);
				this.lblSearchStatus.Text = aStatus;
				this.pbSearchProgress.Invalidate();
				this.pbSearchProgress.Refresh();
				this.lblSearchStatus.Invalidate();
				this.lblSearchStatus.Refresh();
				// Refresh repaints at once, and DoEvents then processes pending window messages
				// before the search goes on.
				Application.DoEvents();
			}));
		}




		/// <summary>
		/// Build progress callback, run on the UI thread through Invoke. CurrentOffset is added to
		/// the scaled fraction: offset 100 with progress 0.5 sets the bar to 150.
		/// </summary>
		private void nipalsProgressChanged(string aStatus, double aProgress)
		{
			this.Invoke(new MethodInvoker(() =>
			{
				this.buildProgress.Value = CurrentOffset + (int)(aProgress * 100);
                this.lblBuildStatus.Text = aStatus;
				this.buildProgress.Invalidate();
				this.buildProgress.Refresh();
				this.lblBuildStatus.Invalidate();
				this.lblBuildStatus.Refresh();
			}));
		}
		#endregion

		#region Properties

        /// <summary>
        /// Title text with the running assembly's version appended.
        /// </summary>
        private string getFormTitle()
		{
			return string.Format("F750 Model Builder v{0}", AppUtil.AssemblyVersion.ToString());
		}

		/// <summary>
		/// Replaces the current model with a new blank one and resets the whole form to match.
		/// </summary>
		public void LoadBlankModel()
		{
			// The form stays disabled until the end so no input reaches the form while the model
			// and grids are half rebuilt.
			this.Enabled = false;
			// An empty file name marks the model as never saved; Form1_FormClosing only offers to
			// save when this is non-empty.
			currentFileName = "";

			currentModel = new F750ModelFileData();

			// The default rows must exist before UpdateUIWithModel fills the grids from them.
			LoadDefaultValues();

			UpdateUIWithModel();
			
			this.Text = getFormTitle();
			HideWavelengthHuntDialog();

			tcModel.SelectedTab = tpTrainingSet;
			gridReferenceValues.ClearSelection();
			gridTrainingSet.ClearSelection();
			gridModelSpectra.ClearSelection();
            selectedRows.Clear();

            // The build and analysis tabs are removed for a blank model.
            if (tcModel.TabPages.Contains(tpBuild)) { tcModel.TabPages.Remove(tpBuild); }
			if (tcModel.TabPages.Contains(tpModelAnalysis)) { tcModel.TabPages.Remove(tpModelAnalysis); }

            LoadDefaultScreen();
            
            ReDrawPreview();

            // Calls the transform menu handler as if mnuTransform2DA had been clicked, with null
            // event args.
            mnuTransformSpectra_Click(mnuTransform2DA, null);

			this.Enabled = true;
		}

        #endregion

        #region Methods
        /// <summary>
        /// Clears every screen element and adds the default layout: a simulated device state
        /// element first, then one static label and eight program-variable labels. Locations are
        /// pixels on the 400 x 240 preview; for right-aligned labels X is the right edge, so 397
        /// sits just inside the right border.
        /// </summary>
        public void LoadDefaultScreen()
        {
            currentModel.ScreenElements.Clear();

            SimulatedEnvironment el1 = new SimulatedEnvironment();
            el1.Name = "Simulated Device State";
            currentModel.ScreenElements.Add(el1);

            StaticTextLabel pvLabel = new StaticTextLabel();
            pvLabel.Name = "PredictionValueLabel";
            pvLabel.Location = new Point(8, 8);
            pvLabel.Text = "Prediction Value Name";
            pvLabel.FontSize = FontType.Small;
            currentModel.ScreenElements.Add(pvLabel);

            ProgramVariableLabel el2 = new ProgramVariableLabel();
            el2.Name = "PredictionValueVariable";
            el2.Location = new Point(8, 20);
            el2.Variable = ProgramVariableLabel.ProgramVariableType.Prediction1;
            el2.FontSize = FontType.Large;
			el2.Format = "D2";
            currentModel.ScreenElements.Add(el2);

			ProgramVariableLabel el3 = new ProgramVariableLabel();
			el3.Name = "RecordNumberVariable";
			el3.Location = new Point(397, 5);
			el3.Variable = ProgramVariableLabel.ProgramVariableType.MeasurementNumberAndCount;
			el3.FontSize = FontType.Medium;
			el3.Alignment = AlignmentType.Right;
			currentModel.ScreenElements.Add(el3);

			ProgramVariableLabel el4 = new ProgramVariableLabel();
			el4.Name = "ModelNameVariable";
			el4.Location = new Point(397, 36);
			el4.Variable = ProgramVariableLabel.ProgramVariableType.ModelName;
			el4.FontSize = FontType.Medium;
			el4.Format = "T5";
			el4.Alignment = AlignmentType.Right;
			currentModel.ScreenElements.Add(el4);

			ProgramVariableLabel el5 = new ProgramVariableLabel();
			el5.Name = "ModelFitScoreVariable";
			el5.Location = new Point(397, 65);
			el5.Format = "D4";
			el5.Variable = ProgramVariableLabel.ProgramVariableType.Prediction1Fit;
			el5.FontSize = FontType.Medium;
			el5.Alignment = AlignmentType.Right;

			currentModel.ScreenElements.Add(el5);

			ProgramVariableLabel el6 = new ProgramVariableLabel();
			el6.Name = "LotAndSampleVariable";
			el6.Location = new Point(8, 129);
			el6.Prefix = "Lot/Sample: ";
			el6.Variable = ProgramVariableLabel.ProgramVariableType.SampleNumberAndLotNumber;
			el6.FontSize = FontType.Medium;

			currentModel.ScreenElements.Add(el6);

			ProgramVariableLabel el7 = new ProgramVariableLabel();
			el7.Name = "CreatedDateVariable";
			el7.Location = new Point(8, 155);
			el7.Prefix = "Created: ";
			el7.Variable = ProgramVariableLabel.ProgramVariableType.CreatedDateTime;
			el7.FontSize = FontType.Medium;

			currentModel.ScreenElements.Add(el7);

			ProgramVariableLabel el8 = new ProgramVariableLabel();
			el8.Name = "FilenameVariable";
			el8.Location = new Point(8, 181);
			el8.Prefix = "Filename: ";
			el8.Format = "T20";
			el8.Variable = ProgramVariableLabel.ProgramVariableType.FileName;
			el8.FontSize = FontType.Medium;

			currentModel.ScreenElements.Add(el8);

			ProgramVariableLabel el9 = new ProgramVariableLabel();
			el9.Name = "LocationVariable";
			el9.Location = new Point(8, 207);
			el9.Prefix = "Location: ";
			el9.Variable = ProgramVariableLabel.ProgramVariableType.GPSLocation;
			el9.FontSize = FontType.Medium;

			currentModel.ScreenElements.Add(el9);

            RefreshScreenElementsList();
            // Setting index 0 needs the refreshed list to hold at least one item.
            lstScreenElements.SelectedIndex = 0;
            ReDrawPreview();
        }

		/// <summary>
		/// Copies all three grids into the model. EndEdit first commits any cell still being
		/// edited, so the Apply methods read its value. The reference grid is applied before the
		/// spectra grid, because ApplyModelSpectraGridChanges looks up KnownValueColumns by row
		/// index and those columns have just been rebuilt.
		/// </summary>
		private void UpdateModelWithUI()
		{
			gridModelSpectra.EndEdit();
			gridTrainingSet.EndEdit();
			gridReferenceValues.EndEdit();

			ApplyTrainingSetGridChanges();
			ApplyReferenceValueGridChanges();
			ApplyModelSpectraGridChanges();
		}

        /// <summary>
        /// Pushes the model into the three grids, in the same order as UpdateModelWithUI.
        /// </summary>
        private void UpdateUIWithModel()
        {
            SyncTrainingSetGridWithModel();
            SyncReferenceValuesGridWithModel();
            SyncModelSpectraGridWithModel();
        }


		/// <summary>
		/// Seeds a blank model. It adds one training row whose four spectra arrays have one entry
		/// per model wavelength, and one reference row with a single value and specimen number 1.
		/// It also adds one value column and a range row tied to that column by ID, holding one
		/// range whose first and last pixels are both 0.
		/// </summary>
		private void LoadDefaultValues()
		{

			currentModel.TrainingSetRows.Add(new TrainingSetRow(currentModel));

			currentModel.TrainingSetRows[0].Spectra = new float[currentModel.ModelWavelengths.Length];
			currentModel.TrainingSetRows[0].AbsorbanceSpectra = new float[currentModel.ModelWavelengths.Length];
			currentModel.TrainingSetRows[0].FirstDerivativeSpectra = new float[currentModel.ModelWavelengths.Length];
			currentModel.TrainingSetRows[0].SecondDerivativeSpectra = new float[currentModel.ModelWavelengths.Length];

			currentModel.KnownValueRows.Add(new KnownValueRow(currentModel, new float[1], 1));

			currentModel.KnownValueColumns.Add(new KnownValueColumn(currentModel, "Reference Value #1"));

			currentModel.SpectraRangeRows.Add(new SpectraRangeRow(currentModel, currentModel.KnownValueColumns[0].ID));

			SpectraRange range = new SpectraRange(currentModel.SpectraRangeRows[0]);

			range.FirstPixel = 0;
			range.LastPixel = 0;

			currentModel.SpectraRangeRows[0].SpectraRanges.Add(range);
		}


		/// <summary>
		/// A save prompt appears only for a model with a file name. Cancel, or a Save that returns
		/// false, keeps the form open; No closes without saving.
		/// </summary>
		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (currentFileName != "")
			{
				DialogResult res = MessageBox.Show("Would you like to save changes before exiting?", this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if (res == DialogResult.Cancel)
				{
					e.Cancel = true;
				}
				else if (res == DialogResult.Yes)
				{
					if (!Save())
					{
						e.Cancel = true;
					}
				}
			}
		}


		/// <summary>
		/// Rebuilds currentModel.TrainingSetRows from the training grid and sets
		/// trainingSetGridChanged if the row count, any specimen number or any spectrum value
		/// differs from before.
		/// </summary>
		public void ApplyTrainingSetGridChanges()
		{
			LogUtils.Start(new StackFrame().GetMethod().Name);

			trainingSetGridChanged = false;

			// The specimen numbers and Spectra array references are taken before clearing. Reused
			// rows get a new Spectra array below, so these old arrays stay intact for the
			// comparison.
			List<TrainingSetRow> causedByAddsOrDeletes = new List<TrainingSetRow>(currentModel.TrainingSetRows);
			var oldSpecimenNumbers = causedByAddsOrDeletes.Select(x => x.SpecimenNumber).ToList();
			var oldSpectra = causedByAddsOrDeletes.Select(x => x.Spectra).ToList();

			currentModel.TrainingSetRows.Clear();

			foreach (DataGridViewRow row in gridTrainingSet.Rows)
			{
				if (!row.IsNewRow)
				{
                    Guid rowID = Guid.Empty;

                    try
                    {
                        // Unboxing a null or non-GUID Tag throws; the fresh GUID then matches no
                        // existing row, so a new TrainingSetRow is built.
                        rowID = (Guid)row.Tag;
                    }
                    catch
                    {
                        rowID = Guid.NewGuid();
                    }

                    TrainingSetRow tempExisting = causedByAddsOrDeletes.Find(x => x.ID == rowID);

                    TrainingSetRow newTrainingRow = null;

                    // A reused row keeps its ID and its derived spectra arrays.
                    if (tempExisting != null)
                    {
                        newTrainingRow = tempExisting;
                    }
                    else
                    {
                        newTrainingRow = new TrainingSetRow(currentModel);
                    }


                    // An empty Exclude cell counts as False (Mono gives new cells the template's
                    // "" instead of null). Any other text must parse as a bool or this throws.
                    newTrainingRow.Exclude = bool.Parse((row.Cells[0] == null || row.Cells[0].Value == null || row.Cells[0].Value.ToString().Length == 0) ? "False" : row.Cells[0].Value.ToString());
    
					// A row whose specimen-number cell is blank is skipped and does not return to
					// the model.
					if (row.Cells[1].Value != null && row.Cells[1].Value.ToString().Trim().Length > 0)
					{
						try
						{
							// Text that is not an integer gives specimen number 0.
							newTrainingRow.SpecimenNumber = int.Parse(row.Cells[1].Value.ToString());
						}
						catch
						{
							newTrainingRow.SpecimenNumber = 0;
						}

						try
						{
							newTrainingRow.Name = row.Cells[2].Value.ToString();
						}
						catch
						{
							newTrainingRow.Name = "";
						}

						try
						{
							newTrainingRow.Name = row.Cells[2].Value.ToString();
						}
						catch
						{
							newTrainingRow.Name = "";
						}

						// Spectra is always replaced by a zeroed array with two entries more than
						// there are wavelengths.
						newTrainingRow.Spectra = new float[currentModel.ModelWavelengths.Length + 2];

                        // Only newly built rows get fresh zeroed derived arrays.
                        if (newTrainingRow != tempExisting)
                        {
                            newTrainingRow.AbsorbanceSpectra = new float[currentModel.ModelWavelengths.Length + 2];
                            newTrainingRow.FirstDerivativeSpectra = new float[currentModel.ModelWavelengths.Length + 2];
                            newTrainingRow.SecondDerivativeSpectra = new float[currentModel.ModelWavelengths.Length + 2];
                        }

						// The array of the currently selected transform is set to the same array
						// as Spectra, so the values parsed below also land in that transform's
						// array.
						if (currentModel.CurrentSpectraType == F750ModelFileData.SpectraTransform.Absorbance.ToString())
						{
							newTrainingRow.AbsorbanceSpectra = newTrainingRow.Spectra;
						}
						else if (currentModel.CurrentSpectraType == F750ModelFileData.SpectraTransform.FirstDerivative.ToString())
						{
							newTrainingRow.FirstDerivativeSpectra = newTrainingRow.Spectra;
						}
						else if (currentModel.CurrentSpectraType == F750ModelFileData.SpectraTransform.SecondDerivative.ToString())
						{
							newTrainingRow.SecondDerivativeSpectra = newTrainingRow.Spectra;
						}




						// Grid columns 0 to 2 hold Exclude, specimen number and name, so spectrum
						// cell i fills Spectra[i - 3]. The array has ModelWavelengths.Length + 2
						// entries, as an import makes them; one cell is read for each wavelength
						// and the last two entries stay 0.
						for (int i = 3; i < currentModel.ModelWavelengths.Length + 3; i++)
						{
							// Null, blank or unparsable cells all become 0. float.TryParse uses
							// the current culture.
							object cellValue = row.Cells[i].Value;
							string value = cellValue == null ? "0" : cellValue.ToString();

							if (value.Trim().Length == 0)
							{
								value = "0";
							}
							if (!float.TryParse(value, out newTrainingRow.Spectra[i - 3]))
							{
								newTrainingRow.Spectra[i - 3] = 0;
							}
						}

						currentModel.TrainingSetRows.Add(newTrainingRow);

					}
				}
			}

			// A different row count marks a change. Otherwise rows are compared in order, and the
			// first difference in specimen number, spectrum length or any spectrum value sets the
			// flag.
			if (currentModel.TrainingSetRows.Count != causedByAddsOrDeletes.Count())
			{
				trainingSetGridChanged = true;
			}
			else
			{
				TrainingSetRow rowNew;

				for (int i = 0; i < causedByAddsOrDeletes.Count; i++)
				{
					rowNew = currentModel.TrainingSetRows[i];

					if (oldSpecimenNumbers[i] != rowNew.SpecimenNumber)
					{
						trainingSetGridChanged = true;
						break;
					}
					if (oldSpectra[i].Length != rowNew.Spectra.Length)
					{
						trainingSetGridChanged = true;
						break;
					}
					for (int j = 0; j < oldSpectra[i].Length; j++)
					{
						if (oldSpectra[i][j] != rowNew.Spectra[j])
						{
							trainingSetGridChanged = true;
							// This break leaves only the inner loop; the outer loop goes on, but
							// the flag stays true.
							break;
						}
					}
				}
			}

			// Only while the reference tab is shown, blank specimen-number cells there are filled
			// with numbers above the highest existing one. With 3 and 7 present, two blank rows
			// get 8 and 9.
			if (tcModel.SelectedTab == tpReferenceValues)
			{
                int runningMax = 0;

				foreach (DataGridViewRow row in gridReferenceValues.Rows)
				{
					try
					{
                        // A non-string cell, a null value or non-numeric text throws here and is
                        // ignored, so that row does not affect runningMax.
                        if (int.Parse((string) row.Cells[0].Value) > runningMax)
                        {
                            runningMax = int.Parse((string) row.Cells[0].Value);
                        }
					}
					catch(Exception)
					{
					}
				}

                foreach (DataGridViewRow row in gridReferenceValues.Rows)
                {
                    if (!row.IsNewRow)
                    {
                        if (row.Cells[0].FormattedValue.ToString().Length == 0)
                        {
                            row.Cells[0].Value = (runningMax + 1).ToString();
                            runningMax++;
                        }
                    }
                }
			}
			LogUtils.Stop(new StackFrame().GetMethod().Name);
		}

        /// <summary>
        /// Rebuilds the model's value columns and reference rows from the reference grid. Column 0
        /// holds the specimen number.
        /// </summary>
        private void ApplyReferenceValueGridChanges()
        {
            LogUtils.Start(new StackFrame().GetMethod().Name);

            // previousIDs is keyed by title, so of two value columns with the same title only
            // the last one is kept.
            previousIDs.Clear();

            foreach (KnownValueColumn kvc in currentModel.KnownValueColumns)
            {
                previousIDs[kvc.Title] = kvc.ID;
            }

            foreach (DataGridViewColumn col in gridReferenceValues.Columns)
            {
                // Grid columns 1 to Count - 2 map to KnownValueColumns[index - 1]. An index past
                // the model's count appends a column titled by its header; any other index renames
                // the existing column, which keeps its ID. With grid columns (specimen, A, B,
                // last) and one model column, index 1 renames it to A and index 2 appends B.
                // Columns are only added or renamed here, never removed.
                if (col.Index > 0 && col.Index < gridReferenceValues.Columns.Count - 1)
                {
                    if (col.Index > currentModel.KnownValueColumns.Count())
                    {
                        KnownValueColumn kvc = new KnownValueColumn(currentModel, col.HeaderText);
                        currentModel.KnownValueColumns.Add(kvc);
                    }
                    else
                    {
                        currentModel.KnownValueColumns[col.Index - 1].Title = col.HeaderText;
                    }
                }
            }


            currentModel.KnownValueRows.Clear();
            foreach (DataGridViewRow row in gridReferenceValues.Rows)
            {
                if (!row.IsNewRow)
                {
                    // vals[j - 1] holds grid column j.
                    float[] vals = new float[gridReferenceValues.Columns.Count - 1];
                    int specimenNumber = 0;
                    // A specimen number that is not an integer is stored as 0.
                    if (!int.TryParse(row.Cells[0].FormattedValue.ToString(), out specimenNumber))
                    {
                        specimenNumber = 0;
                    }
                    float v = 0;
                    for (int j = 1; j < gridReferenceValues.Columns.Count; j++)
                    {
                        v = 0;
                        // An empty cell is stored as NaN, marking a missing value, while text that
                        // fails to parse is stored as 0.
                        if (row.Cells[j] != null && row.Cells[j].Value != null && row.Cells[j].Value.ToString() != "")
                        {
                            if (!float.TryParse(row.Cells[j].Value.ToString(), out v))
                            {
                                v = 0;
                            }
                        }
                        else
                        {
                            v = float.NaN;
                        }
                        vals[j - 1] = v;
                    }



                    KnownValueRow r = new KnownValueRow(currentModel, vals, specimenNumber);
                    currentModel.KnownValueRows.Add(r);
                }
            }

            LogUtils.Stop(new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Rebuilds SpectraRangeRows from the model spectra grid, one range row per grid row that
        /// has a header value. Row i is tied to KnownValueColumns[i], so the grid rows must line up
        /// with the value columns.
        /// </summary>
        public void ApplyModelSpectraGridChanges()
		{
			currentModel.SpectraRangeRows.Clear();

			foreach (DataGridViewRow row in gridModelSpectra.Rows)
			{
				if (!row.IsNewRow)
				{
                    if (row.HeaderCell.Value != null)
                    {
                        Guid valueID = currentModel.KnownValueColumns[row.Index].ID;

                        SpectraRangeRow newRangeRow = new SpectraRangeRow(currentModel, valueID);

                        for (int i = 0; i < gridModelSpectra.ColumnCount; i++)
                        {
                            SpectraRange newRange = new SpectraRange(newRangeRow);

                            // Each cell holds one range. Blank or invalid text gives first and
                            // last pixel 0.
                            string range = row.Cells[i].FormattedValue.ToString();

                            if (range.Trim().Length == 0)
                            {
                                newRange.FirstPixel = 0;
                                newRange.LastPixel = 0;
                            }
                            else
                            {
                                // range is passed by ref, so the text split below is whatever is
                                // left after validation.
                                if (ValidateModelSpectraRange(ref range))
                                {
                                    // "nm" and spaces are removed and the text is split on '-', so
                                    // "900 - 950nm" gives tokens 900 and 950. Each one is looked
                                    // up as an exact entry of ModelWavelengths, and a wavelength
                                    // not in the array gives index -1.
                                    string[] newRangeTokens = range.Replace("nm", "").Replace(" ", "").Split('-');

                                    newRange.FirstPixel = Array.IndexOf(currentModel.ModelWavelengths, float.Parse(newRangeTokens[0]));
                                    newRange.LastPixel = Array.IndexOf(currentModel.ModelWavelengths, float.Parse(newRangeTokens[1]));
                                }
                                else
                                {
                                    newRange.FirstPixel = 0;
                                    newRange.LastPixel = 0;
                                }
                            }

                            // Only ranges whose Range text is non-empty are kept.
                            if (newRange.Range != "")
                            {
                                newRangeRow.SpectraRanges.Add(newRange);
                            }
                        }

                        currentModel.SpectraRangeRows.Add(newRangeRow);
                    }
				}
			}
		}

        #endregion

        /// <summary>
        /// Compiles the model code, then rebuilds the preview as one transparent label per
        /// AssemblyUtils entry on a black 400 x 240 image. The preview is hidden while its controls
        /// are replaced and shown again at the end.
        /// </summary>
        private void ReDrawPreview()
        {
            CompileModelCode();

            picPreview.Visible = false;

            picPreview.Controls.Clear();

            picPreview.BackgroundImage = null;

            picPreview.BackColor = Color.Black;

            // Fonts are scaled by 96/DpiX so text keeps the same pixel size on any display. A
            // point is DPI/72 pixels, so 11.25 pt times 96/DpiX always draws 15 px high, 16 pt
            // about 21 px and 53.25 pt 71 px.
            float dpiScale = 96 / picPreview.CreateGraphics().DpiX;

            smallFont = new Font("Arial", 11.25f * dpiScale);
            mediumFont = new Font("Arial", 16f * dpiScale);
            largeFont = new Font("Arial", 53.25f * dpiScale);

            Bitmap b = new Bitmap(400, 240);
            Graphics.FromImage(b).Clear(Color.Black);
            picPreview.BackgroundImage = b;
            // ImageLayout.None draws the bitmap at the top-left corner without scaling.
            picPreview.BackgroundImageLayout = ImageLayout.None;

            picPreview.Controls.Clear();

            for (int i = 0; i < AssemblyUtils.Text.Length; i++)
            {
                string element = AssemblyUtils.ElementName[i];
                string text = AssemblyUtils.Text[i];
                Point location = new Point(AssemblyUtils.Left[i], AssemblyUtils.Top[i]);
                int fontSize = AssemblyUtils.FontSize[i];
                bool alignRight = AssemblyUtils.AlignRight[i];

                TransparentLabel lbl = new TransparentLabel();

                lbl.Name = element;
                lbl.AutoSize = true;
                
                // The record number label gets no drag handlers, and newLabel_MouseDown also
                // refuses it by name.
                if (element != "RecordNumberVariable")
                {
                    lbl.Cursor = Cursors.SizeAll;
                    lbl.MouseDown += newLabel_MouseDown;
                    lbl.MouseMove += newLabel_MouseMove;
                    lbl.MouseUp += newLabel_MouseUp;
                }

                // Size code 3 is large, 2 is medium, and any other value is small. Large labels
                // are drawn 15 px left of their stored X; newLabel_MouseUp adds those 15 px back.
                if (fontSize == 3)
                {
                    lbl.Font = largeFont;
                    location.X -= 15;
                }
                else if (fontSize == 2)
                {
                    lbl.Font = mediumFont;
                }
                else
                {
                    lbl.Font = smallFont;
                }

                lbl.BackColor = Color.Transparent;
                lbl.Location = location;
                lbl.ForeColor = Color.White;
                
                lbl.Text = text;
                lbl.Visible = !AssemblyUtils.Hidden[i];

                picPreview.Controls.Add(lbl);

                // For right alignment the stored X is the right edge. Width is read after text and
                // font are set, so it is the width of the auto-sized label.
                if (alignRight)
                {
                    lbl.Left = lbl.Left - lbl.Width;
                }
            }

			// Each positive entry in AssemblyUtils.Beeps makes one BeeperUtils.Beep call, with
			// that entry as the last argument; zero and negative entries are skipped.
			foreach (int beep in AssemblyUtils.Beeps)
			{
				if (beep > 0)
				{
					BeeperUtils.Beep(1000, 1000, beep);
				}
			}

			// -1 means no element is selected, and the property grid is then cleared.
			if (currentlySelectedScreenElement != -1 && currentModel.ScreenElements.Count > 0)
			{
				pgScreenElements.SelectedObject = currentModel.ScreenElements[currentlySelectedScreenElement];
			}
			else
			{
                pgScreenElements.SelectedObject = null;
			}

            picPreview.Visible = true;
        }

        /// <summary>
        /// Ends a drag. It turns the label's on-screen position back into the stored location by
        /// undoing ReDrawPreview's shifts: +15 for large labels and +Width for right-aligned ones.
        /// A right-aligned medium label 80 px wide dropped at Left 317 stores X 397. It expects
        /// pgScreenElements.SelectedObject to be the dragged element's Label.
        /// </summary>
        private void newLabel_MouseUp(object sender, MouseEventArgs e)
        {
            if (actcontrol != null)
            {
                Point act = actcontrol.Location;

                if (((Label)pgScreenElements.SelectedObject).FontSize == FontType.Large)
                {
                    act = new Point(act.X + 15, act.Y);
                }
                else
                {
                    act = new Point(act.X, act.Y);
                }

                if (((Label)pgScreenElements.SelectedObject).Alignment == AlignmentType.Right)
                {
                    act.X = act.X + ((TransparentLabel)actcontrol).Width;
                }
                ((TransparentLabel)actcontrol).BorderStyle = BorderStyle.None;

                ((Label)pgScreenElements.SelectedObject).Location = act;

                ((Label)currentModel.ScreenElements[lstScreenElements.SelectedIndex]).Location = act;

                ((TransparentLabel)actcontrol).IsMoving = false;

                // Large labels go behind their sibling labels and the others come to the front.
                if (((Label)pgScreenElements.SelectedObject).FontSize == FontType.Large)
                {
                    ((TransparentLabel)actcontrol).SendToBack();
                }
                else
                {
                    ((TransparentLabel)actcontrol).BringToFront();
                }

                ((TransparentLabel)actcontrol).Invalidate();
                ((TransparentLabel)actcontrol).Refresh();

                pgScreenElements.Refresh();
                // Clearing actcontrol ends the drag, so MouseMove stops moving the label.
                actcontrol = null;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Starts a drag only when none is active. The pressed label must match a list item by
        /// name, and that item is selected; with no match, or for the record number label, the drag
        /// is abandoned.
        /// </summary>
        private void newLabel_MouseDown(object sender, MouseEventArgs e)
        {
            if (actcontrol == null)
            {
                actcontrol = sender as Control;
                bool thisone = false;
                for (int i = 0; i < lstScreenElements.Items.Count; i++)
                {
                    string o = (string)lstScreenElements.Items[i];

                    if (o == actcontrol.Name && actcontrol.Name != "RecordNumberVariable")
                    {
                        lstScreenElements.SelectedIndex = i;
                        thisone = true;
                        break;
                    }
                }
                if (!thisone)
                {
                    actcontrol = null;
                    return;
                }
                
                // The press point is relative to the label, and MouseMove measures movement from
                // it.
                preloc = e.Location;

                ((TransparentLabel)actcontrol).BringToFront();
                ((TransparentLabel)actcontrol).IsMoving = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Moves only the label being dragged. e.Location is relative to the label, which moves
        /// with the cursor, so preloc stays fixed. Pressing at (10, 5) and moving to (14, 7) shifts
        /// the label by (4, 2), after which the cursor is again at (10, 5) within it.
        /// </summary>
        private void newLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (actcontrol != null)
            {
                if ((object)actcontrol == (object)sender)
                {

                    Point newloc = actcontrol.Location;


                    newloc.Offset(e.Location.X - preloc.X, e.Location.Y - preloc.Y);

                    actcontrol.Location = newloc;
                    actcontrol.Cursor = Cursors.SizeAll;
                }
            }
        }
    }
}
