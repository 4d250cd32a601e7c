/*
 * Stores a file name and an array of float spectrum values as a Common subclass; the property
 * attributes hide the file name from property grids and show the spectrum read-only under a "Raw
 * Spectra" category.
 */
using System.ComponentModel;

namespace DeviceDataLibrary
{
    public class Raw : Common
    {
        #region Member Variables

        private string mFilename = "";
        private float[] mData = new float[0];

        #endregion

        #region Accessors

        [Browsable(false)]
        [Category("Common")]
        public override string Filename
        {
            get
            {
                return mFilename;
            }
            set
            {
                mFilename = value;
            }
        }

        [ReadOnly(true)]
        [Category("Raw Spectra")]
        public float[] DiagnosticSpectra
        {
            get
            {
                return mData;
            }
            set
            {
                mData = value;
            }
        }

        #endregion
    }
}
