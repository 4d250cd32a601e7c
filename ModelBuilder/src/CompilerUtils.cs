/*
 * Compiles the .cs files in the application's base directory into a plugin by running a
 * CompileAll.bat script through cmd.exe. Compile builds the script's argument line from short
 * (8.3) paths, a fresh TEMP_ directory and a resource folder chosen by Program.OutputDLLVersion,
 * then hands it to CompileCode, which records the console output in compilerResponse. On success
 * the static resultingPE and resultingDLL fields point at Plugin.pe and Plugin.dll inside that
 * directory, and callers read these shared fields after Compile returns. CleanEnvironment removes
 * the generated .cs sources from the base directory.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ModelBuilder
{
    public static class CompilerUtils
    {

        /// <summary>
        /// Win32 call that writes the short form of path into shortPath, up to shortPathLength
        /// characters.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        static public extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)]string path,
            [MarshalAs(UnmanagedType.LPTStr)]StringBuilder shortPath,
            int shortPathLength);

        public static void CleanEnvironment() 
        {
            // Re-lists the directory after each delete and stops only when no *.cs file is left;
            // an exception from File.Delete ends the loop and propagates to the caller.
            string[] filePaths = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.cs");
            while (filePaths.Length > 0)
            {
                File.Delete(filePaths[0]);
                filePaths = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.cs");
            }
        }

        public static string GetShortPathName(string aLongPath)
        {
            // Capacity 255 is passed as the buffer length, so the short path must fit in 255
            // characters.
            StringBuilder shortPathName = new StringBuilder(255);
            CompilerUtils.GetShortPathName(aLongPath, shortPathName,
                shortPathName.Capacity);
            return shortPathName.ToString();
        }

        /// <summary>
        /// Both keep their previous values if OutputDLLVersion is neither 1 nor 2, and are set to
        /// empty strings when compilation fails.
        /// </summary>
        public static string resultingPE = "";
        public static string resultingDLL = "";
        public static string compilerResponse = "";
        public static bool Compile()
        {
            string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "*.cs");
            string compileCommand = GetShortPathName(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CompileAll.bat"));

            bool success = false;
            // The tick count gives each call its own output directory under the base directory.
            string tTempAssemblyDirectoryName = "TEMP_" + DateTime.Now.Ticks.ToString().Trim();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tTempAssemblyDirectoryName));
            string tCommand = "";

            if (Program.OutputDLLVersion == 1)
            {
                // Arguments passed to the script, in order: base directory, output path relative
                // to it without extension (TEMP_x\Plugin), runtime directory, and the resource
                // folder name.
                tCommand = compileCommand + " " + GetShortPathName(AppDomain.CurrentDomain.BaseDirectory) + " " + System.IO.Path.Combine(tTempAssemblyDirectoryName, "Plugin") + " " + GetShortPathName(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory()) + " CompilerResources";
                // The same command line is also written to compilecmd.bat in the base directory.
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "compilecmd.bat"), tCommand);
                success = CompileCode(tCommand);
                if (success)
                {
                    resultingPE = System.IO.Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tTempAssemblyDirectoryName), "Plugin.pe");
                    resultingDLL = System.IO.Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tTempAssemblyDirectoryName), "Plugin.dll");
                }
                else
                {
                    resultingPE = "";
                    resultingDLL = "";
                }
            }
            else if (Program.OutputDLLVersion == 2)
            {
                // Same as version 1 except for the resource folder CompilerResourcesV2.
                tCommand = compileCommand + " " + GetShortPathName(AppDomain.CurrentDomain.BaseDirectory) + " " + System.IO.Path.Combine(tTempAssemblyDirectoryName, "Plugin") + " " + GetShortPathName(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory()) + " CompilerResourcesV2";
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "compilecmd.bat"), tCommand);
                success = CompileCode(tCommand);
                if (success)
                {
                    resultingPE = System.IO.Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tTempAssemblyDirectoryName), "Plugin.pe");
                    resultingDLL = System.IO.Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tTempAssemblyDirectoryName), "Plugin.dll");
                }
                else
                {
                    resultingPE = "";
                    resultingDLL = "";
                }
            }
            // For any other OutputDLLVersion no command runs and false is returned, although the
            // TEMP_ directory has already been created.
            return success;
        }

        public static bool CompileCode(string command)
        {
            bool success = false;
            try
            {
                // The command runs through cmd.exe /c with no window and both output streams
                // redirected.
                Process tProcess = Process.Start(new ProcessStartInfo("cmd.exe", "/c " + command) { CreateNoWindow = true, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
                // Standard output is read to the end before waiting, so a full pipe cannot block
                // the child while this thread waits on it. Standard error is drained in the
                // background and discarded.
                tProcess.BeginErrorReadLine();
                compilerResponse = tProcess.StandardOutput.ReadToEnd();
                tProcess.WaitForExit();
                // Exit code 0 is the only success signal.
                success = (tProcess.ExitCode == 0);
                tProcess.Close();
                tProcess.Dispose();
            }
            catch (Exception e)
            {
                // Any exception, such as cmd.exe failing to start, returns false; compilerResponse
                // then keeps its previous value unless the read had already completed.
                success = false;
            }
            return success;
        }
    }
}
