using System;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// A fixed text. Written into the plug-in as a string literal.
    /// </summary>
    [Serializable]
    public class StaticTextLabel : Label
    {
        public string Text { get; set; }

        public StaticTextLabel()
        {
            Text = "";
        }
    }
}
