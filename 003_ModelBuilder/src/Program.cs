using System;
using System.Windows.Forms;

namespace ModelBuilder
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Visual styles and the text rendering default must be set before the first window is
            // created, which is why they precede Application.Run.
            Application.Run(new MainForm());
        }
    }
}
