using System;
using System.Xml.Serialization;

namespace ModelBuilder.Data
{
    #region SpectraRange
    /// <summary>
    /// One wavelength range of a SpectraRangeRow: FirstPixel and LastPixel are inclusive indices
    /// into ModelWavelengths. A range whose first and last pixel are the same is empty.
    /// </summary>
    [Serializable]
    [XmlRoot("SpectraRangeXML")]
    public class SpectraRange
    {
        /// <summary>
        /// Not serialized. Deserialize sets it back after loading.
        /// </summary>
        [XmlIgnore]
        public SpectraRangeRow SpectraRangeRow;

        [XmlElement("FirstPixel")]
        public int FirstPixel = 0;
        [XmlElement("LastPixel")]
        public int LastPixel = 0;

        /// <summary>
        /// Needed by XmlSerializer.
        /// </summary>
        public SpectraRange() { }

        public SpectraRange(SpectraRangeRow aSpectraRangeRow)
        {
            this.SpectraRangeRow = aSpectraRangeRow;
        }

        /// <summary>
        /// Grid text such as "480nm - 1050nm", "" for an empty range. The setter reads the two
        /// wavelengths around the dash ("729nm - 975 nm"); text without two wavelengths of
        /// ModelWavelengths throws a FormatException. Not serialized: the pixels are.
        /// </summary>
        [XmlIgnore]
        public string Range
        {
            get
            {
                if (FirstPixel == LastPixel)
                    return "";
                float[] wavelengths = SpectraRangeRow.ModelFile.ModelWavelengths;
                return wavelengths[FirstPixel] + "nm - " + wavelengths[LastPixel] + "nm";
            }
            set
            {
                if (value.Trim().Length == 0)
                {
                    FirstPixel = 0;
                    LastPixel = 0;
                    return;
                }

                string[] tokens = value.Replace("nm", "").Split('-');
                if (tokens.Length != 2)
                    throw new FormatException("A range needs two wavelengths around a dash: " + value);

                float[] wavelengths = SpectraRangeRow.ModelFile.ModelWavelengths;
                int first = Array.IndexOf(wavelengths, float.Parse(tokens[0].Trim()));
                int last = Array.IndexOf(wavelengths, float.Parse(tokens[1].Trim()));
                if (first == -1 || last == -1)
                    throw new FormatException("A range wavelength is not a model wavelength: " + value);

                FirstPixel = first;
                LastPixel = last;
            }
        }
    }
    #endregion
}
