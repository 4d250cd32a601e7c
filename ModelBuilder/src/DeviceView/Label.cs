using System;
using System.Drawing;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// A text drawn on the device screen. Location is in device pixels (400x240); for a right
    /// aligned label it is the right edge.
    /// </summary>
    [Serializable]
    public class Label : ScreenElement
    {
        public Point Location { get; set; }
        public FontType FontSize { get; set; }
        public AlignmentType Alignment { get; set; }
        public bool Hidden { get; set; }
    }
}
