/*
 * Reads a binary device measurement format into Measurement objects and exports selected parts of
 * many such files to a single CSV. Both paths first call LoadLinearInterpolationData, which fills
 * the static polynomial coefficients and wavelength tables that later steps depend on.
 * LoadMeasurement then rereads the same record from its offset, field by field, into a
 * Measurement. Export writes a header for the chosen id and calls ExportData once per file;
 * ExportData seeks past the sections it does not need. The coefficients, both wavelength tables
 * and the output writer are static, so calls overwrite one another's tables, and ExportData relies
 * on Export having opened the writer.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace DeviceDataLibrary
{
	/// <summary>
	/// All members are static; instances carry no state.
	/// </summary>
	public class MeasurementDataUtils
	{
		/// <summary>
		/// Cubic pixel-to-wavelength coefficients from the most recently read header;
		/// pixelWavelength and ExportData's polynomial columns read them.
		/// </summary>
		static float C0 = 0, C1 = 0, C2 = 0, C3 = 0;
		/// <summary>
		/// One wavelength per spectrometer pixel, filled by LoadLinearInterpolationData; Export
		/// writes it as the header for raw-spectrum exports.
		/// </summary>
		static float[] spectrometerWavelengths = new float[0];
		/// <summary>
		/// Evenly spaced wavelengths from the last header read; its length also sets the size of
		/// each interpolated block, so ExportData's seeks depend on it.
		/// </summary>
		static int[] interpolatedWavelengths = new int[0];
		/// <summary>
		/// Opened by Export and written by ExportData; it is null until Export runs.
		/// </summary>
		static StreamWriter streamWriter;

		/// <summary>
		/// Each raw spectrum block is this many 4-byte floats, 1024 bytes, both when reading and
		/// when seeking past blocks.
		/// </summary>
		const ushort SPECTROMETER_PIXEL_COUNT = 256;

		/// <summary>
		/// Values run from 0 to 9 in declaration order; getSpectraName switches on them as ints.
		/// </summary>
		public enum ScanTypes
		{
			ModelResults,
			ModelResultsandRecordDetails,
			RawLampOnShutterClosedSpectra,
			RawLampOnShutterOpenSpectra,
			RawLampOffShutterClosedSpectra,
			RawLampOffShutterOpenSpectra,
			RawReflectanceSpectra,
			InterpolatedAbsorbanceSpectra,
			Interpolated1stDerivativeAbsorbanceSpectra,
			Interpolated2ndDerivativeAbsorbanceSpectra
		}

		public static int DetectVersion(string aFile)
		{
			// The whole file is read only to return its first byte, which ExportData compares with
			// 3; an empty file makes the indexing throw IndexOutOfRangeException.
			Byte[] fileData = File.ReadAllBytes(aFile);
			return (int)fileData[0];
		}

		static string getSpectraName(int aSpectra)
		{
			// Gives the first header cell for a spectrum export by numeric id; ids 10 and 11 have
			// names but no enum members, and any other id yields an empty string.
			switch (aSpectra)
			{
				case (int)ScanTypes.ModelResults:
					return "AutomaticIntegrationScan2Spectra";

				case (int)ScanTypes.ModelResultsandRecordDetails:
					return "LampOnShutterClosedSpectra";

				case (int)ScanTypes.RawLampOnShutterClosedSpectra:
					return "AutomaticIntegrationScan2Spectra";

				case (int)ScanTypes.RawLampOnShutterOpenSpectra:
					return "LampOnShutterOpenSpectra";

				case (int)ScanTypes.RawLampOffShutterClosedSpectra:
					return "LampOffShutterOpenSpectra";

				case (int)ScanTypes.RawLampOffShutterOpenSpectra:
					return "LampOffShutterClosedSpectra";

				case (int)ScanTypes.RawReflectanceSpectra:
					return "ReflectanceSpectra";

				case (int)ScanTypes.InterpolatedAbsorbanceSpectra:
					return "AbsorbanceSpectra";

				case (int)ScanTypes.Interpolated1stDerivativeAbsorbanceSpectra:
					return "Smoothed1stDerivativeAbsorbanceSpectra";

				case (int)ScanTypes.Interpolated2ndDerivativeAbsorbanceSpectra:
					return "Interpolated1stDerivativeAbsorbanceSpectra";

				case 10:
					return "Smoothed2ndDerivativeAbsorbanceSpectra";

				case 11:
					return "Interpolated2ndDerivativeAbsorbanceSpectra";

				default:
					return "";
			}
		}

		/// <summary>
		/// Load Linear Interpolation data from file for exporting to CSV
		/// </summary>
		/// <param name="aFilename">File to load</param>
		static void LoadLinearInterpolationData(string aFilename)
		{
			// Opens read-only with shared read access and parses the header at offset 0; Export
			// uses this to take wavelength data from its first input.
			FileStream fs = File.Open(aFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
			LoadLinearInterpolationData(fs, 0);
			fs.Close();
		}

		/// <summary>
		/// Load Linear Interpolation data from file stream (multi-scan file)
		/// </summary>
		/// <param name="fs">Filestream to load data from</param>
		/// <param name="aOffset">Begining of linear interpolation data in the file stream</param>
		static void LoadLinearInterpolationData(FileStream fs, int aOffset)
		{
			// Seeking from the start lets a record at any offset be parsed, whatever the stream's
			// current position.
			fs.Seek(aOffset, SeekOrigin.Begin);

			fs.ReadByte();							// File version
			fs.Seek(8, SeekOrigin.Current);				// Time Stamp

			// A single length byte, so the name is at most 255 bytes; its contents are skipped
			// here.
			int nameLength = fs.ReadByte();
			fs.Seek(nameLength, SeekOrigin.Current);	// Device Name

			fs.Seek(4, SeekOrigin.Current);				// Integration Times

			byte[] byteArray;

			byteArray = new byte[2];
			fs.Read(byteArray, 0, 2);
			// Multi-byte fields are decoded by BitConverter in the host's byte order.
			ushort firstWavelength = BitConverter.ToUInt16(byteArray, 0);

			byteArray = new byte[2];
			fs.Read(byteArray, 0, 2);
			ushort numberOfWavelengths = BitConverter.ToUInt16(byteArray, 0);

			// A new array is allocated on every call, so a Measurement that kept the previous
			// array is unaffected.
			interpolatedWavelengths = new int[(int)numberOfWavelengths];

			// Calculate interpolated wavelengths
			for (int i = 0; i < interpolatedWavelengths.Length; i++)
			{
				// Points are 3 apart from the first wavelength: a first wavelength of 300 with
				// count 4 gives 300, 303, 306, 309.
				interpolatedWavelengths[i] = (firstWavelength + (i * 3));
			}

			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			C0 = BitConverter.ToSingle(byteArray, 0);

			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			C1 = BitConverter.ToSingle(byteArray, 0);

			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			C2 = BitConverter.ToSingle(byteArray, 0);

			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			C3 = BitConverter.ToSingle(byteArray, 0);

			// Calculate Spectrometer wavelengths
			spectrometerWavelengths = new float[SPECTROMETER_PIXEL_COUNT];
			// Runs only after all four coefficients are read, because pixelWavelength reads the
			// static fields.
			for (int i = 0; i < SPECTROMETER_PIXEL_COUNT; i++)
			{
				spectrometerWavelengths[i] = pixelWavelength(i);
			}
		}

		/// <summary>
		/// Calculate wavelength for a pixel
		/// </summary>
		/// <param name="aPixel">Spectrometer pixel</param>
		/// <returns>Wavelength</returns>
		static float pixelWavelength(int aPixel)
		{
			// Cubic in the pixel index: with C0 = 300, C1 = 2 and C2 = C3 = 0, pixel 10 maps to
			// 320. It uses the static coefficients, so the result reflects the last header loaded.
			return (float)(C0 + ((double)aPixel * C1) + Math.Pow(aPixel, 2) * C2 + Math.Pow(aPixel, 3) * C3);
		}

		/// <summary>
		/// Load Measurements
		/// </summary>
		/// <param name="aFiles">Files to load</param>
		/// <returns>List of measurements</returns>
		public static List<Measurement> LoadMeasurements(string[] aFiles)
		{
			List<Measurement> measurements = new List<Measurement>();
			// A file that fails to parse contributes a null entry instead of stopping the loop, so
			// the list length equals aFiles.Length.
			for (int i = 0; i < aFiles.Length; i++)
			{
				measurements.Add(LoadMeasurement(aFiles[i]));
			}
			return measurements;
		}

		/// <summary>
		/// Load a measurement
		/// </summary>
		/// <param name="aFilename">Filename to load</param>
		/// <returns>A Measurement object</returns>
		public static Measurement LoadMeasurement(string aFilename)
		{
			Measurement meas;
			try
			{
				// Any exception from opening or parsing is swallowed, and the method returns null.
				FileStream fs = File.Open(aFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
				LoadLinearInterpolationData(fs, 0);
				// Only the file name, without its directory, is stored in the Measurement.
				meas = LoadMeasurement(Path.GetFileName(aFilename), fs, 0);
				fs.Close();
			}
			catch
			{
				meas = null;
			}
			return meas;
		}

		/// <summary>
		/// Load single measurement from FileStream
		/// </summary>
		/// <param name="aFileName">Filename of measurement</param>
		/// <param name="fs">FileStream positioned at beginning of measurement</param>
		/// <returns>Loaded Measurement structure</returns>
		public static Measurement LoadMeasurement(string aFileName, FileStream fs, int aOffset)
		{
			// Parses one record starting at aOffset; the stream's prior position does not matter
			// because both passes seek there.
			Measurement measurement = new Measurement();

			// Use linear interpolation data to map pixels to wavelengths
			LoadLinearInterpolationData(fs, aOffset);
			// Shares the static array instance; a later load assigns a new array rather than
			// modifying this one.
			measurement.InterpolatedWavelengths = interpolatedWavelengths;

			// Seek to beginning of measurement
			fs.Seek(aOffset, SeekOrigin.Begin);

			byte[] byteArray;

			// Copy the filename
			measurement.Filename = aFileName;

			// Get the file version
			measurement.FileVersion = (byte)fs.ReadByte();
			// Eight timestamp bytes follow the version byte, the same layout
			// LoadLinearInterpolationData skips.
			byteArray = new byte[8];
			fs.Read(byteArray, 0, 8);

			long currentTime = 0;
			DateTime tempDateTime = default(DateTime);
			try
			{
				// The stored 64-bit count is relative to the epoch parsed on the next line. Adding
				// that epoch's ticks gives an absolute DateTime, and a result outside the accepted
				// window throws into the catch.
				currentTime = BitConverter.ToInt64(byteArray, 0);
				currentTime += DateTime.Parse("01/01/1601 00:00:00").Ticks;
				tempDateTime = new DateTime(currentTime);
				if (tempDateTime.Ticks < new DateTime(2012, 1, 1).Ticks || tempDateTime.Ticks > new DateTime(2020, 1, 1).Ticks)
					throw new Exception("Error!");
				measurement.CreatedDateTime = tempDateTime;
			}
			catch
			{
				// Receives the same tempDateTime the try computed; it is default(DateTime) only
				// when the DateTime constructor itself threw, for example on a tick count outside
				// DateTime's range.
				measurement.CreatedDateTime = tempDateTime;
			}

			// Get the model name
			int nameLength = (int)fs.ReadByte();
			// The name uses a one-byte length prefix and is decoded as UTF-8.
			byteArray = new byte[nameLength];
			fs.Read(byteArray, 0, nameLength);
			measurement.ModelName = Encoding.UTF8.GetString(byteArray);

			// Get the integration times
			byteArray = new byte[2];
			fs.Read(byteArray, 0, 2);
			// The open time is stored first and the closed time second; ExportData writes them in
			// the same order.
			measurement.ShutterOpenIntegrationTime = BitConverter.ToUInt16(byteArray, 0);
			byteArray = new byte[2];
			fs.Read(byteArray, 0, 2);
			measurement.ShutterClosedIntegrationTime = BitConverter.ToUInt16(byteArray, 0);

			// Get the wavelength information
			byteArray = new byte[2];
			fs.Read(byteArray, 0, 2);
			measurement.FirstWavelength = BitConverter.ToUInt16(byteArray, 0);
			byteArray = new byte[2];
			fs.Read(byteArray, 0, 2);
			// Sizes each of the four interpolated blocks read below, at four bytes per value.
			measurement.NumberOfWavelengths = BitConverter.ToInt16(byteArray, 0);

			// Get the polynomial
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.C0 = BitConverter.ToSingle(byteArray, 0);
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.C1 = BitConverter.ToSingle(byteArray, 0);
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.C2 = BitConverter.ToSingle(byteArray, 0);
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.C3 = BitConverter.ToSingle(byteArray, 0);

			// Get the spectra
			measurement.LampOnShutterClosedSpectra = new float[SPECTROMETER_PIXEL_COUNT];
			// The record stores five raw blocks of 256 floats in this fixed order; ExportData's
			// whole-block seeks depend on that order.
			byteArray = new byte[4];
			for (int i = 0; i < SPECTROMETER_PIXEL_COUNT; i++)
			{
				fs.Read(byteArray, 0, 4);
				measurement.LampOnShutterClosedSpectra[i] = BitConverter.ToSingle(byteArray, 0);
			}

			measurement.LampOnShutterOpenSpectra = new float[SPECTROMETER_PIXEL_COUNT];
			byteArray = new byte[4];
			for (int i = 0; i < SPECTROMETER_PIXEL_COUNT; i++)
			{
				fs.Read(byteArray, 0, 4);
				measurement.LampOnShutterOpenSpectra[i] = BitConverter.ToSingle(byteArray, 0);
			}

			measurement.LampOffShutterClosedSpectra = new float[SPECTROMETER_PIXEL_COUNT];
			byteArray = new byte[4];
			for (int i = 0; i < SPECTROMETER_PIXEL_COUNT; i++)
			{
				fs.Read(byteArray, 0, 4);
				measurement.LampOffShutterClosedSpectra[i] = BitConverter.ToSingle(byteArray, 0);
			}

			measurement.LampOffShutterOpenSpectra = new float[SPECTROMETER_PIXEL_COUNT];
			byteArray = new byte[4];
			for (int i = 0; i < SPECTROMETER_PIXEL_COUNT; i++)
			{
				fs.Read(byteArray, 0, 4);
				measurement.LampOffShutterOpenSpectra[i] = BitConverter.ToSingle(byteArray, 0);
			}

			// Reflectance is the fifth raw block, so the interpolated data begins 5 × 1024 bytes
			// after the polynomial.
			measurement.ReflectanceSpectra = new float[SPECTROMETER_PIXEL_COUNT];
			byteArray = new byte[4];
			for (int i = 0; i < SPECTROMETER_PIXEL_COUNT; i++)
			{
				fs.Read(byteArray, 0, 4);
				measurement.ReflectanceSpectra[i] = BitConverter.ToSingle(byteArray, 0);
			}

			// Get the the absorbance spectra
			measurement.AbsorbanceSpectra = new float[measurement.NumberOfWavelengths];
			// Interpolated blocks follow in the order absorbance, second derivative, first
			// derivative, transform macro; ExportData's ids 5, 9 and 8 seek to the first three.
			byteArray = new byte[4];
			for (int i = 0; i < measurement.NumberOfWavelengths; i++)
			{
				fs.Read(byteArray, 0, 4);
				measurement.AbsorbanceSpectra[i] = BitConverter.ToSingle(byteArray, 0);
			}

			// Get the the second derivatvie abs spectra
			measurement.SecondDerivativeSpectra = new float[measurement.NumberOfWavelengths];
			byteArray = new byte[4];
			for (int i = 0; i < measurement.NumberOfWavelengths; i++)
			{
				fs.Read(byteArray, 0, 4);
				measurement.SecondDerivativeSpectra[i] = BitConverter.ToSingle(byteArray, 0);
			}

			// Get the the first derivative abs spectra
			measurement.FirstDerivativeSpectra = new float[measurement.NumberOfWavelengths];
			byteArray = new byte[4];
			for (int i = 0; i < measurement.NumberOfWavelengths; i++)
			{
				fs.Read(byteArray, 0, 4);
				measurement.FirstDerivativeSpectra[i] = BitConverter.ToSingle(byteArray, 0);
			}

			// Get the the transform macro abs spectra
			measurement.TransformMacroSpectra = new float[measurement.NumberOfWavelengths];
			byteArray = new byte[4];
			for (int i = 0; i < measurement.NumberOfWavelengths; i++)
			{
				fs.Read(byteArray, 0, 4);
				measurement.TransformMacroSpectra[i] = BitConverter.ToSingle(byteArray, 0);
			}

			// Get the model results
			measurement.ModelPredictionCount = fs.ReadByte();

			// A count of zero, or -1 from ReadByte at end of stream, leaves the three prediction
			// arrays null.
			if (measurement.ModelPredictionCount > 0)
			{
				measurement.ModelPredictionValues = new float[measurement.ModelPredictionCount];
				measurement.ModelPredictionFits = new float[measurement.ModelPredictionCount];
				measurement.ModelPredictionNames = new string[measurement.ModelPredictionCount];

				for (int i = 0; i < measurement.ModelPredictionCount; i++)
				{
					// Each prediction is a length-prefixed ASCII name followed by a value float
					// and a fit float.
					int nameLen = (int)(fs.ReadByte());
					byteArray = new byte[nameLen];
					fs.Read(byteArray, 0, nameLen);
					measurement.ModelPredictionNames[i] = new string(Encoding.ASCII.GetChars(byteArray));
					byteArray = new byte[4];
					fs.Read(byteArray, 0, 4);
					measurement.ModelPredictionValues[i] = BitConverter.ToSingle(byteArray, 0);
					// The 4-byte buffer from the value read is reused for the fit.
					fs.Read(byteArray, 0, 4);
					measurement.ModelPredictionFits[i] = BitConverter.ToSingle(byteArray, 0);
				}
			}

			// Lot Number
			byteArray = new byte[2];
			fs.Read(byteArray, 0, 2);
			// ExportData writes these two fields under the Lot and Sample headers.
			measurement.LotNumber = BitConverter.ToUInt16(byteArray, 0);

			// Sample Number
			byteArray = new byte[2];
			fs.Read(byteArray, 0, 2);
			measurement.SampleNumber = BitConverter.ToUInt16(byteArray, 0);

			// GPS lat/lon
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			// Kept as text with seven decimal places, the same format ExportData uses for the
			// Latitude, Longitude and HDOP columns.
			measurement.GPSLatitude = ((double)BitConverter.ToSingle(byteArray, 0)).ToString("0.0000000");

			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.GPSLongitude = ((double)BitConverter.ToSingle(byteArray, 0)).ToString("0.0000000");

			// GPS fix quality
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.GPSFixQuality = ((double)BitConverter.ToSingle(byteArray, 0)).ToString("0.0000000");

			// Lamp age
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			// A signed 32-bit integer, unlike the float fields around it.
			measurement.LampAge = BitConverter.ToInt32(byteArray, 0);

			// Battery level
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.BatteryLevelCalculated = BitConverter.ToSingle(byteArray, 0);

			// Raw Temperature
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.TemperatureRaw = BitConverter.ToSingle(byteArray, 0);

			// Lamp voltage after turning lamp on
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.VoltageAfterTurningLampOn = BitConverter.ToSingle(byteArray, 0);

			// Lamp voltage before turning lamp off
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.VoltageBeforeTurningLampOff = BitConverter.ToSingle(byteArray, 0);

			// Calculated Temperature
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.TemperatureCalculated = BitConverter.ToSingle(byteArray, 0);

			// Scans To Average
			byteArray = new byte[2];
			fs.Read(byteArray, 0, 2);
			// Two bytes rather than four, so the voltage fields below start two bytes after this
			// one.
			measurement.ScansToAverage = BitConverter.ToUInt16(byteArray, 0);

			// Lamp voltage, shutter open, lamp on
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.LampOnShutterOpenVoltage = BitConverter.ToSingle(byteArray, 0);

			// Lamp voltage, shutter closed, lamp on
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.LampOnShutterClosedVoltage = BitConverter.ToSingle(byteArray, 0);

			// Lamp voltage, shutter open, lamp off 
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.LampOffShutterOpenVoltage = BitConverter.ToSingle(byteArray, 0);

			// Lamp voltage, shutter closed, lamp off
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.LampOffShutterClosedVoltage = BitConverter.ToSingle(byteArray, 0);
			
			// Battery level raw
			byteArray = new byte[4];
			fs.Read(byteArray, 0, 4);
			measurement.BatteryLevelRaw = BitConverter.ToSingle(byteArray, 0);

			// Lamp Stability status
			measurement.LampStability = (byte)fs.ReadByte();
			
			// Microchip Software Version
			int verLength = (int)(fs.ReadByte());
			// A zero length reads no string bytes and leaves SoftwareVersion unassigned.
			if (verLength > 0)
			{
				byteArray = new byte[verLength];
				fs.Read(byteArray, 0, verLength);
				measurement.SoftwareVersion = Encoding.UTF8.GetString(byteArray);
			}

			// Hardware Version
			measurement.HardwareVersion = (byte)fs.ReadByte();

			List<string> names = new List<string>();
			List<string> values = new List<string>();

			// Portable Macro Strings
			byteArray = new byte[2];
			// Macro entries use two-byte length prefixes, unlike the one-byte prefixes elsewhere;
			// the count is one byte, so at most 255 pairs are read.
			byte macroCount = (byte)fs.ReadByte();
			for (int i = 0; i < macroCount; i++)
			{
				// The same 2-byte buffer holds first the name length and then the value length.
				fs.Read(byteArray, 0, byteArray.Length);
				byte[] nameBytes = new byte[BitConverter.ToUInt16(byteArray, 0)];
				fs.Read(nameBytes, 0, nameBytes.Length);
				names.Add(Encoding.UTF8.GetString(nameBytes));

				fs.Read(byteArray, 0, byteArray.Length);
				byte[] valueBytes = new byte[BitConverter.ToUInt16(byteArray, 0)];
				fs.Read(valueBytes, 0, valueBytes.Length);
				values.Add(Encoding.UTF8.GetString(valueBytes));
			}

			// Names and values stay index-aligned: entry i of each comes from the same pair.
			measurement.MacroNames = names.ToArray();
			measurement.MacroValues = values.ToArray();

			measurement.SpectrometerWavelengths = new float[SPECTROMETER_PIXEL_COUNT];
			//Calculate Spectrometer wavelengths
			for (int i = 0; i < SPECTROMETER_PIXEL_COUNT; i++)
			{
				// Same cubic as pixelWavelength, but using this record's own coefficients, so the
				// result does not change when the static fields are later overwritten.
				measurement.SpectrometerWavelengths[i] = (float)(measurement.C0 + ((double)i * measurement.C1) + Math.Pow(i, 2) * measurement.C2 + Math.Pow(i, 3) * measurement.C3);
			}
			return measurement;
		}

		/// <summary>
		/// Writes one CSV: a header chosen by aSpectraID, then one row per file through ExportData.
		/// Id -1 gives the full diagnostic columns and -2 a shorter summary. Ids 0 to 4 give one
		/// 256-point raw spectrum, and 5 and above an interpolated spectrum padded with zero
		/// columns. Other negative ids write no header but rows in the -2 layout. Exceptions are
		/// printed to the console and not rethrown.
		/// </summary>
		public static void Export(string aOutputFileName, int aSpectraID, string[] aFiles)
		{
			try
			{
				FileStream streamFile = File.Create(aOutputFileName);
				// Kept in the static field because ExportData writes through it instead of taking
				// it as a parameter.
				streamWriter = new StreamWriter(streamFile);

				// Load linear interpolation data from first file
				LoadLinearInterpolationData(aFiles[0]);

				// Write the header
				if (aSpectraID >= 0)
				{
					// The spectrum name sits above the column where ExportData writes each row's
					// filename.
					streamWriter.Write(getSpectraName(aSpectraID) + ",");
					streamWriter.Write("Timestamp,");
					streamWriter.Write("Model,");
					streamWriter.Write("Shutter Open Integration Time,");
					streamWriter.Write("Shutter Closed Integration Time,");
					// Ids below 5 use the 256 pixel wavelengths; the others use the 3-unit
					// interpolated grid.
					if (aSpectraID < 5)
					{
						for (int i = 0; i < spectrometerWavelengths.Length; i++)
						{
							streamWriter.Write(spectrometerWavelengths[i].ToString());
							if (i != spectrometerWavelengths.Length - 1)
								streamWriter.Write(",");
							else
								streamWriter.Write("\r\n");
						}
					}
					else
					{
						streamWriter.Write("C0,");
						streamWriter.Write("C1,");
						streamWriter.Write("C2,");
						streamWriter.Write("C3,");

						// Calculate the total number of wavelegth readings prior to interpolation
						int nm285Offset = (interpolatedWavelengths[0] - 285) / 3;
						// Worked example: with a first wavelength of 300, ten points and a last of
						// 327, nm285Offset = 5 gives columns 285 to 297. nm1200Offset = 291, so
						// the loop below writes 290 columns, 330 to 1197. If the first wavelength
						// is under 285 or the last over 1200, the offset is not positive and no
						// padding columns appear. An empty wavelength table makes the indexing
						// throw.
						int nm1200Offset = (1200 - interpolatedWavelengths[interpolatedWavelengths.Length - 1]) / 3;

						for (int i = 0; i < nm285Offset; i++)
						{
							streamWriter.Write(((285 + (3 * i))) + ",");
						}

						// Write the wavelengths for the interpolated scan
						for (int i = 0; i < interpolatedWavelengths.Length; i++)
						{
							streamWriter.Write(interpolatedWavelengths[i].ToString() + ",");
						}

						// Write the wavelengths from 1198..1419
						for (int i = 1; i <= (nm1200Offset - 1); i++)
						{
							// Runs nm1200Offset − 1 times, matching the trailing zero cells
							// ExportData writes after each row's values.
							streamWriter.Write((interpolatedWavelengths[interpolatedWavelengths.Length - 1] + (3 * i)) + ",");
						}

						// The interpolated header keeps a trailing comma before the line break, as
						// its data rows do.
						streamWriter.Write("\r\n");
					}
				}
				else if (aSpectraID == -2)
				{
					// Lists the columns ExportData writes for id -2, in order: no integration
					// times, and nothing after Longitude.
					streamWriter.Write("Filename,");
					streamWriter.Write("Timestamp,");
					streamWriter.Write("Model,");
					streamWriter.Write("Name 1,");
					streamWriter.Write("Value 1,");
					streamWriter.Write("Model Fit 1,");
					streamWriter.Write("Name 2,");
					streamWriter.Write("Value 2,");
					streamWriter.Write("Model Fit 2,");
					streamWriter.Write("Lot,");
					streamWriter.Write("Sample,");
					streamWriter.Write("Latitude,");
					streamWriter.Write("Longitude");
					streamWriter.Write("\r\n");
				}
				else if (aSpectraID == -1)
				{
					// Matches the -1 row layout; ExportData pads its cells to fill both prediction
					// slots when a record has fewer than two predictions.
					streamWriter.Write("Filename,");
					streamWriter.Write("Timestamp,");
					streamWriter.Write("Model,");
					streamWriter.Write("Shutter Open Integration Time,");
					streamWriter.Write("Shutter Closed Integration Time,");
					streamWriter.Write("Name 1,");
					streamWriter.Write("Value 1,");
					streamWriter.Write("Model Fit 1,");
					streamWriter.Write("Name 2,");
					streamWriter.Write("Value 2,");
					streamWriter.Write("Model Fit 2,");
					streamWriter.Write("Lot,");
					streamWriter.Write("Sample,");
					streamWriter.Write("Latitude,");
					streamWriter.Write("Longitude,");
					streamWriter.Write("HDOP,");
					streamWriter.Write("Lamp Age (seconds),");
					streamWriter.Write("Battery Level Calculated,");
					streamWriter.Write("Lamp Voltage After Turning On,");
					streamWriter.Write("Lamp Voltage Before Turning Off,");
					streamWriter.Write("Raw Temperature,");
					streamWriter.Write("Calculated Temperature,");
					streamWriter.Write("Scans To Average,");
					streamWriter.Write("Lamp On Shutter Open Voltage,");
					streamWriter.Write("Lamp On Shutter Closed Voltage,");
					streamWriter.Write("Lamp Off Shutter Open Voltage,");
					streamWriter.Write("Lamp Off Shutter Closed Voltage,");
					streamWriter.Write("Battery Level Raw,");
					streamWriter.Write("Lamp Stability");
					streamWriter.Write("\r\n");
				}

				// Export the data from each file
				foreach (string file in aFiles)
				{
					// ExportData does not reread headers, so every row's seeks, column counts and
					// polynomial cells come from aFiles[0].
					ExportData(file, aSpectraID);
				}


				// The writer is flushed before the underlying stream is closed, so its buffered
				// text reaches the stream; closing only the FileStream would lose it.
				streamWriter.Flush();
				streamFile.Flush();
				streamFile.Close();
			}
			catch (Exception oops)
			{
				// Any exception ends the export once it is printed; callers receive no other sign
				// of failure.
				Console.WriteLine("Exception encountered: " + oops.ToString());
			}
		}
		/// <summary>
		/// Export data to a CSV file
		/// </summary>
		/// <param name="aFilename">File to export</param>
		/// <param name="aSpectraToSave">Spectra to export</param>
		static void ExportData(string aFilename, int aSpectraToSave)
		{
			// Rows are written only for files whose first byte is 3; any other file is opened and
			// closed without output.
			FileStream fs = File.Open(aFilename, FileMode.Open, FileAccess.Read, FileShare.Read);

			// Check to see if this file is a 5.0.1 style HRC
			if (fs.ReadByte() == 3)
			{
				// Skip the timestamp
				byte[] time = new byte[8];
				// The timestamp bytes are kept for the conversion below instead of being skipped.
				fs.Read(time, 0, 8);

				// "read" in the model name
				int nameLength = (int)(fs.ReadByte());
				byte[] nameBytes = new byte[nameLength];
				fs.Read(nameBytes, 0, nameLength);
				string name = Encoding.UTF8.GetString(nameBytes);

				// The filename is the first cell of every row layout.
				streamWriter.Write(Path.GetFileName(aFilename) + ",");

				// Time Stamp
				long currentTime = 0;
				DateTime tempDateTime;
				try
				{
					currentTime = BitConverter.ToInt64(time, 0);
					currentTime += DateTime.Parse("01/01/1601 00:00:00").Ticks;
					tempDateTime = new DateTime(currentTime);
					// Here the upper bound is the current time, so a timestamp later than now, or
					// below the lower bound, falls back to the file's last-write time.
					if (tempDateTime.Ticks < new DateTime(2012, 01, 01).Ticks || tempDateTime.Ticks > DateTime.Now.Ticks)
						throw new Exception("Error!");
					// DateTime.ToString uses the current culture's format, so this cell's text
					// varies between machines.
					streamWriter.Write(tempDateTime.ToString() + ",");
				}
				catch
				{	// Legacy files had the date saved in FileModified time
					FileInfo temp = new FileInfo(aFilename);
					streamWriter.Write(temp.LastWriteTime.ToString() + ",");
				}

				streamWriter.Write(name + ",");

				byte[] byteArray = new byte[2];

				// Get the integration times
				fs.Read(byteArray, 0, 2);
				UInt16 shutterOpenIntegrationTime = BitConverter.ToUInt16(byteArray, 0);
				// Integration times are written for ids -1 and above; id -2 and lower skip them.
				if (aSpectraToSave >= -1) streamWriter.Write(shutterOpenIntegrationTime + ",");

				fs.Read(byteArray, 0, 2);
				UInt16 shutterClosedIntegrationTime = BitConverter.ToUInt16(byteArray, 0);
				if (aSpectraToSave >= -1) streamWriter.Write(shutterClosedIntegrationTime + ",");

				// Get the wavelength information
				fs.Seek(2, SeekOrigin.Current); // skip first wl
				fs.Seek(2, SeekOrigin.Current); // skip num wl

				// Get the polynomial
				fs.Seek(16, SeekOrigin.Current);

				// Negative ids export model results and device readings; non-negative ids export
				// one spectrum.
				if (aSpectraToSave < 0)
				{
					// Skips the five raw blocks (5 × 1024 bytes) and all four interpolated blocks
					// to reach the prediction count. The interpolated size comes from the first
					// file's table, so each file must share that wavelength count for the seek to
					// land correctly.
					fs.Seek(SPECTROMETER_PIXEL_COUNT * 4 * 5, SeekOrigin.Current);
					fs.Seek((interpolatedWavelengths.Length * 4) * 4, SeekOrigin.Current);

					int count = fs.ReadByte();

					// Each prediction writes name, value and fit as three cells; an exception
					// skips that prediction's remaining cells.
					for (int i = 0; i < count; i++)
					{
						try
						{
							int mnameLen = (int)(fs.ReadByte());
							byte[] mnameBytes = new byte[mnameLen];
							fs.Read(mnameBytes, 0, mnameLen);
							streamWriter.Write((new string(Encoding.ASCII.GetChars(mnameBytes))));
							streamWriter.Write(",");
							float mprev;
							byte[] mprevBytes = new byte[4];
							fs.Read(mprevBytes, 0, 4);
							mprev = BitConverter.ToSingle(mprevBytes, 0);
							streamWriter.Write(mprev);
							streamWriter.Write(",");
							float mraw;
							byte[] mrawBytes = new byte[4];
							fs.Read(mrawBytes, 0, 4);
							mraw = BitConverter.ToSingle(mrawBytes, 0);
							streamWriter.Write(mraw);
							streamWriter.Write(",");
						}
						catch (Exception) { }
					}

					// The header reserves two prediction slots of three cells each: with count 0,
					// six placeholders fill both, and with count 1, three fill the second; larger
					// counts get no padding.
					if (count == 0)
					{
						streamWriter.Write("N/A,N/A,N/A,N/A,N/A,N/A,");
					}
					if (count == 1)
					{
						streamWriter.Write("N/A,N/A,N/A,");
					}

					byte[] swBypassValue = new byte[2];
					fs.Read(swBypassValue, 0, 2);
					// These two-byte fields sit where LoadMeasurement reads LotNumber and
					// SampleNumber, and fill the Lot and Sample columns.
					streamWriter.Write((int)(BitConverter.ToUInt16(swBypassValue, 0)));
					streamWriter.Write(",");

					byte[] hwBypassValue = new byte[2];
					fs.Read(hwBypassValue, 0, 2);
					streamWriter.Write((int)(BitConverter.ToUInt16(hwBypassValue, 0)));
					streamWriter.Write(",");

					byte[] gpsLat = new byte[4];

					fs.Read(gpsLat, 0, 4);
					streamWriter.Write(((double)BitConverter.ToSingle(gpsLat, 0)).ToString("0.0000000"));
					streamWriter.Write(",");

					byte[] gpsLon = new byte[4];
					fs.Read(gpsLon, 0, 4);
					streamWriter.Write(((double)BitConverter.ToSingle(gpsLon, 0)).ToString("0.0000000"));
					streamWriter.Write(",");

					byte[] gpsHDOP = new byte[4];
					fs.Read(gpsHDOP, 0, 4);
					// The fix-quality float is read in every negative layout but written only for
					// -1, the only header with an HDOP column.
					if (aSpectraToSave >= -1)
					{
						streamWriter.Write(((double)BitConverter.ToSingle(gpsHDOP, 0)).ToString("0.0000000"));
						streamWriter.Write(",");
					}

					// The remaining readings appear only in the -1 layout; for other negative ids
					// the row ends after Longitude.
					if (aSpectraToSave >= -1)
					{
						try
						{
							byte[] lampAgeBytes = new byte[4];
							fs.Read(lampAgeBytes, 0, 4);
							streamWriter.Write((int)(BitConverter.ToInt32(lampAgeBytes, 0)));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						try
						{
							byte[] batteryLevelBytes = new byte[4];
							fs.Read(batteryLevelBytes, 0, 4);
							streamWriter.Write(BitConverter.ToSingle(batteryLevelBytes, 0).ToString("0.00000"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						// Raw temperature comes before the two lamp voltages in the record but
						// after them in the header, so its bytes are read here and written after
						// both voltages.
						byte[] rawTempBytes = new byte[4];
						try
						{
							fs.Read(rawTempBytes, 0, 4);
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						float voltageAfterTurnOn = 0, voltageBeforeTurnOff = 0;
						try
						{
							byte[] lampVoltsBytesAfter = new byte[4];
							fs.Read(lampVoltsBytesAfter, 0, 4);
							voltageBeforeTurnOff = BitConverter.ToSingle(lampVoltsBytesAfter, 0);
							streamWriter.Write((voltageBeforeTurnOff).ToString("0.00000"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						try
						{
							byte[] lampVoltsBytesBefore = new byte[4];
							fs.Read(lampVoltsBytesBefore, 0, 4);
							voltageAfterTurnOn = BitConverter.ToSingle(lampVoltsBytesBefore, 0);
							streamWriter.Write((voltageAfterTurnOn).ToString("0.00000"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						try
						{
							streamWriter.Write((BitConverter.ToSingle(rawTempBytes, 0)).ToString("0.00000"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						try
						{
							byte[] tempBytes = new byte[4];
							fs.Read(tempBytes, 0, 4);
							float calculatedTemp = BitConverter.ToSingle(tempBytes, 0);
							streamWriter.Write((calculatedTemp).ToString("0.00000"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						try
						{
							byte[] scansToAverageBytes = new byte[2];
							fs.Read(scansToAverageBytes, 0, 2);
							UInt16 scansToAverage = BitConverter.ToUInt16(scansToAverageBytes, 0);
							scansToAverage = scansToAverage > 0 ? scansToAverage : (UInt16)1; // guard agains divide by zero if averaging multiple scans of 0
							streamWriter.Write((scansToAverage).ToString("0"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						// One buffer serves all four state voltages, read in record order:
						// on-open, on-closed, off-open, off-closed. The header lists them in the
						// same order.
						byte[] voltageTempBytes = new byte[4];
						float voltageTemp = 0;
						try
						{
							fs.Read(voltageTempBytes, 0, 4);
							voltageTemp = BitConverter.ToSingle(voltageTempBytes, 0);
							streamWriter.Write(voltageTemp.ToString("0.00000"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						try
						{
							fs.Read(voltageTempBytes, 0, 4);
							voltageTemp = BitConverter.ToSingle(voltageTempBytes, 0);
							streamWriter.Write(voltageTemp.ToString("0.00000"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						try
						{
							fs.Read(voltageTempBytes, 0, 4);
							voltageTemp = BitConverter.ToSingle(voltageTempBytes, 0);
							streamWriter.Write(voltageTemp.ToString("0.00000"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						try
						{
							fs.Read(voltageTempBytes, 0, 4);
							voltageTemp = BitConverter.ToSingle(voltageTempBytes, 0);
							streamWriter.Write(voltageTemp.ToString("0.00000"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						try
						{
							byte[] batteryLevelRawBytes = new byte[4];
							fs.Read(batteryLevelRawBytes, 0, 4);
							float batteryLevelRaw = BitConverter.ToSingle(batteryLevelRawBytes, 0);
							streamWriter.Write((batteryLevelRaw).ToString("0.00000"));
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}

						try
						{
							// A stability byte of 0 prints Error; any other value, including -1 at
							// end of stream, prints OK. This last cell keeps a trailing comma
							// before the line break.
							streamWriter.Write(fs.ReadByte() == 0 ? "Error" : "OK");
							streamWriter.Write(",");
						}
						catch (Exception)
						{
							streamWriter.Write("NaN,");
						}
					}

					// Ends the row for every negative id.
					streamWriter.Write("\r\n");
				}
				else
				{
					byteArray = new byte[4];

					// Positions are counted from the end of the polynomial. Ids 0 to 4 skip that
					// many 1024-byte raw blocks, so id 2 skips 2048 bytes and reads the third. Id
					// 5 skips all five and lands on the first interpolated block. Ids 9 and 8 skip
					// one and two further interpolated blocks of 4 × count bytes.
					if (aSpectraToSave == (int)ScanTypes.Interpolated2ndDerivativeAbsorbanceSpectra)
					{
						fs.Seek(SPECTROMETER_PIXEL_COUNT * 4 * 5, SeekOrigin.Current);
						fs.Seek(interpolatedWavelengths.Length * 4, SeekOrigin.Current);
					}
					else if (aSpectraToSave == (int)ScanTypes.Interpolated1stDerivativeAbsorbanceSpectra)
					{
						fs.Seek(SPECTROMETER_PIXEL_COUNT * 4 * 5, SeekOrigin.Current);
						fs.Seek(interpolatedWavelengths.Length * 4 * 2, SeekOrigin.Current);
					}
					else
					{
						// Seek to the spectra to save
						fs.Seek(SPECTROMETER_PIXEL_COUNT * 4 * aSpectraToSave, SeekOrigin.Current);
					}
					// Raw blocks have 256 values; ids 5 and above read as many values as the first
					// file's interpolated table holds.
					int numReadings = SPECTROMETER_PIXEL_COUNT;
					if (aSpectraToSave >= 5)
						numReadings = interpolatedWavelengths.Length;
					float[] spectraToSave = new float[numReadings];

					// Read in the spectra to save
					for (int i = 0; i < numReadings; i++)
					{
						fs.Read(byteArray, 0, 4);
						spectraToSave[i] = BitConverter.ToSingle(byteArray, 0);
					}

					// The polynomial cells come from the static coefficients set from aFiles[0],
					// not from this file's own header.
					if (aSpectraToSave >= 5)
					{
						// Write out the polynomial
						streamWriter.Write(C0.ToString("F8") + ",");
						streamWriter.Write(C1.ToString("F8") + ",");
						streamWriter.Write(C2.ToString("F8") + ",");
						streamWriter.Write(C3.ToString("F8") + ",");

						// Calculate the total number of wavelegth readings prior to interpolation
						int nm285Offset = (interpolatedWavelengths[0] - 285) / 3;
						// Leading and trailing zero cells use the same offsets as Export's header,
						// so each value lands under its wavelength; in the 300-to-327 example that
						// is 5 zeros, 10 values, then 290 zeros.
						int nm1200Offset = (1200 - interpolatedWavelengths[interpolatedWavelengths.Length - 1]) / 3;

						for (int i = 0; i < nm285Offset; i++)
						{
							streamWriter.Write("0,");
						}

						// Write the data to the csv file
						for (int i = 0; i < spectraToSave.Length; i++)
						{
							streamWriter.Write(spectraToSave[i].ToString());
							streamWriter.Write(",");
						}

						for (int i = 1; i <= (nm1200Offset - 1); i++)
						{
							streamWriter.Write("0,");
						}

						streamWriter.Write("\r\n");
					}
					else
					{
						// Write the data to the csv file
						for (int i = 0; i < spectraToSave.Length; i++)
						{
							// Raw rows put a comma between values and a line break after the last,
							// with no trailing comma, matching the 256-column header.
							streamWriter.Write(spectraToSave[i].ToString());
							if (i != spectraToSave.Length - 1)
								streamWriter.Write(",");
							else
								streamWriter.Write("\r\n");
						}
					}
				}
			}
			// Close releases the file handle, including for files skipped after their first byte.
			fs.Flush();
			fs.Close();
		}
	}
}
