/*
 * Draws a spectra plot from five bitmap layers: background, wavelength segments, spectra, spectra
 * selection and selection. UpdateImage composites them in that order into a fresh BackgroundImage.
 * InitImages must run before the Update methods, because they draw into the bitmaps it creates.
 * UpdateSpectra fills its layer with slate gray and draws one curve per non-excluded training-set
 * row, scaled to the model's overall min and max and shifted by the pan and Zoom. Selected rows
 * are drawn in opaque per-row colours, the others in translucent white, and the model is kept so a
 * mouse-wheel event can redraw it.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ModelBuilder.Data;
using Windows7.Multitouch.WinForms;

#endregion

namespace ModelBuilder.Controls {
    /// <summary>
    /// Zoom, currentX and currentY are not declared here and come from MultitouchCanvas.
    /// </summary>
    public class SpectraGraph : MultitouchCanvas
    {


        private Bitmap selectionLayer;
        private Bitmap spectraSelectionLayer;
        private Bitmap spectraLayer;
        private Bitmap wavelengthSegmentsLayer;
        private Bitmap backgroundLayer;

        /// <summary>
        /// Indexed by training-set row position: a selected row at index i is drawn in the colour
        /// at i.
        /// </summary>
        private Color[] randomColors = new Color[0];
        /// <summary>
        /// Model last passed to UpdateSpectra; it is null until the first call, and the mouse wheel
        /// does nothing until then.
        /// </summary>
        private F750ModelFileData lastModel = null;

        private IContainer components = null;

        public SpectraGraph()
        {
            InitializeComponent();
            SetRandomColors();
            this.MouseWheel += new MouseEventHandler(SpectraGraph_MouseWheel);
        }

        private void SetRandomColors()
        {            
            // Every slot starts as the default colour, whose brightness is 0, so each one is drawn
            // at least once and redrawn until its brightness reaches 0.5. r.Next(0, 255) gives 0
            // to 254 per channel.
            randomColors = new Color[65535];
            Random r = new Random();
            for (int i = 0; i < randomColors.Length; i++)
            {
                while (randomColors[i].GetBrightness() < .5f)
                { randomColors[i] = Color.FromArgb(r.Next(0, 255), r.Next(0, 255), r.Next(0, 255)); }
            }
        }

        private void SpectraGraph_MouseWheel(object sender, MouseEventArgs e)
        {
            if (lastModel == null) { return; }

            // Redraws the last model with no spectra selected, so highlighted curves go back to
            // translucent white, then recomposites at the control's current size.
            UpdateSpectra(lastModel, new Guid[] { }, randomColors);
            UpdateImage(this.Width, this.Height);
        }

        public void InitImages(int aWidth, int aHeight)
        {
            backgroundLayer = new Bitmap(aWidth, aHeight);
            wavelengthSegmentsLayer = new Bitmap(aWidth, aHeight);
            spectraLayer = new Bitmap(aWidth, aHeight);
            spectraSelectionLayer = new Bitmap(aWidth, aHeight);
            selectionLayer = new Bitmap(aWidth, aHeight);

            // Pan offsets go back to 0 whenever the layers are recreated.
            currentX = 0;
            currentY = 0;
            BackgroundImage = new Bitmap(aWidth, aHeight);
        }

        /// <summary>
        /// Later DrawImage calls paint over earlier ones, so the selection layer ends up on top.
        /// </summary>
        public void UpdateImage(int aWidth, int aHeight)
        {
            Bitmap bmp = new Bitmap(aWidth, aHeight);
            Graphics g = Graphics.FromImage(bmp);
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(backgroundLayer, 0, 0, aWidth, aHeight);
            g.DrawImage(wavelengthSegmentsLayer, 0, 0, aWidth, aHeight);
            g.DrawImage(spectraLayer, 0, 0, aWidth, aHeight);
            g.DrawImage(spectraSelectionLayer, 0, 0, aWidth, aHeight);
            g.DrawImage(selectionLayer, 0, 0, aWidth, aHeight);

            g.Flush();
            g.Dispose();

            Control ctrl = this;
            Rectangle r = ctrl.RectangleToScreen(ctrl.ClientRectangle);
            while (ctrl != null)
            {
                r = Rectangle.Intersect(r, ctrl.RectangleToScreen(ctrl.ClientRectangle));
                ctrl = ctrl.Parent;
            }
            r = this.RectangleToClient(r);

            // The old image is disposed only after the new one has been assigned, so the control
            // never displays a disposed bitmap.
            Image oldImage = BackgroundImage;
            BackgroundImage = bmp;
            if (oldImage != null) { oldImage.Dispose(); }
        }

        public void UpdateBackground()
        {
            // Clears the layer to transparent and draws nothing on it.
            Graphics g = Graphics.FromImage(backgroundLayer);
            g.Clear(Color.Transparent);
        }

        public void UpdateWavelengthSegments()
        {
            // Clears the layer to transparent and draws nothing on it.
            Graphics g = Graphics.FromImage(wavelengthSegmentsLayer);
            g.Clear(Color.Transparent);
        }

        public void UpdateSpectra(F750ModelFileData aModel, Guid[] aSelectedSpectra, Color[] aRandomColors)
        {
            lastModel = aModel;
            Graphics g = Graphics.FromImage(spectraLayer);
            g.Clear(Color.Transparent);
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // The pan offset is multiplied by Zoom before translating.
            g.TranslateTransform((float)currentX * (float)Zoom, (float)currentY * (float)Zoom);

            // Clear ignores the transform, and this second clear turns the transparent fill into
            // opaque slate gray, so when composited the spectra layer hides the background and
            // wavelength-segment layers beneath it.
            g.Clear(Color.SlateGray);
            
            
            
            float spectraWidth = (float)(spectraLayer.Width * Zoom) / 306;
            List<float> vertLinePositions = new List<float>();
            List<float> vertLblPositions = new List<float>();
            float maxWavelength = aModel.ModelWavelengths[aModel.ModelWavelengths.Length - 1];
            float minWavelength = aModel.ModelWavelengths[0];
            

            // Grid spacing shrinks as Zoom grows: Zoom 3 gives 6, Zoom 1 gives 13, and Zoom 0.5
            // gives 24, since 0.5 is not above .5.
            float spectraOffset = 30;
            if (Zoom > 20)
            { spectraOffset = 1; }
            else if (Zoom > 10)
            { spectraOffset = 2; }
            else if(Zoom > 5)
            {spectraOffset = 3;}
            else if (Zoom > 2)
            { spectraOffset = 6; }
            else if (Zoom >= 1)
            { spectraOffset = 13; }
            else if (Zoom > .5)
            { spectraOffset = 16; }
            else
            { spectraOffset = 24; }

            for ( float i = 0; i < spectraLayer.Width * Zoom; i+= spectraOffset)
            {                
                if (i * spectraWidth < spectraLayer.Width * Zoom)
                { vertLinePositions.Add(i * spectraWidth); }
            }

            // A 612-pixel layer at Zoom 1 gives spectraWidth 2 and step 13. The last line sits at
            // 299 × 2 = 598, so lastX is 598 + 26 = 624, the horizontal extent each curve spans.
            float spectraLblWidth = spectraWidth * spectraOffset;

            // figure position
            float lastX = (float)(vertLinePositions[vertLinePositions.Count - 1] + (double)spectraLblWidth);
                      

            Color spectraEndColor = Color.FromArgb(255, Color.White);
            Color spectraColor = Color.Empty; ;

            // When any spectrum is selected, unselected curves use alpha 32 instead of 64.
            int transparency = aSelectedSpectra.Length > 0 ? 32 : 64;
            int avg = 0;
            int n = 3;

            // All curves share one scale over every non-excluded row. If min equals max, including
            // the no-row case where both are 0, no curve is drawn.
            float[] pointMinMax = getPointsMinMax(aModel); // set top and bottom
            float minVal = pointMinMax[0];
            float maxVal = pointMinMax[1];

            for (int i = 0; i < aModel.TrainingSetRows.Count(); i++)
            {
                TrainingSetRow row = aModel.TrainingSetRows[i];

                try
                {
                    if (minVal != maxVal)
                    {
                        if (aSelectedSpectra.Contains(row.ID))
                        {
                            // An index past the end of aRandomColors throws, and the empty catch
                            // below then skips that row.
                            spectraColor = aRandomColors[i];
                            avg = 255;
                        }
                        else
                        {
                            spectraColor = spectraEndColor;
                            avg = transparency;
                        }

                        if (!row.Exclude)
                        {
                            PointF[] points = getPointsFromValues(lastX, minVal, maxVal, spectraLayer.Height * (float)Zoom, aModel.TrainingSetRows[i].Spectra);

                            Pen p = new Pen(new SolidBrush(Color.FromArgb(avg, spectraColor)), 1);
                            p.EndCap = LineCap.RoundAnchor;
                            p.StartCap = LineCap.RoundAnchor;
                            p.LineJoin = LineJoin.Round;

                            g.DrawCurve(p, points, 0);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns {min, max} over every spectra value of the non-excluded rows, or {0, 0} when
        /// there are none.
        /// </summary>
        float[] getPointsMinMax(F750ModelFileData aModel)
        {
            float[] ret = new float[2];
            List<float> vals = new List<float>();
            for (int i = 0; i < aModel.TrainingSetRows.Count(); i++)
            {
                if (!aModel.TrainingSetRows[i].Exclude)
                {
                    vals.AddRange(aModel.TrainingSetRows[i].Spectra);
                }
            }
            if (vals.Count == 0) { return ret; }
            ret[0] = vals.Min();
            ret[1] = vals.Max();
            return ret;
        }

        /// <summary>
        /// X spreads the values evenly over aWidth. Y uses 75% of aHeight for the range, from a
        /// baseline equal to the larger of the |max| and |min| shares of aHeight. With min -1, max
        /// 3 and height 400, hPer is 75 and the baseline 300, so 3 plots at 75 and -1 at 375.
        /// </summary>
        PointF[] getPointsFromValues(float aWidth, float min, float max, float aHeight, float[] aValues)
        {
            PointF[] ret = new PointF[aValues.Length];
            float topBottomPadding = .25f; //don't scale values from top to bottom of graph
            float wPer = aWidth / (float)aValues.Length;               
            float hPer = aHeight * (1-topBottomPadding) / (max - min);
            
            float upPer = Math.Abs(max) / (max - min);
            float dnPer = Math.Abs(min) / (max - min);
            float upOffset = aHeight * upPer;
            float dnOffset = aHeight * dnPer;            

            float spectraWidth = aWidth / 306;
            float hOffset = Math.Max(dnOffset, upOffset);

            
            for (int i = 0; i < aValues.Length; i++)
            {
                ret[i].X = i * wPer;
                ret[i].Y = hOffset - (aValues[i] * hPer);                
            }
            return ret;
        }


        public void UpdateSpectraSelection()
        {
        }

        /// <summary>
        /// Draws each spectra range as a half-transparent, full-height band from FirstPixel to
        /// LastPixel, each pixel scaled by the zoomed width over 306; unlike UpdateSpectra, no pan
        /// translation is applied.
        /// </summary>
        public void UpdateSelection(F750ModelFileData aModel)
        {
            Graphics g = Graphics.FromImage(selectionLayer);
            g.Clear(Color.Transparent);

            float spectraWidth = (float)(selectionLayer.Width * Zoom) / 306;
            
            Color selectionColor = Color.FromArgb(128, SystemColors.Highlight);
            Brush selectionBrush = new SolidBrush(selectionColor);

            foreach (SpectraRangeRow row in aModel.SpectraRangeRows)
            {
                foreach (SpectraRange range in row.SpectraRanges)
                {
                    g.FillRectangle(selectionBrush,
                        range.FirstPixel * spectraWidth,
                        0,
                        (range.LastPixel - range.FirstPixel) * spectraWidth,
                        (float)(selectionLayer.Height * Zoom));
                }
            }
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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SpectraGraph";
            this.Size = new System.Drawing.Size(613, 333);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
