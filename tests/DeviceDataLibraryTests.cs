using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DeviceDataLibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Writes measurement and training-set files in the byte layout that
    /// MeasurementDataUtils.LoadMeasurement and ExportDataUtils.getMeasurements read.
    /// </summary>
    internal static class MeasurementFiles
    {
        internal static readonly DateTime Created = new DateTime(2015, 6, 1, 12, 30, 0);

        /// <summary>
        /// One measurement: C1 = 3 (C2 = C3 = 0), integration times 100 open / 50 closed, raw block b
        /// pixel i = b * 1000 + i, interpolated blocks absorbance, -absorbance (2nd derivative),
        /// 10 * absorbance (1st derivative) and zeros (macro), one prediction Protein = 12.5 (fit 0.75).
        /// </summary>
        internal static byte[] Bytes(string model, float c0, ushort firstWavelength, params float[] absorbance)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)3);                                             // file version
            w.Write(Created.Ticks - new DateTime(1601, 1, 1).Ticks);      // 100 ns ticks from 1601
            Text(w, model);
            w.Write((ushort)100); w.Write((ushort)50);                    // shutter open / closed integration times
            w.Write(firstWavelength); w.Write((short)absorbance.Length);
            w.Write(c0); w.Write(3f); w.Write(0f); w.Write(0f);
            for (int b = 0; b < 5; b++)                                   // lamp on closed, on open, off closed, off open, reflectance
                for (int i = 0; i < 256; i++) w.Write(b * 1000f + i);
            foreach (float k in new[] { 1f, -1f, 10f, 0f })
                foreach (float a in absorbance) w.Write(a * k);
            w.Write((byte)1); Text(w, "Protein"); w.Write(12.5f); w.Write(0.75f);
            w.Write((ushort)7); w.Write((ushort)9);                       // lot, sample
            foreach (float f in new[] { 45.5f, -73.25f, 1.5f }) w.Write(f); // latitude, longitude, fix quality
            w.Write(3600);                                                // lamp age
            foreach (float f in new[] { 3.75f, 21.5f, 4.5f, 4.25f, 22.5f }) w.Write(f); // battery, raw temp, lamp volts on/off, temp
            w.Write((ushort)8);                                           // scans to average
            foreach (float f in new[] { 1.5f, 1.25f, 1f, 0.75f, 2.5f }) w.Write(f); // four lamp voltages, battery raw
            w.Write((byte)255);                                           // lamp stability
            Text(w, "1.2");                                               // software version
            w.Write((byte)4);                                             // hardware version
            w.Write((byte)1);                                             // one macro: Moisture = 10.5
            w.Write((ushort)8); w.Write(Encoding.UTF8.GetBytes("Moisture"));
            w.Write((ushort)4); w.Write(Encoding.UTF8.GetBytes("10.5"));
            w.Flush();
            return ms.ToArray();
        }

        internal static string Write(string path, string model, float c0, ushort firstWavelength, params float[] absorbance)
        {
            File.WriteAllBytes(path, Bytes(model, c0, firstWavelength, absorbance));
            return path;
        }

        /// <summary>
        /// A training set: a first byte (above 10: one-byte count follows, else a two-byte count),
        /// then three packets per specimen, 16383 bytes apart; packet k has C0 packetC0s[k] and absorbance { k }.
        /// </summary>
        internal static string WriteTrainingSet(string path, byte firstByte, params float[] packetC0s)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(firstByte);
            if (firstByte > 10) w.Write((byte)(packetC0s.Length / 3)); else w.Write((ushort)(packetC0s.Length / 3));
            long start = ms.Position;
            for (int k = 0; k < packetC0s.Length; k++)
            {
                ms.Position = start + k * 16383;
                w.Write(Bytes("Set", packetC0s[k], 300, k));
            }
            w.Flush();
            File.WriteAllBytes(path, ms.ToArray());
            return path;
        }

        static void Text(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length); w.Write(Encoding.ASCII.GetBytes(s));
        }
    }

    // MeasurementDataUtils keeps the last calibration and the export writer in static fields.
    [Collection("DeviceDataLibrary statics")]
    public class DeviceDataLibraryTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "ddl" + Guid.NewGuid().ToString("N"));

        public DeviceDataLibraryTests()
        {
            Directory.CreateDirectory(dir);
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // Export takes the wavelength grid of the first file for all, so it gets bFirst 285.
        string TwoFiles(out string b, ushort bFirst)
        {
            b = MeasurementFiles.Write(Path.Combine(dir, "b.msr"), "Beta", 300f, bFirst, 4f, 5f, 6f, 7f);
            return MeasurementFiles.Write(Path.Combine(dir, "a.msr"), "Alpha", 300f, 285, 0.5f, 1.5f, 2.5f, 3.5f);
        }

        [Fact]
        public void LoadMeasurementsReadsEachFileAndNullForAMissingOne()
        {
            string b;
            string a = TwoFiles(out b, 288);
            var list = MeasurementDataUtils.LoadMeasurements(new[] { a, b, Path.Combine(dir, "none.msr") });

            Measurement m = list[0];
            Assert.Equal("a.msr", m.Filename);
            Assert.Equal("Alpha", m.ModelName);
            Assert.Equal(MeasurementFiles.Created, m.CreatedDateTime);
            Assert.Equal(new[] { 285, 288, 291, 294 }, m.InterpolatedWavelengths);
            Assert.Equal(new[] { 0.5f, 1.5f, 2.5f, 3.5f }, m.AbsorbanceSpectra);
            Assert.Equal(new[] { 5f, 15f, 25f, 35f }, m.FirstDerivativeSpectra);
            Assert.Equal(-1.5f, m.SecondDerivativeSpectra[1]);
            Assert.Equal(4010f, m.ReflectanceSpectra[10]);
            Assert.Equal(303f, m.SpectrometerWavelengths[1]);
            Assert.Equal(new[] { "Protein" }, m.ModelPredictionNames);
            Assert.Equal(new[] { 12.5f }, m.ModelPredictionValues);
            Assert.Equal(9, m.SampleNumber);
            Assert.Equal("-73.2500000", m.GPSLongitude);
            Assert.Equal(22.5f, m.TemperatureCalculated);
            Assert.Equal(8, m.ScansToAverage);
            Assert.Equal(2.5f, m.BatteryLevelRaw);
            Assert.Equal("1.2", m.SoftwareVersion);
            Assert.Equal(4, m.HardwareVersion);
            Assert.Equal(new[] { "10.5" }, m.MacroValues);

            Assert.Equal("Beta", list[1].ModelName);
            Assert.Equal(new[] { 4f, 5f, 6f, 7f }, list[1].AbsorbanceSpectra);
            Assert.Equal(new[] { 288, 291, 294, 297 }, list[1].InterpolatedWavelengths);
            Assert.Null(list[2]);
        }

        [Theory]
        [InlineData(11)] // one-byte count
        [InlineData(3)]  // two-byte count
        public void TrainingSetKeepsPacketsWithC0InRange(byte firstByte)
        {
            string f = MeasurementFiles.WriteTrainingSet(Path.Combine(dir, "set.ts"), firstByte,
                300f, 300f, 300f, 310f, 310f, 310f, 250f, 360f, 100f);
            var list = ExportDataUtils.getMeasurements(f, false);

            Assert.Equal(new[] { 1, 1, 1, 2, 2, 2 }, list.Select(m => m.TrainingSetSpecimenNumber));
            Assert.Equal(new[] { 1, 2, 0, 1, 2, 0 }, list.Select(m => m.TrainingSetTemp));
            Assert.Equal(new[] { 0f, 1f, 2f, 3f, 4f, 5f }, list.Select(m => m.AbsorbanceSpectra[0]));
            Assert.Equal(310f, list[5].C0);
        }

        [Fact]
        public void ExportWritesInterpolatedAbsorbanceRows()
        {
            string b;
            string a = TwoFiles(out b, 285);
            string csv = Path.Combine(dir, "out.csv");
            MeasurementDataUtils.Export(csv, 5, new[] { a, b });

            string[] lines = File.ReadAllText(csv).Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Equal(4, lines.Length);
            string pad = string.Concat(Enumerable.Repeat("0,", 301)); // 297 .. 1197 after the last 294 of the first file
            Assert.Contains(",Timestamp,Model,Shutter Open Integration Time,Shutter Closed Integration Time,C0,C1,C2,C3,285,288,291,294,297,", lines[0]);
            Assert.EndsWith(",1194,1197,", lines[0]);
            string head = "," + MeasurementFiles.Created + ",";
            Assert.Equal("a.msr" + head + "Alpha,100,50,300.00000000,3.00000000,0.00000000,0.00000000,0.5,1.5,2.5,3.5," + pad, lines[1]);
            Assert.Equal("b.msr" + head + "Beta,100,50,300.00000000,3.00000000,0.00000000,0.00000000,4,5,6,7," + pad, lines[2]);
            Assert.Equal("", lines[3]);
        }

        /// <summary>
        /// The record details export (mode -1) of a measurement taken in 2023: its own timestamp,
        /// its prediction, and each value under its header.
        /// </summary>
        [Fact]
        public void ExportOfRecordDetailsPutsEachValueUnderItsHeader()
        {
            byte[] bytes = MeasurementFiles.Bytes("Alpha", 300f, 285, 0.5f, 1.5f, 2.5f, 3.5f);
            DateTime taken = new DateTime(2023, 6, 1, 12, 30, 0);
            BitConverter.GetBytes(taken.Ticks - new DateTime(1601, 1, 1).Ticks).CopyTo(bytes, 1);
            string a = Path.Combine(dir, "a.msr");
            File.WriteAllBytes(a, bytes);
            string csv = Path.Combine(dir, "out.csv");
            MeasurementDataUtils.Export(csv, -1, new[] { a });

            string[] lines = File.ReadAllText(csv).Split(new[] { "\r\n" }, StringSplitOptions.None);
            string[] header = lines[0].Split(',');
            string[] row = lines[1].TrimEnd(',').Split(',');
            Assert.Equal(header.Length, row.Length);
            Assert.Equal(taken.ToString(), row[1]);
            Assert.Equal(new[] { "Protein", "12.5", "0.75", "N/A" }, row.Skip(5).Take(4));
            Assert.Equal("2.50000", row[Array.IndexOf(header, "Battery Level Raw")]);
        }

        [Fact]
        public void ExportDataExWritesAbsorbanceOnThe285To1200Grid()
        {
            string b;
            string a = TwoFiles(out b, 288);
            ListView files = new ListView();
            foreach (string f in new[] { a, b })
                files.Items.Add(new ListViewItem(new[] { f, "", "Measurement" }));

            Assert.True(ExportDataUtils.ExportDataEx(ExportDataUtils.ExportType.AbsorbanceSpectra, true, "out.csv", dir,
                null, files, true, false, 0, false));

            string[] lines = File.ReadAllText(Path.Combine(dir, "out.csv")).Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Equal(4, lines.Length);
            Assert.StartsWith("Filename, Created Date & Time, Shutter Closed Integration Time, Shutter Open Integration Time Scans To Average,285, 288, ", lines[0]);
            Assert.EndsWith(", 1197, 1200, ", lines[0]);
            string zeros = string.Concat(Enumerable.Repeat("0, ", 301)); // 300 .. 1200
            string head = "," + MeasurementFiles.Created + ",50,100,";
            Assert.Equal("a.msr" + head + "0.5, 1.5, 2.5, 3.5, 0, " + zeros, lines[1]);
            Assert.Equal("b.msr" + head + "0, 4, 5, 6, 7, " + zeros, lines[2]);

            // A custom bin size rebuilds the spectra from reflectance, and each type writes its
            // own: the absorbance at 306 nm is log10(1 / 4002), from pixel 2.
            string[] rows = new[] { ExportDataUtils.ExportType.AbsorbanceSpectra, ExportDataUtils.ExportType.FirstDerivativeAbsorbanceSpectra,
                ExportDataUtils.ExportType.SecondDerivativeAbsorbanceSpectra }.Select(type =>
            {
                Assert.True(ExportDataUtils.ExportDataEx(type, true, "bin.csv", dir, null, files, true, true, 3, false));
                return File.ReadAllText(Path.Combine(dir, "bin.csv")).Split(new[] { "\r\n" }, StringSplitOptions.None)[1];
            }).ToArray();
            Assert.Equal(-Math.Log10(4002), double.Parse(rows[0].Split(',')[11]), 5);
            Assert.Equal(3, rows.Distinct().Count());
        }

        [Fact]
        public void PixelWavelengthAndInterpolationOfALinearSpectrum()
        {
            Assert.Equal(322f, Utils.pixelWavelength(300f, 2f, 0.01f, 0.001f, 10));

            // Pixels 3 nm wide centred on 286.5 + 3p: the 3 nm bucket at 285 + 3k takes half of pixel
            // k - 1 and half of pixel k, so a spectrum s[p] = p gives k - 0.5.
            float[] wavelengths = new float[256], spectrum = new float[256];
            for (int p = 0; p < 256; p++)
            {
                wavelengths[p] = Utils.pixelWavelength(286.5f, 3f, 0f, 0f, p);
                spectrum[p] = p;
            }
            float[] result = null;
            Utils.CalculateLinearlyInterpolatedSpectra(286.5f, 3f, 0f, 0f, 3, wavelengths, ref result, spectrum);

            Assert.Equal(306, result.Length);
            Assert.Equal(new[] { 0f, 0f, 1.5f, 2.5f }, result.Take(4));
            Assert.Equal(99.5f, result[100]);
            Assert.Equal(254.5f, result[255]);
            Assert.Equal(0f, result[256]); // past the last pixel
        }
    }
}
