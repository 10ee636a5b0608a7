/*
 * Main window that ties one opened TestModel to the options control, the rule list, the case grid
 * and the message list. OpenModel loads a model under a new session id and hands it to each
 * control. The options control then raises generate and check events, which run on the model,
 * write its messages into the list and put its TestCases table into the grid. Menu items save the
 * model back to the file it came from, undo the last generation and export TestCases. Every export
 * runs through Export, so a failure ends as a message box. The generate, check and export handlers
 * expect a model to have been opened first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AppCore;
using TestCaseModel;

namespace TestCaseGenerator
{
    /// <summary>
    /// Main window: opens a model, sets the generator options, generates and checks the test
    /// cases, edits the result rules and exports the cases.
    /// </summary>
    public class FrmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null until the first OpenModel. Save and Undo check for this; the generate, check and
        /// export handlers do not.
        /// </summary>
        private TestModel model = null;
        /// <summary>
        /// The file the model was opened from. Save writes back to it without asking for a name.
        /// </summary>
        private string modelFileName = null;

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuOpen;
        private System.Windows.Forms.ToolStripMenuItem menuSave;
        private System.Windows.Forms.ToolStripMenuItem menuEdit;
        private System.Windows.Forms.ToolStripMenuItem menuUndo;
        private System.Windows.Forms.ToolStripMenuItem menuExport;
        private System.Windows.Forms.ToolStripMenuItem menuExportExcel;
        private System.Windows.Forms.ToolStripMenuItem menuExportXml;
        private System.Windows.Forms.ToolStripMenuItem menuExportHtml;
        private System.Windows.Forms.ToolStripMenuItem menuExportSqlCe;
        private System.Windows.Forms.ToolStripMenuItem menuExportMssql;
        private TestCaseGenerator.Controls.GeneratorOptionsUi generatorOptionsUi1;
        private TestCaseGenerator.Controls.ResultRuleExpressionUI resultRuleExpressionUI1;
        private System.Windows.Forms.DataGridView gridCases;
        private System.Windows.Forms.ListBox listMessages;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FrmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the first command-line argument as a model, if there is one, and ignores any
        /// further arguments. Doing this in Shown, not in the constructor, follows OpenModel's rule
        /// that the options control must already have been shown.
        /// </summary>
        private void FrmMain_Shown(object sender, System.EventArgs e)
        {
            if (AppGlobal.Args != null && AppGlobal.Args.Length > 0)
            {
                OpenModel(AppGlobal.Args[0]);
            }
        }

        /// <summary>
        /// Every open gets a new session id. The options are set only now, because the options
        /// control disables itself when it is first shown; the rule list stays disabled until it
        /// has a model.
        /// </summary>
        private void OpenModel(string fileName)
        {
            // AfterLoad runs before the model reaches any control. The tests use the same order
            // after GetNewInstance.
            model = TestModel.GetNewInstance(Guid.NewGuid().ToString(), fileName);
            model.AfterLoad();
            modelFileName = fileName;
            this.Text = "Test-case generator - " + fileName;
            generatorOptionsUi1.CurrentOptions = model.GeneratorOptions;
            resultRuleExpressionUI1.Model = model;
            resultRuleExpressionUI1.Enabled = true;
            // Mono's grid keeps its horizontal scroll position, which a model without cases has no
            // columns for: back to the first cell before the new cases come.
            if (gridCases.RowCount > 0) gridCases.CurrentCell = gridCases[0, 0];
            // The grid binds to the model's own TestCases table, so edits in the grid change that
            // table. A generation that merges edited results can then keep them.
            gridCases.DataSource = model.TestCases;
            // Messages left over from the previous model are cleared.
            listMessages.Items.Clear();
        }

        /// <summary>
        /// Appends and never clears, so callers clear listMessages first. A null list shows
        /// nothing.
        /// </summary>
        private void ShowMessages(List<string> messages)
        {
            if (messages == null) return;
            foreach (string message in messages)
            {
                listMessages.Items.Add(message);
            }
        }

        /// <summary>
        /// A failing export shows its message, and the program goes on.
        /// </summary>
        private void Export(Action export)
        {
            // Any exception from the export is caught, and only its message is shown.
            try
            {
                export();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// All exports share one save dialog. The filter is set on each call, and the file name is
        /// emptied so an earlier choice is not offered again. Returns null when the user cancels.
        /// </summary>
        private string AskFileName(string filter)
        {
            saveFileDialog1.Filter = filter;
            saveFileDialog1.FileName = "";
            return (saveFileDialog1.ShowDialog() == DialogResult.OK) ? saveFileDialog1.FileName : null;
        }

        private void ExportToFile(TestCaseExporter.ExportType type, string filter)
        {
            string fileName = AskFileName(filter);
            if (fileName == null) return;
            TestCaseExporter exporter = new TestCaseExporter();
            exporter.TypeOfExport = type;
            exporter.FileName = fileName;
            // The delegate runs inside Export's try block, so a failing export ends as a message
            // box.
            Export(delegate { exporter.ExportData(model.TestCases); });
        }

        #region Generator events

        /// <summary>
        /// Generation runs only when GenerationPossible passes, and only then are the run's
        /// Messages shown. LastErrors is shown either way, so the reasons from GenerationPossible
        /// or from a failed run both appear. Rebinding the grid shows whatever table TestCases
        /// holds now: the new one, or the old one after a failed run.
        /// </summary>
        private void generatorOptionsUi1_GeneratingRequested(object sender, System.EventArgs e)
        {
            listMessages.Items.Clear();
            if (model.GenerationPossible())
            {
                model.GenerateTestCases();
                ShowMessages(model.Messages);
            }
            ShowMessages(model.LastErrors);
            gridCases.DataSource = model.TestCases;
        }

        private void generatorOptionsUi1_CheckRequested(object sender, System.EventArgs e)
        {
            listMessages.Items.Clear();
            // Each finding of the check becomes one line in the list.
            ShowMessages(model.CheckModel().GetAsText());
        }
        #endregion

        #region Menu events

        private void menuOpen_Click(object sender, System.EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                OpenModel(openFileDialog1.FileName);
            }
        }

        private void menuSave_Click(object sender, System.EventArgs e)
        {
            if (model != null) model.SaveAsXml(modelFileName);
        }

        private void menuUndo_Click(object sender, System.EventArgs e)
        {
            // Undo returns false when there is no earlier generation. The grid is rebound only
            // when Undo actually restored a table.
            if (model != null && model.Undo())
            {
                gridCases.DataSource = model.TestCases;
            }
        }

        private void menuExportExcel_Click(object sender, System.EventArgs e)
        {
            ExportToFile(TestCaseExporter.ExportType.EXCEL, "Excel text (*.txt)|*.txt");
        }

        private void menuExportXml_Click(object sender, System.EventArgs e)
        {
            ExportToFile(TestCaseExporter.ExportType.XML, "XML (*.xml)|*.xml");
        }

        private void menuExportHtml_Click(object sender, System.EventArgs e)
        {
            string fileName = AskFileName("HTML (*.html)|*.html");
            if (fileName == null) return;
            // HTML goes through the table's own ExportAsHtml, not through TestCaseExporter.
            Export(delegate { model.TestCases.ExportAsHtml(fileName); });
        }

        private void menuExportSqlCe_Click(object sender, System.EventArgs e)
        {
            string fileName = AskFileName("SQL Server CE (*.sdf)|*.sdf");
            if (fileName == null) return;
            TestCaseExporter exporter = new TestCaseExporter();
            exporter.TypeOfExport = TestCaseExporter.ExportType.SQLCE;
            // The chosen file name becomes a quoted Data Source in the connection string.
            exporter.ConnectionString = "Data Source='" + fileName + "'";
            Export(delegate
            {
                // A database is created only when the file does not exist yet. Creation also runs
                // inside Export, so its failure is shown too. The target table takes the name of
                // the TestCases table.
                if (!File.Exists(fileName)) exporter.CreateSqlCeDb(fileName);
                exporter.DestTableName = model.TestCases.TableName;
                exporter.ExportData(model.TestCases);
            });
        }

        private void menuExportMssql_Click(object sender, System.EventArgs e)
        {
            FrmExpMssql frm = new FrmExpMssql();
            // Nothing is exported when the dialog is cancelled. The connection string and the
            // table name come from the dialog.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                TestCaseExporter exporter = new TestCaseExporter();
                exporter.TypeOfExport = TestCaseExporter.ExportType.MSSQL;
                exporter.ConnectionString = frm.ConnectionString;
                exporter.DestTableName = frm.DestTableName;
                Export(delegate { exporter.ExportData(model.TestCases); });
            }
        }
        #endregion

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExportExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExportXml = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExportHtml = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExportSqlCe = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExportMssql = new System.Windows.Forms.ToolStripMenuItem();
            this.generatorOptionsUi1 = new TestCaseGenerator.Controls.GeneratorOptionsUi();
            this.resultRuleExpressionUI1 = new TestCaseGenerator.Controls.ResultRuleExpressionUI();
            this.gridCases = new System.Windows.Forms.DataGridView();
            this.listMessages = new System.Windows.Forms.ListBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCases)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuEdit,
            this.menuExport});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(900, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOpen,
            this.menuSave});
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "&File";
            // 
            // menuOpen
            // 
            this.menuOpen.Name = "menuOpen";
            this.menuOpen.Text = "&Open...";
            this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // menuSave
            // 
            this.menuSave.Name = "menuSave";
            this.menuSave.Text = "&Save";
            this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // menuEdit
            // 
            this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUndo});
            this.menuEdit.Name = "menuEdit";
            this.menuEdit.Text = "&Edit";
            // 
            // menuUndo
            // 
            this.menuUndo.Name = "menuUndo";
            this.menuUndo.Text = "&Undo";
            this.menuUndo.Click += new System.EventHandler(this.menuUndo_Click);
            // 
            // menuExport
            // 
            this.menuExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuExportExcel,
            this.menuExportXml,
            this.menuExportHtml,
            this.menuExportSqlCe,
            this.menuExportMssql});
            this.menuExport.Name = "menuExport";
            this.menuExport.Text = "E&xport";
            // 
            // menuExportExcel
            // 
            this.menuExportExcel.Name = "menuExportExcel";
            this.menuExportExcel.Text = "&Excel...";
            this.menuExportExcel.Click += new System.EventHandler(this.menuExportExcel_Click);
            // 
            // menuExportXml
            // 
            this.menuExportXml.Name = "menuExportXml";
            this.menuExportXml.Text = "&XML...";
            this.menuExportXml.Click += new System.EventHandler(this.menuExportXml_Click);
            // 
            // menuExportHtml
            // 
            this.menuExportHtml.Name = "menuExportHtml";
            this.menuExportHtml.Text = "&HTML...";
            this.menuExportHtml.Click += new System.EventHandler(this.menuExportHtml_Click);
            // 
            // menuExportSqlCe
            // 
            this.menuExportSqlCe.Name = "menuExportSqlCe";
            this.menuExportSqlCe.Text = "SQL Server &CE...";
            this.menuExportSqlCe.Click += new System.EventHandler(this.menuExportSqlCe_Click);
            // 
            // menuExportMssql
            // 
            this.menuExportMssql.Name = "menuExportMssql";
            this.menuExportMssql.Text = "&SQL Server...";
            this.menuExportMssql.Click += new System.EventHandler(this.menuExportMssql_Click);
            // 
            // generatorOptionsUi1
            // 
            this.generatorOptionsUi1.Dock = System.Windows.Forms.DockStyle.Top;
            this.generatorOptionsUi1.Name = "generatorOptionsUi1";
            this.generatorOptionsUi1.Size = new System.Drawing.Size(900, 90);
            this.generatorOptionsUi1.TabIndex = 1;
            this.generatorOptionsUi1.GeneratingRequested += new System.EventHandler(this.generatorOptionsUi1_GeneratingRequested);
            this.generatorOptionsUi1.CheckRequested += new System.EventHandler(this.generatorOptionsUi1_CheckRequested);
            // 
            // resultRuleExpressionUI1
            // 
            this.resultRuleExpressionUI1.Dock = System.Windows.Forms.DockStyle.Right;
            this.resultRuleExpressionUI1.Enabled = false;
            this.resultRuleExpressionUI1.Name = "resultRuleExpressionUI1";
            this.resultRuleExpressionUI1.Size = new System.Drawing.Size(356, 400);
            this.resultRuleExpressionUI1.TabIndex = 2;
            // 
            // gridCases
            // 
            this.gridCases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCases.Name = "gridCases";
            this.gridCases.TabIndex = 3;
            // 
            // listMessages
            // 
            this.listMessages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listMessages.Name = "listMessages";
            this.listMessages.Size = new System.Drawing.Size(900, 95);
            this.listMessages.TabIndex = 4;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Test model (*.xml)|*.xml";
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.gridCases);
            this.Controls.Add(this.resultRuleExpressionUI1);
            this.Controls.Add(this.listMessages);
            this.Controls.Add(this.generatorOptionsUi1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmMain";
            this.Text = "Test-case generator";
            this.Shown += new System.EventHandler(this.FrmMain_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCases)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
