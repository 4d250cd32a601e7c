using System;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// Shows a value the device supplies at run time. Format is a letter and a count ("D2": two
    /// decimals, "T5": five characters), or a date format for CreatedDateTime; blank shows the
    /// value as it is.
    /// </summary>
    [Serializable]
    public class ProgramVariableLabel : Label
    {
        /// <summary>
        /// The names are the plug-in's Execute parameters, which the generated code uses as
        /// identifiers.
        /// </summary>
        public enum ProgramVariableType
        {
            Prediction1,
            Prediction2,
            Prediction1Fit,
            Prediction2Fit,
            MeasurementNumberAndCount,
            LotNumber,
            SampleNumber,
            Prediction1LotAverage,
            Prediction1LotStandardDeviation,
            CreatedDateTime,
            ModelName,
            SampleNumberAndLotNumber,
            FileName,
            GPSLocation
        }

        public ProgramVariableType Variable { get; set; }
        public string Format { get; set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }

        public ProgramVariableLabel()
        {
            Format = "";
            Prefix = "";
            Suffix = "";
        }
    }
}
