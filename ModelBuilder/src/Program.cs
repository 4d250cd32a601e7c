using System;
using System.Deployment.Application;
using System.Windows.Forms;

namespace ModelBuilder
{
    static class Program
    {
        /// <summary>
        /// The main window, read by the plug-in preview (AssemblyUtils).
        /// </summary>
        public static MainForm MainForm;

        public static bool DebugMode = false;

        /// <summary>
        /// Plug-in format that CompilerUtils.Compile builds: 1 (CompilerResources) or 2 (CompilerResourcesV2).
        /// </summary>
        public static int OutputDLLVersion = 1;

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
            MainForm = new MainForm();
            // Mono ends the program on an exception that escapes an event handler; show .NET's dialog instead.
            Application.ThreadException += (s, e) =>
            {
                if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort) Application.Exit();
            };
            Application.Run(MainForm);
        }

        /// <summary>
        /// Checks the deployment server for a newer version and installs it, then offers a restart.
        /// </summary>
        public static void InstallUpdateSyncWithInfo()
        {
            if (!ApplicationDeployment.IsNetworkDeployed)
            {
                MessageBox.Show("This copy of the program was not installed from the network, so it cannot check for updates.", "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            ApplicationDeployment ad = ApplicationDeployment.CurrentDeployment;
            try
            {
                if (!ad.CheckForUpdate())
                {
                    MessageBox.Show("You have the latest version of the program.", "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                ad.Update();
                if (MessageBox.Show("The program has been updated. Restart now?", "Check for Updates", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Application.Restart();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("The update could not be installed: " + ex.Message, "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
