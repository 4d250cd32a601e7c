using System.IO;

namespace ModelBuilder.Utils
{
    /// <summary>
    /// Utility functions on Files, such as i/o checking, etc.
    /// </summary>
    public class FileUtils
    {
        /// <summary>
        /// </summary>
        /// <param name="file">Reference to the file</param>
        /// <returns>True if locked, false if not</returns>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // A missing file is reported as not locked.
                if (file.Exists)
                    stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            return false;
        }
    }
}
