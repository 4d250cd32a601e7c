/*
 * Handles hover highlighting on the prediction-error and regression-coefficient charts and the
 * wavelength hunt panel, along with a few grid, splitter and search-tab handlers. For the hunt
 * panel, per-pixel correlation R² values for the chosen reference value become spectra ranges that
 * lie above a slider-set floor and outside the user's excluded wavelengths. Changing the hunting
 * combo sets up the slider while ignoreSuggestSpectraR2Change is raised. It then calls
 * trkMinimumR2_ValueChanged itself, which stores the floor, rebuilds ranges via ApplyHuntResults
 * and redraws the spectra graph. The form's Enabled flag doubles as a signal that suppresses the
 * grid SelectionChanged handlers during bulk updates.
 */
using System.Windows.Forms.DataVisualization.Charting;
using System.Deployment.Application;
using System.Threading;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ModelBuilder.Data;
using System.Drawing.Imaging;
using ModelBuilder.Utils;

namespace ModelBuilder
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Highlights the point under the cursor in series 1–3 and clears all other labels. The
		/// hover counts only when both hit tests land on a series other than "Perfect Prediction".
		/// The highlighted index comes from the data-point hit test, and the same index i addresses
		/// all three series, the training set rows and the selected result's specimen arrays.
		/// </summary>
		private void chartPredictionError_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			HitTestResult dataPointHitTest = chartPredictionError.HitTest(e.X, e.Y, ChartElementType.DataPoint);
			HitTestResult hitTest = chartPredictionError.HitTest(e.X, e.Y);

			if (hitTest != null && hitTest.PointIndex != -1 && hitTest.Series != null && dataPointHitTest.Series != null && !hitTest.Series.Name.Equals("Perfect Prediction") && !dataPointHitTest.Series.Name.Equals("Perfect Prediction"))
			{
				chartPredictionError.Series[1].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
				chartPredictionError.Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
				chartPredictionError.Series[2].SmartLabelStyle.IsMarkerOverlappingAllowed = false;

				for (int i = 0; i < chartPredictionError.Series[1].Points.Count(); i++)
				{
					if (i == dataPointHitTest.PointIndex)
					{
						chartPredictionError.Series[1].Points[i].MarkerSize = 10;
						chartPredictionError.Series[1].Points[i].MarkerStyle = MarkerStyle.Circle;
						chartPredictionError.Series[2].Points[i].MarkerSize = 10;
						chartPredictionError.Series[2].Points[i].MarkerStyle = MarkerStyle.Circle;
						chartPredictionError.Series[3].Points[i].MarkerSize = 10;
						chartPredictionError.Series[3].Points[i].MarkerStyle = MarkerStyle.Circle;

						string sampleLabel = "";
						// The result is picked by the selected reference value and the selected
						// entry in the principal-component list.
						int sampleID = results[cboAnalysisReferenceValues.SelectedIndex][lstPrincipleComponents.SelectedIndex].SpecimenIDs[i];
						string sampleTitle = results[cboAnalysisReferenceValues.SelectedIndex][lstPrincipleComponents.SelectedIndex].SpecimenTitles[i];
						// The title is added only when the training row's name is not blank. For
						// example, ID 7 with title "A" and Y 1.234 gives "#7 (A)  = 1.23".
						if (currentModel.TrainingSetRows[i].Name.Trim().Length > 0)
						{
							sampleLabel = "#" + sampleID.ToString() + " (" + sampleTitle.Trim() + ") ";
						}
						else
						{
							sampleLabel = "#" + sampleID.ToString();
						}

						chartPredictionError.Series[1].Points[i].Label = sampleLabel + " = " + chartPredictionError.Series[1].Points[i].YValues[0].ToString("F2");
						chartPredictionError.Series[1].Points[i].Font = new Font(chartPredictionError.Series[1].Points[i].Font.FontFamily, 14, FontStyle.Bold);
						chartPredictionError.Series[1].Points[i].LabelForeColor = chartPredictionError.Series[1].Points[i].Color;

						chartPredictionError.Series[2].Points[i].Label = sampleLabel + " = " + chartPredictionError.Series[2].Points[i].YValues[0].ToString("F2");
						chartPredictionError.Series[2].Points[i].Font = new Font(chartPredictionError.Series[2].Points[i].Font.FontFamily, 14, FontStyle.Bold);
						chartPredictionError.Series[2].Points[i].LabelForeColor = chartPredictionError.Series[2].Points[i].Color;

						chartPredictionError.Series[3].Points[i].Label = sampleLabel + " = " + chartPredictionError.Series[3].Points[i].YValues[0].ToString("F2");
						chartPredictionError.Series[3].Points[i].Font = new Font(chartPredictionError.Series[3].Points[i].Font.FontFamily, 14, FontStyle.Bold);
						chartPredictionError.Series[3].Points[i].LabelForeColor = chartPredictionError.Series[3].Points[i].Color;
					}
					else
					{
						// Non-hovered points shrink to size 5, and only series 3 hides its marker,
						// so series 1 and 2 keep their markers visible.
						chartPredictionError.Series[3].Points[i].MarkerStyle = MarkerStyle.None;
						chartPredictionError.Series[1].Points[i].MarkerSize = 5;
						chartPredictionError.Series[2].Points[i].MarkerSize = 5;
						chartPredictionError.Series[3].Points[i].MarkerSize = 5;
						chartPredictionError.Series[1].Points[i].Label = "";
						chartPredictionError.Series[2].Points[i].Label = "";
						chartPredictionError.Series[3].Points[i].Label = "";
					}
				}
			}
			else
			{
				for (int i = 0; i < chartPredictionError.Series[1].Points.Count(); i++)
				{
					chartPredictionError.Series[3].Points[i].MarkerStyle = MarkerStyle.None;
					chartPredictionError.Series[1].Points[i].MarkerSize = 5;
					chartPredictionError.Series[2].Points[i].MarkerSize = 5;
					chartPredictionError.Series[3].Points[i].MarkerSize = 5;
					chartPredictionError.Series[1].Points[i].Label = "";
					chartPredictionError.Series[2].Points[i].Label = "";
					chartPredictionError.Series[3].Points[i].Label = "";
				}
			}
		}

		/// <summary>
		/// Resets marker size and labels on series 1 and 2 only.
		/// </summary>
		private void chartPredictionError_MouseLeave(object sender, System.EventArgs e)
		{
			for (int i = 0; i < chartPredictionError.Series[1].Points.Count(); i++)
			{
				chartPredictionError.Series[1].Points[i].MarkerSize = 5;
				chartPredictionError.Series[2].Points[i].MarkerSize = 5;
				chartPredictionError.Series[1].Points[i].Label = "";
				chartPredictionError.Series[2].Points[i].Label = "";
			}
		}

		/// <summary>
		/// Setting chartPixel to -1 and invalidating picSpectraGraph makes the spectra graph
		/// repaint without a wavelength tied to this chart.
		/// </summary>
		private void chartRegressionCoefficients_MouseLeave(object sender, System.EventArgs e)
		{
			for (int i = 0; i < chartRegressionCoefficients.Series[0].Points.Count(); i++)
			{
				chartRegressionCoefficients.Series[0].Points[i].MarkerSize = 5;
				chartRegressionCoefficients.Series[0].Points[i].Label = "";
			}
			chartPixel = -1;
			picSpectraGraph.Invalidate();
		}

		/// <summary>
		/// Labels the hovered coefficient with its value and wavelength and sets chartPixel from
		/// that wavelength's position in ModelWavelengths, so the spectra graph can mark it.
		/// chartPixel is reset first, so any move off a point clears it.
		/// </summary>
		private void chartRegressionCoefficients_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			HitTestResult dataPointHitTest = chartRegressionCoefficients.HitTest(e.X, e.Y, ChartElementType.DataPoint);
			HitTestResult hitTestResult = chartRegressionCoefficients.HitTest(e.X, e.Y);

			chartPixel = -1;
			if (hitTestResult != null && hitTestResult.PointIndex != -1 && hitTestResult.ChartElementType != ChartElementType.Nothing)
			{
				chartRegressionCoefficients.Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
				// Builds one component count per reference value. A user choice (anything but -1)
				// wins; otherwise the count comes from the IsBest result.
				int[] pcs = new int[cboAnalysisReferenceValues.Items.Count];
				for (int r = 0; r < cboAnalysisReferenceValues.Items.Count; r++)
				{
					if (userSelectedPCs[r] != -1)
					{
						pcs[r] = userSelectedPCs[r];
					}
					else
					{
						// With no user choice, the component count of the result flagged IsBest is
						// used. If several are flagged, the last one wins.
						int q = 1;
						// q runs from 1 up to the largest PrincipleComponents, reading
						// results[r][q - 1]. If nothing is flagged, pcs[r] stays 0.
						while (q <= results[r].Max(x => x.PrincipleComponents))
						{
							if (results[r][q - 1].IsBest)
							{
								pcs[r] = q;
							}
							q++;
						}
					}
				}

				for (int i = 0; i < chartRegressionCoefficients.Series[0].Points.Count(); i++)
				{
					if (i == dataPointHitTest.PointIndex)
					{
						// The component count is shifted down by one and held at 0 or more before
						// indexing results.
						int pc = pcs[cboAnalysisReferenceValues.SelectedIndex] - 1;
						// For example, with no user choice and no IsBest result, pcs holds 0, pc
						// becomes -1 and is raised to 0, so the first result is used.
						if (pc < 0)
						{
							pc = 0;
						}

						// The point's XValue is used as an index into the result's Wavelengths.
						// For example, Y 0.456 at XValue 12 with Wavelengths[12] = 850 gives "0.46
						// @ 850 nm".
						chartRegressionCoefficients.Series[0].Points[i].Label = chartRegressionCoefficients.Series[0].Points[i].YValues[0].ToString("F2") + " @ " + results[cboAnalysisReferenceValues.SelectedIndex][pc].Wavelengths[(int)chartRegressionCoefficients.Series[0].Points[i].XValue] + " nm";
						// If the wavelength is not in ModelWavelengths, IndexOf returns -1 and
						// chartPixel becomes -2.
						int q = Array.IndexOf(currentModel.ModelWavelengths, results[cboAnalysisReferenceValues.SelectedIndex][pc].Wavelengths[(int)chartRegressionCoefficients.Series[0].Points[i].XValue]);
						chartPixel = q - 1;
						chartRegressionCoefficients.Series[0].Points[i].Font = new Font(chartRegressionCoefficients.Series[0].Points[i].Font.FontFamily, 11, FontStyle.Bold);
						chartRegressionCoefficients.Series[0].Points[i].LabelForeColor = Color.Black;
						picSpectraGraph.Invalidate();
					}
					else
					{
						chartRegressionCoefficients.Series[0].Points[i].Label = "";
					}
				}
			}
			else
			{
				for (int i = 0; i < chartRegressionCoefficients.Series[0].Points.Count(); i++)
				{
					chartRegressionCoefficients.Series[0].Points[i].Label = "";
				}
			}
		}

		void ShowWavelengthHuntDialog()
		{
			// PerformLayout and DoEvents let the panel lay out and paint before the caller goes
			// on.
			splitWavelengthHunt.Visible = true;
			pnlWavelengthHunt.Visible = true;
			this.PerformLayout();
			Application.DoEvents();
		}

		void HideWavelengthHuntDialog()
		{
			splitWavelengthHunt.Visible = false;
			pnlWavelengthHunt.Visible = false;
			this.PerformLayout();
			Application.DoEvents();
		}

		/// <summary>
		/// Rebuilds the SpectraRanges of one reference value's row from its hunting results. With
		/// the slider enabled, ranges are the runs of pixels whose R² exceeds the row's stored
		/// floor. With it disabled, the list is cleared. Either way the row ends with at least one
		/// range, and the grid is then resynced.
		/// </summary>
		void ApplyHuntResults(int aReferenceValue)
		{
			if (currentModel.huntingResults == null)
			{
				return;
			}

			if (trkMinimumR2.Enabled)
			{
				// r2s runs parallel to huntingResults. Excluded pixels get -1 so they fall below
				// any floor that is not negative.
				double[] r2s = new double[currentModel.huntingResults[aReferenceValue].Count];
				float[][] ex = currentModel.SpectraRangeRows[aReferenceValue].ExcludedWavelengths;
				for (int i = 0; i < r2s.Length; i++)
				{
					SearchSpectra.WavelengthHuntResults hr = (SearchSpectra.WavelengthHuntResults)currentModel.huntingResults[aReferenceValue][i];
					if (IsWavelengthExcluded(hr.Pixel, ex))
					{
						r2s[i] = -1;
					}
					else
					{
						r2s[i] = hr.R2;
					}
				}

				//whats the user select R^2 floor?
				float minimumR2 = currentModel.SpectraRangeRows[aReferenceValue].WavelengthHuntMinimumR2;

				//find the spectra ranges
				List<SpectraRange> spectraRanges = new List<SpectraRange>();
				// The loop stops one short of the end, so the last pixel can only close a range,
				// never start one.
				for (int i = 0; i < r2s.Length - 1; i++)
				{
					//is this a valid start of a peak?
					if (r2s[i] > minimumR2)
					{
						// Example: r2s [0.1, 0.6, 0.7, 0.2] with floor 0.5. At i = 1 the scan
						// steps back to 0, then forward to 3, giving a range over pixels 0..3. The
						// outer i++ then moves past 3.
						SpectraRange r = new SpectraRange(currentModel.SpectraRangeRows[aReferenceValue]);

						//ensure we are AT the start of the range
						while (i > 0 && r2s[i] > minimumR2)
						{
							i--;
						}

						// Pixel is truncated to a whole number before the lookup, so only
						// whole-valued entries in ModelWavelengths can match. Otherwise IndexOf
						// gives -1.
						r.FirstPixel = Array.IndexOf(currentModel.ModelWavelengths, (float)(int)currentModel.huntingResults[aReferenceValue][i].Pixel);

						//search to the end of the range
						i++;
						// Ranges end on the first pixel at or below the floor, so each range
						// includes one boundary pixel on each side, or on the last pixel.
						while (i < r2s.Length - 1 && r2s[i] > minimumR2)
						{
							i++;
						}

						r.LastPixel = Array.IndexOf(currentModel.ModelWavelengths, (float)(int)currentModel.huntingResults[aReferenceValue][i].Pixel);
						// Ranges are kept only when their model-wavelength indices fall strictly
						// between 39 and 272.
						if (r.FirstPixel > 39 && r.LastPixel < 272)
						{
							spectraRanges.Add(r);
						}
					}
				}

				// Because each range includes its boundary pixels, two runs split by a single
				// pixel at or below the floor share a pixel. For example, [0.1, 0.6, 0.2, 0.7,
				// 0.1] yields 0..2 and 2..4, which join into 0..4. Carrying FirstPixel forward
				// lets chains of such ranges collapse into the last one added.
				List<SpectraRange> joinedShortRanges = new List<SpectraRange>();
				for (int i = 0; i < spectraRanges.Count; i++)
				{
					if (i < spectraRanges.Count - 1)
					{
						if (spectraRanges[i].LastPixel == spectraRanges[i + 1].FirstPixel)
						{
							spectraRanges[i + 1].FirstPixel = spectraRanges[i].FirstPixel;
							continue;
						}
					}
					joinedShortRanges.Add(spectraRanges[i]);
				}

				currentModel.SpectraRangeRows[aReferenceValue].SpectraRanges = joinedShortRanges;
			}
			else
			{
				currentModel.SpectraRangeRows[aReferenceValue].SpectraRanges.Clear();
			}

			//no ranges?
			if (currentModel.SpectraRangeRows[aReferenceValue].SpectraRanges.Count == 0)
			{
				// An empty result gets one SpectraRange built from the row, so every row keeps at
				// least one range.
				currentModel.SpectraRangeRows[aReferenceValue].SpectraRanges.Add(new SpectraRange(currentModel.SpectraRangeRows[aReferenceValue]));
			}

			// Rebuilding the grid raises SelectionChanged under Mono; with the form disabled,
			// gridModelSpectra_SelectionChanged leaves it alone.
			bool wasEnabled = this.Enabled;
			this.Enabled = false;
			SyncModelSpectraGridWithModel();
			gridModelSpectra.ClearSelection();
			this.Enabled = wasEnabled;
		}

		private void panel2_Resize(object sender, EventArgs e)
		{
			// When the panel is dragged narrower than 263, its width is restored, the hunt panel
			// is hidden and the spectra graph redrawn.
			if (pnlWavelengthHunt.Width < 263)
			{
				pnlWavelengthHunt.Width = 263;
				HideWavelengthHuntDialog();
				RenderSpectraGraph();
			}
		}

		private void trkMinimumR2_ValueChanged(object sender, EventArgs e)
		{
			//slider is hidden
			if (!trkMinimumR2.Visible)
			{
				return;
			}

			//user is changing the values programmatically
			if (ignoreSuggestSpectraR2Change)
			{
				return;
			}

			//NO?
			if (cboHuntingReferenceValues.SelectedIndex == -1)
			{
				return;
			}

			// The slider holds R² times 100, so 45 becomes 0.45.
			float R2 = ((float)(trkMinimumR2.Value) / 100f);

			//save this so we dont have to rehunt every time the user
			//selects an existing input
			currentModel.SelectedSuggestSpectraR2s[cboHuntingReferenceValues.SelectedIndex] = R2;

			//save
			currentModel.SpectraRangeRows[cboHuntingReferenceValues.SelectedIndex].WavelengthHuntMinimumR2 = R2;

			// "0.##" drops trailing zeros, so 0.50 shows as "0.5".
			lblMinimumR2Value.Text = R2.ToString("0.##");
			ApplyHuntResults(cboHuntingReferenceValues.SelectedIndex);
			gridModelSpectra.Rows[cboHuntingReferenceValues.SelectedIndex].Selected = true;
			RenderSpectraGraph();
		}

		/// <summary>
		/// Raising ignoreSuggestSpectraR2Change keeps the Minimum, Maximum and Value changes below
		/// from running trkMinimumR2_ValueChanged's work mid-setup. The handler is then called once
		/// at the end.
		/// </summary>
		private void cboHuntingReferenceValues_SelectedIndexChanged(object sender, EventArgs e)
		{
			ignoreSuggestSpectraR2Change = true;
			try
			{
				lblReferenceValueContent.Text = cboHuntingReferenceValues.Text + " Value";
				lblWavelengthCorrelationR2.Text = cboHuntingReferenceValues.Text + " ʎ Correlation R²";
				RenderSpectraGraph();
				double max = (from o in currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex] where o.R2 > 0 select o).Min(r => r.R2);
				max = (from r in currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex] select r.R2).Max();
				trkMinimumR2.Minimum = 5;
				// The slider's top is the highest R² for this reference value times 100, so 0.82
				// gives 82.
				trkMinimumR2.Maximum = (int)(max * 100);

				//this is a new input.  User has not changed the default
				if (currentModel.SelectedSuggestSpectraR2s[cboHuntingReferenceValues.SelectedIndex] == -1)
				{
					// A stored -1 means the user never moved the slider for this reference value,
					// so the model's default floor is used. TrackBar throws when Value is set
					// outside Minimum..Maximum, which sends control to the catch.
					trkMinimumR2.Value = (int)(currentModel.DefaultSuggestSpectraR2s[cboHuntingReferenceValues.SelectedIndex] * 100);
				}
				else
				{
					trkMinimumR2.Value = (int)(currentModel.SelectedSuggestSpectraR2s[cboHuntingReferenceValues.SelectedIndex] * 100);
				}

				// The slider is only usable when the best R² exceeds 0.05, the floor that matches
				// Minimum 5.
				trkMinimumR2.Enabled = max > 0.05;
				lblMinimumR2.Enabled = trkMinimumR2.Enabled;
				lblMinimumR2Value.Enabled = trkMinimumR2.Enabled;
				gridModelSpectra.Rows[cboHuntingReferenceValues.SelectedIndex].Selected = true;
			}
			catch (Exception)
			{
				// On any failure the slider is disabled at 0..1. The following ValueChanged call
				// then makes ApplyHuntResults clear the ranges down to the single default one.
				trkMinimumR2.Minimum = 0;
				trkMinimumR2.Maximum = 1;
				trkMinimumR2.Value = 0;
				trkMinimumR2.Enabled = false;
				lblMinimumR2.Enabled = trkMinimumR2.Enabled;
				lblMinimumR2Value.Enabled = trkMinimumR2.Enabled;
				gridModelSpectra.Rows[cboHuntingReferenceValues.SelectedIndex].Selected = true;
			}
			// The flag is cleared before the explicit call, otherwise that call would return at
			// once.
			ignoreSuggestSpectraR2Change = false;
			trkMinimumR2_ValueChanged(sender, e);
		}

		private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			splitter.Invalidate();
			splitter.Refresh();
		}

		/// <summary>
		/// Parses comma-separated entries, with "nm" removed, each either one wavelength or "a-b".
		/// For example, "400nm - 450nm, 520nm" gives {400, 450}, {520}, and "450-400" is stored as
		/// {400, 450}. Any unparsable entry, or any value outside 290..1200, makes the whole result
		/// an empty array. Blank input fails too, since Split yields one empty entry.
		/// </summary>
		private float[][] parseWavelengths(string aData)
		{
			float[][] ret = new float[][] { };
			List<float[]> waves = new List<float[]>();
			string[] s = aData.Replace("nm", "").Split(new char[] { ',' });
			foreach (string ss in s)
			{
				string[] range = ss.Split(new char[] { '-' });
				if (range.Length == 2)
				{
					float start;
					if (!float.TryParse(range[0], out start))
						return ret;

					//out of range?
					if (start > 1200 || start < 290)
						return ret;

					float end;
					if (!float.TryParse(range[1], out end))
						return ret;

					//out of range?
					if (end > 1200 || end < 290)
						return ret;

					if (start < end)
						waves.Add(new float[] { start, end });
					else
						waves.Add(new float[] { end, start });
				}
				else
				{
					float singleWavelength;
					if (!float.TryParse(ss, out singleWavelength))
						return ret;

					//out of range?
					if (singleWavelength > 1200 || singleWavelength < 290)
						return ret;

					waves.Add(new float[] { singleWavelength });
				}
			}

			ret = waves.ToArray();
			return ret;
		}

		/// <summary>
		/// Single entries match only by exact equality, and ranges include both ends. An empty
		/// array excludes nothing.
		/// </summary>
		bool IsWavelengthExcluded(float aWavelength, float[][] aWavelengths)
		{
			bool ret = false;

			for (int i = 0; i < aWavelengths.Length; i++)
			{
				if (aWavelengths[i].Length == 1)
				{
					if (aWavelength == aWavelengths[i][0])
					{
						ret = true;
						break;
					}
				}
				else
				{
					if (aWavelength >= aWavelengths[i][0] && aWavelength <= aWavelengths[i][1])
					{
						ret = true;
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Blank text is accepted and clears the exclusions. Non-blank text that parses to nothing
		/// cancels validation, so focus stays in the box.
		/// </summary>
		private void txtExcludedWavelengths_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//NO?
			if (cboHuntingReferenceValues.SelectedIndex == -1)
			{
				return;
			}

			float[][] ex = parseWavelengths(txtExcludedWavelengths.Text);
			if (txtExcludedWavelengths.Text.Trim().Length > 0)
			{
				e.Cancel = (ex.Length == 0);
			}
			else
			{
				e.Cancel = false;
			}

			if (!e.Cancel)
			{
				currentModel.SpectraRangeRows[cboHuntingReferenceValues.SelectedIndex].ExcludedWavelengths = ex;

				//ok reformat this text so that its pretty.
				ex = currentModel.SpectraRangeRows[cboHuntingReferenceValues.SelectedIndex].ExcludedWavelengths;
				// Rewrites the accepted list in a form parseWavelengths reads back to the same
				// values, such as "400nm - 450nm, 520nm".
				string text = "";
				for (int i = 0; i < ex.Length; i++)
				{
					float[] lex = ex[i];
					if (lex.Length == 1)
					{
						text += lex[0] + "nm";
					}
					else
					{
						text += lex[0] + "nm - " + lex[1] + "nm";
					}

					if (i < ex.Length - 1)
					{
						text += ", ";
					}
				}
				txtExcludedWavelengths.Text = text;

				ApplyHuntResults(cboHuntingReferenceValues.SelectedIndex);
				gridModelSpectra.Rows[cboHuntingReferenceValues.SelectedIndex].Selected = true;
				RenderSpectraGraph();
			}
		}

		private void hideWavelengthHuntDialogToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Swaps the model tabs for the search tab, resets progress and runs
			// searchSpectraBackgroundWorker_DoWork on a new BackgroundWorker. No completion or
			// progress handler is attached here.
			mnuToolbar.Enabled = false;
			tcModel.TabPages.Remove(tpTrainingSet);
			tcModel.TabPages.Remove(tpReferenceValues);
			tcModel.TabPages.Remove(tpModelSpectra);
			tcModel.TabPages.Remove(tpModelAnalysis);
			pbSearchProgress.Value = 0;
			btnCancelSearch.Enabled = true;
			lblSearchStatus.Text = "Initializing...";
			tcModel.TabPages.Add(tpSearch);
			tpSearch.Invalidate();
			tpSearch.Refresh();
			Application.DoEvents();
			searchSpectraBackgroundWorker = new BackgroundWorker();
			searchSpectraBackgroundWorker.DoWork += new DoWorkEventHandler(searchSpectraBackgroundWorker_DoWork);
			searchSpectraBackgroundWorker.RunWorkerAsync();
		}

		private void btnCancelSearch_Click(object sender, EventArgs e)
		{
			// The search stops at its next wavelength and resets Cancel. It is not waited for: this
			// click is usually handled inside the search's progress update, which the search
			// waits on.
			SearchSpectra.Cancel = true;

			Cursor = Cursors.Default;
			lblSearchStatus.Text = "Search for Model Spectra Cancelled!";
			btnCancelSearch.Enabled = false;
			tpSearch.Invalidate();
			tpSearch.Refresh();
			Application.DoEvents();
			// The one-second pause leaves the cancelled message on screen while the UI is blocked.
			Thread.Sleep(1000);

			mnuToolbar.Enabled = true;
			tcModel.Enabled = true;
			picSpectraGraph.Enabled = true;
			// Focus leaves the clicked Cancel button first: under Mono, taking the last tab away
			// from the focused control moves focus into a tab control with no tabs, which throws.
			tcModel.Focus();
			tcModel.TabPages.Remove(tpSearch);
			// The restored tabs are training set, reference values, model spectra and device view.
			tcModel.TabPages.Add(tpTrainingSet);
			tcModel.TabPages.Add(tpReferenceValues);
			tcModel.TabPages.Add(tpModelSpectra);
			tcModel.TabPages.Add(tpDeviceView);
			// Pumps messages for about 250 ms so the tab changes settle and paint.
			for (int i = 0; i < 25; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Runs only for user-driven changes: a disabled form means a bulk update, and only a
		/// focused grid counts. Setting the combo index runs
		/// cboHuntingReferenceValues_SelectedIndexChanged.
		/// </summary>
		private void gridModelSpectra_SelectionChanged(object sender, System.EventArgs e)
		{
			//performing a bunch of updates
			if (!this.Enabled)
			{
				return;
			}

			if (gridModelSpectra.Focused)
			{
				picSpectraGraph.Invalidate();

				//switch the combo box on the other datagrid as well
				// (until Find Correlation has results there is nothing to switch, and the box may
				// hold fewer items than the grid has rows)
				if (currentModel.huntingResults != null && gridModelSpectra.SelectedRows.Count > 0 && gridModelSpectra.SelectedRows[0].Index < cboHuntingReferenceValues.Items.Count)
				{
					cboHuntingReferenceValues.SelectedIndex = gridModelSpectra.SelectedRows[0].Index;
				}
			}
		}

		private void gridTrainingSet_SelectionChanged(object sender, System.EventArgs e)
		{
			//performing a bunch of updates
			if (!this.Enabled)
			{
				return;
			}

			// Records the selected row indices in selectedRows and colours each selected row with
			// randomColors at that row's index.
			this.Cursor = Cursors.WaitCursor;
			selectedRows.Clear();
			foreach (DataGridViewRow dvr in gridTrainingSet.SelectedRows)
			{
				selectedRows.Add(dvr.Index);
			}

			//update the row colors
			for (int i = 0; i < gridTrainingSet.Rows.Count; i++)
			{
				DataGridViewRow dvr = gridTrainingSet.Rows[i];

				//skip the new row
				if (dvr.IsNewRow)
				{
					// The new-row placeholder always keeps the system highlight colour.
					dvr.DefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
					continue;
				}

				//user has removed selectio of all rows, return it to normal.
				if (gridTrainingSet.SelectedRows.Count == 0)
				{
					dvr.DefaultCellStyle.SelectionBackColor = gridTrainingSet.RowsDefaultCellStyle.SelectionBackColor;
					continue;
				}

				//color code this row
				else
				{
					if (dvr.Selected)
					{
						dvr.DefaultCellStyle.SelectionBackColor = randomColors[i];
					}
					else
					{
						//reset the color
						dvr.DefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
					}
				}
			}

			//dont redraw the entire graph like crazy in this event, so delay it
			if (trainingSetGridChanged || gridTrainingSet.SelectionMode == DataGridViewSelectionMode.ColumnHeaderSelect || gridTrainingSet.SelectionMode == DataGridViewSelectionMode.RowHeaderSelect)
			{
				//rendering the spectra graph takes a lot of time.  We don't want to do it every selection change
				graphRedrawOnDelay.Enabled = false;
				graphRedrawOnDelay.Enabled = true;
			}

			this.Cursor = Cursors.Default;
		}

		private void gridTrainingSet_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{
		}
	}
}
