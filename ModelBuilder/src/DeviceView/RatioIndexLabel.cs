using System;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// Shows a C# expression over the absorbance spectrum, where A[wavelength] is the absorbance
    /// at that wavelength in nm. Format works as for ProgramVariableLabel.
    /// </summary>
    [Serializable]
    public class RatioIndexLabel : Label
    {
        public string Formula { get; set; }
        public string Format { get; set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }

        public RatioIndexLabel()
        {
            Formula = "(A[600] / A[700])";
            Format = "";
            Prefix = "";
            Suffix = "";
        }
    }
}
