using System;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// Anything listed in the Device View's screen element list. Edited in the property grid, so
    /// every setting is a public property.
    /// </summary>
    [Serializable]
    public class ScreenElement
    {
        public string Name { get; set; }

        public ScreenElement()
        {
            Name = "";
        }
    }
}
