/*
 * Exercises the wavelength hunt, which gives an R² for each reference value column at each
 * wavelength, and how the main window uses its results: the cancel flag, turning R² per pixel into
 * spectra ranges, and excluded wavelengths. The small models are built with known correlations, so
 * each R² is 1, near 0 or exactly 0. Window tests fill a model, sync the model spectra grid and
 * run WavelengthHunt after Unhook, then call the form's private handlers through the Forms
 * helpers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ModelBuilder;
using ModelBuilder.Data;
using ModelBuilder.Utils;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    /// <summary>
    /// SearchSpectra.Cancel is static, so these tests share one xUnit collection, which keeps them
    /// from running in parallel with each other.
    /// </summary>
    [Collection("SearchSpectra")]
    public class SearchSpectraTests
    {
        // Every MainForm hooks SearchSpectra.ProgressChanged (the program makes one) to show
        // progress on its search tab; the hunts here run without it.
        public SearchSpectraTests()
        {
            Unhook();
        }

        // Wavelength 500 follows column A, 503 follows column B, 506 follows neither, 509 is flat.
        static F750ModelFileData Model()
        {
            var model = new F750ModelFileData();
            model.ModelWavelengths = new float[] { 500, 503, 506, 509 };
            model.KnownValueColumns.Add(new KnownValueColumn(model, "A"));
            model.KnownValueColumns.Add(new KnownValueColumn(model, "B"));
            float[] b = { 4, 9, 1, 2, 8, 3 };
            float[] other = { 7, 2, 2, 9, 8, 1 };
            for (int i = 0; i < 6; i++)
            {
                // Column A of row i is i and wavelength 500 reads 2i + 1; wavelength 503 reads 5 -
                // B, a falling line that still gives R² 1.
                model.TrainingSetRows.Add(new TrainingSetRow(model) { SpecimenNumber = i + 1, Spectra = new float[] { 2 * i + 1, 5 - b[i], other[i], 1 } });
                // Reference rows are inserted at the front, so they run opposite to the training
                // rows; the R² of 1 below holds only if the hunt pairs rows by specimen number.
                model.KnownValueRows.Insert(0, new KnownValueRow(model, new float[] { i, b[i] }, i + 1));
            }
            return model;
        }

        [Fact]
        public void WavelengthHunt_GivesR2PerColumnAndWavelength()
        {
            // One list per reference column, each with one entry per model wavelength, so
            // hunt[1][1] is column B at 503.
            var hunt = SearchSpectra.WavelengthHunt(Model());

            Assert.Equal(2, hunt.Length);
            Assert.All(hunt, list => Assert.Equal(new float[] { 500, 503, 506, 509 }, list.Select(r => r.Pixel)));
            Assert.Equal(1.0, hunt[0][0].R2, 6);
            Assert.Equal(1.0, hunt[1][1].R2, 6);
            Assert.True(hunt[0][2].R2 < 0.1 && hunt[1][2].R2 < 0.1 && hunt[0][1].R2 < 0.1);
            // A flat wavelength has no variance, and the hunt gives exactly 0 for it.
            Assert.Equal(0.0, hunt[0][3].R2);
        }

        [Fact]
        public void WavelengthHunt_LeavesOutExcludedAndEmptyRows()
        {
            var model = Model();
            // Specimen 7 is excluded and specimen 8 has NaN reference values; if either one were
            // used, the R² of 1 asserted below would not hold.
            model.TrainingSetRows.Add(new TrainingSetRow(model) { SpecimenNumber = 7, Exclude = true, Spectra = new float[] { 40, 40, 0, 1 } });
            model.KnownValueRows.Add(new KnownValueRow(model, new float[] { 0, 0 }, 7));
            model.TrainingSetRows.Add(new TrainingSetRow(model) { SpecimenNumber = 8, Spectra = new float[] { 40, 40, 0, 1 } });
            model.KnownValueRows.Add(new KnownValueRow(model, new float[] { float.NaN, float.NaN }, 8));

            var hunt = SearchSpectra.WavelengthHunt(model);

            Assert.Equal(1.0, hunt[0][0].R2, 6);
            Assert.Equal(1.0, hunt[1][1].R2, 6);
        }

        [Fact]
        public void Cancel_StopsTheHuntAndIsCleared()
        {
            // Set before the call, the flag makes the hunt throw; the hunt also clears it, so the
            // next hunt is not cancelled.
            SearchSpectra.Cancel = true;
            Assert.Throws<OperationCanceledException>(() => SearchSpectra.WavelengthHunt(Model()));
            Assert.False(SearchSpectra.Cancel);
        }

        // A window with one column A = 0..5 over the 306 model wavelengths: pixels 20-25, 100-110
        // and 112-120 follow A (R² 1), 200-205 follow it loosely (R² 0.78), every other pixel
        // does not (R² 0.006).
        static MainForm TrainedForm()
        {
            MainForm form = new MainForm();
            F750ModelFileData model = form.currentModel;
            model.KnownValueColumns.Add(new KnownValueColumn(model, "A"));
            float[] loose = { 0, 2, 1, 3, 5, 4 };
            float[] other = { 7, 2, 2, 9, 8, 1 };
            for (int i = 0; i < 6; i++)
            {
                float[] spectra = new float[306];
                for (int p = 0; p < spectra.Length; p++)
                    spectra[p] = (p >= 20 && p <= 25) || (p >= 100 && p <= 120 && p != 111) ? i : p >= 200 && p <= 205 ? loose[i] : other[i];
                model.TrainingSetRows.Add(new TrainingSetRow(model) { SpecimenNumber = i + 1, Spectra = spectra });
                model.KnownValueRows.Add(new KnownValueRow(model, new float[] { i }, i + 1));
            }
            Call(form, "SyncModelSpectraGridWithModel");
            return form;
        }

        // The window after a hunt, as searchSpectraBackgroundWorker_DoWork leaves it.
        static MainForm HuntedForm(float minimumR2)
        {
            MainForm form = TrainedForm();
            // TrainedForm made a new MainForm, which hooked the progress event again.
            Unhook();
            F750ModelFileData model = form.currentModel;
            // Stores the results, a default minimum R² for the column and -1 in the selected list,
            // as the worker does; ApplyHuntResults then reads the row's own minimum.
            model.huntingResults = SearchSpectra.WavelengthHunt(model);
            model.DefaultSuggestSpectraR2s.Add(minimumR2);
            model.SelectedSuggestSpectraR2s.Add(-1);
            model.SpectraRangeRows[0].WavelengthHuntMinimumR2 = minimumR2;
            Call(form, "ApplyHuntResults", 0);
            // The reference value box gets the one column and selects it, as Find Correlation
            // fills it.
            Field<ComboBox>(form, "cboHuntingReferenceValues").Items.Add("A");
            Field<ComboBox>(form, "cboHuntingReferenceValues").SelectedIndex = 0;
            return form;
        }

        [Fact]
        public void CancelOfARunningFindCorrelation_BringsTheTabsBack()
        {
            // The window runs on a thread of its own, so a Cancel that never returns fails the
            // test by the timeout instead of hanging the run.
            string status = null;
            bool tabsBack = false;
            // The window lives on this thread; the test thread only waits for it.
            Thread ui = new Thread(() =>
            {
                MainForm form = TrainedForm();
                form.Show();
                Label label = Field<Label>(form, "lblSearchStatus");
                Button cancel = Field<Button>(form, "btnCancelSearch");
                bool clicked = false, returned = false;
                // The click comes while a progress update pumps messages, as a user's click does.
                label.TextChanged += (s, e) => { if (label.Text.StartsWith("Searching") && !clicked) { clicked = true; form.BeginInvoke(new MethodInvoker(() => { cancel.PerformClick(); returned = true; })); } };
                Call(form, "mnuSuggestSpectra_Click", null, null);
                // Pumps messages until the click has returned and the cancelled hunt has cleared
                // the flag.
                while (!returned || SearchSpectra.Cancel)
                    Application.DoEvents();
                status = label.Text;
                TabControl tabs = Field<TabControl>(form, "tcModel");
                tabsBack = tabs.TabPages.Contains(Field<TabPage>(form, "tpModelSpectra")) && !tabs.TabPages.Contains(Field<TabPage>(form, "tpSearch"));
                form.Dispose();
            });
            // As a background thread, it does not keep the test process alive if Cancel hangs.
            ui.IsBackground = true;
            ui.Start();

            Assert.True(ui.Join(TimeSpan.FromSeconds(30)), "Cancel did not return");
            Assert.Equal("Search for Model Spectra Cancelled!", status);
            Assert.True(tabsBack);
        }

        [Fact]
        public void ModelSpectraRows_AreSelectableBeforeFindCorrelation()
        {
            // Until Find Correlation fills it, the reference value box holds the designer's two
            // items.
            MainForm form = new MainForm();
            // Three columns give the grid a row 2 to select.
            foreach (string title in new[] { "A", "B", "C" })
                form.currentModel.KnownValueColumns.Add(new KnownValueColumn(form.currentModel, title));
            Call(form, "SyncModelSpectraGridWithModel");
            form.Show();
            Field<TabControl>(form, "tcModel").SelectedTab = Field<TabPage>(form, "tpModelSpectra");
            DataGridView grid = Field<DataGridView>(form, "gridModelSpectra");
            grid.Focus();
            Application.DoEvents();

            grid.Rows[2].Selected = true;
            Assert.Equal(2, grid.SelectedRows[0].Index);
            form.Dispose();
        }

        [Fact]
        public void AModelSpectraRowClickedBeforeFindCorrelation_LeavesTheSearchItsRanges()
        {
            // Shown, a window starts a blank model; the trained one is put in after.
            MainForm form = new MainForm();
            form.Show();
            // TrainedForm builds the trained model on a second window; only its model is used
            // here.
            F750ModelFileData model = TrainedForm().currentModel;
            form.currentModel = model;
            ShowModel(form);
            Field<TabControl>(form, "tcModel").SelectedTab = Field<TabPage>(form, "tpModelSpectra");
            DataGridView grid = Field<DataGridView>(form, "gridModelSpectra");
            grid.Focus();
            Application.DoEvents();
            // This is the click made before any hunt.
            grid.Rows[0].Selected = true;

            // Then the search ends and applies its results.
            Unhook();
            form.currentModel.huntingResults = SearchSpectra.WavelengthHunt(form.currentModel);
            form.currentModel.SpectraRangeRows[0].WavelengthHuntMinimumR2 = 0.9f;
            Call(form, "ApplyHuntResults", 0);
            // The result matches what HuntedForm gives at 0.9, so the earlier selection did not
            // disturb it.
            Assert.Equal(new[] { "582nm - 648nm" }, Ranges(form));
            form.Dispose();
        }

        static string[] Ranges(MainForm form)
        {
            return form.currentModel.SpectraRangeRows[0].SpectraRanges.Select(r => r.Range).ToArray();
        }

        [Fact]
        public void ApplyHuntResults_TurnsWavelengthsOverTheMinimumIntoRanges()
        {
            // Each range takes one pixel at or below the minimum on each side; ranges that share
            // that pixel join, and those outside pixels 40-271 (402-1098nm) are dropped.
            MainForm form = HuntedForm(0.9f);
            // At 0.9, only pixels 100-110 and 112-120 pass. Widened by one pixel, they become
            // 99-111 and 111-121, which share pixel 111 and join into 99-121, read as 582nm -
            // 648nm. Pixels 20-25 widen to 19-26, which lies below pixel 40, so that range is
            // dropped.
            Assert.Equal(new[] { "582nm - 648nm" }, Ranges(form));

            // 0.5 also lets in pixels 200-205 (R² 0.78); widened to 199-206, they read 882nm -
            // 903nm, a second range.
            form.currentModel.SpectraRangeRows[0].WavelengthHuntMinimumR2 = 0.5f;
            Call(form, "ApplyHuntResults", 0);
            Assert.Equal(new[] { "582nm - 648nm", "882nm - 903nm" }, Ranges(form));

            // Over a minimum of 0.005 one range runs to the last pixel, so none is kept.
            form.currentModel.SpectraRangeRows[0].WavelengthHuntMinimumR2 = 0.005f;
            Call(form, "ApplyHuntResults", 0);
            Assert.Equal(new[] { "729nm - 975nm" }, Ranges(form));
        }

        [Fact]
        public void ExcludedWavelengths_AreParsedAndMalformedTextRefused()
        {
            MainForm form = HuntedForm(0.9f);
            // One [from, to] pair for each comma-separated range.
            Assert.Equal(new[] { new float[] { 500, 520 }, new float[] { 600, 610 } }, (float[][])Call(form, "parseWavelengths", "500-520, 600-610"));

            TextBox text = Field<TextBox>(form, "txtExcludedWavelengths");
            // Reversed order and an nm unit are accepted: the text is rewritten low to high, and
            // the exclusion cuts 600-606nm out of the 582-648nm range.
            text.Text = "606-600nm";
            CancelEventArgs e = new CancelEventArgs();
            Call(form, "txtExcludedWavelengths_Validating", text, e);
            Assert.False(e.Cancel);
            Assert.Equal("600nm - 606nm", text.Text);
            Assert.Equal(new[] { "582nm - 600nm", "606nm - 648nm" }, Ranges(form));

            // Each refused text cancels validation and leaves the exclusion stored from the last
            // accepted text.
            foreach (string bad in new[] { "600-abc", "100-200", "600, x" })
            {
                text.Text = bad;
                e = new CancelEventArgs();
                Call(form, "txtExcludedWavelengths_Validating", text, e);
                Assert.True(e.Cancel, bad);
                Assert.Equal(new[] { new float[] { 600, 606 } }, form.currentModel.SpectraRangeRows[0].ExcludedWavelengths);
            }
        }
    }
}
