/*
 * Holds one measurement record as a plain set of fields, each exposed through a get/set property
 * with no checks or side effects. The System.ComponentModel attributes control how a property-grid
 * style viewer shows it. Category groups properties into Common, Raw Spectra, Interpolated Spectra
 * and Detail. ReadOnly(true) blocks editing there but not through the setters in code, and
 * Browsable(false) hides a property from that view. Filename fulfils the abstract member of
 * Common. Nothing in the class computes one value from another, so whatever fills it must keep
 * counts, array lengths and wavelength settings consistent.
 */
using System;
using System.ComponentModel;

namespace DeviceDataLibrary
{
    /// <summary>
    /// Derives from Common, so code that only knows Common can read and set Filename on a
    /// Measurement; every other member is specific to this class.
    /// </summary>
    public class Measurement : Common
    {
        #region Members

        /// <summary>
        /// Backing store for the overridden Filename; it starts as an empty string rather than
        /// null, so reading it before any set never yields null.
        /// </summary>
        private string mFilename = "";
        /// <summary>
        /// This and the next field back properties marked Browsable(false), so they are stored and
        /// settable but hidden from a property-grid view.
        /// </summary>
        private int mTrainingSetSpecimenNumber = 0;
        private int mTrainingSetTemp = 0;
        /// <summary>
        /// DateTime.MinValue is what an unset creation time reads as, so a test for "not set" must
        /// compare against that value, since a DateTime is never null.
        /// </summary>
        private DateTime mCreatedDateTime = DateTime.MinValue;

        /// <summary>
        /// Model outputs sit in separate fields: a count, names, values and fits. Nothing ties
        /// ModelPredictionCount to the array lengths, so a count of 3 with all arrays still empty
        /// is stored unchanged.
        /// </summary>
        private string mModelName = "";
        private int mModelPredictionCount = 0;
        /// <summary>
        /// Every array field starts as a zero-length array, not null, so a fresh Measurement can be
        /// looped over at once; a setter can still replace one with null.
        /// </summary>
        private string[] mModelPredictionName = new string[] { };
        private float[] mModelPrediction = new float[] { };
        private float[] mModelFit = new float[] { };

        private int mLotNumber = 0;
        private int mSampleNumber = 0;

        /// <summary>
        /// GPS values are kept as strings exactly as supplied, with no parsing or range check, and
        /// start empty.
        /// </summary>
        private string mGPSLongitude = "";
        private string mGPSLatitude = "";
        private string mGPSFixQuality = "";

        /// <summary>
        /// Names and values are two separate arrays; no code here checks that their lengths match,
        /// so pairing them by index is left to whoever fills them.
        /// </summary>
        private string[] mMacroNames = new string[] { };
        private string[] mMacroValues = new string[] { };

        /// <summary>
        /// These four lamp/shutter spectra have lengths independent of NumberOfWavelengths and of
        /// each other, as nothing in the class links them.
        /// </summary>
        private float[] mLampOnShutterClosedSpectra = new float[] { };
        private float[] mLampOnShutterOpenSpectra = new float[] { };
        private float[] mLampOffShutterClosedSpectra = new float[] { };
        private float[] mLampOffShutterOpenSpectra = new float[] { };
        private float[] mReflectanceSpectra = new float[] { };
        /// <summary>
        /// Absorbance, derivative and transform arrays are held as given; no code here derives them
        /// from the raw arrays above.
        /// </summary>
        private float[] mAbsorbanceSpectra = new float[] { };
        private float[] mSecondDerivativeSpectra = new float[] { };
        private float[] mFirstDerivativeSpectra = new float[] { };
        private float[] mTransformMacroSpectra = new float[] { };

