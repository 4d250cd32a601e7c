using System;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// The values the Device View preview passes to the plug-in in place of a measurement. Kept
    /// as text so they can be typed in the property grid; the preview parses them.
    /// </summary>
    [Serializable]
    public class SimulatedEnvironment : ScreenElement
    {
        public string Prediction1 { get; set; }
        public string Prediction2 { get; set; }
        public string Prediction1Fit { get; set; }
        public string Prediction2Fit { get; set; }
        public string Prediction1LotAverage { get; set; }
        public string Prediction1LotStandardDeviation { get; set; }
        public int MeasurementNumber { get; set; }
        public string SampleNumber { get; set; }
        public string LotNumber { get; set; }
        public string SampleNumberAndLotNumber { get; set; }
        public string CreatedDateTime { get; set; }
        public string ModelName { get; set; }
        public string FileName { get; set; }
        public string GPSLocation { get; set; }

        public SimulatedEnvironment()
        {
            Prediction1 = "12.34";
            Prediction2 = "0";
            Prediction1Fit = "0.95";
            Prediction2Fit = "0";
            Prediction1LotAverage = "12.1";
            Prediction1LotStandardDeviation = "0.4";
            MeasurementNumber = 1;
            SampleNumber = "1";
            LotNumber = "1";
            SampleNumberAndLotNumber = "1/1";
            CreatedDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            ModelName = "Model";
            FileName = "Measurement1";
            GPSLocation = "0.0000, 0.0000";
        }
    }
}
