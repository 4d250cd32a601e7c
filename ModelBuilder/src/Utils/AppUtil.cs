using System.Deployment.Application;
using System;
using System.Windows.Forms;

namespace ModelBuilder.Utils
{
    /// <summary>
    /// Utility for ClickOnce deployment information
    /// </summary>
    public class AppUtil
    {
        /// <summary>
        /// Versioning found from ClickOnce deployment
        /// </summary>
        public static System.Version AssemblyVersion
        {
            get
            {
                System.Version retvalue;

                if (ApplicationDeployment.IsNetworkDeployed)
                    retvalue = ApplicationDeployment.CurrentDeployment.CurrentVersion;
                else
                    retvalue = new System.Version(0, 0, 0, 0);

                return retvalue;
            }
        }
    }
}
