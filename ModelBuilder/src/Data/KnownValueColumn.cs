using System;
using System.Xml.Serialization;

namespace ModelBuilder.Data
{
    #region KnownValueColumn
    /// <summary>
    /// One reference-value column. SpectraRangeRow.KnownValueID points at its ID.
    /// </summary>
    [Serializable]
    [XmlRoot("KnownValueColumnXML")]
    public class KnownValueColumn
    {
        /// <summary>
        /// Not serialized.
        /// </summary>
        [XmlIgnore]
        public F750ModelFileData ModelFile;

        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid();

        [XmlElement("Title")]
        public string Title { get; set; }

        /// <summary>
        /// Needed by XmlSerializer.
        /// </summary>
        public KnownValueColumn() { Title = ""; }

        public KnownValueColumn(F750ModelFileData aModelFile, string aTitle)
        {
            this.ModelFile = aModelFile;
            this.Title = aTitle;
        }
    }
    #endregion
}
