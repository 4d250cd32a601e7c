namespace ModelBuilder.Utils
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Utility functions for executing and loading custom .NET assemblies
    /// </summary>
    public static class AssemblyUtils
    {
        /// <summary>
        /// </summary>
        public static bool[] Hidden = new bool[0];
        /// <summary>
        /// </summary>
        public static string[] ElementName = new string[0];
        /// <summary>
        /// </summary>
        public static string[] Text = new string[0];
        /// <summary>
        /// </summary>
        public static int[] Left = new int[0];
        /// <summary>
        /// </summary>
        public static int[] Top = new int[0];
        /// <summary>
        /// </summary>
        public static int[] FontSize = new int[0];
        /// <summary>
        /// </summary>
        public static bool[] AlignRight = new bool[0];
        /// <summary>
        /// </summary>
        public static int[] Beeps = new int[0];
        /// <summary>
        /// </summary>
        public static Exception LastExecutionError = null;
        /// <summary>
        /// </summary>
        public static float[] TransformResults = new float[0];

        /// <summary>
        /// Executes User modifiable code to display results on the screen
        /// Can range from changing the text of the display to displaying graphs of the spectra
        /// </summary>
        /// <param name="aAssemblyFile">File path of where the DLL exists</param>/// <returns>True if successful, false if failed to execute</returns>
        public static bool ExceuteModelCode(string aAssemblyFile)
        {
            // Stays false on every failure path; the cause is left in LastExecutionError instead
            // of being thrown.
            bool retvalue = false;

            try
            {
                // Only a path ending in ".dll", any case, is run; anything else returns false
                // without setting LastExecutionError. A path shorter than four characters gives -4
                // on the right and never matches.
                if (aAssemblyFile.ToLower().IndexOf(".dll") == (aAssemblyFile.Length - 4))
                {
                    // Loading from a byte array rather than the path means the DLL file itself is
                    // not held open by the load.
                    byte[] bytes = System.IO.File.ReadAllBytes(aAssemblyFile);
                    Assembly dynamicAssembly = Assembly.Load(bytes);
                    // The plug-in must define the type Plugin.Model with a public Execute method
                    // and the public fields read below; if any is missing a null reference is
                    // thrown and caught.
                    Type modelType = dynamicAssembly.GetType("Plugin.Model");
                    object dynamicModel = dynamicAssembly.CreateInstance("Plugin.Model");
                    MethodInfo executionMethod = modelType.GetMethod("Execute");

                    // Placeholder spectrum: element i holds i, so the plug-in sees 0, 1, 2 ... 307
                    // in all four spectrum arguments.
                    float[] DefaultArray = new float[308];

                    for (int i = 0; i < DefaultArray.Length; i++) DefaultArray[i] = i;

                    // Argument order and types must match the plug-in's Execute signature exactly,
                    // or Invoke throws. The Parse calls use the current culture and throw on
                    // malformed simulated values, which also ends in the catch.
                    executionMethod.Invoke(dynamicModel, new object[]
                    {
                        float.Parse(Program.MainForm.currentModel.SimulatedEnvironment.Prediction1), //Predicion 1 value is first
                        float.Parse(Program.MainForm.currentModel.SimulatedEnvironment.Prediction2), //Prediction 2 value is second
                        Program.MainForm.currentModel.SimulatedEnvironment.MeasurementNumber,        //Measurement number in this instance
                        Program.MainForm.currentModel.SimulatedEnvironment.ModelName,                //Calibration name
                        float.Parse(Program.MainForm.currentModel.SimulatedEnvironment.Prediction1Fit), //Fit of the first prediciton
                        float.Parse(Program.MainForm.currentModel.SimulatedEnvironment.Prediction2Fit), //Fit of the second prediction
                        Program.MainForm.currentModel.SimulatedEnvironment.GPSLocation,              //GPS locations of all values formated in a single string
                        Program.MainForm.currentModel.SimulatedEnvironment.FileName,
                        DateTime.Parse(Program.MainForm.currentModel.SimulatedEnvironment.CreatedDateTime),
                        Program.MainForm.currentModel.SimulatedEnvironment.SampleNumberAndLotNumber,
                        int.Parse(Program.MainForm.currentModel.SimulatedEnvironment.SampleNumber),
                        int.Parse(Program.MainForm.currentModel.SimulatedEnvironment.LotNumber),
                        float.Parse(Program.MainForm.currentModel.SimulatedEnvironment.Prediction1LotAverage),
                        float.Parse(Program.MainForm.currentModel.SimulatedEnvironment.Prediction1LotStandardDeviation),
                        (int)285,                              //Number of data points
                        DefaultArray,
                        DefaultArray,
                        DefaultArray,
                        DefaultArray
                    });

                    // Fields are read only after Execute returns, so they hold what the plug-in
                    // set during the call. A failing cast here leaves the earlier arrays already
                    // replaced.
                    Hidden = (bool[])modelType.GetField("Hidden").GetValue(dynamicModel);
                    ElementName = (string[])modelType.GetField("ElementName").GetValue(dynamicModel);
                    Text = (string[])modelType.GetField("Text").GetValue(dynamicModel);
                    Left = (int[])modelType.GetField("Left").GetValue(dynamicModel);
                    Top = (int[])modelType.GetField("Top").GetValue(dynamicModel);
                    FontSize = (int[])modelType.GetField("FontSize").GetValue(dynamicModel);
                    AlignRight = (bool[])modelType.GetField("AlignRight").GetValue(dynamicModel);
                    Beeps = (int[])modelType.GetField("Beeps").GetValue(dynamicModel);

                    dynamicModel = null;

                    retvalue = true;
                }
            }
            catch (Exception ex)
            {
                // Keeps the last failure for the caller to show; it is not cleared on success.
                LastExecutionError = ex;
            }

            return retvalue;
        }

        /// <summary>
        /// Executes a user supplied transform on the given spectra
        /// </summary>
        /// <param name="aAssemblyFile">File path of where the DLL exists</param>/// <returns>True if successful, false if failed to execute</returns>
        public static bool ExceuteTransform(string aAssemblyFile, int aFirstWavelength, float[] aAbs, float[] a1DA, float[] a2DA)
        {
            bool retvalue = false;

            try
            {
                // Same ".dll" suffix test as ExceuteModelCode.
                if (aAssemblyFile.ToLower().IndexOf(".dll") == (aAssemblyFile.Length - 4))
                {
                    AppDomain dom = AppDomain.CreateDomain("NewDomain", null, AppDomain.CurrentDomain.SetupInformation);

                    // The plug-in is loaded and run inside dom, so unloading dom unloads it.
                    TransformRunner runner = (TransformRunner)dom.CreateInstanceAndUnwrap(typeof(TransformRunner).Assembly.FullName, typeof(TransformRunner).FullName);

                    // The returned array replaces TransformResults only when Execute succeeds; on
                    // an exception the previous results remain.
                    TransformResults = runner.Run(aAssemblyFile, aFirstWavelength, aAbs, a1DA, a2DA);

                    runner = null;

                    GC.Collect(0, GCCollectionMode.Forced);

                    // Unload happens only on success; if anything above throws, dom is left
                    // loaded.
                    AppDomain.Unload(dom);

                    GC.Collect(0, GCCollectionMode.Forced);

                    retvalue = true;
                }
            }
            catch (Exception ex)
            {
                // The stored exception from Invoke is normally a TargetInvocationException
                // wrapping the plug-in's own error.
                LastExecutionError = ex;

                retvalue = false;
            }

            return retvalue;
        }

        private class TransformRunner : MarshalByRefObject
        {
            public float[] Run(string aAssemblyFile, int aFirstWavelength, float[] aAbs, float[] a1DA, float[] a2DA)
            {
                Assembly dynamicAssembly = Assembly.LoadFile(aAssemblyFile);
                // The plug-in must define Plugin.TransformMacro with an Execute(int, float[],
                // float[], float[]) that returns float[].
                Type modelType = dynamicAssembly.GetType("Plugin.TransformMacro");

                object dynamicModel = dynamicAssembly.CreateInstance("Plugin.TransformMacro");

                MethodInfo executionMethod = modelType.GetMethod("Execute");

                return (float[])executionMethod.Invoke(dynamicModel, new object[]
                {
                    aFirstWavelength,
                    aAbs,
                    a1DA,
                    a2DA
                });
            }
        }
    }
}
