/*
 * Drives the Windows Forms user interface in process. Controls are found by name, buttons are
 * pressed with PerformClick, and results are read back from grids, lists and the model objects.
 * The main-window test sets the program arguments before AppGlobal.Init and calls
 * AppGlobal.Shutdown at the end. The other tests build single forms or controls around a model
 * loaded from Sample, and show them before checking anything that depends on load handling.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AppCore;
using TestCaseGenerator;
using TestCaseModel;
using Xunit;

namespace Tests
{
    public class UiTests
    {
        /// <summary>
        /// Searches all nested controls; Single throws when the name matches none or several, so a
        /// renamed or duplicated control fails the test at once.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static string[] Messages(Form frm)
        {
            return Find<ListBox>(frm, "listMessages").Items.Cast<string>().ToArray();
        }

        [Fact]
        public void MainWindowOpensTheModelGeneratesWithItsOptionsAndChecks()
        {
            // The model file is given as the program argument before Init so the main window opens
            // with that model.
            AppGlobal.Args = new[] { Sample.ModelFile };
            AppGlobal.Init();
            using (FrmMain frm = new FrmMain())
            {
                // The result rule control starts disabled; the end of the test checks that it is
                // enabled once a model has been opened.
                Assert.False(Find<Control>(frm, "resultRuleExpressionUI1").Enabled);
                frm.Show();
                // DoEvents handles the messages pending from showing the window before any button
                // is pressed.
                Application.DoEvents();
                DataGridView grid = Find<DataGridView>(frm, "gridCases");

                Find<Button>(frm, "butGenerate").PerformClick();
                // The grid's new-row placeholder is left out of the count; the default options
                // give 15 rows.
                Assert.Equal(15, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                Assert.Contains("Generation of test cases with a combinatorial depth of 2 completed.", Messages(frm));

                Find<Button>(frm, "butCheckModel").PerformClick();
                Assert.Contains("Result 'Rejected' is never used in the model!", Messages(frm));

                Find<CheckBox>(frm, "chkNullConds").Checked = false;
                Find<CheckBox>(frm, "chkApplyRules").Checked = false;
                // With both options unchecked, the same model yields 24 rows instead of 15.
                Find<Button>(frm, "butGenerate").PerformClick();
                Assert.Equal(24, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));

                // Scrolled to the last column, then File > Open of a model without cases.
                grid.CurrentCell = grid[grid.ColumnCount - 1, 0];
                // OpenModel is not public, so it is reached by reflection; if no such method
                // exists, GetMethod returns null and the call throws.
                typeof(FrmMain).GetMethod("OpenModel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { Sample.ModelFile });
                Application.DoEvents();
                Assert.Equal(0, grid.ColumnCount);
                Assert.True(Find<Control>(frm, "resultRuleExpressionUI1").Enabled);
            }
            AppGlobal.Shutdown();
        }

        /// <summary>
        /// Rule and Model are assigned before Resync, and the fields are typed after it, so the
        /// typed values are what the form holds when the caller presses OK or Cancel.
        /// </summary>
        private static FrmRuleExpressionEditor EditRule(TestModel model, ResultRule rule)
        {
            FrmRuleExpressionEditor frm = new FrmRuleExpressionEditor();
            frm.Rule = rule;
            frm.Model = model;
            frm.Resync();
            frm.Show();
            Find<TextBox>(frm, "textName").Text = "Rejected guests";
            Find<TextBox>(frm, "textExpression").Text = "[Member] = 'Guest'";
            Find<ComboBox>(frm, "cboResult").SelectedItem = "Rejected";
            Find<CheckBox>(frm, "chkResultState").Checked = false;
            return frm;
        }

        [Fact]
        public void RuleEditorChangesTheRuleOnOkOnly()
        {
            TestModel model = Sample.Load(true, true);
            ResultRule rule = model.ResultRules.GetRuleByName("Adult guests");

            Find<Button>(EditRule(model, rule), "butCancel").PerformClick();
            Assert.Equal("[Member] = 'Guest' AND [Age] = 'Adult'", rule.RuleExpression);
            Assert.Equal("FullPrice->True", rule.ClearTextResult);

            // OK writes back the name, expression and result; the result text pairs the chosen
            // result with the unchecked state, giving Rejected->False.
            Find<Button>(EditRule(model, rule), "butOK").PerformClick();
            Assert.Equal("Rejected guests", rule.RuleName);
            Assert.Equal("[Member] = 'Guest'", rule.RuleExpression);
            Assert.Equal("Rejected->False", rule.ClearTextResult);
        }

        [Fact]
        public void RuleListAddsAndDeletesRules()
        {
            TestModel model = Sample.Load(true, true);
            using (Form frm = new Form())
            {
                TestCaseGenerator.Controls.ResultRuleExpressionUI rules = new TestCaseGenerator.Controls.ResultRuleExpressionUI();
                frm.Controls.Add(rules);
                rules.Model = model;
                frm.Show();
                ToolStripItemCollection buttons = Find<ToolStrip>(rules, "toolStrip2").Items;
                ListView list = Find<ListView>(rules, "listRules");

                // The sample holds three rules, so the new one lands at index 3.
                buttons["butNewCondition"].PerformClick();
                Assert.Equal(4, model.ResultRules.Count);
                Assert.Equal("New rule", list.Items[3].Text);

                // Index 1 is the rule named Adult guests; after deletion the remaining rules keep
                // their order with the new rule last.
                list.Items[1].Selected = true;
                buttons["butDelete"].PerformClick();
                Assert.Null(model.ResultRules.GetRuleByName("Adult guests"));
                Assert.Equal(new[] { "Seniors and gold cards", "No credit for children", "New rule" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));

                // The deleted rule is no longer the one to edit: an editor that opens is closed and counted.
                int editors = 0;
                // An editor shown with ShowDialog runs its own message loop, which raises
                // Application.Idle; this handler closes any editor there, so PerformClick returns
                // and each opened editor is counted.
                EventHandler closeEditors = (s, e) =>
                {
                    foreach (Form editor in Application.OpenForms.OfType<FrmRuleExpressionEditor>().ToList()) { editors++; editor.Close(); }
                };
                Application.Idle += closeEditors;
                buttons["butEdit"].PerformClick();
                // Removing the handler keeps this static event from acting during other tests.
                Application.Idle -= closeEditors;
                Assert.Equal(0, editors);
            }
        }

        [Fact]
        public void OptionsControlFollowsTheOptionsLastGiven()
        {
            using (Form frm = new Form())
            {
                TestCaseGenerator.Controls.GeneratorOptionsUi ui = new TestCaseGenerator.Controls.GeneratorOptionsUi();
                frm.Controls.Add(ui);
                ui.CurrentOptions = new GeneratorOptions();
                frm.Show();
                Application.DoEvents();
                Assert.True(ui.Enabled);

                GeneratorOptions second = new GeneratorOptions();
                ui.CurrentOptions = second;
                // The change comes after the assignment, so the checkbox can only follow it if the
                // control watches the options object it was given last.
                second.ApplyRules = false;
                Assert.False(Find<CheckBox>(ui, "chkApplyRules").Checked);
            }
        }

        [Fact]
        public void SqlServerDialogGivesTheConnectionAndTable()
        {
            using (FrmExpMssql frm = new FrmExpMssql())
            {
                frm.Show();
                Find<TextBox>(frm, "textServer").Text = "127.0.0.1,1433";
                Find<TextBox>(frm, "textUser").Text = "tester";
                Find<TextBox>(frm, "textPassword").Text = "secret";
                Find<TextBox>(frm, "textDatabase").Text = "Cases";
                Find<TextBox>(frm, "textDestTableName").Text = "Export1";
                Find<Button>(frm, "butOK").PerformClick();

                // Parsing the connection string checks each setting without depending on key order
                // or spelling.
                SqlConnectionStringBuilder connection = new SqlConnectionStringBuilder(frm.ConnectionString);
                Assert.Equal("127.0.0.1,1433", connection.DataSource);
                Assert.Equal("Cases", connection.InitialCatalog);
                Assert.Equal("tester", connection.UserID);
                Assert.Equal("secret", connection.Password);
                // A user and password were given, so integrated security must be off.
                Assert.False(connection.IntegratedSecurity);
                Assert.Equal("Export1", frm.DestTableName);
            }
        }
    }
}
