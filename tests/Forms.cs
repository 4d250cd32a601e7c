using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ModelBuilder;
using ModelBuilder.Utils;

namespace Tests
{
    /// <summary>
    /// The main window as the program makes it, and its non-public members as its own handlers
    /// use them.
    /// </summary>
    internal static class Forms
    {
        /// <summary>
        /// A new main window set as Program.MainForm. The Device View compile runs through the
        /// stand-in cmd.exe beside the program, so that folder goes on PATH.
        /// </summary>
        internal static MainForm NewForm()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            if (Environment.GetEnvironmentVariable("PATH").IndexOf(folder) == -1)
                Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Program.MainForm = new MainForm();
            return Program.MainForm;
        }

        internal static object Call(MainForm form, string method, params object[] args)
        {
            return typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(form, args);
        }

        internal static T Field<T>(MainForm form, string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        internal static void Set(MainForm form, string field, object value)
        {
            typeof(MainForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, value);
        }

        /// <summary>
        /// Shows the model's rows as an import does: with the form disabled, so the grid's
        /// emptying is not read back into the model.
        /// </summary>
        internal static void ShowModel(MainForm form)
        {
            form.Enabled = false;
            Call(form, "UpdateUIWithModel");
            form.Enabled = true;
            Application.DoEvents();
        }

        /// <summary>
        /// Every MainForm made subscribes to the static progress events of NIPALSUtils and
        /// SearchSpectra (the program makes one); forms of earlier tests, closed or without a
        /// handle, must not hear a later run.
        /// </summary>
        internal static void Unhook()
        {
            typeof(NIPALSUtils).GetField("ProgressChanged", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(SearchSpectra).GetField("ProgressChanged", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
    }
}
