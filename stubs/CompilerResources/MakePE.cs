// Stand-in for the device SDK tool (held in the CompilerResources folders) that turns a compiled
// Plugin.dll into the Plugin.pe image the device loads. The SDK is not available here, so the
// image is the assembly itself: MakePE <assembly.dll> <image.pe> copies it, and fails (exit code
// 1) when the assembly is missing.
using System;
using System.IO;

namespace MakePE
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: MakePE <assembly.dll> <image.pe>");
                return 1;
            }
            try
            {
                File.Copy(args[0], args[1], true);
            }
            catch (Exception e)
            {
                Console.WriteLine("MakePE: " + e.Message);
                return 1;
            }
            return 0;
        }
    }
}
