using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ModelBuilder;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Starts the main window as Program.Main does (made, kept in Program.MainForm, run) and
        /// closes it once shown: InitializeComponent, the Load handler and the first paint must not
        /// throw, and the four work tabs must be there.
        /// </summary>
        [Fact]
        public void MainWindowOpensAndCloses()
        {
            Exception error = null;
            ThreadExceptionEventHandler onError = (s, e) => error = e.Exception;
            Application.ThreadException += onError;
            try
            {
                Program.MainForm = new MainForm();
                string[] tabs = null;
                Program.MainForm.Shown += (s, e) =>
                {
                    Application.DoEvents();
                    tabs = Field<TabControl>(Program.MainForm, "tcModel").TabPages.Cast<TabPage>().Select(p => p.Text.Trim()).ToArray();
                    Program.MainForm.Close();
                    Application.ExitThread();
                };
                Application.Run(Program.MainForm);

                Assert.Null(error);
                Assert.True(Program.MainForm.IsDisposed);
                Assert.Equal(new[] { "Training Set", "Reference Values", "Model Spectra", "Device View" }, tabs);
            }
            finally
            {
                Application.ThreadException -= onError;
            }
        }
    }
}