        private string mSoftwareVersion = "";
        /// <summary>
        /// Hardware and file version are single bytes, so each ranges 0 to 255, and assigning an
        /// int in code needs an explicit cast.
        /// </summary>
        private byte mHardwareVersion = 0;
        private byte mFileVersion = 0;
        /// <summary>
        /// These ushort fields range 0 to 65535; an int such as 70000 needs a cast, and an
        /// unchecked cast wraps it to 4464.
        /// </summary>
        private ushort mScansToAverage = 0;
        private ushort mShutterOpenIntegrationTime = 0;
        private ushort mShutterClosedIntegrationTime = 0;
        private float mBatteryLevelRaw = 0.0f;
        private float mBatteryLevelCalculated = 0.0f;
        /// <summary>
        /// These two have no initializer, but as class fields they still start at 0.0f, matching
        /// the explicit defaults of the neighbouring floats.
        /// </summary>
        private float mRawTemperature;
        private float mCalculatedTemp;
        private float mLampVoltageAfterTurningOn = 0.0f;
        private float mLampVoltageBeforeTurningOff = 0.0f;
        private float mLampOnShutterOpenVoltage = 0.0f;
        private float mLampOnShutterClosedVoltage = 0.0f;
        private float mLampOffShutterOpenVoltage = 0.0f;
        private float mLampOffShutterClosedVoltage = 0.0f;
        private byte mLampStability = 0;
        private int mLampAge = 0;
        /// <summary>
        /// Four float fields that are stored as given and shown under Detail; the class uses them
        /// in no calculation.
        /// </summary>
        private float mC0 = 0.0f;
        private float mC1 = 0.0f;
        private float mC2 = 0.0f;
        private float mC3 = 0.0f;

        /// <summary>
        /// SpectrometerWavelengths holds floats while InterpolatedWavelengths holds ints, so values
        /// from one cannot be assigned to the other without conversion.
        /// </summary>
        private float[] mSpectrometerWavelengths = new float[] { };
        private int[] mInterpolatedWavelengths = new int[] { };
        
