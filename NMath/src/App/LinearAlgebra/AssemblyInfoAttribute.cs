/////////////////////////////////////////////////////////////////////////////////
// NMath Library - .NET Edition
////////////////////////////////////////////////////////////////////////////////
using System;

/* NON-SHARED attributes */
[assembly: System.Reflection.AssemblyVersion("6.2.0.42")]
[assembly: System.Reflection.AssemblyInformationalVersion("6.2.0.42SNK")]

namespace App.LinearAlgebra
{
  /// <summary>
  /// Attribute whose constructor takes a string and discards it, so an applied instance carries no
  /// data and only marks its target in metadata.
  /// </summary>
  internal class AssemblyInfoAttribute : Attribute
  {
    public AssemblyInfoAttribute(string str)
    {}
  }
}
