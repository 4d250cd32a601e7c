using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// A label whose text comes from C# source in Value: a class Plugin.%MacroName% with an
    /// Execute taking the model's Execute arguments and returning the text. Null Value means no
    /// code. Save also stores the result in the plug-in's MacroNames/MacroValues.
    /// </summary>
    [Serializable]
    public class Macro : Label
    {
        [Editor(typeof(MainForm.MacroEditor), typeof(UITypeEditor))]
        public string Value { get; set; }
        public bool Save { get; set; }
    }
}