        /// <summary>
        /// FirstWavelength and NumberOfWavelengths are plain ints; nothing checks them against the
        /// arrays, so for example a count of 4 is kept even when InterpolatedWavelengths is empty.
        /// </summary>
        private int mFirstWavelength = 0;
        private int mNumberOfWavelengths = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Category groups the property in a property grid, ReadOnly(true) stops editing only in
        /// that grid, and Browsable(false) hides it there; the setter still works from code.
        /// </summary>
        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        [Browsable(false)]
        public int TrainingSetSpecimenNumber
        {
            get { return mTrainingSetSpecimenNumber; }
            set { mTrainingSetSpecimenNumber = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        [Browsable(false)]
        public int TrainingSetTemp
        {
            get { return mTrainingSetTemp; }
            set { mTrainingSetTemp = value; }
        }

        /// <summary>
        /// Overrides the abstract Common.Filename; it is ReadOnly but, unlike the two properties
        /// above, left browsable, so it shows in the grid.
        /// </summary>
        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public override string Filename
        {
            get { return mFilename; }
            set { mFilename = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public DateTime CreatedDateTime
        {
            get { return mCreatedDateTime; }
            set { mCreatedDateTime = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public string ModelName
        {
            get { return mModelName; }
            set { mModelName = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        [Browsable(false)]
        public int ModelPredictionCount
        {
            get { return mModelPredictionCount; }
            set { mModelPredictionCount = value; }
        }

        /// <summary>
        /// The property name is plural while the field is mModelPredictionName; grid display and
        /// reflection use the property name.
        /// </summary>
        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public string[] ModelPredictionNames
        {
            // Returns the stored array itself, not a copy, so changing an element through it
            // changes this measurement; the same holds for every array property here.
            get { return mModelPredictionName; }
            set { mModelPredictionName = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public float[] ModelPredictionValues
        {
            get { return mModelPrediction; }
            set { mModelPrediction = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public float[] ModelPredictionFits
        {
            get { return mModelFit; }
            set { mModelFit = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public int LotNumber
        {
            get { return mLotNumber; }
            set { mLotNumber = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public int SampleNumber
        {
            get { return mSampleNumber; }
            set { mSampleNumber = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public string GPSLongitude
        {
            get { return mGPSLongitude; }
            set { mGPSLongitude = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public string GPSLatitude
        {
            get { return mGPSLatitude; }
            set { mGPSLatitude = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public string GPSFixQuality
        {
            get { return mGPSFixQuality; }
            set { mGPSFixQuality = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public string[] MacroNames
        {
            get { return mMacroNames; }
            set { mMacroNames = value; }
        }

        [CategoryAttribute("Common")]
        [ReadOnly(true)]
        public string[] MacroValues
        {
            get { return mMacroValues; }
            set { mMacroValues = value; }
        }

        #region Spectra

        [CategoryAttribute("Raw Spectra")]
        [ReadOnly(true)]
        public float[] LampOnShutterClosedSpectra
        {
            get { return mLampOnShutterClosedSpectra; }
            set { mLampOnShutterClosedSpectra = value; }
        }

        [CategoryAttribute("Raw Spectra")]
        [ReadOnly(true)]
        public float[] LampOnShutterOpenSpectra
        {
            get { return mLampOnShutterOpenSpectra; }
            set { mLampOnShutterOpenSpectra = value; }
        }

        [CategoryAttribute("Raw Spectra")]
        [ReadOnly(true)]
        public float[] LampOffShutterClosedSpectra
        {
            get { return mLampOffShutterClosedSpectra; }
            set { mLampOffShutterClosedSpectra = value; }
        }

        [CategoryAttribute("Raw Spectra")]
        [ReadOnly(true)]
        public float[] LampOffShutterOpenSpectra
        {
            get { return mLampOffShutterOpenSpectra; }
            set { mLampOffShutterOpenSpectra = value; }
        }

        /// <summary>
        /// ReflectanceSpectra is filed under "Raw Spectra" with the lamp/shutter arrays, not in the
        /// "Interpolated Spectra" group that starts below.
        /// </summary>
        [CategoryAttribute("Raw Spectra")]
        [ReadOnly(true)]
        public float[] ReflectanceSpectra
        {
            get { return mReflectanceSpectra; }
            set { mReflectanceSpectra = value; }
        }

        [CategoryAttribute("Interpolated Spectra")]
        [ReadOnly(true)]
        public float[] AbsorbanceSpectra
        {
            get { return mAbsorbanceSpectra; }
            set { mAbsorbanceSpectra = value; }
        }

        [CategoryAttribute("Interpolated Spectra")]
        [ReadOnly(true)]
        public float[] SecondDerivativeSpectra
        {
            get { return mSecondDerivativeSpectra; }
            set { mSecondDerivativeSpectra = value; }
        }

        [CategoryAttribute("Interpolated Spectra")]
        [ReadOnly(true)]
        public float[] FirstDerivativeSpectra
        {
            get { return mFirstDerivativeSpectra; }
            set { mFirstDerivativeSpectra = value; }
        }

        [CategoryAttribute("Interpolated Spectra")]
        [ReadOnly(true)]
        public float[] TransformMacroSpectra
        {
            get { return mTransformMacroSpectra; }
            set { mTransformMacroSpectra = value; }
        }

        #endregion

        #region Detail

        /// <summary>
        /// From here to the end of the Detail region every property uses the "Detail" category and
        /// ReadOnly(true), which keeps them together and uneditable in the grid.
        /// </summary>
        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public string SoftwareVersion
        {
            get { return mSoftwareVersion; }
            set { mSoftwareVersion = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public byte HardwareVersion
        {
            get { return mHardwareVersion; }
            set { mHardwareVersion = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public byte FileVersion
        {
            get { return mFileVersion; }
            set { mFileVersion = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public ushort ScansToAverage
        {
            get { return mScansToAverage; }
            set { mScansToAverage = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public ushort ShutterOpenIntegrationTime
        {
            get { return mShutterOpenIntegrationTime; }
            set { mShutterOpenIntegrationTime = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public ushort ShutterClosedIntegrationTime
        {
            get { return mShutterClosedIntegrationTime; }
            set { mShutterClosedIntegrationTime = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float BatteryLevelRaw
        {
            get { return mBatteryLevelRaw; }
            set { mBatteryLevelRaw = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float BatteryLevelCalculated
        {
            get { return mBatteryLevelCalculated; }
            set { mBatteryLevelCalculated = value; }
        }

        /// <summary>
        /// TemperatureRaw and TemperatureCalculated read mRawTemperature and mCalculatedTemp, so
        /// renaming a field does not change the name the grid shows.
        /// </summary>
        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float TemperatureRaw
        {
            get { return mRawTemperature; }
            set { mRawTemperature = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float TemperatureCalculated
        {
            get { return mCalculatedTemp; }
            set { mCalculatedTemp = value; }
        }

        /// <summary>
        /// Likewise, VoltageAfterTurningLampOn and VoltageBeforeTurningLampOff are backed by
        /// mLampVoltageAfterTurningOn and mLampVoltageBeforeTurningOff.
        /// </summary>
        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float VoltageAfterTurningLampOn
        {
            get { return mLampVoltageAfterTurningOn; }
            set { mLampVoltageAfterTurningOn = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float VoltageBeforeTurningLampOff
        {
            get { return mLampVoltageBeforeTurningOff; }
            set { mLampVoltageBeforeTurningOff = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float LampOnShutterOpenVoltage
        {
            get { return mLampOnShutterOpenVoltage; }
            set { mLampOnShutterOpenVoltage = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float LampOnShutterClosedVoltage
        {
            get { return mLampOnShutterClosedVoltage; }
            set { mLampOnShutterClosedVoltage = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float LampOffShutterOpenVoltage
        {
            get { return mLampOffShutterOpenVoltage; }
            set { mLampOffShutterOpenVoltage = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float LampOffShutterClosedVoltage
        {
            get { return mLampOffShutterClosedVoltage; }
            set { mLampOffShutterClosedVoltage = value; }
        }

        /// <summary>
        /// A byte, so lamp stability ranges 0 to 255, while LampAge below is a full int.
        /// </summary>
        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public byte LampStability
        {
            get { return mLampStability; }
            set { mLampStability = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public int LampAge
        {
            get { return mLampAge; }
            set { mLampAge = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float C0
        {
            get { return mC0; }
            set { mC0 = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float C1
        {
            get { return mC1; }
            set { mC1 = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float C2
        {
            get { return mC2; }
            set { mC2 = value; }
        }

        [CategoryAttribute("Detail")]
        [ReadOnly(true)]
        public float C3
        {
            get { return mC3; }
            set { mC3 = value; }
        }

        #endregion

        /// <summary>
        /// The last four properties carry Browsable(false) and no category, so a property grid
        /// shows none of them; code can still read and set them.
        /// </summary>
        [Browsable(false)]
        public float[] SpectrometerWavelengths
        {
            get { return mSpectrometerWavelengths; }
            set { mSpectrometerWavelengths = value; }
        }

        [Browsable(false)]
        public int[] InterpolatedWavelengths
        {
            get { return mInterpolatedWavelengths; }
            set { mInterpolatedWavelengths = value; }
        }
        
        [Browsable(false)]
        public int FirstWavelength
        {
            get { return mFirstWavelength; }
            set { mFirstWavelength = value; }
        }

        /// <summary>
        /// This is a stored count, not computed from any array's Length, so it stays accurate only
        /// if it is set alongside the wavelength arrays.
        /// </summary>
        [Browsable(false)]
        public int NumberOfWavelengths
        {
            get { return mNumberOfWavelengths; }
            set { mNumberOfWavelengths = value; }
        }

        #endregion
    }
}
