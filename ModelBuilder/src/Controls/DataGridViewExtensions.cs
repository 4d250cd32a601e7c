using System.Reflection;
using System.Windows.Forms;

namespace ModelBuilder.Controls
{
    public static class DataGridViewExtensions
    {
        /// <summary>
        /// Sets the grid's protected DoubleBuffered property, which is not reachable from outside
        /// the control, through reflection.
        /// </summary>
        public static void DoubleBuffered(this DataGridView grid, bool setting)
        {
            PropertyInfo pi = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(grid, setting, null);
        }
    }
}
