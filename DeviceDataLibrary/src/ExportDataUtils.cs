/*
 * Writes CSV exports of device measurement files listed in a WinForms ListView. ExportDataEx picks
 * the output path, either directly or through a SaveFileDialog, and writes a header chosen by the
 * export type. It then walks the chosen list items: files whose extension contains "raw" are
 * dumped as floats, and every other file is loaded through getMeasurements and written as one row
 * per Measurement. ExportData is a shorter entry point that forwards to ExportDataEx. A single
 * header flag is shared across all files, so spectral column headers come from the first
 * measurement written.
 */
using System.Linq;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Diagnostics;

namespace DeviceDataLibrary
{
  public class ExportDataUtils
  { 
    /// <summary>
    /// Chooses both the header and the row content. There are two summary-row kinds, four
    /// lamp/shutter spectra plus reflectance, three absorbance variants, and a raw float dump.
    /// </summary>
    public enum ExportType
    {
      Measurements,
      MeasurementsAndDetails,
      LampOnShutterClosedSpectra,
      LampOnShutterOpenSpectra,
      LampOffShutterClosedSpectra,
      LampOffShutterOpenSpectra,
      ReflectanceSpectra,
      AbsorbanceSpectra,
      FirstDerivativeAbsorbanceSpectra,
      SecondDerivativeAbsorbanceSpectra,
      RawDiagnosticData
    }
    
    /// <summary>
    /// Forwards with aIncludeAllItems false, so only the ListView's selected items are exported. It
    /// also passes aUseCustomBinSize false, so the bin size of 0 it passes is never read. Returns
    /// ExportDataEx's result unchanged.
    /// </summary>
    public static bool ExportData
    (
      ExportType aType
     ,bool aSupporessUI
     ,string aOutputFilename
     ,string aDefaultOutputFolder  
     ,SaveFileDialog aDialog
     ,ListView aFilesListView
     ,bool aInterpolateRaw
    )
    {
      return ExportDataEx
      (
        aType
       ,aSupporessUI
       ,aOutputFilename
       ,aDefaultOutputFolder  
       ,aDialog
       ,aFilesListView
       ,false
       ,false
       ,0
       ,aInterpolateRaw
      );
    }

