// Stand-in for System.Deployment.Application.ApplicationDeployment (ClickOnce), which Mono's
// System.Deployment lacks: the program is never network-deployed here, so IsNetworkDeployed is
// false and CurrentDeployment throws as the framework does for such a program.
using System;

namespace System.Deployment.Application
{
    public class InvalidDeploymentException : SystemException
    {
        public InvalidDeploymentException(string message) : base(message)
        {
        }
    }

    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment()
        {
        }

        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidDeploymentException("Application identity is not set."); }
        }

        public Version CurrentVersion
        {
            get { throw new InvalidDeploymentException("Application identity is not set."); }
        }

        public bool CheckForUpdate()
        {
            throw new InvalidDeploymentException("Application identity is not set.");
        }

        public bool Update()
        {
            throw new InvalidDeploymentException("Application identity is not set.");
        }
    }
}
