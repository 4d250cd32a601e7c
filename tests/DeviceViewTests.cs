/*
 * Tests for the Device View of MainForm. Each test builds a model whose screen elements are a
 * simulated environment followed by the test's own elements, then compiles the generated plug-in
 * or redraws the preview, and reads back what AssemblyUtils recorded: names, texts, positions,
 * font sizes, alignment, beeps and hidden elements. Program.MainForm and the static results of
 * CompilerUtils and AssemblyUtils are shared, so the tests depend on running one at a time. The UI
 * tests show the form and pump messages with Application.DoEvents, and WithDialog deals with the
 * modal windows that handlers open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ModelBuilder;
using ModelBuilder.Data;
using ModelBuilder.DeviceView;
using ModelBuilder.Utils;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    /// <summary>
    /// The Device View chain as the program runs it: CompileModelCode writes the plug-in source,
    /// CompilerUtils.Compile builds it through cmd.exe and CompileAll.bat, and AssemblyUtils runs
    /// it (through the stand-in cmd.exe beside the program).
    /// </summary>
    public class DeviceViewTests
    {
        /// <summary>
        /// Puts the environment first, so in the element list index 0 is the environment and index
        /// 1 is the first element passed in.
        /// </summary>
        static MainForm NewForm(params ScreenElement[] elements)
        {
            Forms.NewForm();
            // The worked numbers below come from Prediction1 12.34: "D1" shows 12.3, and a macro
            // returning 2 * p1 in F1 shows 24.7.
            SimulatedEnvironment environment = new SimulatedEnvironment();
            environment.Name = "Simulated Device State";
            environment.Prediction1 = "12.34";
            // Clearing first leaves the model with exactly the environment and the elements given.
            Program.MainForm.currentModel.ScreenElements.Clear();
            Program.MainForm.currentModel.ScreenElements.Add(environment);
            Program.MainForm.currentModel.ScreenElements.AddRange(elements);
            // The list and preview are rebuilt from the model as the form's own handlers do,
            // before any compile or redraw reads them.
            Call(Program.MainForm, "RefreshScreenElementsList");
            return Program.MainForm;
        }

        [Fact]
        public void PreviewShowsLabelsWithSimulatedValues()
        {
            StaticTextLabel title = new StaticTextLabel { Name = "A_Title", Text = "Brix", Location = new Point(8, 8) };
            // FontSize Large is recorded by AssemblyUtils as 3. A label left at the default font
            // is recorded as 1.
            ProgramVariableLabel value = new ProgramVariableLabel { Name = "B_Value", Variable = ProgramVariableLabel.ProgramVariableType.Prediction1, Format = "D1", Prefix = "P=", Location = new Point(8, 20), FontSize = FontType.Large };
            // 105 / 5 = 21, and "D2" writes it with two decimals.
            RatioIndexLabel ratio = new RatioIndexLabel { Name = "C_Ratio", Formula = "(A[600] / A[300])", Format = "D2", Location = new Point(390, 100), Alignment = AlignmentType.Right };
            // 12.34 > 10, so the rule fires once and records its 300 ms beep. The rule itself is
            // not listed among the labels.
            ScreenRule beep = new ScreenRule { Name = "D_Rule", Variable = ProgramVariableLabel.ProgramVariableType.Prediction1, Condition = ScreenRule.ScreenRuleConditionType.GreaterThan, Value = "10" };
            ((ScreenRule.BeepAction)beep.ActionDetails).BeepDuration = 300;
            MainForm form = NewForm(title, value, ratio, beep);

            // CompileModelCode returns its success as an object; on failure the assertion shows
            // the compiler's output.
            Assert.True((bool)Call(form, "CompileModelCode"), CompilerUtils.compilerResponse);

            // The preview passes spectra holding their index and FirstWavelength 285, so A[600]
            // is 105 and A[300] is 5.
            Assert.Equal(new[] { "A_Title", "B_Value", "C_Ratio" }, AssemblyUtils.ElementName);
            // Expected texts are formatted with ToString in the current culture, the same way the
            // plug-in's numbers reach the preview.
            Assert.Equal(new[] { "Brix", "P=" + 12.3.ToString("F1"), 21.ToString("F2") }, AssemblyUtils.Text);
            Assert.Equal(new[] { 8, 8, 390 }, AssemblyUtils.Left);
            Assert.Equal(new[] { 8, 20, 100 }, AssemblyUtils.Top);
            Assert.Equal(new[] { 1, 3, 1 }, AssemblyUtils.FontSize);
            Assert.Equal(new[] { false, false, true }, AssemblyUtils.AlignRight);
            Assert.Equal(new[] { 300 }, AssemblyUtils.Beeps);
            Assert.True(File.Exists(CompilerUtils.resultingPE));

            // A wavelength bracket left open is no wavelength: the compile reports it.
            ratio.Formula = "(A[600 / 2)";
            // The same form compiles again after the formula is changed, and this time it fails.
            Assert.False((bool)Call(form, "CompileModelCode"));
        }

        [Fact]
        public void PreviewPlacesLabelsAndReturnsAfterItsBeepRule()
        {
            // The beep lasts 1 ms and the rule comes first, so the rest of the preview is still
            // drawn after it fires.
            ScreenRule beep = new ScreenRule { Name = "A_Rule", Variable = ProgramVariableLabel.ProgramVariableType.Prediction1, Condition = ScreenRule.ScreenRuleConditionType.GreaterThan, Value = "10" };
            ((ScreenRule.BeepAction)beep.ActionDetails).BeepDuration = 1;
            ProgramVariableLabel value = new ProgramVariableLabel { Name = "B_Value", Variable = ProgramVariableLabel.ProgramVariableType.Prediction1, Format = "D1", Location = new Point(40, 20), FontSize = FontType.Large };
            StaticTextLabel unit = new StaticTextLabel { Name = "C_Unit", Text = "Brix", Location = new Point(390, 100), Alignment = AlignmentType.Right };
            MainForm form = NewForm(beep, value, unit);

            // Without a sound card the beep must not hang the preview.
            Call(form, "ReDrawPreview");

            // picPreview is a private field, read by reflection. The preview controls are looked
            // up by element name.
            Control preview = Field<Control>(form, "picPreview");
            Assert.Equal(12.3.ToString("F1"), preview.Controls["B_Value"].Text);
            // Large labels are drawn 15 px left of their position; right-aligned ones end at it.
            Assert.Equal(new Point(25, 20), preview.Controls["B_Value"].Location);
            // With right alignment, the label's right edge is at x 390 whatever its text width.
            Assert.Equal(390, preview.Controls["C_Unit"].Right);
            Assert.Equal(new[] { 1 }, AssemblyUtils.Beeps);
        }

        [Fact]
        public void SavedModelHoldsTheCompiledPlugin()
        {
            MainForm form = NewForm(new StaticTextLabel { Name = "A_Title", Text = "Brix" });
            string path = Path.Combine(Path.GetTempPath(), "dv" + Guid.NewGuid().ToString("N") + ".mod");

            // SaveModel takes the path and returns whether it saved.
            Assert.True((bool)Call(form, "SaveModel", path));

            // Byte 4, then the model data and the plug-in, each after its Int32 length.
            using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
            {
                Assert.Equal(4, r.ReadByte());
                // The model data block is skipped by its length prefix.
                r.ReadBytes(r.ReadInt32());
                byte[] plugin = r.ReadBytes(r.ReadInt32());
                Assert.NotEmpty(plugin);
                // The embedded plug-in must match the bytes at CompilerUtils.resultingPE byte for
                // byte.
                Assert.Equal(File.ReadAllBytes(CompilerUtils.resultingPE), plugin);
            }
            // The model file is written to the temp folder and removed by the test itself.
            File.Delete(path);
        }

        /// <summary>
        /// 12.34 &gt; 5 holds and 12.34 &lt; 5 does not; the expected Hidden arrays follow from
        /// that case by case.
        /// </summary>
        [Theory]
        [InlineData(ScreenRule.ScreenRuleConditionType.GreaterThan, "5", new[] { true })]
        [InlineData(ScreenRule.ScreenRuleConditionType.LessThan, "5", new[] { false })]
        // Prediction1 12.34 below the rule value: the preview leaves the element out.
        [InlineData(ScreenRule.ScreenRuleConditionType.LessThan, "20", new bool[0])]
        public void RuleHidesItsElementWhenItsConditionHolds(ScreenRule.ScreenRuleConditionType condition, string value, bool[] hidden)
        {
            // The rule reads Prediction1 and acts on the element named B_Title.
            ScreenRule rule = new ScreenRule { Name = "A_Rule", Variable = ProgramVariableLabel.ProgramVariableType.Prediction1, Condition = condition, Value = value, Action = ScreenRule.ScreenRuleActionType.HideScreenElement };
            ((ScreenRule.HideScreenElementAction)rule.ActionDetails).ElementToHide = "B_Title";
            MainForm form = NewForm(rule, new StaticTextLabel { Name = "B_Title", Text = "Brix" });

            Assert.True((bool)Call(form, "CompileModelCode"), CompilerUtils.compilerResponse);

            Assert.Equal(hidden, AssemblyUtils.Hidden);
            // A hide rule records no beep.
            Assert.Empty(AssemblyUtils.Beeps);
        }

        [Fact]
        public void SyntaxErrorFailsWithTheCompilerMessage()
        {
            NewForm();
            // The build folder is cleaned before Model.cs is written, so the compile sees only
            // this broken source.
            CompilerUtils.CleanEnvironment();
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Model.cs"), "namespace Plugin { public class Model { int x = } }");

            // Compile is called directly, without CompileModelCode, so the source with a syntax
            // error is exactly what gets built.
            Assert.False(CompilerUtils.Compile());
            Assert.Contains("Model.cs(1,48)", CompilerUtils.compilerResponse);
            // After a failed build, resultingDLL is an empty string.
            Assert.Equal("", CompilerUtils.resultingDLL);
        }

        [Fact]
        public void CustomTransformDoublesEveryTrainingRow()
        {
            MainForm form = NewForm();
            form.currentModel.TrainingSetRows.Clear();
            for (int r = 1; r <= 2; r++)
            {
                // Row r holds r + i / 100. For example, row 2 at i 50 holds 2.5, and the transform
                // should give 5.
                TrainingSetRow row = new TrainingSetRow(form.currentModel) { SpecimenNumber = r };
                row.AbsorbanceSpectra = new float[308];
                for (int i = 0; i < 308; i++) row.AbsorbanceSpectra[i] = r + i / 100f;
                form.currentModel.TrainingSetRows.Add(row);
            }
            string template = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BlankTransformTemplate.cs.txt"));
            // Only the template's copy line is replaced, so the custom transform doubles each
            // value.
            form.currentModel.TransformMacro = template.Replace("result[i] = AbsorbanceSpectra[i];", "result[i] = 2 * AbsorbanceSpectra[i];");

            // The menu handler is called by reflection with a null sender and null event args. It
            // compiles the macro and applies it to every training row.
            Call(form, "mnuTransformCustom_Click", null, null);

            // The transform stays enabled only when its compile succeeded; on failure the compiler
            // output is the assertion message.
            Assert.True(form.currentModel.TransformMacroEnabled, CompilerUtils.compilerResponse);
            foreach (TrainingSetRow row in form.currentModel.TrainingSetRows)
                for (int i = 0; i < 308; i++)
                    Assert.Equal(2 * row.AbsorbanceSpectra[i], row.Spectra[i]);

            // A compile that throws (Prediction1 is no number and a hide rule reads it) turns the
            // transform off.
            ScreenRule rule = new ScreenRule { Name = "A_Rule", Action = ScreenRule.ScreenRuleActionType.HideScreenElement };
            ((ScreenRule.HideScreenElementAction)rule.ActionDetails).ElementToHide = "B_Title";
            // The rule's Variable is left at its default. With Prediction1 set to "abc" below, the
            // compile throws.
            form.currentModel.ScreenElements.Add(rule);
            Call(form, "RefreshScreenElementsList");
            form.currentModel.SimulatedEnvironment.Prediction1 = "abc";
            // The error window that the handler opens is closed by the timer, so the handler can
            // return.
            WithDialog(open => open.Close(), () => Call(form, "mnuTransformCustom_Click", null, null));
            Assert.False(form.currentModel.TransformMacroEnabled);
        }

        [Fact]
        public void RangeTextMapsToModelPixelsAndRejectsMalformedText()
        {
            F750ModelFileData model = new F750ModelFileData();
            // The range row only needs a model to map wavelengths to pixels.
            SpectraRange range = new SpectraRange(new SpectraRangeRow(model, Guid.Empty));

            range.Range = "729nm - 975 nm";
            Assert.Equal(148, range.FirstPixel);
            Assert.Equal(230, range.LastPixel);
            // Reading Range back gives the text rebuilt from the pixels, without the space before
            // the second "nm".
            Assert.Equal("729nm - 975nm", range.Range);

            // A text with a single wavelength throws, and so does the one-nanometre span 729nm to
            // 730nm.
            Assert.Throws<FormatException>(() => range.Range = "729nm");
            Assert.Throws<FormatException>(() => range.Range = "729nm - 730nm");
        }

        /// <summary>
        /// Choosing a macro in the property grid makes it the current one; switching to the tab
        /// and clearing the selection (the grid then holds no object) keep it.
        /// </summary>
        [Fact]
        public void MacroStaysCurrentWhenTheTabOpensAndTheSelectionIsCleared()
        {
            Macro macro = new Macro { Name = "E_Macro", Value = "1" };
            MainForm form = NewForm(macro);
            // The form is shown and messages are pumped, so controls get handles and the grid's
            // selection events reach the form.
            form.Show();
            Application.DoEvents();
            PropertyGrid grid = form.pgScreenElements;
            // Selecting the macro in the grid is what makes it CurrentMacro.
            grid.SelectedObject = macro;
            Assert.Same(macro, form.CurrentMacro);

            Field<TabControl>(form, "tcModel").SelectedTab = Field<TabPage>(form, "tpDeviceView");
            Application.DoEvents();
            // Clearing the grid's selection does not reset CurrentMacro.
            grid.SelectedObject = null;
            Assert.Same(macro, form.CurrentMacro);
            form.Close();
        }

        /// <summary>
        /// The Device View shown with element index chosen in its list and the row of property
        /// label chosen in the property grid; returns the row's edit box (text box and buttons).
        /// </summary>
        static Control EditRow(MainForm form, int index, string label)
        {
            form.Show();
            Application.DoEvents();
            Field<TabControl>(form, "tcModel").SelectedTab = Field<TabPage>(form, "tpDeviceView");
            // Index 0 is the simulated environment that NewForm puts first.
            Field<ToolStripComboBox>(form, "lstScreenElements").SelectedIndex = index;
            Application.DoEvents();
            PropertyGrid grid = form.pgScreenElements;
            // The row is looked up by its label among the items in the same category as the grid's
            // current selection.
            grid.SelectedGridItem = grid.SelectedGridItem.Parent.GridItems[label];
            Application.DoEvents();
            // The grid's inner controls are searched for the one visible child that holds a
            // TextBox; that child is the row's edit box.
            return grid.Controls[0].Controls[0].Controls.Cast<Control>().Single(c => c.Visible && c.Controls.OfType<TextBox>().Any());
        }

        /// <summary>
        /// Runs run while a timer hands each window opened over the main ones to act, once.
        /// </summary>
        static void WithDialog(Action<Form> act, Action run)
        {
            // A Windows Forms timer ticks on the UI thread, so it also ticks inside the message
            // loop of a modal dialog started by run.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, a) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => !(f is MainForm)).ToArray())
                    {
                        // The timer is stopped before acting, so a later tick cannot act a second
                        // time. The forms open at that tick are each acted on.
                        timer.Stop();
                        act(open);
                    }
                };
                timer.Start();
                // run returns once the modal window is closed. If no window opens, the timer is
                // disposed with nothing done.
                run();
            }
        }

        /// <summary>
        /// The button of a macro's Value opens the code editor on the macro's code; OK stores the
        /// edited code on the macro and the preview shows what the code returns.
        /// </summary>
        [Fact]
        public void MacroEditorStoresTheCodeAndThePreviewShowsItsResult()
        {
            Macro macro = new Macro { Name = "B_Macro", Location = new Point(8, 8) };
            MainForm form = NewForm(macro);
            // Execute returns 2 * p1 in F1. With p1 12.34 that is 24.68, shown as 24.7.
            string code = "namespace Plugin { public class %MacroName% { public string Execute(float p1, float p2, int n, string m, float f1, float f2, string g, string f, System.DateTime d, string sl, int s, int l, float a, float sd, int w, float[] A, float[] D1, float[] D2, float[] M) { return (2 * p1).ToString(\"F1\"); } } }";
            // Index 1 is the macro, because the environment is at index 0.
            Control row = EditRow(form, 1, "Value");

            WithDialog(open =>
            {
                ((Dialog)open).fctb.Text = code;
                // The OK button is found by its text on the editor's single panel.
                open.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            }, () => row.Controls.OfType<Button>().Single(b => b.Visible).PerformClick());

            Assert.Equal(code, macro.Value);
            Assert.Equal(24.7.ToString("F1"), Field<Control>(form, "picPreview").Controls["B_Macro"].Text);
            form.Close();
        }

        /// <summary>
        /// Text that is no number typed into Prediction1 with a hide rule present: the preview's
        /// error is reported and the program goes on.
        /// </summary>
        [Fact]
        public void PredictionThatIsNoNumberIsReportedAndTheProgramGoesOn()
        {
            ScreenRule rule = new ScreenRule { Name = "A_Rule", Value = "5", Action = ScreenRule.ScreenRuleActionType.HideScreenElement };
            ((ScreenRule.HideScreenElementAction)rule.ActionDetails).ElementToHide = "B_Title";
            MainForm form = NewForm(rule, new StaticTextLabel { Name = "B_Title", Text = "Brix" });
            // Index 0 selects the simulated environment, whose Prediction1 row is being edited.
            TextBox box = EditRow(form, 0, "Prediction1").Controls.OfType<TextBox>().Single();
            string report = null;
            box.Text = "abc";
            // 0x100 is WM_KEYDOWN. Sending Return through PreProcessMessage commits the typed text
            // the way pressing Enter does.
            Message enter = Message.Create(box.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero);

            WithDialog(open =>
            {
                // The error window keeps its text in a non-public UIAMessage property, read here
                // by reflection before the window is closed.
                report = (string)open.GetType().GetProperty("UIAMessage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(open);
                open.Close();
            }, () => box.PreProcessMessage(ref enter));

            // The typed text is kept in the model even though the preview failed on it.
            Assert.Equal("abc", form.currentModel.SimulatedEnvironment.Prediction1);
            Assert.Contains("Input string was not in a correct format", report);
            // The form is still alive after the error is reported.
            Assert.False(form.IsDisposed);
            form.Close();
        }
    }
}