    /// <summary>
    /// Returns false only when the save dialog is not confirmed, and true otherwise, even if no
    /// items are chosen and the file holds only a header or nothing. aDialog is used only when
    /// aSupporessUI is false. aInterpolateRaw affects only the lamp and reflectance spectra. The
    /// custom bin settings affect only the three absorbance types.
    /// </summary>
    public static bool ExportDataEx
    (
      ExportType aType
     ,bool aSupporessUI
     ,string aOutputFilename
     ,string aDefaultOutputFolder  
     ,SaveFileDialog aDialog
     ,ListView aFilesListView
     ,bool aIncludeAllItems
     ,bool aUseCustomBinSize
     ,int aCustomBinSize
     ,bool aInterpolateRaw
    )
    {
      bool bUserCancelled = false;
      if(!bUserCancelled)
      {
        string full_path_filename_to_archive = "";
        if(aSupporessUI)
        {
          // With a null folder the filename is used exactly as given. Otherwise it is joined to
          // the folder, so folder "exports" and name "a.csv" give "exports\a.csv".
          if (aDefaultOutputFolder == null)
          {
            full_path_filename_to_archive = aOutputFilename;
          }
          else
          {
            full_path_filename_to_archive = Path.Combine(aDefaultOutputFolder, aOutputFilename);
          }
        }
        else
        {
          aDialog.InitialDirectory = aDefaultOutputFolder;
          // The suggested name is the local time as year_month_day_hour_minute_second_millisecond,
          // then "_", the enum name and ".csv", for example ending in "_AbsorbanceSpectra.csv".
          aDialog.FileName = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_fff") + "_" + aType.ToString() + ".csv";
          // Any result other than OK counts as a cancel, so no file is created and the method
          // returns false.
          if (aDialog.ShowDialog() != DialogResult.OK)
          {
            bUserCancelled = true;
          }
          else
          {
            full_path_filename_to_archive = aDialog.FileName;
          }
        }

        if(!bUserCancelled)
        {
          // File.Create replaces any existing file at this path before a single item is read. The
          // writer stays open until the explicit Close near the end.
          StreamWriter csv_file = new StreamWriter(File.Create(full_path_filename_to_archive));
          {
            // Raw header cells run "Pixel 0, " through "Pixel 255, ", one for each of the 256
            // floats read from every raw file below.
            if (aType == ExportType.RawDiagnosticData)
            {
              //write header for raw data file
              for (int i = 0; i < 256; i++)
              {
                csv_file.Write("Pixel " + i.ToString() + ", ");
              }
              csv_file.Write("\r\n");
            }

            // Measurements gets the summary columns alone. MeasurementsAndDetails appends the
            // detail columns on the same line before the single line break.
            if (aType == ExportType.Measurements || aType == ExportType.MeasurementsAndDetails)
            {
              if (aType == ExportType.Measurements || aType == ExportType.MeasurementsAndDetails)
              {
                csv_file.Write("Filename, Created Date & Time, Model, Prediciton 1 Name, Prediction 1 Value, Prediciton 1 Fit, Prediciton 2 Name, Prediction 2 Value, Prediciton 2 Fit, GPS Fix Quality, Latitude, Longitude");
              }

              if (aType == ExportType.MeasurementsAndDetails)
              {
                csv_file.Write(", Hardware Version, Software Version, File Version, Scans To Average, Shutter Open Integration Time, Shutter Closed Integration Time, Battery Level Raw, Battery Level Calculated, Temperature Raw, Temperature Calculated, Voltage Before Turning Lamp On, Voltage After Turning Lamp Off, Voltage Before Lamp On Shutter Closed Spectra, Voltage Before Lamp On Shutter Open Spectra, Voltage Before Lamp Off Shutter Closed Spectra, Voltage Before Lamp Off Shutter Open Spectra, Lamp Stability, Lamp Age, C0, C1, C2, C3");
              }

              csv_file.Write("\r\n");
            }

            // Items are copied into a list first, so the same loop serves both the all-items and
            // the selected-items cases.
            List<ListViewItem> items_to_process = new List<ListViewItem>();
            if(aIncludeAllItems)
            {
              foreach(ListViewItem lvi in aFilesListView.Items)
              {
                items_to_process.Add(lvi);
              }
            }
            else
            {
              foreach (ListViewItem lvi in aFilesListView.SelectedItems)
              {
                items_to_process.Add(lvi);
              }
            }

            // Shared by every file in the loop, so each spectral or absorbance header is written
            // once, using the first measurement that reaches it.
            bool bHeaderWritten = false;
            foreach (ListViewItem lvi in items_to_process)
            {
              // The path is built from the item's own text. Its third column, read below, decides
              // how a non-raw file is loaded.
              string full_path_filename = Path.Combine(lvi.Text, lvi.SubItems[0].Text);

              // The test is case-insensitive, since ".RAW" lowercases to ".raw". Raw files produce
              // a row only for RawDiagnosticData and are skipped for every other type. Non-raw
              // files are still loaded under RawDiagnosticData, but no branch below writes them.
              if (Path.GetExtension(full_path_filename).ToLower().Contains("raw"))
              {
                //raw
                if (aType == ExportType.RawDiagnosticData)
                {
                  // Reads the first 256 four-byte values in order, which is 1024 bytes. Each is
                  // converted with BitConverter.ToSingle in the machine's byte order and becomes
                  // one cell.
                  FileStream raw_data_file = File.OpenRead(full_path_filename);
                  {
                    for(int i = 0; i < 256; i++)
                    {
                      byte[] flt = new byte[4];
                      raw_data_file.Read(flt, 0, flt.Length);
                      float v = (BitConverter.ToSingle(flt, 0));
                      csv_file.Write(v.ToString() + ", ");
                    }
                  }
                  raw_data_file.Close();
                  csv_file.Write("\r\n");
                }
              }
              else
              {

                // A third column of exactly "Measurement" loads one measurement from the file. Any
                // other text reads the file as a multi-packet set.
                List<Measurement> measurements = getMeasurements(full_path_filename, (lvi.SubItems[2].Text.Equals("Measurement")));

                foreach (Measurement m in measurements)
                {
                  // A null measurement shows an error box and the export carries on with the next
                  // one. The box appears even when aSupporessUI is true.
                  if (m == null)
                  {
                    MessageBox.Show("Error exporting file: " + full_path_filename, "Data Viewer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                  }
                  else
                  {

                    if (aType == ExportType.Measurements || aType == ExportType.MeasurementsAndDetails)
                    {
                      if (aType == ExportType.Measurements || aType == ExportType.MeasurementsAndDetails)
                      {
                        csv_file.Write(m.Filename.ToString() + ", ");
                        csv_file.Write(m.CreatedDateTime.ToString() + ", ");
                        // Packets from getMeasurements' multi-packet branch always carry a
                        // specimen number of at least 1. Their rows therefore show "Specimen #n
                        // Temp: t" in the Model column instead of the model name.
                        if (m.TrainingSetSpecimenNumber > 0)
                        {
                          csv_file.Write("Specimen #" + m.TrainingSetSpecimenNumber + " Temp: " + m.TrainingSetTemp + ", ");
                        }
                        else
                        {
                          csv_file.Write(m.ModelName.ToString() + ", ");
                        }
                        // Each case writes six cells, empty slots as "N/A", so the GPS cells after
                        // it line up with the header.
                        if (m.ModelPredictionValues.Count() == 0)
                        {
                          csv_file.Write("N/A, ");
                          csv_file.Write("N/A, ");
                          csv_file.Write("N/A, ");
                          csv_file.Write("N/A, ");
                          csv_file.Write("N/A, ");
                          csv_file.Write("N/A, ");
                        }
                        else if (m.ModelPredictionValues.Count() == 1)
                        {
                          csv_file.Write(m.ModelPredictionNames[0].ToString() + ", ");
                          csv_file.Write(m.ModelPredictionValues[0].ToString() + ", ");
                          csv_file.Write(m.ModelPredictionFits[0].ToString() + ", ");
                          csv_file.Write("N/A, ");
                          csv_file.Write("N/A, ");
                          csv_file.Write("N/A, ");
                        }
                        else if (m.ModelPredictionValues.Count() == 2)
                        {
                          csv_file.Write(m.ModelPredictionNames[0].ToString() + ", ");
                          csv_file.Write(m.ModelPredictionValues[0].ToString() + ", ");
                          csv_file.Write(m.ModelPredictionFits[0].ToString() + ", ");
                          csv_file.Write(m.ModelPredictionNames[1].ToString() + ", ");
                          csv_file.Write(m.ModelPredictionValues[1].ToString() + ", ");
                          csv_file.Write(m.ModelPredictionFits[1].ToString() + ", ");
                        }

                        // Closes the summary part. Even plain Measurements rows end with a
                        // trailing ", " before the line break.
                        csv_file.Write(m.GPSFixQuality + ", ");
                        csv_file.Write(m.GPSLatitude + ", ");
                        csv_file.Write(m.GPSLongitude + ", ");
                      }

                      if (aType == ExportType.MeasurementsAndDetails)
                      {
                        csv_file.Write(m.HardwareVersion.ToString() + ", ");
                        csv_file.Write(m.SoftwareVersion.ToString() + ", ");
                        csv_file.Write(m.FileVersion.ToString() + ", ");
                        csv_file.Write(m.ScansToAverage.ToString() + ", ");
                        csv_file.Write(m.ShutterOpenIntegrationTime.ToString() + ", ");
                        csv_file.Write(m.ShutterClosedIntegrationTime.ToString() + ", ");
                        csv_file.Write(m.BatteryLevelRaw.ToString() + ", ");
                        csv_file.Write(m.BatteryLevelCalculated.ToString() + ", ");
                        csv_file.Write(m.TemperatureRaw.ToString() + ", ");
                        csv_file.Write(m.TemperatureCalculated.ToString() + ", ");
                        csv_file.Write(m.VoltageAfterTurningLampOn.ToString() + ", ");
                        csv_file.Write(m.VoltageBeforeTurningLampOff.ToString() + ", ");
                        csv_file.Write(m.LampOnShutterClosedVoltage.ToString() + ", ");
                        csv_file.Write(m.LampOnShutterOpenVoltage.ToString() + ", ");
                        csv_file.Write(m.LampOffShutterClosedVoltage.ToString() + ", ");
                        csv_file.Write(m.LampOffShutterOpenVoltage.ToString() + ", ");
                        // Only a value of exactly 255 is written as "Passed". Every other value is
                        // written as "Failed".
                        if (m.LampStability == 255)
                        {
                          csv_file.Write("Passed, ");
                        }
                        else
                        {
                          csv_file.Write("Failed, ");
                        }
                        csv_file.Write(m.LampAge.ToString() + ", ");
                        csv_file.Write(m.C0.ToString() + ", ");
                        csv_file.Write(m.C1.ToString() + ", ");
                        csv_file.Write(m.C2.ToString() + ", ");
                        csv_file.Write(m.C3.ToString() + ", ");

                        // Each macro string adds one more cell after C3, so detail rows can be
                        // wider than the header.
                        foreach (string s in m.MacroValues)
                        {
                          csv_file.Write(s + ", ");
                        }
                      }

                      csv_file.Write("\r\n");
                    }

                    // Covers the four lamp/shutter spectra and reflectance. aInterpolateRaw
                    // chooses resampled output or the spectrometer's own points.
                    if (aType == ExportType.LampOffShutterClosedSpectra || aType == ExportType.LampOffShutterOpenSpectra || aType == ExportType.LampOnShutterClosedSpectra || aType == ExportType.LampOnShutterOpenSpectra || aType == ExportType.ReflectanceSpectra)
                    {
                      if (aInterpolateRaw == true)
                      {
                        // The header starts with an "Integration Time" cell, then the first
                        // measurement's InterpolatedWavelengths. Later rows are assumed to share
                        // that grid.
                        if (bHeaderWritten == false)
                        {
                          csv_file.Write("Integration Time,");

                          for (int i = 0; i < m.InterpolatedWavelengths.Length; i++)
                          {
                            csv_file.Write(m.InterpolatedWavelengths[i].ToString() + ", ");
                          }
                          csv_file.Write("\r\n");
                          bHeaderWritten = true;
                        }

                        float[] RawData = null;
                        float[] InterpolatedData = null;

                        // The first cell of each row is the integration time that matches the
                        // spectrum: open time for shutter-open spectra and closed time for
                        // shutter-closed ones.
                        if (aType == ExportType.LampOffShutterClosedSpectra)
                        {
                          RawData = m.LampOffShutterClosedSpectra;
                          csv_file.Write(m.ShutterClosedIntegrationTime + ", ");
                        }
                        else if (aType == ExportType.LampOffShutterOpenSpectra)
                        {
                          RawData = m.LampOffShutterOpenSpectra;
                          csv_file.Write(m.ShutterOpenIntegrationTime + ", ");
                        }
                        else if (aType == ExportType.LampOnShutterClosedSpectra)
                        {
                          RawData = m.LampOnShutterClosedSpectra;
                          csv_file.Write(m.ShutterClosedIntegrationTime + ", ");
                        }
                        else if (aType == ExportType.LampOnShutterOpenSpectra)
                        {
                          RawData = m.LampOnShutterOpenSpectra;
                          csv_file.Write(m.ShutterOpenIntegrationTime + ", ");
                        }
                        else if (aType == ExportType.ReflectanceSpectra)
                        {
                          RawData = m.ReflectanceSpectra;
                          // Reflectance rows put both integration times in one cell as
                          // "open/closed", followed by a separator like the other spectra.
                          csv_file.Write(m.ShutterOpenIntegrationTime + "/" + m.ShutterClosedIntegrationTime + ", ");
                        }

                        // Sized to InterpolatedWavelengths, so every row has as many values as the
                        // header has wavelength cells. Utils fills it through the ref argument,
                        // with a fixed bin size of 3 here.
                        InterpolatedData = new float[m.InterpolatedWavelengths.Length];
                        Utils.CalculateLinearlyInterpolatedSpectra(m.C0, m.C1, m.C2, m.C3, 3, m.SpectrometerWavelengths, ref InterpolatedData, RawData);

                        for (int i = 0; i < InterpolatedData.Length; i++)
                        {
                          csv_file.Write(InterpolatedData[i].ToString() + ", ");
                        }
                      }
                      else
                      {
                        // Without interpolation the header is just the spectrometer wavelengths,
                        // with no integration-time cell, and rows likewise begin directly with
                        // spectrum values.
                        if (bHeaderWritten == false)
                        {
                          for (int i = 0; i < m.SpectrometerWavelengths.Length; i++)
                          {
                            csv_file.Write(m.SpectrometerWavelengths[i].ToString() + ", ");
                          }
                          csv_file.Write("\r\n");
                          bHeaderWritten = true;
                        }

                        // Row length follows SpectrometerWavelengths. The chosen spectrum array is
                        // read at the same positions, so it must be at least that long.
                        for (int i = 0; i < m.SpectrometerWavelengths.Length; i++)
                        {
                          if (aType == ExportType.LampOffShutterClosedSpectra)
                          {
                            csv_file.Write(m.LampOffShutterClosedSpectra[i].ToString() + ", ");
                          }
                          else if (aType == ExportType.LampOffShutterOpenSpectra)
                          {
                            csv_file.Write(m.LampOffShutterOpenSpectra[i].ToString() + ", ");
                          }
                          else if (aType == ExportType.LampOnShutterClosedSpectra)
                          {
                            csv_file.Write(m.LampOnShutterClosedSpectra[i].ToString() + ", ");
                          }
                          else if (aType == ExportType.LampOnShutterOpenSpectra)
                          {
                            csv_file.Write(m.LampOnShutterOpenSpectra[i].ToString() + ", ");
                          }
                          else if (aType == ExportType.ReflectanceSpectra)
                          {
                            csv_file.Write(m.ReflectanceSpectra[i].ToString() + ", ");
                          }
                        }
                      }
                      // Ends the row in both the interpolated and the raw-grid case.
                      csv_file.Write("\r\n");
                    }

                    // All three absorbance types share one header and a four-cell row prefix. They
                    // differ only in which array supplies the values.
                    if (aType == ExportType.AbsorbanceSpectra || aType == ExportType.FirstDerivativeAbsorbanceSpectra || aType == ExportType.SecondDerivativeAbsorbanceSpectra)
                    {
                      if (bHeaderWritten == false)
                      {
                        csv_file.Write("Filename, Created Date & Time, Shutter Closed Integration Time, Shutter Open Integration Time Scans To Average,");

                        // Labels start at 285 and stop below 1203. A bin of 5 gives 285, 290, …,
                        // 1200, and the default step of 3 gives 306 labels, 285 through 1200. The
                        // loop steps by aCustomBinSize, so it needs a positive value to end.
                        if(aUseCustomBinSize)
                        {
                          for (int i = 285; i < 1203; i += aCustomBinSize)
                          {
                            csv_file.Write(i.ToString() + ", ");
                          }
                        }
                        else
                        {
                          for (int i = 285; i < 1203; i += 3)
                          {
                            csv_file.Write(i.ToString() + ", ");
                          }
                        }
                        csv_file.Write("\r\n");
                        bHeaderWritten = true;
                      }

                      // Cells are separated by "," without a space here: filename, created time,
                      // closed integration time, then open integration time.
                      csv_file.Write(m.Filename + ",");
                      csv_file.Write(m.CreatedDateTime + ",");
                      csv_file.Write(m.ShutterClosedIntegrationTime + ",");
                      csv_file.Write(m.ShutterOpenIntegrationTime + ",");
                      
                      if(aUseCustomBinSize)
                      {
                        float[] NewInterpolatedSpectra = new float[400];
                        float[] UnsmoothedAbsorbance = new float[256]; 

                        // Absorbance is log10(1/R), so R = 0.1 gives 1 and R = 0.5 gives about
                        // 0.301. Zero or negative reflectance is written as 0 to avoid a log of an
                        // invalid value.
                        for (int i = 0; i < m.ReflectanceSpectra.Length; i++)
                        {
                          if (m.ReflectanceSpectra[i] > 0)
                          {
                            UnsmoothedAbsorbance[i] = (float)Math.Log10(1 / m.ReflectanceSpectra[i]);
                          }
                          else
                          {
                            UnsmoothedAbsorbance[i] = 0;
                          }
                        }

                        // Resamples the absorbance with the caller's bin size into the 400-element
                        // buffer. The derivatives below are computed from that result, not from
                        // the measurement's stored derivative arrays.
                        Utils.CalculateLinearlyInterpolatedSpectra(m.C0, m.C1, m.C2, m.C3, aCustomBinSize, m.SpectrometerWavelengths, ref NewInterpolatedSpectra, UnsmoothedAbsorbance);
                        
                        float[] NewFirstDerivative = new float[NewInterpolatedSpectra.Length];
                        float[] NewSecondDerivative = new float[NewInterpolatedSpectra.Length];
                        // The first call fills NewFirstDerivative from the interpolated spectrum,
                        // and the second fills NewSecondDerivative from it. The loop below writes
                        // the one the export type asks for.
                        Utils.CalculateSmoothed2ndDerivativeAbsorbanceSpectra(NewFirstDerivative, NewInterpolatedSpectra);
                        Utils.CalculateSmoothed2ndDerivativeAbsorbanceSpectra2(NewSecondDerivative, NewFirstDerivative);

                        // Writes every element of the 400-element buffer. Only
                        // SecondDerivativeAbsorbanceSpectra can reach the final else, because the
                        // enclosing check admits just the three absorbance types.
                        for (int i = 0; i < NewInterpolatedSpectra.Length; i++)
                        {
                          if (aType == ExportType.AbsorbanceSpectra)
                          {
                            csv_file.Write(NewInterpolatedSpectra[i].ToString() + ", ");
                          }
                          else if (aType == ExportType.FirstDerivativeAbsorbanceSpectra)
                          {
                            csv_file.Write(NewFirstDerivative[i].ToString() + ", ");
                          }
                          else
                          {
                            csv_file.Write(NewSecondDerivative[i].ToString() + ", ");
                          }
                        }
                      }
                      else
                      {
                        // Walks the same labels as the default header. Each label is looked up as
                        // a value in InterpolatedWavelengths, and the stored spectrum is taken at
                        // that index.
                        for (int i = 285; i < 1203; i += 3)
                        {
                          int j = Array.IndexOf(m.InterpolatedWavelengths, i);
                          if (j == -1)
                          {
                            // A label with no exactly equal wavelength is written as 0, so the row
                            // keeps one cell per header label.
                            csv_file.Write("0, ");
                          }
                          else if(aType == ExportType.AbsorbanceSpectra)
                          {
                            csv_file.Write(m.AbsorbanceSpectra[j].ToString() + ", ");
                          }
                          else if(aType == ExportType.FirstDerivativeAbsorbanceSpectra)
                          {
                            csv_file.Write(m.FirstDerivativeSpectra[j].ToString() + ", ");
                          }
                          else if (aType == ExportType.SecondDerivativeAbsorbanceSpectra)
                          {
                            csv_file.Write(m.SecondDerivativeSpectra[j].ToString() + ", ");
                          }
                        }
                      }
                      csv_file.Write("\r\n");
                    }
                  }
                }
              }
            }

            // The file is flushed and closed before the prompt, so it is complete when the user
            // asks to open it.
            csv_file.Flush();
            csv_file.Close();

            if (!aSupporessUI)
            {
              if (MessageBox.Show("Process complete.  Would you like to open the created files?", "F750 Data Viewer", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
              {
                // Passes the CSV path itself to Process.Start so the created file opens.
                Process.Start(full_path_filename_to_archive);
              }
            }
          }
        }
      }
      // bUserCancelled is set only by a dialog that was not confirmed, so this is false only in
      // that case.
      return !bUserCancelled;
    }

    /// <summary>
    /// Returns a list with one measurement for a single-measurement file. For a packet file it
    /// returns only the packets whose C0 lies strictly between 250 and 360.
    /// </summary>
    public static List<Measurement> getMeasurements(string aFilename, bool aMeasurement)
    {
      List<Measurement> measurements = new List<Measurement>();

      if (aMeasurement)
      {
        measurements.Add(MeasurementDataUtils.LoadMeasurement(aFilename));
      }
      else
      {
        //if the first byte is greater than 10, the next byte is the count, otherwise the count is the next two bytes

        FileStream fs = new FileStream(aFilename, FileMode.Open);

        // Worked example: bytes 12, 5 give a count of 5 and 15 packet reads. Bytes 3, 10, 0 give a
        // count of 10 from the two-byte value on a little-endian machine.
        int firstByte = fs.ReadByte();

        int count = 0;

        if (firstByte > 10)
        {
          count = fs.ReadByte();
        }
        else
        {
          byte[] count_bytes = new byte[2];

          fs.Read(count_bytes, 0, 2);

          count = BitConverter.ToUInt16(count_bytes, 0);
        }

        // Packets sit a fixed 16383 bytes apart. The first starts right after the count bytes, at
        // offset 2 or 3.
        int offset_between_packets = 16383;

        int current_offset = (int)fs.Position;

        int temp = 0;
        int specimen = 0;

        // Three packets are read per counted specimen.
        for (int i = 0; i < (count * 3); i++)
        {
            Measurement packet = new Measurement();

            // A packet that fails to load keeps the newly constructed Measurement, which still
            // gets numbered and goes through the C0 check below.
            try
            {
                packet = MeasurementDataUtils.LoadMeasurement(Path.GetFileName(aFilename), fs, current_offset);
            }
            catch (Exception)
            {
            }

            // temp cycles 1, 2, 0, 1, 2, 0… Reads 0, 1 and 2 are tagged 1, 2 and 0.
            temp++;
            if (temp == 3)
            {
              temp = 0;
            }

            // Integer division groups reads by three. Reads 0 to 2 give specimen 1, and reads 3 to
            // 5 give specimen 2.
            packet.TrainingSetSpecimenNumber = (1 + (specimen / 3));
            packet.TrainingSetTemp = temp;

            // Both bounds are exclusive, so C0 values of 250 or 360 drop the packet, though it
            // still counts toward numbering.
            if(packet.C0 > 250 && packet.C0 < 360)
              measurements.Add(packet);

            current_offset += offset_between_packets;

            specimen++;
        }

        // The stream is closed only after all count*3 packet reads have been attempted.
        fs.Close();
      }
      return measurements;
    }
  }
}
