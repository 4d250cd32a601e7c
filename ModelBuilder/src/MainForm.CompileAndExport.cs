/*
 * Turns the model's screen elements into C# source for a device-screen preview, compiles and runs
 * that source, and exports the model as CSV or as a binary coefficient file. CompileModelCode
 * rebuilds the model's typed element lists and walks the elements in name order. Along the way it
 * collects parallel per-label lists plus rule and macro snippets, splices them into a template
 * file, then has CompilerUtils compile the result and AssemblyUtils run it; a failure shows as an
 * error icon on the preview picture. Both CompileModelCode and the selection handler rely on
 * lstScreenElements listing names in the same order as currentModel.ScreenElements.
 * mnuExport_Click pushes the UI into currentModel before writing CSV through ExportCSV, while
 * Export writes the binary format from the results and userSelectedPCs fields.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;
using System.IO;
using System.Media;

using System.Linq;
using ModelBuilder.Data;
using ModelBuilder.Utils;
using ModelBuilder.DeviceView;

#endregion

namespace ModelBuilder
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns true only when the generated model code both compiles and executes; in every
        /// other case it leaves an error on picPreview and returns false.
        /// </summary>
        private bool CompileModelCode()
        {
            bool ret = false;

            // These seven lists are parallel: every included label adds exactly one entry to each,
            // so index i in all of them describes the same label, and the generated per-label
            // block below indexes them all by staticLabels' positions.
            List<string> staticLabels = new List<string>();
            List<int> labelX = new List<int>();
            List<int> labelY = new List<int>();
            List<int> fontSize = new List<int>();
            List<bool> alignRight = new List<bool>();
            List<string> elementNames = new List<string>();
            List<bool> hidden = new List<bool>();
            // conditions and actions stay paired by index, one pair per screen rule that has
            // something to do.
            List<string> conditions = new List<string>();
            List<string> actions = new List<string>();

            // Clear variable lists:
            currentModel.ScreenRules.Clear();
            // The typed lists are cleared and refilled from ScreenElements on every compile, so
            // they always mirror the current element collection.
            currentModel.StaticTextLabels.Clear();
            currentModel.ProgramVariableLabels.Clear();
            currentModel.Macros.Clear();
            currentModel.RatioIndices.Clear();

            // Re-add them:
            foreach (ScreenElement el in currentModel.ScreenElements)
            {
                // Exact type comparisons are used, so an element whose runtime type is a subclass
                // of one of these is not sorted into any list.
                if (el.GetType() == typeof(ScreenRule))
                    currentModel.ScreenRules.Add((ScreenRule)el);
                else if (el.GetType() == typeof(Macro))
                    currentModel.Macros.Add((Macro)el);
                else if (el.GetType() == typeof(ProgramVariableLabel))
                    currentModel.ProgramVariableLabels.Add((ProgramVariableLabel)el);
                else if (el.GetType() == typeof(StaticTextLabel))
                    currentModel.StaticTextLabels.Add((StaticTextLabel)el);
                else if (el.GetType() == typeof(SimulatedEnvironment))
                    currentModel.SimulatedEnvironment = (SimulatedEnvironment)el;
                else if (el.GetType() == typeof(RatioIndexLabel))
                    currentModel.RatioIndices.Add((RatioIndexLabel)el);
            }

            // Get list of all screen elements and sort it by name:
            string[] unsortedScreenElementNames = new string[lstScreenElements.Items.Count];
            // The list items are copied as strings, once to keep the original order and once to be
            // sorted.
            string[] sortedScreenElementNames = new string[lstScreenElements.Items.Count];
            lstScreenElements.Items.CopyTo(unsortedScreenElementNames, 0);
            lstScreenElements.Items.CopyTo(sortedScreenElementNames, 0);
            // Names sort by invariant culture, so the generated arrays, and which rules run before
            // which labels, do not depend on the machine's locale.
            Array.Sort(sortedScreenElementNames, StringComparer.InvariantCulture);

            // Sort screen elements collection to match new list:
            List<ScreenElement> sortedElements = new List<ScreenElement>();
            // Each sorted name is looked up by position in the unsorted copy, and that position
            // picks the element, which assumes the list box and ScreenElements are in the same
            // order. For example, names ["b","a"] sort to ["a","b"], giving [ScreenElements[1],
            // ScreenElements[0]]. With duplicate names, IndexOf returns the first match each time,
            // so that element is added twice.
            for (int i = 0; i < sortedScreenElementNames.Length; i++)
            {
                sortedElements.Add(
                    currentModel.ScreenElements[Array.IndexOf(unsortedScreenElementNames, sortedScreenElementNames[i])]
                    );
            }

            // Now, start buiding screen-generation code:
            List<string> elementsToHide = new List<string>();

            // Pull any existing values from environment:
            SimulatedEnvironment simEnv = null;
            // simEnv supplies the simulated Prediction1 that hide rules are checked against at
            // compile time.
            foreach (ScreenElement el in currentModel.ScreenElements)
            {
                if (el.GetType() == typeof(SimulatedEnvironment))
                {
                    simEnv = (SimulatedEnvironment)el;
                }
            }

            // One generated snippet per included Macro label, including an empty one for macros
            // with no code; all are appended after the rule blocks.
            List<string> macroNameAllocations = new List<string>();

            // totalBeeps counts beep rules and totalMacros counts saved macros; both become array
            // sizes in the generated code, so each must equal the number of slots handed out.
            int totalBeeps = 0;
            int totalMacros = 0;

            foreach (ScreenElement el in sortedElements)
            {
                // Rules are handled in name order together with labels, so a hide rule can only
                // keep out of the preview those labels whose names sort after the rule's own name.
                if (el.GetType() == typeof(ScreenRule))
                {
                    ScreenRule rule = (ScreenRule)el;
                    // Set when the rule has nothing to emit, so that no condition/action pair is
                    // stored for it.
                    bool isRuleElementOnly = false;

                    string condition = "";

                    // Get a usable condition statement:
                    condition += "(" + rule.Variable;

                    // The enum name of rule.Variable becomes an identifier in the generated code;
                    // for example, Prediction1 with GreaterThan and Value "5" produces
                    // "(Prediction1 > 5".
                    if (rule.Condition == ScreenRule.ScreenRuleConditionType.GreaterThan)
                        condition += " > ";
                    else if (rule.Condition == ScreenRule.ScreenRuleConditionType.LessThan)
                        condition += " < ";
                    else if (rule.Condition == ScreenRule.ScreenRuleConditionType.DoesNotEqual)
                        condition += " != ";
                    else if (rule.Condition == ScreenRule.ScreenRuleConditionType.Equals)
                        condition += " == ";

                    // For these variables the value is pasted in unquoted as a literal, which
                    // closes the condition as "(Prediction1 > 5)".
                    if (
                        rule.Variable == ProgramVariableLabel.ProgramVariableType.Prediction1 ||
                        rule.Variable == ProgramVariableLabel.ProgramVariableType.Prediction2 ||
                        rule.Variable == ProgramVariableLabel.ProgramVariableType.Prediction1Fit ||
                        rule.Variable == ProgramVariableLabel.ProgramVariableType.Prediction2Fit ||
                        rule.Variable == ProgramVariableLabel.ProgramVariableType.MeasurementNumberAndCount ||
                        rule.Variable == ProgramVariableLabel.ProgramVariableType.LotNumber ||
                        rule.Variable == ProgramVariableLabel.ProgramVariableType.SampleNumber ||
                        rule.Variable == ProgramVariableLabel.ProgramVariableType.Prediction1LotAverage ||
                        rule.Variable == ProgramVariableLabel.ProgramVariableType.Prediction1LotStandardDeviation
                        )
                    {
                        condition += rule.Value + ")";
                    }
                    else if (rule.Variable == ProgramVariableLabel.ProgramVariableType.CreatedDateTime)
                    {
                        // The value is inserted raw inside DateTime.Parse(...), so it must already
                        // be a valid C# expression such as a quoted string for the generated code
                        // to compile.
                        condition += "DateTime.Parse(" + rule.Value + "))";
                    }
                    else
                    {
                        // Every other variable is compared as text, e.g. "(ModelName == \"abc\")".
                        condition += "\"" + rule.Value + "\")";
                    }

                    string action = "";

                    // Get a usable action:
                    if (rule.Action == ScreenRule.ScreenRuleActionType.Beep)
                    {
                        // Each beep rule gets its own slot in the generated Beeps array, at index
                        // totalBeeps - 1 after the increment.
                        totalBeeps++;

                        // The assignment line is emitted NumberOfBeeps times, each time into the
                        // same slot; zero beeps gives an empty action, but the slot is still
                        // counted.
                        for (int c = 0; c < ((ScreenRule.BeepAction)rule.ActionDetails).NumberOfBeeps; c++)
                        {
                            action +=
                                "\t\t\tBeeps[" + (totalBeeps - 1) + "] = " + ((ScreenRule.BeepAction)rule.ActionDetails).BeepDuration + ";\r\n";
                        }
                    }
                    else if (rule.Action == ScreenRule.ScreenRuleActionType.HideScreenElement)
                    {
                        // A hide rule with no target element produces no generated code at all.
                        if (((ScreenRule.HideScreenElementAction)rule.ActionDetails).ElementToHide == null)
                        {
                            isRuleElementOnly = true;
                        }
                        else
                        {
                            // The generated declaration sits inside the rule's own braces, so
                            // several hide rules can each declare elementNameIndex. A target the
                            // preview left out of the arrays (below) is not there to hide.
                            action += "\t\tint elementNameIndex = Array.IndexOf(ElementName, \"" + ((ScreenRule.HideScreenElementAction)rule.ActionDetails).ElementToHide.ToString() + "\");\r\n";
                            // The -1 check stops generated code from indexing Hidden with a target
                            // the preview arrays do not contain.
                            action += "\t\tif (elementNameIndex > -1) Hidden[elementNameIndex] = true;\r\n";

                            // A Value that is not a number is treated as 0 for the preview check
                            // below.
                            double ruleValue = 0.0d;
                            try
                            {
                                ruleValue = double.Parse(rule.Value);
                            }
                            catch
                            {
                                ruleValue = 0.0d;
                            }

                            // The preview check always compares the simulated Prediction1 with <
                            // against the rule's value; when the test passes, the target is left
                            // out of the preview arrays entirely instead of being generated as
                            // hidden.
                            if (double.Parse(simEnv.Prediction1) < ruleValue)
                            {
                                elementsToHide.Add(((ScreenRule.HideScreenElementAction)rule.ActionDetails).ElementToHide.ToString());
                            }
                        }
                    }

                    // Condition and action are stored together, which keeps the two lists the same
                    // length.
                    if (!isRuleElementOnly)
                    {
                        conditions.Add(condition);
                        actions.Add(action);
                    }
                }
                else if (el.GetType().BaseType == typeof(ModelBuilder.DeviceView.Label))
                {
                    // Is it a static label or a program variable?
                    ModelBuilder.DeviceView.Label label = (ModelBuilder.DeviceView.Label)el;

                    // Hidden labels are left out unless they are macros, because a macro's code
                    // must still run and fill its Text slot.
                    if (!label.Hidden || el.GetType() == typeof(Macro))
                    {
                        // elementsToHide only holds targets of hide rules already processed in
                        // sorted order.
                        if (elementsToHide.IndexOf(label.Name) == -1)
                        {
                            // Add common values, first:
                            elementNames.Add(label.Name);
                            // Every included label adds its common values here, before its own
                            // text entry is added below.
                            hidden.Add(label.Hidden);

                            // Font sizes map to 3, 2 and 1 for Large, Medium and anything else.
                            if (label.FontSize == FontType.Large)
                                fontSize.Add(3);
                            else if (label.FontSize == FontType.Medium)
                                fontSize.Add(2);
                            else
                                fontSize.Add(1);

                            if (label.Alignment == AlignmentType.Right)
                                alignRight.Add(true);
                            else
                                alignRight.Add(false);

                            if (label.GetType() == typeof(StaticTextLabel))
                            {
                                // Static text is wrapped in quotes so it becomes a C# string
                                // literal; the text is not escaped, so a quote inside it ends the
                                // literal.
                                staticLabels.Add("\"" + ((StaticTextLabel)label).Text + "\"");
                                labelX.Add(label.Location.X);
                                labelY.Add(label.Location.Y);
                            }
                            else if (label.GetType() == typeof(Macro))
                            {
                                // A macro's Text entry starts as an empty string; the macro's
                                // generated code later overwrites it at that same index.
                                staticLabels.Add("\"\"");
                                labelX.Add(label.Location.X);
                                labelY.Add(label.Location.Y);

                                // The snippet stays empty when the macro has no code, but it is
                                // still added so the allocations list lines up with the macro
                                // labels.
                                string macroValue = "";

                                if (((Macro)label).Value != null)
                                {
                                    macroValue += "\t\tPlugin." + ((Macro)label).Name + " " + ((Macro)label).Name.ToLower() + " = new Plugin." + ((Macro)label).Name + "();\r\n";
                                    // staticLabels.Count - 1 is this macro's own index, because
                                    // its placeholder was added just above; the lower-cased name
                                    // serves as the local variable for the plugin instance.
                                    macroValue += "\t\tText[" + (staticLabels.Count - 1) + "] = " + ((Macro)label).Name.ToLower() + ".Execute(Prediction1, Prediction2, MeasurementNumberAndCount, ModelName, Prediction1Fit, Prediction2Fit, GPSLocation, FileName, CreatedDateTime, SampleNumberAndLotNumber, SampleNumber, LotNumber, Prediction1LotAverage, Prediction1LotStandardDeviation, FirstWavelength, AbsorbanceSpectra, FirstDerivativeSpectra, SecondDerivativeSpectra, MacroSpectra);\r\n";

                                    if (((Macro)label).Save == true)
                                    {
                                        // Saved macros take consecutive slots in
                                        // MacroNames/MacroValues, and totalMacros counts them to
                                        // size those arrays.
                                        macroValue += "\t\tMacroNames[" + totalMacros + "] = \"" + ((Macro)label).Name + "\";\r\n";
                                        macroValue += "\t\tMacroValues[" + totalMacros + "] = Text[" + (staticLabels.Count - 1) + "];\r\n";
                                        totalMacros++;
                                    }
                                }

                                macroNameAllocations.Add(macroValue);
                            }
                            else if (label.GetType() == typeof(ProgramVariableLabel))
                            {
                                labelX.Add(label.Location.X);
                                labelY.Add(label.Location.Y);

                                bool programVarError = false;

                                // A blank or whitespace-only Format skips formatting and falls
                                // through to the plain ToString form below.
                                if (((ProgramVariableLabel)label).Format.Trim().Length != 0)
                                {
                                    // Special checks for DateTime format:
                                    if (((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.CreatedDateTime)
                                    {
                                        try
                                        {
                                            // Dates keep the whole Format string as a .NET format,
                                            // e.g. Prefix "On ", Format "yyyy" gives "\"On \" +
                                            // CreatedDateTime.ToString(\"yyyy\") + \"\"".
                                            staticLabels.Add("\"" + ((ProgramVariableLabel)label).Prefix + "\" + " + ((ProgramVariableLabel)label).Variable + ".ToString(\"" + ((ProgramVariableLabel)label).Format + "\") + \"" + ((ProgramVariableLabel)label).Suffix + "\"");
                                        }
                                        catch (Exception ex)
                                        {
                                            programVarError = true;
                                        }
                                    }
                                    // Numeric variables are passed through the template's Format helper:
                                    else if (
                                            ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction1 ||
                                            ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction1Fit ||
                                            ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction2 ||
                                            ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction2Fit ||
                                            ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.LotNumber ||
                                            ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.MeasurementNumberAndCount ||
                                            ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.SampleNumber ||
                                            ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction1LotStandardDeviation ||
                                            ((ProgramVariableLabel)label).Variable == ProgramVariableLabel.ProgramVariableType.Prediction1LotAverage
                                            )
                                    {
                                        try
                                        {
                                            // The first character of Format is dropped and the
                                            // rest is passed as the second argument to the
                                            // template's Format; for example, "F2" on Prediction1
                                            // becomes Format(Prediction1,2).
                                            staticLabels.Add("\"" + ((ProgramVariableLabel)label).Prefix + "\" + Format(" + ((ProgramVariableLabel)label).Variable + "," + ((ProgramVariableLabel)label).Format.Substring(1) + ") + \"" + ((ProgramVariableLabel)label).Suffix + "\"");
                                        }
                                        catch (Exception ex)
                                        {
                                            programVarError = true;
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // All other variables go through the same Format call,
                                            // so whatever is left of the format after its first
                                            // character must still be valid C# in that argument
                                            // position.
                                            staticLabels.Add("\"" + ((ProgramVariableLabel)label).Prefix + "\" + Format(" + ((ProgramVariableLabel)label).Variable + "," + ((ProgramVariableLabel)label).Format.Substring(1) + ") + \"" + ((ProgramVariableLabel)label).Suffix + "\"");
                                        }
                                        catch (Exception ex)
                                        {
                                            programVarError = true;
                                        }
                                    }
                                }

                                // This adds the label's single text entry when formatting was
                                // skipped or failed, so exactly one entry is added on every path.
                                if (programVarError || ((ProgramVariableLabel)label).Format.Trim().Length == 0)
                                {
                                    staticLabels.Add("\"" + ((ProgramVariableLabel)label).Prefix + "\" + " + ((ProgramVariableLabel)label).Variable + ".ToString() + \"" + ((ProgramVariableLabel)label).Suffix + "\"");
                                }
                            }
                            else if (label.GetType() == typeof(RatioIndexLabel))
                            {
                                labelX.Add(label.Location.X);
                                labelY.Add(label.Location.Y);

                                // Parse special "zero-referenced integer" and replace with code equivalent:
                                string ratioFormula = ((RatioIndexLabel)label).Formula;

                                string customZeroIndexReplacementStart = "AbsorbanceSpectra[";
                                string customZeroIndexReplacementEnd = "]";

                                string originalZeroIndexStart = "A[";
                                string originalZeroIndexEnd = "]";

                                // Each loop pass rewrites the first remaining "A[n]" and then
                                // searches again from the start. The replacement text contains no
                                // "A[", so every pass removes one occurrence and the loop ends.
                                int nextIndex = ratioFormula.IndexOf(originalZeroIndexStart);
                                while (nextIndex > -1)
                                {
                                    // A formula with "A[" but no later "]" is left as typed, and
                                    // the compile reports it.
                                    int nextEndIndex = ratioFormula.IndexOf(originalZeroIndexEnd, nextIndex);
                                    // Stopping here leaves the rest of the formula unchanged.
                                    if (nextEndIndex == -1) break;
                                    // The text between "A[" and the next "]" is read as a
                                    // wavelength.
                                    string integerInBrackets = ratioFormula.Substring(nextIndex + originalZeroIndexStart.Length, nextEndIndex - (nextIndex + originalZeroIndexStart.Length));

                                    int zeroIndicedWavelength = 0;

                                    if (int.TryParse(integerInBrackets, out zeroIndicedWavelength))
                                    {
                                        // Division truncates toward zero, so 1001 becomes 999
                                        // (1001 / 3 = 333.67, truncated to 333, times 3), and 1002
                                        // stays as it is.
                                        if (zeroIndicedWavelength % 3 != 0)
                                        {
                                            // Round to nearest 3rd if not already.
                                            int result = (int)(((float)zeroIndicedWavelength) / 3.0f);
                                            zeroIndicedWavelength = 3 * result;
                                        }
                                    }
                                    else
                                    {
                                        // Text that is not an integer becomes -1 in the generated
                                        // index expression.
                                        zeroIndicedWavelength = -1;
                                    }

                                    // The wavelength becomes an AbsorbanceSpectra index at
                                    // runtime, e.g. A[999] turns into AbsorbanceSpectra[((999 -
                                    // FirstWavelength) / 3)], which assumes the spectra are spaced
                                    // every 3 units starting at FirstWavelength.
                                    string customZeroIndexReplacement = customZeroIndexReplacementStart + "((" + zeroIndicedWavelength + " - FirstWavelength) / 3)" + customZeroIndexReplacementEnd;

                                    ratioFormula = ratioFormula.Substring(0, nextIndex) + customZeroIndexReplacement + ratioFormula.Substring(nextEndIndex + originalZeroIndexEnd.Length);

                                    nextIndex = ratioFormula.IndexOf(originalZeroIndexStart);
                                }

                                bool ratioVarError = false;

                                if (((RatioIndexLabel)label).Format.Trim().Length != 0)
                                {
                                    try
                                    {
                                        // Same Format convention as program variables: the first
                                        // character of Format is dropped and the rewritten formula
                                        // is the value that gets formatted.
                                        staticLabels.Add("\"" + ((RatioIndexLabel)label).Prefix + "\" + Format(" + ratioFormula + "," + ((RatioIndexLabel)label).Format.Substring(1) + ") + \"" + ((RatioIndexLabel)label).Suffix + "\"");
                                    }
                                    catch (Exception ex)
                                    {
                                        ratioVarError = true;
                                    }
                                }

                                // As with program variables, exactly one text entry is added for
                                // the label.
                                if (ratioVarError || ((RatioIndexLabel)label).Format.Trim().Length == 0)
                                {
                                    staticLabels.Add("\"" + ((RatioIndexLabel)label).Prefix + "\" + " + ratioFormula + ".ToString() + \"" + ((RatioIndexLabel)label).Suffix + "\"");
                                }
                            }
                        }
                    }
                }
            }

            // The generated body is built in a fixed order: array sizes, per-label values, rule
            // blocks, then macro code. Rule actions therefore see the initial Hidden values, and
            // macro code overwrites its Text placeholders last.
            string variableDeclarations = "";

            // Define array sizes:
            variableDeclarations += "\t\tHidden = new bool[" + hidden.Count + "];\r\n";
            variableDeclarations += "\t\tElementName = new string[" + elementNames.Count + "];\r\n";
            variableDeclarations += "\t\tText = new string[" + staticLabels.Count + "];\r\n";
            variableDeclarations += "\t\tLeft = new int[" + labelX.Count + "];\r\n";
            variableDeclarations += "\t\tTop = new int[" + labelY.Count + "];\r\n";
            variableDeclarations += "\t\tFontSize = new int[" + fontSize.Count + "];\r\n";
            variableDeclarations += "\t\tAlignRight = new bool[" + alignRight.Count + "];\r\n";
            variableDeclarations += "\t\tBeeps = new int[" + totalBeeps + "];\r\n";
            // MacroNames and MacroValues only hold saved macros, so their size is totalMacros and
            // not the number of macro labels.
            variableDeclarations += "\t\tMacroNames = new string[" + totalMacros + "];\r\n";
            variableDeclarations += "\t\tMacroValues = new string[" + totalMacros + "];\r\n";

            // Store values for static labels:
            variableDeclarations += "\r\n\r\n";
            for (int i = 0; i < staticLabels.Count; i++)
            {
                // bool.ToString gives "True"/"False", which are not C# literals, so the value is
                // lower-cased.
                variableDeclarations += "\t\tHidden[" + i + "] = " + hidden[i].ToString().ToLower() + ";\r\n";
                variableDeclarations += "\t\tElementName[" + i + "] = \"" + elementNames[i] + "\";\r\n";
                variableDeclarations += "\t\tText[" + i + "] = " + staticLabels[i] + ";\r\n";
                variableDeclarations += "\t\tLeft[" + i + "] = " + labelX[i] + ";\r\n";
                variableDeclarations += "\t\tTop[" + i + "] = " + labelY[i] + ";\r\n";
                variableDeclarations += "\t\tFontSize[" + i + "] = " + fontSize[i] + ";\r\n";
                variableDeclarations += "\t\tAlignRight[" + i + "] = " + alignRight[i].ToString().ToLower() + ";\r\n";
                variableDeclarations += "\r\n";
            }
            variableDeclarations += "\r\n\r\n";

            // Run through our rules and flags:
            for (int i = 0; i < conditions.Count; i++)
            {
                // Each condition already carries its own parentheses, so "if " plus the condition
                // is a valid C# if statement.
                variableDeclarations += "\t\tif " + conditions[i] + "\r\n";
                variableDeclarations += "\t\t{\r\n";
                variableDeclarations += actions[i];
                variableDeclarations += "\t\t}\r\n";
            }
            variableDeclarations += "\r\n\r\n";

            // Macro name allocation
            foreach (string macroNameAllocation in macroNameAllocations)
            {
                // Macro snippets are appended in label order, so the Text index each one writes
                // matches the placeholder that was added for it.
                variableDeclarations += macroNameAllocation;
            }
            variableDeclarations += "\r\n\r\n";

            // OK, everything looks good for now, inject our code into a C# file:
            string modelCode = System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ModelTemplateCode.cs.txt"));
            modelCode = modelCode.Replace("%ModelCode%", variableDeclarations);

            CompilerUtils.CleanEnvironment();
            // Model.cs, each macro's source and the optional transform macro are all written
            // beside the executable before Compile runs.
            File.WriteAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Model.cs"), modelCode);

            foreach (Macro m in currentModel.Macros)
            {
                if (m.Value != null)
                {
                    string path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, m.Name + ".cs");
                    // %MacroName% in the macro source is replaced with the macro's name, the same
                    // name the generated model code uses after "Plugin.".
                    string code = m.Value.Replace("%MacroName%", m.Name);

                    File.WriteAllText(path, code);
                }
            }

            // The transform macro source is written only when the model enables it.
            if (currentModel.TransformMacroEnabled == true)
            {
                File.WriteAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "TransformMacro.cs"), currentModel.TransformMacro);
            }

            // OK good, now see if we can render it:
            if (CompilerUtils.Compile())
            {
                // Rendering is tried only when compilation succeeds; clearing errDeviceView
                // removes any earlier error icon.
                if (AssemblyUtils.ExceuteModelCode(CompilerUtils.resultingDLL))
                {
                    ret = true;

                    errDeviceView.Clear();
                }
                else
                {
                    // Execution errors show the message of LastExecutionError, while compile
                    // errors show the compiler's response.
                    errDeviceView.SetIconAlignment(picPreview, ErrorIconAlignment.TopRight);
                    errDeviceView.SetError(picPreview, "Error rendering screen preview!\r\n\r\nCompiler Response:\r\n" + AssemblyUtils.LastExecutionError.Message.ToString());
                }
            }
            else
            {
                errDeviceView.SetIconAlignment(picPreview, ErrorIconAlignment.TopRight);
                errDeviceView.SetError(picPreview, "Error rendering screen preview!\r\n\r\nCompiler Response:\r\n" + CompilerUtils.compilerResponse);
            }

            return ret;
        }

        private void lstScreenElements_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // With nothing selected only the remove command changes; the property grid keeps its
            // last object.
            if (lstScreenElements.SelectedIndex == -1)
            {
                mnuRemoveScreenElement.Enabled = false;
                return;
            }

            mnuRemoveScreenElement.Enabled = true;

            // Show the element's properties:
            currentlySelectedScreenElement = lstScreenElements.SelectedIndex;
            pgScreenElements.SelectedObject = currentModel.ScreenElements[currentlySelectedScreenElement];

            // The element named RecordNumberVariable is shown but cannot be edited.
            if (currentModel.ScreenElements[currentlySelectedScreenElement].Name == "RecordNumberVariable")
            {
                pgScreenElements.Enabled = false;
            }
            else
            {
                pgScreenElements.Enabled = true;
            }

            // Special case for screen rules- show subrules expanded:
            if (currentModel.ScreenElements[currentlySelectedScreenElement].GetType() == typeof(ScreenRule))
            {
                // After expanding, the first child of the current item's parent is selected, which
                // assumes the grid already has a selected item after SelectedObject is set.
                pgScreenElements.ExpandAllGridItems();
                pgScreenElements.SelectedGridItem = pgScreenElements.SelectedGridItem.Parent.GridItems[0];
            }
            else if (currentModel.ScreenElements[currentlySelectedScreenElement].GetType() == typeof(SimulatedEnvironment))
            {
                // The simulated environment can be edited but not removed.
                mnuRemoveScreenElement.Enabled = false;
            }
            else
                pgScreenElements.CollapseAllGridItems();
        }

        /// <summary>
        /// The preview is redrawn after every property edit, so each change goes through
        /// ReDrawPreview.
        /// </summary>
        private void visualLayout_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Refresh lists for changed display names:
            pgScreenElements.Refresh();

            // Make sure device preview is updated
            ReDrawPreview();
        }

        private void mnuZoomIn_Click(object sender, EventArgs e)
        {
            // Zooming in and then out does not return to the start: 1.0 becomes 1.45, then 1.45 -
            // 0.6525 = 0.7975.
            picSpectraGraph.Zoom += picSpectraGraph.Zoom * .45;
        }

        private void mnuZoomOut_Click(object sender, EventArgs e)
        {
            picSpectraGraph.Zoom -= picSpectraGraph.Zoom * .45;
        }

        private void mnuExport_Click(object sender, System.EventArgs e)
        {
            // Cancelling the dialog leaves the model untouched, because UpdateModelWithUI runs
            // only after OK.
            if (exportModelDialog.ShowDialog() != DialogResult.OK)
                return;

            // Push the current view to the model and export it to the chosen file.

            try
            {
                string path = exportModelDialog.FileName;

                // Push latest view to our model:
                UpdateModelWithUI();

                ModelBuilder.Data.F750ModelFileData model = currentModel;

                // The user can keep retrying until the file is unlocked; Cancel returns without
                // writing anything.
                while (FileUtils.IsFileLocked(new FileInfo(exportModelDialog.FileName)))
                {
                    if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error exporting model file", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                        return;
                }

                // Save the output file:
                ExportCSV(model, path, Path.GetFileNameWithoutExtension(path));
            }
            catch (Exception ex)
            {
                // Any failure along the way, including in UpdateModelWithUI or ExportCSV, ends in
                // this one generic message.
                MessageBox.Show("Error saving model!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes a UTF-8 CSV with one header row followed by one row per training-set row.
        /// modelName is not used. File.Create replaces any existing file at aPath.
        /// </summary>
        private void ExportCSV(ModelBuilder.Data.F750ModelFileData aModel, string aPath, string modelName)
        {
            FileStream fs = File.Create(aPath);
            StringBuilder sb = new StringBuilder();

            // The header is Specimen, Name, then one column per known-value title, then one per
            // model wavelength, e.g. "Specimen, Name, Protein, 900, 903".
            sb.Append("Specimen, Name");
            int c = aModel.KnownValueColumns.Count;
            for (int i = 0; i < c; i++)
            {
                string title = aModel.KnownValueColumns[i].Title;
                sb.Append(", " + title);
            }
            for (int j = 0; j < aModel.ModelWavelengths.Length; j++)
            {
                sb.Append(", " + aModel.ModelWavelengths[j].ToString());
            }
            sb.Append("\r\n");

            foreach (TrainingSetRow tsr in aModel.TrainingSetRows)
            {
                sb.Append(tsr.SpecimenNumber + ",");

                // An empty name is written as "Untitled"; any other name is written as
                // "#<specimen> - <name>".
                if (tsr.Name.Length == 0)
                {
                    sb.Append("Untitled");
                }
                else
                {
                    sb.Append("#" + tsr.SpecimenNumber + " - " + tsr.Name);
                }

                // For each column, a value is appended from every KnownValueRow whose specimen
                // number matches. With exactly one match the row lines up with the header; with
                // none, the row has no known values.
                for (int i = 0; i < c; i++)
                {
                    for (int j = 0; j < aModel.KnownValueRows.Count; j++)
                    {
                        if (aModel.KnownValueRows[j].SpecimenNumber == tsr.SpecimenNumber)
                        {
                            sb.Append(", " + aModel.KnownValueRows[j].Values[i].ToString());
                        }
                    }
                }
                // Each spectrum value is appended once per matching KnownValueRow, so a specimen
                // with no matching row gets no spectra at all.
                for (int i = 0; i < tsr.Spectra.Length; i++)
                {
                    for (int j = 0; j < aModel.KnownValueRows.Count; j++)
                    {
                        if (aModel.KnownValueRows[j].SpecimenNumber == tsr.SpecimenNumber)
                        {
                            sb.Append(", " + tsr.Spectra[i].ToString());
                        }
                    }
                }
                sb.Append("\r\n");
            }

            // The whole text is built in memory and written in a single call.
            Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());

            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
            fs.Close();
        }

        /// <summary>
        /// Writes the binary model file with BinaryWriter (little-endian): a version byte, the
        /// name, the analytes with their intercepts, a wavelength table with per-analyte
        /// coefficients, and then per-analyte minimum, maximum and weight blocks. modelName must
        /// already be plain text; it is filtered and cut to 20 characters.
        /// </summary>
        private void Export(ModelBuilder.Data.F750ModelFileData aModel, string aPath, string modelName)
        {
            // So everything must be saved by here:
            int[] pcs = new int[aModel.KnownValueColumns.Count];

            try
            {
                // A user choice other than -1 wins; otherwise the first result flagged IsBest is
                // taken, scanning 1 up to the largest PrincipleComponents value.
                for (int analyte = 0; analyte < aModel.KnownValueColumns.Count; analyte++)
                {
                    // Use the user's determination of PCs or the best determination of PCs:
                    if (userSelectedPCs != null && userSelectedPCs[analyte] != -1)
                    {
                        pcs[analyte] = userSelectedPCs[analyte];
                    }
                    else
                    {
                        // Decide on PC:
                        for (int i = 1; i <= results[analyte].Max(x => x.PrincipleComponents); i++)
                        {
                            if (results[analyte][i - 1].IsBest)
                            {
                                pcs[analyte] = i;
                                break;
                            }
                        }
                    }
                }
            }
            catch { }

            FileStream fs = File.Create(aPath);
            BinaryWriter bw = new BinaryWriter(fs);

            // version is fixed at 2, so the version-2 block further down is always written.
            int version = 2;
            bw.Write((byte)version);

            // Save our model name:
            string correctedModelName = "";
            // Characters outside this set are dropped from the name before it is truncated.
            string allowedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789!@#$%^&*()_+-={}|[]\\:\";'<>? ./~` êçãáâéôõó";
            foreach (char c in modelName)
            {
                if (allowedChars.IndexOf(c) > -1)
                {
                    correctedModelName += c;
                }
            }
            // The limit is 20 characters, not bytes; accented characters take 2 UTF-8 bytes each,
            // so the written byte length can exceed 20 while still fitting in the length byte.
            if (correctedModelName.Length > 20)
            {
                correctedModelName = correctedModelName.Substring(0, 20);
            }
            byte[] modelBytes = System.Text.Encoding.UTF8.GetBytes(correctedModelName);
            // Byte counts are stored as a single byte ahead of each string.
            bw.Write((byte)modelBytes.Length);
            bw.Write(modelBytes);

            // And how many analytes we have:
            int numAnalytes = aModel.KnownValueColumns.Count;
            bw.Write((byte)numAnalytes);

            float minWavelength = float.MaxValue;
            float maxWavelength = float.MinValue;

            for (int analyte = 0; analyte < numAnalytes; analyte++)
            {
                string title = aModel.KnownValueColumns[analyte].Title;
                byte[] titleBytes = System.Text.Encoding.UTF8.GetBytes(title);
                bw.Write((byte)titleBytes.Length);
                bw.Write(titleBytes);

                // Without results, 4 zero bytes are written where the float intercept would go, so
                // each analyte record keeps the same size.
                if (results == null)
                    bw.Write((int)0);
                else
                {
                    bw.Write((float)results[analyte][pcs[analyte] - 1].InterceptCoefficient);
                    // The overall wavelength range spans every analyte's selected wavelengths; for
                    // example, analytes using 900–1200 and 1000–1500 give 900–1500.
                    float localMaxWavelength = results[analyte][pcs[analyte] - 1].Wavelengths.Max();
                    float localMinWavelength = results[analyte][pcs[analyte] - 1].Wavelengths.Min();

                    if (localMaxWavelength > maxWavelength)
                        maxWavelength = localMaxWavelength;

                    if (localMinWavelength < minWavelength)
                        minWavelength = localMinWavelength;
                }
            }

            // The range ends are found in ModelWavelengths by exact float equality. If either is
            // missing, as when results is null and min/max keep their starting values, the table
            // is written with length 0.
            int firstIndex = Array.IndexOf(aModel.ModelWavelengths, minWavelength);
            int lastIndex = Array.IndexOf(aModel.ModelWavelengths, maxWavelength);
            int[] wavelengthIndexPairs = new int[0];

            if (firstIndex != -1 && lastIndex != -1)
            {
                // The table holds every ModelWavelengths index from firstIndex to lastIndex,
                // inclusive.
                wavelengthIndexPairs = new int[lastIndex - firstIndex + 1];
                for (int i = 0; i < wavelengthIndexPairs.Length; i++)
                {
                    wavelengthIndexPairs[i] = firstIndex + i;
                }
            }

            // The number of table entries is written as a 4-byte int.
            bw.Write(wavelengthIndexPairs.Length);

            for (int i = 0; i < wavelengthIndexPairs.Length; i++)
            {
                float wavelengthValue = aModel.ModelWavelengths[wavelengthIndexPairs[i]];
                // Each table row is the wavelength followed by one float per analyte.
                bw.Write(wavelengthValue);

                for (int analyte = 0; analyte < numAnalytes; analyte++)
                {
                    // Find the matching wavelength's regression coefficient:
                    int regCoeffIndex = Array.IndexOf(results[analyte][pcs[analyte] - 1].Wavelengths, wavelengthValue);

                    // An analyte that does not use this wavelength gets a 0 coefficient, so every
                    // row has the same width.
                    if (regCoeffIndex > -1)
                    {
                        bw.Write((float)results[analyte][pcs[analyte] - 1].RegressionCoefficients[regCoeffIndex]);
                    }
                    else
                    {
                        bw.Write((float)0);
                    }
                }
            }

            // Version-specific parsing of the file
            if (version == 2)
            {
                // Version 2 - Write the prediction range's minimums and maximums
                for (int analyte = 0; analyte < numAnalytes; analyte++)
                {
                    // The index advances only on wavelengths the analyte uses, so
                    // SpectraPixelMinimums is read in the order those wavelengths appear in the
                    // table; unused wavelengths are written as 0.
                    int currentWavelengthPairIndex = 0;
                    for (int i = 0; i < wavelengthIndexPairs.Length; i++)
                    {
                        float wavelengthValue = aModel.ModelWavelengths[wavelengthIndexPairs[i]];
                        if (Array.IndexOf(results[analyte][pcs[analyte] - 1].Wavelengths, wavelengthValue) > -1)
                        {
                            bw.Write((float)results[analyte][pcs[analyte] - 1].SpectraPixelMinimums[currentWavelengthPairIndex]);
                            currentWavelengthPairIndex++;
                        }
                        else
                        {
                            bw.Write((float)0);
                        }
                    }

                    // The maximums are written with the same walk as the minimums, restarted from
                    // 0 for this block.
                    currentWavelengthPairIndex = 0;
                    for (int i = 0; i < wavelengthIndexPairs.Length; i++)
                    {
                        float wavelengthValue = aModel.ModelWavelengths[wavelengthIndexPairs[i]];
                        if (Array.IndexOf(results[analyte][pcs[analyte] - 1].Wavelengths, wavelengthValue) > -1)
                        {
                            bw.Write((float)results[analyte][pcs[analyte] - 1].SpectraPixelMaximums[currentWavelengthPairIndex]);
                            currentWavelengthPairIndex++;
                        }
                        else
                        {
                            bw.Write((float)0);
                        }
                    }

                    // The weights follow the same pattern. Each analyte thus contributes three
                    // blocks, each with as many floats as there are table entries.
                    currentWavelengthPairIndex = 0;
                    for (int i = 0; i < wavelengthIndexPairs.Length; i++)
                    {
                        float wavelengthValue = aModel.ModelWavelengths[wavelengthIndexPairs[i]];
                        if (Array.IndexOf(results[analyte][pcs[analyte] - 1].Wavelengths, wavelengthValue) > -1)
                        {
                            bw.Write((float)results[analyte][pcs[analyte] - 1].RegressionCoefficientWeights[currentWavelengthPairIndex]);
                            currentWavelengthPairIndex++;
                        }
                        else
                        {
                            bw.Write((float)0);
                        }
                    }
                }
            }

            // The writer is flushed before the stream is closed so that buffered bytes reach the
            // file.
            bw.Flush();
            fs.Flush();
            fs.Close();
        }
    }
}
