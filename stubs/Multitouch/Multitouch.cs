// Stand-in for the Windows 7 multitouch library (Windows7.Multitouch, .WinForms, .Manipulation):
// this machine has no touch device, so the handler and the manipulation processor exist with the
// members MultitouchCanvas uses but never raise a touch or manipulation event.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Windows7.Multitouch
{
    public class TouchEventArgs : EventArgs
    {
        public int Id { get; set; }
        public Point Location { get; set; }
    }

    public class TouchHandler
    {
        internal TouchHandler(Control control)
        {
        }

        public event EventHandler<TouchEventArgs> TouchDown;
        public event EventHandler<TouchEventArgs> TouchUp;
        public event EventHandler<TouchEventArgs> TouchMove;
    }
}

namespace Windows7.Multitouch.WinForms
{
    public static class Factory
    {
        /// <summary>
        /// Only T = TouchHandler works: a derived T makes this cast throw InvalidCastException,
        /// whereas the library creates the requested type.
        /// </summary>
        public static T CreateHandler<T>(Control control) where T : TouchHandler
        {
            return (T)new TouchHandler(control);
        }
    }
}

namespace Windows7.Multitouch.Manipulation
{
    [Flags]
    public enum ProcessorManipulations
    {
        NONE = 0,
        TRANSLATE_X = 1,
        TRANSLATE_Y = 2,
        SCALE = 4,
        ROTATE = 8
    }

    public class ManipulationDeltaEventArgs : EventArgs
    {
        public PointF Location { get; set; }
        public float ExpansionDelta { get; set; }
        public float CumulativeExpansion { get; set; }
    }

    public class ManipulationCompletedEventArgs : EventArgs
    {
    }

    public class ManipulationProcessor
    {
        public ManipulationProcessor(ProcessorManipulations supportedManipulations)
        {
        }

        public float PivotRadius { get; set; }

        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// Contacts are ignored, so PivotRadius and the requested manipulations have no effect.
        /// </summary>
        public void ProcessDown(uint id, Point location)
        {
        }

        public void ProcessMove(uint id, Point location)
        {
        }

        public void ProcessUp(uint id, Point location)
        {
        }
    }
}
