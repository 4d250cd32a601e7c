using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ModelBuilder.Data
{
    #region KnownValueRow
    /// <summary>
    /// Reference values of one specimen, one entry per KnownValueColumn. NaN marks an empty cell.
    /// </summary>
    [Serializable]
    [XmlRoot("KnownValueRowXML")]
    public class KnownValueRow
    {
        /// <summary>
        /// Not serialized. Deserialize sets it back after loading.
        /// </summary>
        [XmlIgnore]
        public F750ModelFileData ModelFile;

        [XmlElement("SpecimenNumber")]
        public int SpecimenNumber = 1;
        [XmlElement("Values")]
        public List<float> Values = new List<float>();

        /// <summary>
        /// Needed by XmlSerializer.
        /// </summary>
        public KnownValueRow() { }

        public KnownValueRow(F750ModelFileData aModelFile, float[] aValues, int aSpecimenNumber)
        {
            this.ModelFile = aModelFile;
            this.Values = new List<float>(aValues);
            this.SpecimenNumber = aSpecimenNumber;
        }
    }
    #endregion
}
