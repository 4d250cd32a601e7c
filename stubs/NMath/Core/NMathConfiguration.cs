// Stand-in for the NMath core NMathConfiguration (CenterSpace.NMath.Core): the verbose log switch
// and the architecture setting the kernel reads.
using System;

namespace CenterSpace.NMath.Core
{
  public static class NMathConfiguration
  {
    public enum ArchitectureType
    {
      CPUOnly
    }

    public static bool LogVerbose;

    public static ArchitectureType Architecture = ArchitectureType.CPUOnly;

    public static void Log( string message )
    {
      Console.Error.WriteLine( message );
    }
  }
}
