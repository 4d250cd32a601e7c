/*
 * Draws the spectra graph and builds one regression model per reference value column. The paint
 * handler sizes a dark container from the background bitmap and zoom. It shades bands for the
 * active tab, paints a coloured wavelength label strip, and then draws each non-excluded training
 * spectrum, scaled between the minimum and maximum that getPointsMinMax returns. Curve colour
 * comes from the row selection or from a reference value column, chosen by the active tab and
 * grids and mapped through the blaze palettes. BackgroundImage must be set before painting, for
 * example by BuildSpectraGraphBitmap. BuildModel gathers the included spectra at each column's
 * pixel ranges with their reference values, runs NIPALSUtils.ExecuteNIPALS, and attaches
 * wavelengths and per-component coefficients to the results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CenterSpace.NMath.Core;
using Windows7.Multitouch;

using ModelBuilder.Utils;
using System.Diagnostics;
using Windows7.Multitouch.WinForms;
using Microsoft.Win32;
using ModelBuilder.Data;
using System.Linq;

namespace ModelBuilder
{
    public partial class MainForm
    {
        /// <summary>
        /// Holds one colour per training-set row, indexed by the row's position in the paint
        /// handler. It starts empty and SetRandomColors fills it from the constructor.
        /// </summary>
        private Color[] randomColors = new Color[0];
        private float[] trainingSetSDs = new float[256];
        private List<float> trainingSetPixelAngles1 = new List<float>();
        private List<float> trainingSetPixelAngles2 = new List<float>();
        private List<float> trainingSetPixelAngles3 = new List<float>();
        private List<float> trainingSetPixelAngles4 = new List<float>();
        private List<float> trainingSetPixelAngleSDs = new List<float>();


        private String currentFileName = "";
        public F750ModelFileData currentModel = new F750ModelFileData();
        private Dictionary<string, Guid> previousIDs = new Dictionary<string, Guid>();
        
        /// <summary>
        /// Indices of training-set rows that are drawn in their own random colour at full opacity.
        /// While this list is non-empty, reference-value colouring is turned off for every other
        /// row.
        /// </summary>
        private List<int> selectedRows = new List<int>();

        private Font smallFont = new Font("Arial", 11.25f);
        private Font mediumFont = new Font("Arial", 16f);
        private Font largeFont = new Font("Arial", 53.25f);

        private int currentlySelectedScreenElement = -1;
        private ToolTip tooltip = new ToolTip();



        private float[] PredictionErrorGraphPredictionValues = new float[] { };
        private float[] PredictionErrorGraphCVPredictionValues = new float[] { };
        private float[] PredictionErrorGraphReferenceValues = new float[] { };

        /// <summary>
        /// Spectral column highlighted on the analysis tab for graph choices 4 and 7. A value of -1
        /// means no highlight is drawn.
        /// </summary>
        private int chartPixel = -1;


        /// <summary>
        /// The constructor wires events, prunes tabs, seeds colours and grids, and sets the default
        /// notation and wavelength range that the paint handler and getPointsMinMax read.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // Progress events from the static SearchSpectra and NIPALSUtils helpers are routed to
            // handlers on this form.
            SearchSpectra.ProgressChanged += new SearchSpectra.ProgressChangedEventHandler(searchSpectraProcessChanged);
            NIPALSUtils.ProgressChanged += new NIPALSUtils.ProgressChangedEventHandler(nipalsProgressChanged);

            // Three tabs are removed at start-up. The paint handler tests tab positions (0 to 3)
            // by index, so those indices refer to whatever tabs are present at paint time.
            tcModel.TabPages.Remove(tpBuild);
            tcModel.TabPages.Remove(tpSearch);
            tcModel.TabPages.Remove(tpModelAnalysis);

            SetRandomColors();
            SetupGrids();

            this.Text = getFormTitle();
            // The paint handler treats any text other than exactly "nm" as a request for
            // wavenumber labels, so this default gives nanometre labels.
            mnuSetupAdvancedWavelengthNotationValue.Text = "nm";

            gridReferenceValues.LookupColumnNameEvent += new ModelBuilder.Controls.CustomDataGridView.LookupColumnDelegate(gridReferenceValues_LookupColumnNameEvent);
            gridReferenceValues.RemoveColumnEvent += new ModelBuilder.Controls.CustomDataGridView.RemoveColumnDelegate(gridReferenceValues_RemoveColumnEvent);

            // These are the default bounds used by getPointsMinMax when it scales the curves. Both
            // are parsed there as integers.
            lstEndWavelength.Text = "1050";
            lstStartWavelength.Text = "480";

            ((Control)pgScreenElements).KeyUp += new KeyEventHandler(MainForm_KeyUp);

            // Each combo box takes the width that DropDownWidth returns, for both its drop-down
            // list and its own size.
            int width = DropDownWidth(lstStartWavelength);
            lstStartWavelength.DropDownWidth = width;
            lstStartWavelength.Size = new Size(width, lstStartWavelength.Size.Height);

            width = DropDownWidth(lstEndWavelength);
            lstEndWavelength.DropDownWidth = width;
            lstEndWavelength.Size = new Size(width, lstEndWavelength.Size.Height);

            width = DropDownWidth(mnuSetupAdvancedWavelengthNotationValue);
            mnuSetupAdvancedWavelengthNotationValue.DropDownWidth = width;
            mnuSetupAdvancedWavelengthNotationValue.Size = new Size(width, mnuSetupAdvancedWavelengthNotationValue.Size.Height);
        }

        /// <summary>
        /// Any key released in the screen-elements property grid redraws the preview, so typed
        /// edits show at once.
        /// </summary>
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            ReDrawPreview();
        }

        private void picSpectraGraph_Paint(object sender, PaintEventArgs e)
        {

            // Start here and Stop at the end both pass LogUtils the current method name, taken
            // from a new StackFrame.
            ModelBuilder.Utils.LogUtils.Start(new StackFrame().GetMethod().Name);

            // useCM is set whenever the notation combo does not read exactly "nm". It switches the
            // label text to wavenumbers.
            bool useCM = false;
            if (!mnuSetupAdvancedWavelengthNotationValue.Text.Equals("nm"))
            {
                useCM = true;
            }

            Graphics g = e.Graphics;

           

            // The pan offset is scaled by zoom and applied as a translation, so everything below
            // is drawn in unpanned coordinates. The label strip uses yOffset to undo the vertical
            // part.
            g.TranslateTransform((float)(picSpectraGraph.currentX * picSpectraGraph.Zoom), (float)(picSpectraGraph.currentY * picSpectraGraph.Zoom));

            g.Clear(Color.SlateGray);



            // Invoke called from the form's own thread runs the delegate synchronously, so all
            // drawing on e.Graphics finishes before the handler returns.
            this.Invoke(new MethodInvoker(() =>
            {
                // Graph size in screen pixels is the background bitmap size times zoom. For
                // example, a 918 by 400 bitmap at zoom 2 gives 1836 by 800. BackgroundImage must
                // not be null here.
                float graphWidthInSpectraPixels = picSpectraGraph.BackgroundImage.Width * (float)picSpectraGraph.Zoom;
                float graphHeightInSpectraPixels = picSpectraGraph.BackgroundImage.Height * (float)picSpectraGraph.Zoom;




                // pixelsPerLabel is how many spectral columns one wavelength label covers, and it
                // shrinks as zoom grows. Zoom 1 falls in the >= 1 branch and gives 13. Zoom 25
                // gives one label per column. Zoom 0.5 or less gives 24.
                float pixelsPerLabel = 30f;
                if (picSpectraGraph.Zoom > 20)
                {
                    pixelsPerLabel = 1f;
                }
                else if (picSpectraGraph.Zoom > 10)
                {
                    pixelsPerLabel = 2;
                }
                else if (picSpectraGraph.Zoom > 5)
                {
                    pixelsPerLabel = 3;
                }
                else if (picSpectraGraph.Zoom > 2)
                {
                    pixelsPerLabel = 6;
                }
                else if (picSpectraGraph.Zoom >= 1)
                {
                    pixelsPerLabel = 13;
                }
                else if (picSpectraGraph.Zoom > .5)
                {
                    pixelsPerLabel = 16;
                }
                else
                {
                    pixelsPerLabel = 24;
                }


                // This is the screen width of one spectral column, with the graph split into 306
                // columns. A 918-wide bitmap at zoom 1 gives 3 screen pixels per column, so a
                // 13-column label is 39 pixels wide.
                float screenWidthInSpectraPixel = graphWidthInSpectraPixels / 306;
                float pixelWidthInSpectraPixels = screenWidthInSpectraPixel * pixelsPerLabel;




                // The first pass records the screen x of each label's left edge. i counts spectral
                // columns, and the check below stops adding once i times the column width reaches
                // the graph width, which happens at i = 306.
                List<float> pixels = new List<float>();
                List<float> wavelengths = new List<float>();
                for (float i = 0; i < graphWidthInSpectraPixels; i += pixelsPerLabel)
                {

                    float pixelInScreenPixels = (float)(i * screenWidthInSpectraPixel);



                    if (pixelInScreenPixels < graphWidthInSpectraPixels)
                    {
                        pixels.Add(i * screenWidthInSpectraPixel);

                        // Start and end indices of the label's span are scaled from the screen
                        // position to the length of ModelWavelengths, then clamped to 304 and 305.
                        int startPixel = (int)Math.Min(Math.Round((double)(currentModel.ModelWavelengths.Length * (pixelInScreenPixels / graphWidthInSpectraPixels))), 304);
                        int endPixel = (int)Math.Min(Math.Round((double)(currentModel.ModelWavelengths.Length * (
                            ((float)(i + pixelsPerLabel) * screenWidthInSpectraPixel) / graphWidthInSpectraPixels))), 305);

                        Font font = new Font("Segoe UI", 8);
                        float wavelength = currentModel.ModelWavelengths[Math.Min(currentModel.ModelWavelengths.Length - 1, (int)(i))];

                        
                        {
                            float v = 0;
                            if (pixelsPerLabel == 1)
                            {
                                v = (currentModel.ModelWavelengths[startPixel]);
                            }
                            else
                            {
                                try
                                {
                                    v = (currentModel.ModelWavelengths[startPixel]) +
                                        ((currentModel.ModelWavelengths[endPixel] - currentModel.ModelWavelengths[startPixel]) / 2);
                                }
                                catch (Exception ex) { }
                            }

                            wavelengths.Add(v);
                        }

                    }
                }


                // The dark container ends at the right edge of the last label, so it can reach
                // past the graph width. With 13 columns per label and 3-pixel columns, the last
                // label starts at 299 × 3 = 897 and the container ends at 936. This step needs at
                // least one recorded label position.
                float totalWidthOfSpectraCurveContainer = pixels[pixels.Count - 1] + pixelWidthInSpectraPixels;
                float totalHeightOfSpectraCurveContainer = totalWidthOfSpectraCurveContainer / 306f;
                g.FillRectangle(new SolidBrush(Color.FromArgb(255, 64, 64, 64)), 0, 0, totalWidthOfSpectraCurveContainer, graphHeightInSpectraPixels);


                // On tab index 3, analysis graphs 4 and 7 get a translucent band one column wide,
                // placed one column to the right of chartPixel times the column width. For
                // chartPixel 10 and 3-pixel columns, the band spans x 33 to 36.
                if (tcModel.SelectedIndex == 3)
                {

                    if (cboAnalysisGraph.SelectedIndex == 4 || 
                        cboAnalysisGraph.SelectedIndex == 7)
                    {
                        if (chartPixel != -1)
                        {
                            Color c = Color.FromArgb(128, SystemColors.Highlight);
                            g.FillRectangle(new SolidBrush(c), (chartPixel * screenWidthInSpectraPixel) + screenWidthInSpectraPixel, 0, screenWidthInSpectraPixel, graphHeightInSpectraPixels);
                        }
                    }

                }

                if (tcModel.SelectedTab == tpModelSpectra)
                {
                    Color emphasisColor = Color.FromArgb(128, Color.ForestGreen);


                    // Draws a heat map of wavelength-hunting results for the choice in
                    // cboHuntingReferenceValues. It appears only on the model spectra tab, while
                    // the hunt panel is visible and the chosen entry holds results.
                    if (tcModel.SelectedTab == tpModelSpectra && pnlWavelengthHunt.Visible && currentModel.huntingResults != null && currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex].Count > 0)
                    {





                        float[] highestR2 = new float[currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex].Count];
                        float[] lowestR2 = new float[currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex].Count];

                        double highestDouble = 0;
                        double lowestDouble = 0;
                        // highestDouble ends as the largest R2 above zero among the results and is
                        // the top of the heat scale.
                        for (int wvlIterator = 0; wvlIterator < highestR2.Length; wvlIterator++)
                        {
                            if (currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][wvlIterator].R2 > highestDouble)
                            {
                                highestDouble = currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][wvlIterator].R2;
                            }
                            else if (currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][wvlIterator].R2 < lowestDouble && lowestDouble > 0)
                            {
                                lowestDouble = currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][wvlIterator].R2;
                            }
                        }

                        for (int wvlIterator = 0; wvlIterator < highestR2.Length; wvlIterator++)
                        {
                            // Each result's Pixel value is matched against ModelWavelengths to
                            // find its column, and each result shades one column.
                            int wvl1 = Array.IndexOf(currentModel.ModelWavelengths, currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][wvlIterator].Pixel);
                            int wvl2 = wvl1 + 1;
                            
                            // Opacity follows R2 directly, clamped to 0..255. An R2 of 0.5 gives
                            // alpha 127, and a negative R2 gives a fully transparent band.
                            int alpha = (int)Math.Max(0, Math.Min(255, 255 * currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][wvlIterator].R2));
                            Color emphasisColorWithAlpha = Color.FromArgb(alpha, emphasisColor);

                            // percentageHeat places this R2 between lowestDouble and
                            // highestDouble. It is clamped to [0.01, 1] before choosing a blaze
                            // colour, so the palette index stays in range.
                            float percentageHeat = (float)((currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][wvlIterator].R2 - lowestDouble) / (highestDouble - lowestDouble));

                            emphasisColorWithAlpha = Color.FromArgb(alpha, getColorForBrightness((float)Math.Max(Math.Min(percentageHeat, 1), .01)));

                            


                            g.FillRectangle(new SolidBrush(emphasisColorWithAlpha), wvl1 * screenWidthInSpectraPixel, 0, (wvl2 - wvl1) * screenWidthInSpectraPixel, graphHeightInSpectraPixels);

                            

                        }

                    }




                    // Each selected cell of the model spectra grid stands for a spectral range.
                    // The cell's row picks the range row and its column picks the range. The band
                    // runs from FirstPixel to LastPixel in column units, and an exception skips
                    // only that cell.
                    Color emphasisColor2 = Color.FromArgb(128, SystemColors.Highlight);
                    foreach (DataGridViewCell selectedCell in gridModelSpectra.SelectedCells)
                    {


                        try
                        {
                            // Only cells that map to an existing range of their own row are
                            // shaded.
                            if (selectedCell.Value != null && selectedCell.RowIndex < currentModel.SpectraRangeRows.Count() && currentModel.SpectraRangeRows[selectedCell.RowIndex].SpectraRanges.Count() > selectedCell.ColumnIndex)
                            {
                                int firstPixel = currentModel.SpectraRangeRows[selectedCell.RowIndex].SpectraRanges[selectedCell.ColumnIndex].FirstPixel;
                                int lastPixel = currentModel.SpectraRangeRows[selectedCell.RowIndex].SpectraRanges[selectedCell.ColumnIndex].LastPixel;
                                g.FillRectangle(new SolidBrush(emphasisColor2), firstPixel * screenWidthInSpectraPixel, 0, (lastPixel - firstPixel) * screenWidthInSpectraPixel, graphHeightInSpectraPixels);
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }
                }



                float min;
                float max;

                // The minimum and maximum across all included spectra set the vertical scale of
                // every curve. When the two are equal, no curve is drawn.
                float[] pointsValue = getPointsMinMax();
                min = pointsValue[0];
                max = pointsValue[1];

                Color dataColor = Color.White;
                // alphaBase is the opacity of curves drawn plain white. It drops to 32 while
                // training-set grid rows are selected, and to 10 later on any tab other than the
                // training set.
                int alpha2 = 0;
                int alphaBase = 64;
                if (gridTrainingSet.SelectedRows.Count > 0)
                {
                    alphaBase = 32;
                }
                int colorByReferenceValuesPenWidth = 3;




                // High-quality compositing and anti-aliasing apply to every curve and label drawn
                // after this point.
                e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;




                DataGridViewSelectedRowCollection selectedDataGridVewSpectraRows = gridTrainingSet.SelectedRows;
                List<int> gridColumns = new List<int>();
                if (tcModel.SelectedTab == tpTrainingSet)
                {
                    if (selectedDataGridVewSpectraRows.Count == 0)
                    {
                        if (gridTrainingSet.SelectedColumns.Count > 0)
                        {
                            foreach (DataGridViewColumn selectedDataGridVewSpectraCol in gridTrainingSet.SelectedColumns)
                            {
                                gridColumns.Add(selectedDataGridVewSpectraCol.Index);
                            }
                        }
                    }
                }

                // yOffset keeps the label strip at the top of the visible area when the view is
                // panned. With currentY -20 and zoom 2, the translation is -40 and yOffset is 40,
                // which cancels it. A positive currentY gives 0, and below zoom 1 the strip stays
                // at 0.
                float yOffset = (float)Math.Max((float)(picSpectraGraph.currentY * picSpectraGraph.Zoom) * -1, 0);
                if (picSpectraGraph.Zoom < 1)
                {
                    yOffset = 0;
                }


                // The second pass draws the label strip. i again counts spectral columns, and any
                // position past the container, or with a start index above 305, is skipped.
                for (float i = 0; i < totalWidthOfSpectraCurveContainer; i += pixelsPerLabel)
                {
                    float widthInScreenPixels = (float)(i * screenWidthInSpectraPixel);
                    // Example with 306 model wavelengths and 3-pixel columns: i = 13 gives
                    // widthInScreenPixels 39 out of 918, so startPixel is 13 and endPixel is 26.
                    int startPixel = (int)Math.Round((double)(currentModel.ModelWavelengths.Length * (widthInScreenPixels / graphWidthInSpectraPixels)));


                    if (widthInScreenPixels <= totalWidthOfSpectraCurveContainer && startPixel <= 305)
                    {
                        int endPixel = (int)Math.Min(Math.Round((double)(currentModel.ModelWavelengths.Length *
                            (((float)(i + pixelsPerLabel) * screenWidthInSpectraPixel) / graphWidthInSpectraPixels))), 305);


                        Font font = new Font("Segoe UI", 8);
                        float wavelength = currentModel.ModelWavelengths[Math.Min(currentModel.ModelWavelengths.Length - 1, (int)(i))];

                        Color backFillColor;



                        // wWidth and wStart both end as half the wavelength span from startPixel
                        // to endPixel, or 0 when an index is out of range. With one column per
                        // label, wWidth instead holds the start wavelength, but the branch below
                        // then ignores it.
                        float wWidth = 0;
                        float wStart = 0;

                        {
                            float v = 0;
                            if (pixelsPerLabel == 1)
                            {
                                v = (currentModel.ModelWavelengths[startPixel]);
                            }
                            else
                            {
                                try
                                {
                                    v = (currentModel.ModelWavelengths[endPixel] - currentModel.ModelWavelengths[startPixel]) / 2;
                                }
                                catch (Exception ex)
                                {
                                    v = 0;
                                }
                            }

                            wWidth = v;
                        }



                            {
                                float v = 0;
                                try
                                {
                                    v = (currentModel.ModelWavelengths[endPixel] - currentModel.ModelWavelengths[startPixel]) / 2;
                                }
                                catch (Exception ex)
                                {
                                    v = 0;
                                }

                                wStart = v;
                            }



                        // The label wavelength is the wavelength at startPixel, plus half the span
                        // when a label covers several columns, which gives the span's midpoint. A
                        // span from 500 to 539 nm gives 519.5.
                        float wavelengthValue;
                        if (pixelsPerLabel == 1)
                        {
                            wavelengthValue = (currentModel.ModelWavelengths[startPixel]);
                        }
                        else
                        {
                            wavelengthValue = (currentModel.ModelWavelengths[startPixel]) + wWidth;
                        }

                        backFillColor = Color.FromArgb(200, ColorUtils.getColorFromWaveLength((Int32)wavelengthValue));


                        string wLabel = "";
                        // Wavenumber in cm-1 is 10^7 divided by the wavelength in nm, so 500 nm
                        // gives "20000cm-1". The "#" format rounds to a whole number.
                        if (useCM)
                        {
                            font = new Font("Segoe UI", 8);
                            float cmValue = 10000000 / wavelengthValue;
                            wLabel = cmValue.ToString("#") + "cm-1";
                        }
                        else
                        {
                            // Nanometre labels use the float's default ToString, so a midpoint
                            // such as 519.5 keeps its decimal.
                            wLabel = wavelengthValue + "nm";
                        }


                        float wLabelWidth = g.MeasureString(wLabel, font).Width / screenWidthInSpectraPixel;

                        SizeF wLabelSize = g.MeasureString(wLabel, font);



                        


                        // The cell gradient runs left to right, from the colour of the centre
                        // minus half the span to the colour of the centre plus half the span. Its
                        // height is 1.1 times the label text height.
                        float startWave = wavelengthValue - wStart;
                        float endWave = wavelengthValue + wStart;

                        Color backFillColor2 = Color.FromArgb(200, ColorUtils.getColorFromWaveLength(startWave));
                        Color backFillColor3 = Color.FromArgb(200, ColorUtils.getColorFromWaveLength(endWave));


                        var lgb = new System.Drawing.Drawing2D.LinearGradientBrush(
                            new RectangleF(i * screenWidthInSpectraPixel, yOffset, pixelWidthInSpectraPixels, wLabelSize.Height * 1.1f), backFillColor2,
                            backFillColor3, 0f);

                        g.FillRectangle(lgb, i * screenWidthInSpectraPixel, yOffset, pixelWidthInSpectraPixels, wLabelSize.Height * 1.1f);




                        float borderStart = i * screenWidthInSpectraPixel;

                        float borderWidth = (i / pixelsPerLabel) + (1 * screenWidthInSpectraPixel) - borderStart;

                        if (borderStart > (i * screenWidthInSpectraPixel))
                        {
                            g.FillRectangle(new SolidBrush(Color.FromArgb(96, SystemColors.Highlight)), borderStart - (screenWidthInSpectraPixel / 2), 0, borderWidth, graphHeightInSpectraPixels);
                        }


                        // Text is drawn only while pixelsPerLabel is below 23, so labels disappear
                        // at zoom 0.5 and below. Wavelengths between 480 and 590 nm get black text
                        // and all others white. The text is centred in its cell and shifted 1
                        // pixel left and down.
                        if (pixelsPerLabel < 23)
                        {
                            if (wavelengthValue > 480 && wavelengthValue < 590)
                            {
                                g.DrawString(wLabel, font, new SolidBrush(Color.Black), (i * screenWidthInSpectraPixel) + ((pixelWidthInSpectraPixels / 2) - (wLabelSize.Width / 2)) - 1, yOffset + 1);
                            }
                            else
                            {
                                g.DrawString(wLabel, font, new SolidBrush(Color.White), (i * screenWidthInSpectraPixel) + ((pixelWidthInSpectraPixels / 2) - (wLabelSize.Width / 2)) - 1, yOffset + 1);
                            }
                        }

                        // A nearly transparent white line (alpha 8) marks each label boundary down
                        // the full graph height.
                        g.DrawLine(new Pen(Color.FromArgb(8, Color.White)), (i * screenWidthInSpectraPixel), yOffset, (i * screenWidthInSpectraPixel), graphHeightInSpectraPixels);


                    }
                }


                

                // Chooses which reference value colours the curves, where -1 means none.
                // useWavelengthHunt switches the colour lookup to the blaze2 palette.
                float selectedRef_MinValue = 0;
                float selectedRef_Range = 0;
                int selectedRef_WhichValue = -1;
                bool useWavelengthHunt = false;


                // Tab index 0 is the training set. Every other tab lowers the base opacity to 10.
                if (tcModel.SelectedIndex != 0)//not Training Set
                {
                    alphaBase = 10;
                    List<float> allRefValues = new List<float>();

                    // Priority order: a visible hunt panel uses its combo choice. Otherwise, tab 1
                    // uses the current reference grid column minus one, because column 0 holds the
                    // specimen number. Otherwise, tab 2 uses the current row of the model spectra
                    // grid together with the hunt palette.
                    if (pnlWavelengthHunt.Visible == true)
                    {
                        useWavelengthHunt = true;
                        selectedRef_WhichValue = cboHuntingReferenceValues.SelectedIndex;
                    }
                    else if (tcModel.SelectedIndex == 1 && gridReferenceValues.CurrentCell != null && gridReferenceValues.CurrentCell.ColumnIndex > 0)
                    {

                        selectedRef_WhichValue = gridReferenceValues.CurrentCell.ColumnIndex - 1;
                    }
                    else if (tcModel.SelectedIndex == 2)
                    {
                        useWavelengthHunt = true;
                        if (gridModelSpectra.CurrentCell == null)
                        {
                            selectedRef_WhichValue = -1;
                        }
                        else
                        {
                            selectedRef_WhichValue = gridModelSpectra.CurrentCell.RowIndex;
                        }
                    }


                    // Collects the chosen reference value of each training-set row, matching
                    // known-value rows by specimen number and skipping NaN. Excluded rows still
                    // count, and a specimen with several known-value rows contributes each one.
                    if (selectedRef_WhichValue > -1)
                    {
                        for (int trainingSetIterator = 0; trainingSetIterator < currentModel.TrainingSetRows.Count(); trainingSetIterator++)
                        {
                            TrainingSetRow currentTrainingSetRow = currentModel.TrainingSetRows[trainingSetIterator];

                            for (int knownValueIterator = 0; knownValueIterator < currentModel.KnownValueRows.Count(); knownValueIterator++)
                            {

                                if (currentModel.KnownValueRows[knownValueIterator].SpecimenNumber == currentTrainingSetRow.SpecimenNumber)
                                {
                                    if (!float.IsNaN(currentModel.KnownValueRows[knownValueIterator].Values[selectedRef_WhichValue]))
                                    {
                                        allRefValues.Add(currentModel.KnownValueRows[knownValueIterator].Values[selectedRef_WhichValue]);
                                    }
                                }
                            }
                        }

                        // With no values the span stays 0, and the colouring below then turns
                        // plain white.
                        if (allRefValues.Count == 0)
                        {
                            selectedRef_MinValue = 0;
                        }
                        else
                        {
                            // selectedRef_Range holds the span (max - min). It is used as the
                            // divisor in the colouring below.
                            // Both ends keep their sign, so negative data is handled as is.
                            selectedRef_MinValue = allRefValues.Min();
                            selectedRef_Range = allRefValues.Max() - selectedRef_MinValue;
                        }
                    }
                }




                // The third pass draws each training-set row. dataColor and alpha2 live outside
                // the loop, so a row that matches no known-value row keeps the previous row's
                // colour. An exception skips only that row.
                for (int trainingSetIterator = 0; trainingSetIterator < currentModel.TrainingSetRows.Count(); trainingSetIterator++)
                {
                    TrainingSetRow currentTrainingSetRow = currentModel.TrainingSetRows[trainingSetIterator];

                    

                    try
                    {
                        // This is used to make sure that we avoid divide by zero errors...
                        if (min != max)
                        {
                            // Rows listed in selectedRows use their random colour at full opacity.
                            // randomColors needs an entry at each such index, or the catch skips
                            // the row.
                            if (selectedRows.Contains(trainingSetIterator))
                            {
                                dataColor = randomColors[trainingSetIterator];
                                alpha2 = 255;
                            }
                            else
                            {
                                // Reference colouring applies only when a reference value is
                                // chosen and no rows are selected. The first known-value row with
                                // a matching specimen number sets the colour, and then the loop
                                // breaks.
                                if (selectedRef_WhichValue > -1 && selectedRows.Count == 0)
                                {



                                    for (int refValueIterator = 0; refValueIterator < currentModel.KnownValueRows.Count(); refValueIterator++)
                                    {

                                        if (currentModel.KnownValueRows[refValueIterator].SpecimenNumber == currentTrainingSetRow.SpecimenNumber)
                                        {
                                            // Normalises the reference value into [0.001, ∞) using
                                            // the minimum and the span. For example,
                                            // values from 2 to 10 give min 2 and span 8, so a
                                            // value of 6 maps to 0.5. The floor keeps the colour
                                            // index off the very start of the palette.
                                            float temp = Math.Max(((currentModel.KnownValueRows[refValueIterator].Values[selectedRef_WhichValue] - selectedRef_MinValue) / selectedRef_Range), 0.001f);

                                            // A zero or NaN span gives white instead of a palette
                                            // colour.
                                            if (!float.IsNaN(selectedRef_Range) && selectedRef_Range != 0)
                                            {
                                                if (useWavelengthHunt)
                                                {
                                                    dataColor = getColorForBrightness2(temp);
                                                }
                                                else
                                                {
                                                    dataColor = getColorForBrightness(temp);
                                                }
                                            }
                                            else
                                            {
                                                dataColor = Color.White;
                                            }
                                            alpha2 = 96;


                                            // On the reference values tab with exactly one
                                            // selected cell, the specimen whose number is in
                                            // column 0 of that cell's row is drawn opaque white. A
                                            // cell that is not a number fails TryParse and changes
                                            // nothing.
                                            if (tcModel.SelectedTab == tpReferenceValues
                                                && gridReferenceValues.SelectedCells.Count == 1
                                                && !gridReferenceValues.CurrentRow.IsNewRow)
                                            {

                                                int specimenNumber = 0;
                                                bool parsed = int.TryParse(gridReferenceValues.Rows[gridReferenceValues.SelectedCells[0].RowIndex].Cells[0].Value.ToString(), out specimenNumber);

                                                if (parsed && specimenNumber == currentTrainingSetRow.SpecimenNumber)
                                                {
                                                    dataColor = Color.White;
                                                    alpha2 = 255;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // With no reference choice, or while rows are selected,
                                    // unselected rows are drawn white at alphaBase.
                                    dataColor = Color.White;
                                    alpha2 = alphaBase;
                                }
                            }

                            // Excluded rows get a colour but are not drawn. Tension 0 makes
                            // DrawCurve join the points with straight segments, and the round caps
                            // and joins shape the 1-pixel line ends.
                            if (!currentTrainingSetRow.Exclude)
                            {
                                PointF[] pointArray = getPointsFromValues(totalWidthOfSpectraCurveContainer, min, max, graphHeightInSpectraPixels, currentTrainingSetRow.Spectra);


                                Pen colorByReferenceValuesPen = new Pen(new SolidBrush(Color.FromArgb(alpha2, dataColor)), 1);
                                colorByReferenceValuesPen.EndCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
                                colorByReferenceValuesPen.StartCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
                                colorByReferenceValuesPen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;



                                g.DrawCurve(colorByReferenceValuesPen, pointArray, 0f);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }




                float wl_ds = (currentModel.ModelWavelengths[currentModel.ModelWavelengths.Length - 1] -
                           currentModel.ModelWavelengths[0]) / graphWidthInSpectraPixels;



                float zeroLine = (0 - min) / (max - min);

                Control topLevelControl = picSpectraGraph;
                Rectangle bounds = topLevelControl.RectangleToScreen(topLevelControl.ClientRectangle);

                for (; topLevelControl != null; topLevelControl = topLevelControl.Parent)
                {
                    bounds = Rectangle.Intersect(bounds,
                      topLevelControl.RectangleToScreen(topLevelControl.ClientRectangle));
                }

                bounds = this.picSpectraGraph.RectangleToClient(bounds);


                // Flush sends pending GDI+ drawing before the delegate returns.
                g.Flush();

            }));

            ModelBuilder.Utils.LogUtils.Stop(new StackFrame().GetMethod().Name);

        }



        /// <summary>
        /// Gives picSpectraGraph a blank slate-gray background of the given size. The paint handler
        /// reads BackgroundImage's width and height to size the whole graph. The assigned bitmap is
        /// a new Bitmap built from newImage.
        /// </summary>
        public void BuildSpectraGraphBitmap(int aWidth, int aHeight)
        {
            int width = aWidth;
            int height = aHeight;

            Bitmap newImage = new Bitmap(width, height);
            Graphics newGraphic = Graphics.FromImage(newImage);
            newGraphic.Clear(Color.SlateGray);
            picSpectraGraph.BackgroundImage = new Bitmap(newImage);
        }


        /// <summary>
        /// Maps a brightness in [0, 1] to a blaze entry by truncating brightness times the last
        /// index. For a 256-entry palette, 0.5 gives index 127 and 1 gives 255.
        /// </summary>
        public Color getColorForBrightness(float aBrightness)
        {
            
            return blaze[(int)(aBrightness * (blaze.Count() - 1))];
        }


        /// <summary>
        /// Works the same way as getColorForBrightness over blaze2, which colours curves while
        /// useWavelengthHunt is set.
        /// </summary>
        public Color getColorForBrightness2(float aBrightness)
        {
            return blaze2[(int)(aBrightness * (blaze2.Count() - 1))];
        }

        /// <summary>
        /// Works the same way as getColorForBrightness over the blaze3 palette.
        /// </summary>
        public Color getColorForBrightness3(float aBrightness)
        {
            return blaze3[(int)(aBrightness * (blaze3.Count() - 1))];
        }


        /// <summary>
        /// Returns {min, max} over every pixel of the included training spectra, after zeroing the
        /// pixels outside the start and end wavelength boxes. The paint handler uses this pair as
        /// the curves' vertical scale.
        /// </summary>
        private float[] getPointsMinMax()
        {
            float[] ranges = new float[2] { 0, 0 };


            try
            {
                List<float> allData = new List<float>();

                for (int trainingSetIterator = 0; trainingSetIterator < currentModel.TrainingSetRows.Count(); trainingSetIterator++)
                {
                    if (!currentModel.TrainingSetRows[trainingSetIterator].Exclude)
                    {
                        // The spectrum is cloned so that zeroing pixels leaves the model's spectra
                        // unchanged.
                        float[] temp = (float[])currentModel.TrainingSetRows[trainingSetIterator].Spectra.Clone();

                        try
                        {
                            // Zeroes the pixels below the start wavelength. A start of 480 gives
                            // (480 - 285) / 3 = 65, so pixels 0 to 64 are zeroed. A start that is
                            // not a number skips this step.
                            for (int trainingSetPixelIterator = 0;
                                trainingSetPixelIterator < (int.Parse(lstStartWavelength.Text) - 285) / 3;
                                trainingSetPixelIterator++)
                            {
                                temp[trainingSetPixelIterator] = 0;
                            }
                        }
                        catch { }

                        try
                        {
                            // Zeroes the pixels from the end wavelength onward. An end of 1050
                            // gives index 255, clearing up to index 307. A shorter spectrum throws
                            // at its end, and the zeros already written remain.
                            for (int trainingSetPixelIterator = (int.Parse(lstEndWavelength.Text) - 285)/3;
                                trainingSetPixelIterator < 308;
                                trainingSetPixelIterator++)
                            {
                                temp[trainingSetPixelIterator] = 0;
                            }
                        }
                        catch { }



                        // The zeroed pixels are included, so whenever any pixel is zeroed the
                        // minimum is at most 0 and the maximum at least 0.
                        allData.AddRange(temp);
                    }

                }


                // Min throws on an empty list, so with no included rows both ends fall back to 0
                // in the catch.
                ranges[0] = allData.Min();
                ranges[1] = allData.Max();

            }
            catch (Exception)
            {
                ranges[0] = 0;
                ranges[1] = 0;

            }



            return ranges;
        }

        private void UpdateSpectraGraphData()
        {
        }

        /// <summary>
        /// Builds one array of NIPALS results per reference value column and returns the arrays
        /// indexed by column. All UI changes go through Invoke, so the method can run off the
        /// form's thread.
        /// </summary>
        private NIPALSUtils.NIPALSResults[][] BuildModel()
        {
            this.Invoke(new MethodInvoker(() =>
            {
                this.Cursor = Cursors.WaitCursor;
                buildProgress.Maximum = 0;
                buildProgress.Value = 0;
                lblBuildStatus.Text = "Initializing...";
                buildProgress.Invalidate();
                buildProgress.Refresh();
                lblBuildStatus.Invalidate();
                lblBuildStatus.Refresh();
            }));

            // CurrentOffset grows by 100 after each column, matching the progress maximum of 100
            // per column set below.
            CurrentOffset = 0;

            // The nipls fields are reallocated with one slot per reference column, replacing data
            // from any earlier build.
            ModelBuilder.Utils.NIPALSUtils.NIPALSResults[][] _PLS = new ModelBuilder.Utils.NIPALSUtils.NIPALSResults[currentModel.KnownValueColumns.Count][];
            double maxValue = double.MinValue;
            double minValue = double.MaxValue;

            niplsRegressionCoefficients = new CenterSpace.NMath.Core.DoubleVector[currentModel.KnownValueColumns.Count];
            niplsBCoefficients = new float[currentModel.KnownValueColumns.Count];

            niplsReferenceValuesVector = new DoubleVector[currentModel.KnownValueColumns.Count];
            niplsSpectraMatrix = new DoubleMatrix[currentModel.KnownValueColumns.Count];

            niplsWavelengths = new System.Collections.ArrayList[currentModel.KnownValueColumns.Count];
            individualRMSEC = new float[currentModel.KnownValueColumns.Count][];


            this.Invoke(new MethodInvoker(() =>
            {
                buildProgress.Maximum = 100 * currentModel.KnownValueColumns.Count;
            }));

            for (int refValueColumnIterator = 0; refValueColumnIterator < currentModel.KnownValueColumns.Count; refValueColumnIterator++)
            {
                niplsWavelengths[refValueColumnIterator] = new System.Collections.ArrayList();

                List<float> temporaryPixels = new List<float>();

                List<int> trainingSetSpectraRanges = new List<int>();

                // SpectraRangeRows is indexed by reference column, so each column needs its own
                // range row. Ranges are inclusive and kept in order: ranges 10-12 and 20-21 give
                // indices 10, 11, 12, 20 and 21, which makes five matrix columns. Overlapping
                // ranges repeat indices.
                for (int spectraRangeRowIterator = 0; spectraRangeRowIterator < currentModel.SpectraRangeRows[refValueColumnIterator].SpectraRanges.Count; spectraRangeRowIterator++)
                {
                    for (int trainingSetSpectraRowTrainingSetIterator = currentModel.SpectraRangeRows[refValueColumnIterator].SpectraRanges[spectraRangeRowIterator].FirstPixel; trainingSetSpectraRowTrainingSetIterator <= currentModel.SpectraRangeRows[refValueColumnIterator].SpectraRanges[spectraRangeRowIterator].LastPixel; trainingSetSpectraRowTrainingSetIterator++)
                    {
                        trainingSetSpectraRanges.Add(trainingSetSpectraRowTrainingSetIterator);
                    }
                }

                // These fields are reset for each column, so after the build they hold only the
                // last column's data.
                niplsSpectraData = new System.Collections.ArrayList();
                niplsReferenceValuesData = new System.Collections.ArrayList();

                System.Collections.ArrayList niplsOtherData = new System.Collections.ArrayList();
                System.Collections.ArrayList niplsOtherDataNames = new System.Collections.ArrayList();

                foreach (int trainingSetSpectraRowTrainingSetIterator in trainingSetSpectraRanges)
                {
                    temporaryPixels.Add(currentModel.ModelWavelengths[trainingSetSpectraRowTrainingSetIterator]);
                }

                foreach (float temporaryPixelsRangeIterator in temporaryPixels)
                {
                    niplsWavelengths[refValueColumnIterator].Add(temporaryPixelsRangeIterator);
                }


                // Each non-excluded training row adds one matrix row of its spectrum at the chosen
                // pixels. Its reference value, specimen number and name go to the same position in
                // their lists.
                for (int trainingSetIterator = 0; trainingSetIterator < currentModel.TrainingSetRows.Count(); trainingSetIterator++)
                {
                    if (!currentModel.TrainingSetRows[trainingSetIterator].Exclude)
                    {
                        double[] specArray = new double[trainingSetSpectraRanges.Count];

                        for (int i = 0; i < trainingSetSpectraRanges.Count; i++)
                        {
                            int PixelToUse = trainingSetSpectraRanges[i];
                            specArray[i] = currentModel.TrainingSetRows[trainingSetIterator].Spectra[PixelToUse];
                        }

                        if (!currentModel.TrainingSetRows[trainingSetIterator].Exclude)
                        {
                            // First throws when no known-value row has this specimen number, and
                            // it uses the first match when there are several. The value passes
                            // through its string form, so 0.1f becomes 0.1 rather than
                            // 0.100000001490116.
                            float currentRefValue = currentModel.KnownValueRows.First(x => x.SpecimenNumber == currentModel.TrainingSetRows[trainingSetIterator].SpecimenNumber).Values[refValueColumnIterator];



                            double currentRefValueDouble = double.Parse(currentRefValue.ToString());

                            if (currentRefValueDouble > maxValue)
                            {
                                maxValue = currentRefValueDouble;
                            }

                            if (currentRefValueDouble < minValue)
                            {
                                minValue = currentRefValueDouble;
                            }

                            niplsReferenceValuesData.Add(currentRefValueDouble);
                            niplsSpectraData.Add(specArray);

                            niplsOtherData.Add(currentModel.TrainingSetRows[trainingSetIterator].SpecimenNumber);
                            niplsOtherDataNames.Add(currentModel.TrainingSetRows[trainingSetIterator].Name);
                        }
                    }
                }

                // The matrix has one row per included sample and one column per selected pixel,
                // filled from the collected arrays.
                niplsReferenceValuesVector[refValueColumnIterator] = new DoubleVector((double[])niplsReferenceValuesData.ToArray(typeof(double)));
                niplsSpectraMatrix[refValueColumnIterator] = new DoubleMatrix(niplsSpectraData.Count, trainingSetSpectraRanges.Count);

                for (int trainingSetNiplsSpectraMatrixIterator = 0; trainingSetNiplsSpectraMatrixIterator < niplsSpectraMatrix[refValueColumnIterator].Rows; trainingSetNiplsSpectraMatrixIterator++)
                {
                    double[] specArray = (double[])niplsSpectraData[trainingSetNiplsSpectraMatrixIterator];

                    for (int trainingSetSpectraRangesIterator = 0; trainingSetSpectraRangesIterator < niplsSpectraMatrix[refValueColumnIterator].Cols; trainingSetSpectraRangesIterator++)
                    {
                        niplsSpectraMatrix[refValueColumnIterator][trainingSetNiplsSpectraMatrixIterator, trainingSetSpectraRangesIterator] = specArray[trainingSetSpectraRangesIterator];
                    }
                }

                // ExecuteNIPALS receives the column title and index, the samples' specimen numbers
                // and names, the matrix, the reference vector, and the numbers 1 and 13.
                _PLS[refValueColumnIterator] = NIPALSUtils.ExecuteNIPALS(currentModel.KnownValueColumns[refValueColumnIterator].Title, refValueColumnIterator, (int[])niplsOtherData.ToArray(typeof(int)), (String[])niplsOtherDataNames.ToArray(typeof(String)), niplsSpectraMatrix[refValueColumnIterator], niplsReferenceValuesVector[refValueColumnIterator], 1, 13);
                CurrentOffset += 100;

                // Every result for this column gets its own array of the selected pixels'
                // wavelengths, in matrix-column order.
                foreach (ModelBuilder.Utils.NIPALSUtils.NIPALSResults plsResult in _PLS[refValueColumnIterator])
                {
                    plsResult.Wavelengths = new float[niplsWavelengths[refValueColumnIterator].Count];
                    for (int i = 0; i < plsResult.Wavelengths.Length; i++)
                    {
                        plsResult.Wavelengths[i] = (float)niplsWavelengths[refValueColumnIterator][i];
                    }
                }

                // For each result, the coefficient arrays of the first PrincipleComponents results
                // are copied. Each copy after the first is then passed to
                // SubtractOneArrayFromAnother with a copy of its predecessor, and the
                // first-argument arrays are stored. If that subtraction works in place, c1, c2 and
                // c3 become c1, c2 - c1 and c3 - c2.
                foreach (ModelBuilder.Utils.NIPALSUtils.NIPALSResults nipalsResult in _PLS[refValueColumnIterator])
                {
                    List<double[]> principleComponents = new List<double[]>();
                    for (int i = 0; i < nipalsResult.PrincipleComponents; i++)
                    {
                        principleComponents.Add((double[])_PLS[refValueColumnIterator][i].RegressionCoefficients.ToArray().Clone());
                    }

                    for (int i = 1; i < nipalsResult.PrincipleComponents; i++)
                    {
                        SubtractOneArrayFromAnother(principleComponents[i], (double[])_PLS[refValueColumnIterator][i - 1].RegressionCoefficients.ToArray().Clone());
                    }

                    for (int i = 0; i < nipalsResult.PrincipleComponents; i++)
                    {
                        nipalsResult.PrincipleComponentRegressionCoefficients.Add(principleComponents[i]);
                    }
                }
            }
            // Restores the default cursor once all columns are done. An exception earlier leaves
            // the wait cursor showing.
            this.Invoke(new MethodInvoker(() =>
            {
                this.Cursor = Cursors.Default;
            }));

            return _PLS;
        }
    }
}
