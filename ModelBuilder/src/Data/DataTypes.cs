/*
 * Holds the data model that is saved to and loaded from a model file: training-set spectra rows,
 * reference-value rows and columns, wavelength range rows, and screen and macro settings, all
 * serialized as XML. Training-set spectra are brought in either by slicing a binary file into
 * fixed-size records or from measurement lists read by ExportDataUtils; reference values come from
 * a comma-separated text file. Save writes a marker byte, a length-prefixed block of model bytes,
 * a length-prefixed block of plugin bytes and then the XML, and Load reads that layout back and
 * skips the two blocks. Parent links marked XmlIgnore are not stored, so Deserialize restores them
 * after each load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;
using ModelBuilder.DeviceView;
using static ModelBuilder.Utils.SearchSpectra;
using DeviceDataLibrary;

namespace ModelBuilder.Data
{
    #region SpectraRangeRow
    /// <summary>
    /// A group of spectra ranges tied to one reference-value column through KnownValueID, together
    /// with the wavelength regions left out of a wavelength hunt and the R2 threshold for it.
    /// </summary>
    [Serializable]
    [XmlRoot("SpectraRangeRowXML")]
    public class SpectraRangeRow
    {
        /// <summary>
        /// Not serialized; set by the two-argument constructor or by F750ModelFileData.Deserialize
        /// after a load.
        /// </summary>
        [XmlIgnore]
        public F750ModelFileData ModelFile;

        /// <summary>
        /// A fresh Guid is made on every construction; when loading, the stored ID element replaces
        /// it.
        /// </summary>
        [XmlElement("ID")] public Guid ID = Guid.NewGuid();
        /// <summary>
        /// Guid.Empty until the two-argument constructor sets it.
        /// </summary>
        [XmlElement("KnownValueID")] public Guid KnownValueID = Guid.Empty;

        /// <summary>
        /// Each SpectraRange gets its SpectraRangeRow back-link set in Deserialize, since that link
        /// is not restored from the XML.
        /// </summary>
        [XmlElement("SpectraRanges")] public List<SpectraRange> SpectraRanges = new List<SpectraRange>();

        // An array of Wavelength ranges for the saved Excluded Wavelength Regions
        [XmlArray]
        [XmlArrayItem("Wavelength", typeof(float[]), IsNullable = false)]
        public float[][] ExcludedWavelengths = new float[0][];

        // The R2 value when performing the wavelength hunt
        [XmlElement("WavelengthHuntMinimumR2")]
        public float WavelengthHuntMinimumR2 = 0.1F;

        /// <summary>
        /// Needed by XmlSerializer, which builds objects through a public parameterless
        /// constructor; ModelFile stays null until Deserialize sets it.
        /// </summary>
        public SpectraRangeRow() {}
        public SpectraRangeRow(F750ModelFileData aModelFile, Guid aKnownValueGuid)
        {
            this.ModelFile = aModelFile;
            this.KnownValueID = aKnownValueGuid;
        }
    }
    #endregion

    #region TrainingSetRow
    /// <summary>
    /// One stored spectrum with its specimen number and name, kept in three forms (absorbance,
    /// first and second derivative) next to the form picked into Spectra.
    /// </summary>
    [Serializable]
    [XmlRoot("TrainingSetRowXML")]
    public class TrainingSetRow
    {
        /// <summary>
        /// Not serialized; the importers in F750ModelFileData do not set it, and Deserialize fills
        /// it in after a load.
        /// </summary>
        [XmlIgnore]
        public F750ModelFileData ModelFile;

        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid();
        [XmlElement("SpecimenNumber")]
        public int SpecimenNumber = 1;
        [XmlElement("Name")]
        public string Name = "";
        [XmlElement("Exclude")]
        public bool Exclude = false;
        /// <summary>
        /// This can be Absorbance, First Derivative or Second Derivative, depending on what the selected type is
        /// </summary>
        [XmlElement("Spectra")]
        public float[] Spectra = new float[0];

        /// <summary>
        /// When a loaded row has this array null, Load puts the row's Spectra array in its place;
        /// the same goes for the two derivative arrays.
        /// </summary>
        [XmlElement("AbsorbanceSpectra")]
        public float[] AbsorbanceSpectra = new float[0];
        [XmlElement("FirstDerivativeSpectra")]
        public float[] FirstDerivativeSpectra = new float[0];
        [XmlElement("SecondDerivativeSpectra")]
        public float[] SecondDerivativeSpectra = new float[0];

        public TrainingSetRow() { }

        public TrainingSetRow(F750ModelFileData aModelFile)
        {
            this.ModelFile = aModelFile;
        }
        /// <summary>
        /// Comparison for List.Sort that orders rows by SpecimenNumber only; List.Sort is not
        /// stable, so rows sharing a specimen number (the min, mid and max rows of one specimen)
        /// may come out in any order.
        /// </summary>
        public static int Sort(TrainingSetRow RowA, TrainingSetRow RowB)
        {
            return RowA.SpecimenNumber.CompareTo(RowB.SpecimenNumber);
        }
    }
    #endregion

    /// <summary>
    /// Root of the model; Serialize and Deserialize override the XmlRoot name given here with
    /// ModelXML, so both must keep using the same name.
    /// </summary>
    [Serializable]
    [XmlRoot("SpectraRangeXML")]
    public class F750ModelFileData
    {
        /// <summary>
        /// Stored as text through CurrentSpectraType rather than as this enum.
        /// </summary>
        public enum SpectraTransform
        {
            Absorbance = 0,
            FirstDerivative = 1,
            SecondDerivative = 2,
            Custom = 3
        }

        [XmlElement("TransformMacroEnabled")] public bool TransformMacroEnabled = false;
        /// <summary>
        /// The list fields without initializers are created in the constructor.
        /// </summary>
        [XmlElement("TrainingSetRows")] public List<TrainingSetRow> TrainingSetRows;
        [XmlElement("KnownValueRows")] public List<KnownValueRow> KnownValueRows;
        [XmlElement("KnownValueColumns")] public List<KnownValueColumn> KnownValueColumns;
        [XmlElement("SpectraRangeRows")] public List<SpectraRangeRow> SpectraRangeRows;

        [XmlElement("DefaultSuggestSpectraR2s")] public List<double> DefaultSuggestSpectraR2s;
        [XmlElement("SelectedSuggestSpectraR2s")] public List<double> SelectedSuggestSpectraR2s;
        /// <summary>
        /// Not serialized, so it is empty or null after every load.
        /// </summary>
        [XmlIgnore] public List<WavelengthHuntResults>[] huntingResults;

        /// <summary>
        /// Not serialized, unlike ScreenRules and the label lists below it.
        /// </summary>
        [XmlIgnore] public List<ScreenElement> ScreenElements = new List<ScreenElement>();
        [XmlElement("ScreenRule")] public List<ScreenRule> ScreenRules = new List<ScreenRule>();
        [XmlElement("ProgramVariableLabel")] public List<ProgramVariableLabel> ProgramVariableLabels = new List<ProgramVariableLabel>();
        [XmlElement("StaticTextLabel")] public List<StaticTextLabel> StaticTextLabels = new List<StaticTextLabel>();
        [XmlElement("SimulatedEnvironment")] public SimulatedEnvironment SimulatedEnvironment = new SimulatedEnvironment();
        [XmlElement("RatioIndices")] public List<RatioIndexLabel> RatioIndices = new List<RatioIndexLabel>();
        [XmlElement("Macros")] public List<DeviceView.Macro> Macros = new List<DeviceView.Macro>();
        /// <summary>
        /// Placeholder text used until a macro is set.
        /// </summary>
        [XmlElement("TransformMacro")] public string TransformMacro = "(empty)";



        /// <summary>
        /// 306 values from 285 to 1200 in steps of 3, so the index of wavelength w is (w - 285) /
        /// 3; for example 300 is at index 5 and 345 at index 20. ImportTrainingSet finds its start
        /// position in this table by exact value.
        /// </summary>
        [XmlIgnore]
        public float[] ModelWavelengths = new float[] { 
            285.000000000000f, 288.000000000000f, 291.000000000000f, 
            294.000000000000f, 297.000000000000f, 300.000000000000f, 
            303.000000000000f, 306.000000000000f, 309.000000000000f, 
            312.000000000000f, 315.000000000000f, 318.000000000000f, 
            321.000000000000f, 324.000000000000f, 327.000000000000f, 
            330.000000000000f, 333.000000000000f, 336.000000000000f, 
            339.000000000000f, 342.000000000000f, 345.000000000000f, 
            348.000000000000f, 351.000000000000f, 354.000000000000f, 
            357.000000000000f, 360.000000000000f, 363.000000000000f, 
            366.000000000000f, 369.000000000000f, 372.000000000000f, 
            375.000000000000f, 378.000000000000f, 381.000000000000f, 
            384.000000000000f, 387.000000000000f, 390.000000000000f, 
            393.000000000000f, 396.000000000000f, 399.000000000000f, 
            402.000000000000f, 405.000000000000f, 408.000000000000f, 
            411.000000000000f, 414.000000000000f, 417.000000000000f, 
            420.000000000000f, 423.000000000000f, 426.000000000000f, 
            429.000000000000f, 432.000000000000f, 435.000000000000f, 
            438.000000000000f, 441.000000000000f, 444.000000000000f, 
            447.000000000000f, 450.000000000000f, 453.000000000000f, 
            456.000000000000f, 459.000000000000f, 462.000000000000f, 
            465.000000000000f, 468.000000000000f, 471.000000000000f, 
            474.000000000000f, 477.000000000000f, 480.000000000000f, 
            483.000000000000f, 486.000000000000f, 489.000000000000f, 
            492.000000000000f, 495.000000000000f, 498.000000000000f, 
            501.000000000000f, 504.000000000000f, 507.000000000000f, 
            510.000000000000f, 513.000000000000f, 516.000000000000f, 
            519.000000000000f, 522.000000000000f, 525.000000000000f, 
            528.000000000000f, 531.000000000000f, 534.000000000000f, 
            537.000000000000f, 540.000000000000f, 543.000000000000f, 
            546.000000000000f, 549.000000000000f, 552.000000000000f, 
            555.000000000000f, 558.000000000000f, 561.000000000000f, 
            564.000000000000f, 567.000000000000f, 570.000000000000f, 
            573.000000000000f, 576.000000000000f, 579.000000000000f, 
            582.000000000000f, 585.000000000000f, 588.000000000000f, 
            591.000000000000f, 594.000000000000f, 597.000000000000f, 
            600.000000000000f, 603.000000000000f, 606.000000000000f, 
            609.000000000000f, 612.000000000000f, 615.000000000000f, 
            618.000000000000f, 621.000000000000f, 624.000000000000f, 
            627.000000000000f, 630.000000000000f, 633.000000000000f, 
            636.000000000000f, 639.000000000000f, 642.000000000000f, 
            645.000000000000f, 648.000000000000f, 651.000000000000f, 
            654.000000000000f, 657.000000000000f, 660.000000000000f, 
            663.000000000000f, 666.000000000000f, 669.000000000000f, 
            672.000000000000f, 675.000000000000f, 678.000000000000f, 
            681.000000000000f, 684.000000000000f, 687.000000000000f, 
            690.000000000000f, 693.000000000000f, 696.000000000000f, 
            699.000000000000f, 702.000000000000f, 705.000000000000f, 
            708.000000000000f, 711.000000000000f, 714.000000000000f, 
            717.000000000000f, 720.000000000000f, 723.000000000000f, 
            726.000000000000f, 729.000000000000f, 732.000000000000f, 
            735.000000000000f, 738.000000000000f, 741.000000000000f, 
            744.000000000000f, 747.000000000000f, 750.000000000000f, 
            753.000000000000f, 756.000000000000f, 759.000000000000f, 
            762.000000000000f, 765.000000000000f, 768.000000000000f, 
            771.000000000000f, 774.000000000000f, 777.000000000000f, 
            780.000000000000f, 783.000000000000f, 786.000000000000f, 
            789.000000000000f, 792.000000000000f, 795.000000000000f, 
            798.000000000000f, 801.000000000000f, 804.000000000000f, 
            807.000000000000f, 810.000000000000f, 813.000000000000f, 
            816.000000000000f, 819.000000000000f, 822.000000000000f, 
            825.000000000000f, 828.000000000000f, 831.000000000000f, 
            834.000000000000f, 837.000000000000f, 840.000000000000f, 
            843.000000000000f, 846.000000000000f, 849.000000000000f, 
            852.000000000000f, 855.000000000000f, 858.000000000000f, 
            861.000000000000f, 864.000000000000f, 867.000000000000f, 
            870.000000000000f, 873.000000000000f, 876.000000000000f, 
            879.000000000000f, 882.000000000000f, 885.000000000000f, 
            888.000000000000f, 891.000000000000f, 894.000000000000f, 
            897.000000000000f, 900.000000000000f, 903.000000000000f, 
            906.000000000000f, 909.000000000000f, 912.000000000000f, 
            915.000000000000f, 918.000000000000f, 921.000000000000f, 
            924.000000000000f, 927.000000000000f, 930.000000000000f, 
            933.000000000000f, 936.000000000000f, 939.000000000000f, 
            942.000000000000f, 945.000000000000f, 948.000000000000f, 
            951.000000000000f, 954.000000000000f, 957.000000000000f, 
            960.000000000000f, 963.000000000000f, 966.000000000000f, 
            969.000000000000f, 972.000000000000f, 975.000000000000f, 
            978.000000000000f, 981.000000000000f, 984.000000000000f, 
            987.000000000000f, 990.000000000000f, 993.000000000000f, 
            996.000000000000f, 999.000000000000f, 1002.00000000000f, 
            1005.00000000000f, 1008.00000000000f, 1011.00000000000f, 
            1014.00000000000f, 1017.00000000000f, 1020.00000000000f, 
            1023.00000000000f, 1026.00000000000f, 1029.00000000000f, 
            1032.00000000000f, 1035.00000000000f, 1038.00000000000f, 
            1041.00000000000f, 1044.00000000000f, 1047.00000000000f, 
            1050.00000000000f, 1053.00000000000f, 1056.00000000000f, 
            1059.00000000000f, 1062.00000000000f, 1065.00000000000f, 
            1068.00000000000f, 1071.00000000000f, 1074.00000000000f, 
            1077.00000000000f, 1080.00000000000f, 1083.00000000000f, 
            1086.00000000000f, 1089.00000000000f, 1092.00000000000f, 
            1095.00000000000f, 1098.00000000000f, 1101.00000000000f, 
            1104.00000000000f, 1107.00000000000f, 1110.00000000000f, 
            1113.00000000000f, 1116.00000000000f, 1119.00000000000f, 
            1122.00000000000f, 1125.00000000000f, 1128.00000000000f, 
            1131.00000000000f, 1134.00000000000f, 1137.00000000000f, 
            1140.00000000000f, 1143.00000000000f, 1146.00000000000f, 
            1149.00000000000f, 1152.00000000000f, 1155.00000000000f, 
            1158.00000000000f, 1161.00000000000f, 1164.00000000000f, 
            1167.00000000000f, 1170.00000000000f, 1173.00000000000f, 
            1176.00000000000f, 1179.00000000000f, 1182.00000000000f, 
            1185.00000000000f, 1188.00000000000f, 1191.00000000000f, 
            1194.00000000000f, 1197.00000000000f,1200.00000000000f
        };


        /// <summary>
        /// When searching .zz3 file for training set records, this indicates the records length (including the time in the first few bytes)
        /// </summary>
        private int lengthOfTrainingSetRecord = 16383;

        /// <summary>
        /// Saved as the enum name, so the default is written as the text SecondDerivative.
        /// </summary>
        [XmlElement("CurrentSpectraTransform")] public string CurrentSpectraType = F750ModelFileData.SpectraTransform.SecondDerivative.ToString();

        /// <summary>
        /// Creates the training, reference-value, range and R2 lists.
        /// </summary>
        public F750ModelFileData()
        {
            TrainingSetRows = new List<TrainingSetRow>();
            KnownValueRows = new List<KnownValueRow>();
            SpectraRangeRows = new List<SpectraRangeRow>();
            KnownValueColumns = new List<KnownValueColumn>();

            DefaultSuggestSpectraR2s = new List<double>();
            SelectedSuggestSpectraR2s = new List<double>();
        }

        #region "Training set importing"

        /// <summary>
        /// Counts the records in a training-set file whose timestamp falls outside the accepted
        /// window. The first byte decides the header: below 9, a 16-bit count follows at byte 1 and
        /// reading starts at offset 1; otherwise the byte itself is the count. Either count is
        /// multiplied by 3 because each specimen has three records. Example: first byte 10 gives 30
        /// records read from offset 0.
        /// </summary>
        public int GetEmptyTrainingSetRowCount(string aPath)
        {
            int ret = 0;
            byte[] file = File.ReadAllBytes(aPath);
            int offset = 0;
            int count = 0;
            if (file[0] < 9)
            {
                offset++;
                count = System.BitConverter.ToUInt16(file, offset) * 3;
            }
            else
            {
                count = file[0] * 3;
            }

            System.Collections.ArrayList spectraList = new System.Collections.ArrayList();
            // A record that would run past the end of the file makes Array.Copy throw; the catch
            // ends the loop and only the records already copied are checked.
            try
            {
                for (int i = 0; i < count; i++)
                {
                    byte[] tempByte = new byte[this.lengthOfTrainingSetRecord];
                    Array.Copy(file, offset + (i * (this.lengthOfTrainingSetRecord)), tempByte, 0, tempByte.Length);

                    spectraList.Add(tempByte);
                }
            }
            catch (Exception e) { }
            // Here the timestamp is read at byte 3 of each record, whereas ImportTrainingSet reads
            // it at byte 2.
            foreach (byte[] b in spectraList)
            {
                if (IsTrainingSetSpectraEmpty(b, 3))
                    ret++;
            }
            return ret;
        }
        /// <summary>
        /// Reads 8 bytes at the given offset as a tick count from 1 January 1601 and reports the
        /// record as empty unless that time lies strictly between 2010 and 2050.
        /// </summary>
        private bool IsTrainingSetSpectraEmpty(byte[] aSpectra, int offset)
        {
            long ticks = BitConverter.ToInt64(aSpectra, offset);
            // DateTime ticks count from year 1, so adding the ticks of 1 January 1601 turns the
            // stored count into a DateTime tick value; the addition is unchecked and can wrap.
            ticks += DateTime.Parse("01/01/1601 00:00:00").Ticks;

            // training set data after 1 Jan 2010 is generally not empty
            try
            {
                // A tick count outside DateTime's range makes the constructor throw; the catch
                // then falls through to returning true, so unreadable times count as empty.
                DateTime time = new DateTime(ticks);
                if ((time.Ticks > new DateTime(2010, 1, 1).Ticks) && (time.Ticks < new DateTime(2050, 1, 1).Ticks))
                    return false;
            }
            catch (Exception ex) { }

            return true;
        }

        /// <summary>
        /// Same 2010 to 2050 window as IsTrainingSetSpectraEmpty, applied to a DateTime the caller
        /// has already parsed.
        /// </summary>
        private bool IsTrainingSetSpectraEmptyV2(DateTime aTime)
        {
            // training set data after 1 Jan 2010 is generally not empty
            try
            {
                if ((aTime.Ticks > new DateTime(2010, 1, 1).Ticks) && (aTime.Ticks < new DateTime(2050, 1, 1).Ticks))
                    return false;
            }
            catch (Exception ex) { }

            return true;
        }
        /// <summary>
        /// Reads the file in two passes. The first pass cuts it into records of
        /// lengthOfTrainingSetRecord bytes and writes each kept record to the temp folder. The
        /// second pass parses each record into a TrainingSetRow. Records come in groups of three
        /// per specimen: min, mid and max temperature. Specimen numbers start at
        /// specimenNumberToStartFrom + 1.
        /// </summary>
        public void ImportTrainingSet(string aPath, bool aClearTrainingSet, bool aExcludeEmptyRows, int aSpectraNumber, int specimenNumberToStartFrom)
        {
            if (aClearTrainingSet)
                TrainingSetRows.Clear();

            byte[] file = File.ReadAllBytes(aPath);
            int offset = 0;
            int count = 0;
            // Same header rule as GetEmptyTrainingSetRowCount, but the extra increment below moves
            // the first record start one byte further: to 2 when a 16-bit count is present,
            // otherwise to 1.
            if (file[0] < 9)
            {
                offset++;
                count = System.BitConverter.ToUInt16(file, offset) * 3;
            }
            else
            {
                count = file[0] * 3;
            }
            offset++;

            System.Collections.ArrayList spectraList = new System.Collections.ArrayList();
            int indexTemp = 1;
            int specimenNumber = 1;
            string name = "";

            // Any exception, whether from a record running past the end of the file or from
            // writing a temp file, ends this pass; spectraList then holds only the records copied
            // so far, and the second pass parses only those.
            try
            {
                for (int i = 0; i < count; i++)
                {
                    // dump each training set record to 'tempByte'
                    byte[] tempByte = new byte[this.lengthOfTrainingSetRecord];
                    Array.Copy(file, offset + i * (this.lengthOfTrainingSetRecord), tempByte, 0, tempByte.Length);
                    spectraList.Add(tempByte);
                    // every 3 training set record has one specimen number.We split the training set to min, mid and max 
                    //temperature, use 3 selfdefined tags to distinguish respectively: MinTemp_1, MidTemp_1, MaxTemp_1 and so on.
                    if (indexTemp == 1)
                    { name = "MinTemp_" + (specimenNumberToStartFrom + specimenNumber); indexTemp = 2; }
                    else if (indexTemp == 2)
                    { name = "MidTemp_" + (specimenNumberToStartFrom + specimenNumber); indexTemp = 3; }
                    else
                    { name = "MaxTemp_" + (specimenNumberToStartFrom + specimenNumber); specimenNumber++; indexTemp = 1; }

                    // Records are still named when skipped, so the min, mid and max cycle stays in
                    // step with the record order.
                    if ((!aExcludeEmptyRows) || (!IsTrainingSetSpectraEmpty(tempByte, 2)))
                    {
                        // save each training set record into a new file
                        byte[] tempByte2 = new byte[tempByte.Length - 1]; 
                        // The saved copy drops the record's first byte. Example: with basename run
                        // and specimenNumberToStartFrom 10, the first three records go to
                        // run_MinTemp_11.dat, run_MidTemp_11.dat and run_MaxTemp_11.dat.
                        Array.Copy(tempByte, 1, tempByte2, 0, tempByte.Length-1);

                        string mfile = System.IO.Path.GetFileNameWithoutExtension(aPath);
                        File.WriteAllBytes(Path.Combine(Path.GetTempPath(), mfile + "_" + name + ".dat"), tempByte2);
                    }
                }
            }
            catch (Exception e) {}

            // Restart the naming cycle so the rows built below get the same specimen numbers as
            // the temp files written above.
            indexTemp = 1;
            specimenNumber = 1;
            // Where the file header leaves the first record's offset; every record starts from it.
            int recordOffset = offset;

            foreach (byte[] b in spectraList)
            {
                TrainingSetRow aRow = new TrainingSetRow();

                if (indexTemp == 1)
                {
                    aRow.Name = "Min Temp";
                    aRow.SpecimenNumber = specimenNumberToStartFrom + specimenNumber;
                    indexTemp = 2;
                }
                else if (indexTemp == 2)
                {
                    aRow.Name = "Mid Temp";
                    aRow.SpecimenNumber = specimenNumberToStartFrom + specimenNumber;
                    indexTemp = 3;
                }
                else
                {
                    aRow.Name = "Max Temp";
                    aRow.SpecimenNumber = specimenNumberToStartFrom + specimenNumber;
                    specimenNumber++;
                    indexTemp = 1;
                }


                // Uses the same timestamp check at byte 2 as the first pass, so a record gets a
                // row exactly when it was written out as a temp file.
                if ((!aExcludeEmptyRows) || (!IsTrainingSetSpectraEmpty(b, 2)))
                {
                    // Chooses where the record header starts. It is 1 when byte 0 is zero, or when
                    // byte 2 is greater than 5; otherwise it stays at recordOffset (1 or 2).
                    if (b[0] == 0)
                        offset = 1;
                    else
                    {
                        if (b[2] > 5)//** Changed to 5 so it skips over alert, this should probably be rewritten to look at timestamps
                            offset = 1;
                    }
                    byte temp = b[offset];

                    // get creation time
                    offset++;
                    // The header fields follow in a fixed order: an 8-byte time, a 1-byte name
                    // length, the name, four 16-bit values and four floats. Each read moves offset
                    // past its field, so where the header ends depends on the name length.
                    long ticks = BitConverter.ToInt64(b, offset);
                    offset += 8;//64 bit datetime
                    // get body name
                    int bodyLength = b[offset];
                    offset++;
                    // A name length byte that reaches past the end of the record makes Array.Copy
                    // throw. Nothing catches that here, so the method stops, and the rows already
                    // added stay in TrainingSetRows.
                    byte[] tempBname = new byte[bodyLength];
                    Array.Copy(b, offset, tempBname, 0, bodyLength);
                    string bname = new string(Encoding.UTF8.GetChars(tempBname));
                    offset += bodyLength;
                    // get temp
                    UInt16 envTemp = BitConverter.ToUInt16(b, offset);
                    offset += 2;
                    // get color setting
                    UInt16 curColor = BitConverter.ToUInt16(b, offset);
                    offset += 2;
                    // get firstWL
                    Int32 firstWl = BitConverter.ToUInt16(b, offset);
                    offset += 2;
                    // get length of spectra array
                    Int32 NumbSibs = BitConverter.ToUInt16(b, offset);
                    offset += 2;
                    float off_scale = BitConverter.ToSingle(b, offset);
                    offset += 4;
                    float slope = BitConverter.ToSingle(b, offset);
                    offset += 4;
                    float spec_scale_factor = BitConverter.ToSingle(b, offset);
                    offset += 4;
                    float file_slope = BitConverter.ToSingle(b, offset);
                    offset += 4;

                    // offset for spectra data start point
                    int NESTED_HEADER_BYTES_INCLUDING_NUMBER_AND_SIZE = 1024 * 10;

                    // The spectra sit after a fixed 10240-byte block plus 4 bytes per value.
                    // Example: header ending at offset 45 with 306 values gives a start at 45 +
                    // 10240 + 1224 = 11509.
                    int SIB_HEADER_BYTES_INCLUDING_NUMBER_AND_SIZE = 4 * NumbSibs;
                    int offset3 = NESTED_HEADER_BYTES_INCLUDING_NUMBER_AND_SIZE + SIB_HEADER_BYTES_INCLUDING_NUMBER_AND_SIZE;

                    float[] spectra2 = new float[this.ModelWavelengths.Length];
                    aRow.Spectra = new float[this.ModelWavelengths.Length];

                    // Exact float match on the whole-number first wavelength. 300 gives index 5,
                    // but 301 is not in the table and gives -1.
                    int iStart = Array.IndexOf<float>(ModelWavelengths, (float)firstWl);

                    // Limit the number of values to what fits both the wavelength table and the record
                    int sibCount = 0;
                    // With no match, sibCount stays 0 and the row is still added, with an all-zero
                    // spectrum.
                    if (iStart >= 0)
                    {
                        // Caps the count by the slots left in the table from iStart and by the
                        // whole floats left in the record. Example: start 11509 leaves (16383 -
                        // 11509) / 4 = 1218 floats, so with iStart 5 and 306 values the table
                        // limit of 301 wins.
                        sibCount = Math.Min(NumbSibs, aRow.Spectra.Length - iStart);
                        sibCount = Math.Min(sibCount, (b.Length - (offset + offset3)) / 4);
                    }

                    for (int i = 0; i < sibCount; i++)
                    {
                        // Indices below 20 are the wavelengths 285 to 342, which are stored as 0
                        // instead of the record's values.
                        if (iStart + i < 20)// Set to zero if it happens to be bridging the hole. Valid if data is 300+
                            aRow.Spectra[iStart + i] = 0;
                        else
                        {
                            aRow.Spectra[iStart + i] = BitConverter.ToSingle(b, offset + offset3 + (i * 4));
                        }
                    }
                    // Clones, so each of the four arrays can later be changed without affecting
                    // the others.
                    aRow.AbsorbanceSpectra = (float[])aRow.Spectra.Clone();
                    aRow.FirstDerivativeSpectra = (float[])aRow.Spectra.Clone();
                    aRow.SecondDerivativeSpectra = (float[])aRow.Spectra.Clone();

                    TrainingSetRows.Add(aRow);
                }

                // Each record is its own array, so the next one is read from the same start.
                offset = recordOffset;
            }
        }

        /// <summary>
        /// Unlike ImportTrainingSet, names and specimen numbers come from each Measurement, the
        /// numbers counted on from specimenNumberToStartFrom. When aMeasurement is true every row
        /// gets specimen number 0 and takes its file name as the row name.
        /// </summary>
        public void ImportTrainingSetV2(ExportDataUtils.ExportType aType, bool aMeasurement, string[] aFiles,
            bool aClearTrainingSet, bool aExcludeEmptyRows, int aSpectraNumber, int specimenNumberToStartFrom)
        {
            // Rows are only appended; the clear flag decides whether rows from earlier imports are
            // kept.
            if (aClearTrainingSet)
                TrainingSetRows.Clear();

            for (int i = 0; i < aFiles.Length; i++)
            {
                // The aMeasurement flag is passed through to the reader as well as deciding how
                // rows are named below.
                List<Measurement> measList = ExportDataUtils.getMeasurements(aFiles[i], aMeasurement);

                foreach (Measurement m in measList)
                {
                    TrainingSetRow aRow = new TrainingSetRow();

                    if (aMeasurement)
                    {
                        aRow.Name = m.Filename;
                        aRow.SpecimenNumber = 0;
                    }
                    else
                    {
                        string name = "";
                        // TrainingSetTemp 0 maps to max and 2 to mid; every other value, including
                        // 1, maps to min.
                        if (m.TrainingSetTemp == 0)
                            name = "Max Temp";
                        else if (m.TrainingSetTemp == 2)
                            name = "Mid Temp";
                        else
                            name = "Min Temp";

                        aRow.Name = name;
                        aRow.SpecimenNumber = specimenNumberToStartFrom + m.TrainingSetSpecimenNumber;
                    }

                    // Emptiness is judged by the measurement's CreatedDateTime against the same
                    // 2010 to 2050 window.
                    if ((!aExcludeEmptyRows) || (!IsTrainingSetSpectraEmptyV2(m.CreatedDateTime)))
                    {
                        // Fixed 308-slot arrays. A measurement's spectra are placed by wavelength,
                        // so slots outside its range stay 0.
                        aRow.FirstDerivativeSpectra = new float[308];
                        aRow.SecondDerivativeSpectra = new float[308];
                        aRow.AbsorbanceSpectra = new float[308];

                        // Integer division maps the first wavelength to a slot. Example: 300 gives
                        // 5, 301 also gives 5, and 282 gives -1, which makes its first value fall
                        // outside and get skipped.
                        int pos = (m.FirstWavelength - 285) / 3;

                        // The loop length comes from FirstDerivativeSpectra, and the
                        // second-derivative and absorbance arrays are read at the same index, so
                        // they must be at least as long.
                        for (int j = 0; j < m.FirstDerivativeSpectra.Length; j++)
                        {
                            if (j + pos < 0 || j + pos >= aRow.AbsorbanceSpectra.Length)
                                continue;
                            aRow.FirstDerivativeSpectra[j + pos] = m.FirstDerivativeSpectra[j];
                            aRow.SecondDerivativeSpectra[j + pos] = m.SecondDerivativeSpectra[j];
                            aRow.AbsorbanceSpectra[j + pos] = m.AbsorbanceSpectra[j];
                        }

                        // Spectra is pointed at the chosen array, not a copy, so later edits to
                        // one show in the other. For any other export type Spectra keeps its empty
                        // default.
                        if (aType == ExportDataUtils.ExportType.FirstDerivativeAbsorbanceSpectra)
                            aRow.Spectra = aRow.FirstDerivativeSpectra;
                        else if (aType == ExportDataUtils.ExportType.SecondDerivativeAbsorbanceSpectra)
                            aRow.Spectra = aRow.SecondDerivativeSpectra;
                        else if (aType == ExportDataUtils.ExportType.AbsorbanceSpectra)
                            aRow.Spectra = aRow.AbsorbanceSpectra;

                        TrainingSetRows.Add(aRow);
                    }
                }
            }
        }

        #endregion

        #region "Reference values importing"
        /// <summary>
        /// Reads a comma-separated file in which column 0 of each line is a specimen id and the
        /// rest are values. The id itself is not used: rows are numbered 1, 2, 3 in file order.
        /// Splitting is on every comma, with no handling of quotes.
        /// </summary>
        public void ImportReferenceValues(string aPath, bool aClearReferenceValues, bool aFirstLineIsTitle)
        {
            //Load reference values
            if (aClearReferenceValues)
            {
                this.KnownValueColumns.Clear();
                this.KnownValueRows.Clear();
            }

            // An empty file throws when rows[0] is read below.
            string[] rows = File.ReadAllLines(aPath);

            // If the first row is a title, parse the headers
            int[] columnOf = null;
            // columnOf maps a field position in the file to the index of a KnownValueColumn; slot
            // 0 is left unused for the id field.
            if (aFirstLineIsTitle)
            {
                string[] headers = rows[0].Split(',');
                columnOf = new int[headers.Length];

                // Column 0 holds the specimen id, so header names start at index 1. On an append,
                // a name that is already a column's title is that column.
                for (int i = 1; i < headers.Length; i++)
                {
                    // When appending, a header matches the first column with the same Title;
                    // unmatched names become new columns. A name repeated in the header therefore
                    // maps both fields to one column, and the later value wins. When clearing,
                    // every header becomes a new column.
                    columnOf[i] = aClearReferenceValues ? -1 : this.KnownValueColumns.FindIndex(c => c.Title == headers[i]);
                    if (columnOf[i] < 0)
                    {
                        columnOf[i] = this.KnownValueColumns.Count;
                        this.KnownValueColumns.Add(new KnownValueColumn(this, headers[i]));
                    }
                }
            }

            // Add additional columns if needed
            while (this.KnownValueColumns.Count() < (rows[0].Split(',').Length - 1))
                this.KnownValueColumns.Add(new KnownValueColumn(this, "Reference Value #" + (this.KnownValueColumns.Count() + 1)));


            // When the first line has more fields than there are columns, columns named "Reference
            // Value #n" are added above until the count matches. Example: with no columns and a
            // first line "1,2.5,3.1", two are added, #1 and #2.
            int count = 0;

            // Parse the rows
            for (int i = (aFirstLineIsTitle ? 1 : 0); i < rows.Length; i++)
            {
                // Keep track of our Specimen #
                count++;

                // Split the values, excluding the first value (the Specimen #)
                string[] vals = rows[i].Split(',');
                // A blank line gives an empty value array. A line with fewer fields than columns
                // gives a shorter array.
                float[] fVals = new float[vals.Count() - 1];
                for (int j = 0; j < fVals.Length; j++)
                {
                    // A field that fails to parse in the current culture is left as 0.
                    float.TryParse(vals[j + 1], out fVals[j]);
                }

                // Appended under a header, each value goes to its header's column, and columns the
                // file does not name stay empty.
                if (columnOf != null && !aClearReferenceValues)
                {
                    // Every column starts as NaN, and only the columns named in this file's header
                    // are filled. Example: existing columns A and B with header "id,B,C" creates
                    // C; the row "7,4,5" then becomes [NaN, 4, 5].
                    float[] placed = Enumerable.Repeat(float.NaN, this.KnownValueColumns.Count).ToArray();
                    // Values past the last header field are dropped.
                    for (int j = 0; j < fVals.Length && j + 1 < columnOf.Length; j++)
                        placed[columnOf[j + 1]] = fVals[j];
                    fVals = placed;
                }

                // Add the values
                this.KnownValueRows.Add(new KnownValueRow(this, fVals, count));
            }
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Layout written: byte 0x04, a 4-byte length in the machine's byte order, the bytes read
        /// from aModelDataPath, a 4-byte length and the plugin bytes, then the XML. Load reads it
        /// back in the same order.
        /// </summary>
        public static void Save(string aPath, F750ModelFileData aModel, string aModelDataPath, byte[] aPluginData)
        {
            // If the delete fails, a message is shown and the save still goes ahead; any failure
            // after that is not caught here.
            try
            {
                File.Delete(aPath);
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show("The specified file has been locked by another application and it cannot be overwritten.  Close any apps that might have this file open and try again.");
                //We still try to save even if the save fails, because it may save if the user closes the other app
            }

            FileStream file = File.Create(aPath);
            MemoryStream stream = new MemoryStream();

            // The XML is built in memory first and written last, after the two length-prefixed
            // blocks.
            Serialize(stream, aModel);

            // Write Byte 4 (indicator of full serialized file with GUID and plugin data)
            file.WriteByte(0x04);

            // Write the model data bytes
            byte[] modelDataBytes = File.ReadAllBytes(aModelDataPath);
            byte[] length = System.BitConverter.GetBytes(modelDataBytes.Length);
            file.Write(length, 0, length.Length);
            file.Write(modelDataBytes, 0, modelDataBytes.Length);

            // Write the plugin data bytes
            length = System.BitConverter.GetBytes(aPluginData.Length);
            file.Write(length, 0, length.Length);
            file.Write(aPluginData, 0, aPluginData.Length);

            byte[] xmlBytes = stream.ToArray();

            file.Write(xmlBytes, 0, xmlBytes.Length);

            file.Flush();
            file.Close();
        }

        /// <summary>
        /// Writes indented UTF-8 XML with ModelXML as the root element name, which Deserialize
        /// expects.
        /// </summary>
        static private void Serialize(Stream output, F750ModelFileData obj)
        {
            // Create namespace to rename the root node
            XmlRootAttribute ns = new XmlRootAttribute();
            ns.ElementName = "ModelXML";
            ns.IsNullable = true;

            XmlSerializer xs = new XmlSerializer(obj.GetType(), ns);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;
            settings.NewLineChars = Environment.NewLine;
            settings.ConformanceLevel = ConformanceLevel.Document;

            using (XmlWriter w = XmlWriter.Create(output, settings))
            {
                xs.Serialize(w, obj);
            }
        }

        /// <summary>
        /// The first byte picks the layout. 0x02 has a 1-byte model size at byte 1, with data from
        /// byte 2. 0x03 and 0x04 have a 4-byte size at byte 1, with data from byte 5. Any other
        /// first byte leaves both sizes 0, so the whole file is read as XML.
        /// </summary>
        public static F750ModelFileData Load(string aPath)
        {
            F750ModelFileData ret = null;
            byte[] file = File.ReadAllBytes(aPath);

            int offset = 0;
            int modelDataSize = 0;
            int pluginDataSize = 0;

            if (file[0] == 0x02)//For compatibility, we support the original .m75001 that only stored byte length of the model
            {
                modelDataSize = file[1];
                offset = 2;

                byte[] modelData = new byte[modelDataSize];
                Array.Copy(file, offset, modelData, 0, modelDataSize);
            }
            else if (file[0] == 0x03 || file[0] == 0x04)//For our original .m75001 that stored byte length of the model and of the screen design
            {
                modelDataSize = System.BitConverter.ToInt32(file, 1);
                offset = 5;

                byte[] modelData = new byte[modelDataSize];
                Array.Copy(file, offset, modelData, 0, modelDataSize);

                // If a GUID is being used, strip off the beginning bytes and get the data size
                if (file[0] == 0x04)
                {

                    // Under 0x04 a plugin block follows the model data: its 4-byte length plus
                    // that many bytes. Example: model size 100 and plugin length 20 put the XML at
                    // 5 + 100 + 24 = 129.
                    pluginDataSize += 4 + BitConverter.ToInt32(file, offset + modelDataSize);
                }
            }

            // Everything after the skipped blocks is taken as the XML.
            byte[] modelXmlBytes = new byte[file.Length - (offset + modelDataSize + pluginDataSize)];
            Array.Copy(file, offset + modelDataSize + pluginDataSize, modelXmlBytes, 0, modelXmlBytes.Length);

            file = modelXmlBytes;
            MemoryStream stream = new MemoryStream(file);
            ret = Deserialize(stream);
            stream.Flush();
            stream.Close();

            // Add code to handle old versions of Models
            foreach (TrainingSetRow row in ret.TrainingSetRows)
            {
                // A missing derivative or absorbance array is replaced by the row's Spectra array
                // itself, so they share one array.
                if (row.AbsorbanceSpectra == null)
                    row.AbsorbanceSpectra = row.Spectra;
                if (row.FirstDerivativeSpectra == null)
                    row.FirstDerivativeSpectra = row.Spectra;
                if (row.SecondDerivativeSpectra == null)
                    row.SecondDerivativeSpectra = row.Spectra;

                // Line breaks are stripped from every name; a row with a null Name would throw
                // here.
                row.Name = row.Name.Replace("\n", "").Replace("\r", "");
            }

            return ret;
        }
        /// <summary>
        /// Reads the XML with the ModelXML root name. It then sets the back-links the XML does not
        /// hold: ModelFile on each training row, spectra range row and known value row, and
        /// SpectraRangeRow on each SpectraRange.
        /// </summary>
        static private F750ModelFileData Deserialize(Stream aFile)
        {
            // Create namespace to rename the root node
            XmlRootAttribute ns = new XmlRootAttribute();
            ns.ElementName = "ModelXML";
            ns.IsNullable = true;

            StreamReader sr = new StreamReader(aFile, System.Text.Encoding.UTF8);

            // Deserialize it
            XmlSerializer xs = new XmlSerializer(typeof(F750ModelFileData), ns);
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // A document containing a DTD makes the reader throw, and no external resources are
            // resolved.
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            F750ModelFileData ret;
            using (XmlReader reader = XmlReader.Create(sr, readerSettings))
            {
                ret = (F750ModelFileData)xs.Deserialize(reader);
            }

            // Assign the Parent ModelFiles to our child classes
            foreach (TrainingSetRow r in ret.TrainingSetRows) r.ModelFile = ret;

            foreach (SpectraRangeRow r in ret.SpectraRangeRows)
            {
                r.ModelFile = ret;
                foreach (SpectraRange s in r.SpectraRanges) s.SpectraRangeRow = r;
            }
            foreach (KnownValueRow r in ret.KnownValueRows) r.ModelFile = ret;

            return ret;
        }
        #endregion
    }//ModelFile
}
