/*
 * Displays BackgroundImage panned and zoomed inside a WinForms control, driven by mouse drag, the
 * mouse wheel and, where the Windows 7 touch library loads, pinch gestures. The view is held in
 * currentX/currentY, an offset in image pixels, together with zoomFactor, so image pixel p appears
 * on screen at (p + current) * zoom. The Zoom setter clamps the factor, shifts the offset so the
 * image point under cursorPos stays put, and arms refreshTimer, whose single tick invalidates the
 * control. OnPaint renders through ManuallyPaint into an off-screen bitmap, lets base painting
 * draw on top, then copies the result to the screen.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;


using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;
using Windows7.Multitouch.Manipulation;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ModelBuilder
{
    public class MultitouchCanvas : UserControl
    {


        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// GetDeviceCaps indices for horizontal and vertical logical pixels per inch.
        /// </summary>
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;

        [DllImport("user32.dll", EntryPoint = "SetCursorPos")]
        private static extern bool SetCursorPos(int X, int Y);

        public static bool IsLargeSystemFont()
        {
            // 120 dpi is 125% of the 96 dpi baseline.
            return SystemDpi().X >= 120;
        }
        public static Point SystemDpi()
        {
            Point systemDpi = new Point();
            // A zero window handle gives the screen's device context, which is released again
            // before returning.
            IntPtr dc = GetDC(IntPtr.Zero);
            systemDpi.X = GetDeviceCaps(dc, LOGPIXELSX);
            systemDpi.Y = GetDeviceCaps(dc, LOGPIXELSY);

            ReleaseDC(IntPtr.Zero, dc);
            return systemDpi;
        }

        private readonly TouchHandler _touchHandler;
        private System.Windows.Forms.Timer refreshTimer;
        private System.ComponentModel.IContainer components;

        private readonly ManipulationProcessor _processor;

        private bool processingMultiTouch = false;

        /// <summary>
        /// View offset in image pixels; multiplied by zoomFactor it becomes the screen position of
        /// the image's top-left corner.
        /// </summary>
        public float currentX = 0;
        public float currentY = 0;

        private Point lastMovePoint = Point.Empty;


        private PointF pinchCenter = PointF.Empty;
        /// <summary>
        /// Point.Empty means no pinch anchor has been chosen yet; ManipulationCompleted resets it
        /// to that value.
        /// </summary>
        private Point multiTouchPoint = Point.Empty;
        public bool PanMode = true;

        Point firstPoint = Point.Empty;
        Point secondPoint = Point.Empty;
        double zoomFactor = 1;
        /// <summary>
        /// Pan origin captured on mouse down, truncated to whole image pixels.
        /// </summary>
        int mouseDownCurrentX = 0;
        int mouseDownCurrentY = 0;

        /// <summary>
        /// Set by a pinch and cleared on the next mouse up; while it is set, mouse moves do not
        /// pan.
        /// </summary>
        public bool wasMultiTouch = false;

        Font rulerFont = new Font("Segoe UI", 18, FontStyle.Bold);
        Brush rulerBrush = new SolidBrush(Color.FromArgb(200, Color.White));
        Pen rulerPen = new Pen(Color.FromArgb(200, Color.White), 3);
        Pen rulerPen2 = new Pen(Color.FromArgb(200, Color.White), 6);

        public bool showPixels = true;

        public int DPIWidth = 100;
        public string scaleUOM = "mm";
        public double scaleText = 10;

        public bool SnapToGrid = true;
        public bool ShowGrid = true;

        public MultitouchCanvas()
        {
            InitializeComponent();
            this.MouseWheel += new MouseEventHandler(Control_MouseWheel);

            try
            {
                // Requires both major >= 6 and minor >= 1, so 6.1 passes and 6.0 does not.
                if ((Environment.OSVersion.Version.Major >= 6) && (Environment.OSVersion.Version.Minor >= 1))
                {
                    // Touch events feed the processor by contact id; translation and scale are
                    // tracked, and ProcessManipulationDelta acts only on the expansion.
                    _touchHandler = Factory.CreateHandler<TouchHandler>(this);
                    _processor = new ManipulationProcessor(
                      ProcessorManipulations.TRANSLATE_X
                         | ProcessorManipulations.TRANSLATE_Y
                         | ProcessorManipulations.SCALE);
                    _touchHandler.TouchDown +=
                     (s, e) => _processor.ProcessDown((uint)e.Id, e.Location);
                    _touchHandler.TouchUp +=
                     (s, e) => _processor.ProcessUp((uint)e.Id, e.Location);
                    _touchHandler.TouchMove +=
                     (s, e) => _processor.ProcessMove((uint)e.Id, e.Location);

                    _processor.ManipulationDelta += ProcessManipulationDelta;
                    _processor.PivotRadius = 2f;

                    _processor.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(_processor_ManipulationCompleted);                    
                }
            }
            catch
            {
                // If the touch library cannot load, the control still works with the mouse alone.
                MessageBox.Show("Error loading multitouch DLL.  Pinch-to-Zoom, etc. will not function.");
            }
        }

        void _processor_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            multiTouchPoint = Point.Empty;
            lastMovePoint = Point.Empty;
        }

        public Point getScreenPointWithOffset(PointF aPoint)
        {
            Point retVal = new Point((int)aPoint.X, (int)aPoint.Y);
            // Subtracts the zoomed view offset: with currentX 10, currentY 10 and Zoom 2, (100,50)
            // becomes (80,30).
            retVal.Offset((int)(currentX * Zoom) * -1, (int)(currentY * Zoom) * -1);
            return retVal;
        }

        public PointF getImagePos(PointF aScreenPos)
        {
            // Divides by Zoom only and does not remove the view offset; (100,50) at Zoom 2 gives
            // (50,25).
            return new PointF((float)(aScreenPos.X * (1 / Zoom)), (float)(aScreenPos.Y * (1 / Zoom)));
        }

        /// <summary>
        /// cursorPos is the screen point that the Zoom setter keeps fixed; mouse move and mouse up
        /// set it, and a pinch sets it to its anchor.
        /// </summary>
        Point cursorPos;
        double oldZoom;
        bool skip = false;

        private void ProcessManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            // processingMultiTouch is true only while this handler runs, so Control_MouseMove
            // ignores moves raised during it.
            processingMultiTouch = true;
            if (e.ExpansionDelta != 0)
            {
                //Determine the starting multitouch point if not already determined
                if (multiTouchPoint == Point.Empty)
                {
                     // The anchor is the touch location shifted by the cumulative expansion on
                     // both axes.
                     multiTouchPoint = new Point(
                                            (int)(e.Location.X + e.CumulativeExpansion),
                                            (int)(e.Location.Y + e.CumulativeExpansion)
                                        );
                     // Scales by an integer dpi ratio: 96 and 120 dpi give 1, and 192 gives 2.
                     multiTouchPoint = new Point(multiTouchPoint.X * (SystemDpi().X / 96), multiTouchPoint.Y * (SystemDpi().Y / 96));
                     cursorPos = multiTouchPoint;
                }
                wasMultiTouch = true;
                
                if (e.ExpansionDelta >= 0)
                {
                    // Each 10 units of expansion change Zoom by 10%: a delta of 10 at Zoom 2 gives
                    // 2.2, and a delta of -10 gives 1.8.
                    Zoom = Zoom + (Zoom * 0.10 * ((e.ExpansionDelta) / 10));
                }
                else
                {
                    Zoom = Zoom - (Zoom * 0.10 * (((e.ExpansionDelta) * -1) / 10));
                }
                
            }
            processingMultiTouch = false;
        }

        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                // A new image enables the control; clearing disposes the current image and
                // disables the control, which makes Control_MouseMove stop panning.
                if (value != null)
                {
                    base.BackgroundImage = value;
                    this.Enabled = true;
                }
                else
                {
                    if (base.BackgroundImage != null)
                    {
                        base.BackgroundImage.Dispose();
                    }
                    base.BackgroundImage = null;
                    this.Enabled = false;
                }
            }
        }

        public bool IgnoreMouse = false;
        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            if(IgnoreMouse)
                return;

            processingMultiTouch = false;
            // Mono does not give focus back to the form's active control after a dialog closes,
            // nor on a click on it, and pan and wheel zoom need focus.
            this.Focus();

            // Records the view offset and the press point; Control_MouseMove measures the drag
            // from them.
            mouseDownCurrentX = (int)currentX;
            mouseDownCurrentY = (int)currentY;
 
            firstPoint = e.Location;
            secondPoint = Point.Empty;

            this.Invalidate();

        }

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            // Releases are ignored while the control lacks focus.
            if (IgnoreMouse || !this.Focused)
                return;

            if (!wasMultiTouch)
            {
                cursorPos = e.Location;
                secondPoint = e.Location;
            }
            // Clearing the flag here lets panning resume after a pinch.
            wasMultiTouch = false;            
        }

        /// <summary>
        /// Left empty so the default background erase does not run; OnPaint covers the whole
        /// surface itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        Bitmap bufferImage;
        Bitmap graphicsB;
        Graphics bufferGraphics;

        public int NavigationWindowOffset = 0;

        protected override void OnPaint(PaintEventArgs e)
        {

            // Skips a paint with an empty clip area.
            if (e.ClipRectangle.Width == 0)
                return;
            
            // Without an image, both the control and the buffer are cleared to SlateGray.
            if (BackgroundImage == null)
            {

                e.Graphics.ResetClip();
                e.Graphics.Clear(Color.SlateGray);

                if(bufferImage !=null)
                {
                    bufferGraphics = Graphics.FromImage(bufferImage);
                    bufferGraphics.ResetClip();
                    bufferGraphics.Clear(Color.SlateGray);
                }

                return;
            }

            // Spans from the origin to the clip's right and bottom edges, so a 100x40 clip at
            // (50,20) gives a 150x60 bitmap.
            Rectangle clipToSize = new Rectangle(0, 0, e.ClipRectangle.Width + e.ClipRectangle.Left, e.ClipRectangle.Height + e.ClipRectangle.Top);
            
            // bufferImage matches the control's size and graphicsB the clip extent; each is
            // reallocated only when that size changes.
            if (bufferImage == null || bufferImage.Width != this.Width || bufferImage.Height != this.Height)
            {
                bufferImage = new Bitmap(this.Width, this.Height);
            }

            if (graphicsB == null || clipToSize.Width != graphicsB.Width || clipToSize.Height != graphicsB.Height)
            {
                if (graphicsB != null)
                {
                    graphicsB.Dispose();
                }
                // Created from the screen Graphics so it takes on that resolution.
                graphicsB = new Bitmap(clipToSize.Width, clipToSize.Height, e.Graphics);
            }

            try
            {
                Graphics g = Graphics.FromImage(graphicsB);
                ManuallyPaint(g);

                try
                {
                    // Runs the base paint on the off-screen Graphics after the image, so Paint
                    // handlers draw over it; if it throws, the image is cleared, which disposes it
                    // and disables the control.
                    base.OnPaint(new PaintEventArgs(g, e.ClipRectangle));
                }
                catch(Exception ee)
                {
                    BackgroundImage = null;
                    Console.WriteLine(ee.ToString());
                }
                g.Flush();
                // Copies the composed bitmap to the screen at its native size.
                e.Graphics.DrawImageUnscaled(graphicsB, 0, 0);
            }
            catch (Exception ae)
            {
                Console.WriteLine(ae.ToString());
            }
        }

        /// <summary>
        /// Expects bufferImage and BackgroundImage to be set, as OnPaint arranges before calling
        /// it.
        /// </summary>
        public void ManuallyPaint(Graphics g)
        {

            bufferGraphics = Graphics.FromImage(bufferImage);

            int tCurrentX = (int)(currentX * zoomFactor);
            int tCurrentY = (int)(currentY * zoomFactor);
            int newWidth = (int)(BackgroundImage.Width * zoomFactor);
            int newHeight = (int)(BackgroundImage.Height * zoomFactor);

            // The image is placed at the view offset times zoom with its size scaled: a 200x100
            // image at currentX 10 and zoom 2 goes to x 20 with size 400x200.
            Rectangle dest = new Rectangle(tCurrentX, tCurrentY, newWidth, newHeight);
            Rectangle src = new Rectangle(0, 0, BackgroundImage.Width, BackgroundImage.Height);

            bufferGraphics.Clear(Color.SlateGray);

            // Nearest-neighbour interpolation with no smoothing keeps each image pixel a sharp
            // block when zoomed in; the other branch uses default interpolation.
            if (showPixels)
            {
                bufferGraphics.CompositingQuality = CompositingQuality.AssumeLinear;
                bufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                bufferGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                bufferGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                bufferGraphics.DrawImage(BackgroundImage,
                                                        dest,
                                                        src, GraphicsUnit.Pixel);

            }
            else
            {
                bufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                bufferGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;
                bufferGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
                bufferGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                bufferGraphics.DrawImage(BackgroundImage,
                                                        dest,
                                                        src, GraphicsUnit.Pixel);
            }

            bufferGraphics.CompositingQuality = CompositingQuality.Default;

            // The whole buffer is drawn unscaled into the caller's Graphics.
            g.DrawImage(bufferImage, 0, 0);            
        }



        /// <summary>
        /// Called by the Zoom setter as well as on resize; it records the zoom and arms the refresh
        /// timer.
        /// </summary>
        private void Control_Resize(object sender, EventArgs e)
        {
            try
            {
                if (zoomFactor != lastLastZoomFactor)
                {
                    lastLastZoomFactor = zoomFactor;
                }
            }
            catch { }
            // Enabling the timer defers the repaint to its next tick rather than invalidating at
            // once.
            refreshTimer.Enabled = true;
        }

        double lastLastZoomFactor;
        public double Zoom
        {
            get
            {
                return zoomFactor;
            }
            set
            {
                oldZoom = zoomFactor;                
                // Clamped to the range 0.25 to 150, so a wheel step down from 0.25 stays at 0.25.
                zoomFactor = Math.Max(Math.Min(value, 150), 0.25);
                // Adds cursor/new minus cursor/old so the image point under cursorPos does not
                // move: with cursor X 100 and zoom going from 1 to 2, currentX drops by 50.
                currentX = currentX + (((float)cursorPos.X / (float)zoomFactor) - ((float)cursorPos.X / (float)oldZoom));
                currentY = currentY + (((float)cursorPos.Y / (float)zoomFactor) - ((float)cursorPos.Y / (float)oldZoom));
                // Repaints only when the clamped value actually changed and an image is present.
                if (BackgroundImage != null && zoomFactor != oldZoom)
                {
                    Control_Resize(null, null);
                }
            }
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            if (IgnoreMouse || !this.Focused)
                return;

            // After a pinch, moves only record lastMovePoint until the next mouse up.
            if (wasMultiTouch)
            {
                
                lastMovePoint = e.Location;
                return;
            }

            cursorPos = e.Location;

            if (IgnoreMouse) // Ignore the mouse if necessary
                return;

            if (processingMultiTouch)
                return;

            if (!Enabled)
                return;

            if (BackgroundImage == null)
                return;

            // A left or middle drag pans: at zoom 2, dragging 40 screen pixels right moves
            // currentX by 20 image pixels, truncated to whole pixels.
            if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Middle))
            {
                if (PanMode && !skip)
                {
                    currentX = (int)((mouseDownCurrentX + ((e.X - firstPoint.X) / zoomFactor)));
                    currentY = (int)((mouseDownCurrentY + ((e.Y - firstPoint.Y) / zoomFactor)));
                    this.Invalidate();
                }
                else
                {
                    // When skip is set, the move is consumed without panning and skip is cleared.
                    skip = false;
                }

            }
            
        }

        void Control_MouseWheel(object sender, MouseEventArgs e)
        {            
            // Each notch up multiplies Zoom by 1.45 and each notch down by 0.55, around cursorPos.
            if (e.Delta > 0)
            {
                Zoom = Zoom + (0.45 * Zoom);
            }
            else
            {
                Zoom = Zoom - (0.45 * Zoom);
            }
        }

        /// <summary>
        /// Wires the mouse handlers and the refresh timer; MouseWheel is attached separately in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // refreshTimer
            // 
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // ScanCanvas
            // 
            this.DoubleBuffered = true;
            this.Name = "ScanCanvas";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Control_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Control_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Control_MouseUp);
            this.ResumeLayout(false);

        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            if (this.DoubleBuffered)
                this.DoubleBuffered = true;
            // Makes the timer one-shot: the first tick comes after the timer's default interval,
            // later ones after 1 ms, and each tick disables the timer before invalidating.
            refreshTimer.Interval = 1;
            refreshTimer.Enabled = false;
            this.Invalidate();
        }
    }
}
