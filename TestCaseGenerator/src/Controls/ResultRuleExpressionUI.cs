/*
 * A WinForms user control that shows a TestModel's result rules in a four-column list and lets the
 * user add, edit and delete them. Setting Model fills the list through Resync, which builds one
 * row per rule with AddNewRuleToList. Selecting a row stores that row in currentItem and stores in
 * currentRule the rule looked up by the row's name. Edit, delete and double-click then act on that
 * stored pair and do nothing while currentRule is null. Adding and deleting change the model's
 * rule collection and the list together. Editing opens a modal editor dialog and then rewrites the
 * selected row from the rule.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TestCaseModel;

namespace TestCaseGenerator.Controls
{
    /// <summary>
    /// Lists the model's result rules and edits them in place. Each row maps back to its rule only
    /// through the rule name in its first column.
    /// </summary>
    public class ResultRuleExpressionUI : System.Windows.Forms.UserControl
    {

        // string values
        private const string NEW_RULE = "New rule";

        private System.Windows.Forms.ToolStrip toolStrip2;
        /// <summary>
        /// Each toolbar button only forwards to AddNewRule, EditRule or DeleteRule, so the logic
        /// lives in those methods.
        /// </summary>
        private System.Windows.Forms.ToolStripButton butNewCondition;
        private System.Windows.Forms.ToolStripButton butDelete;
        private System.Windows.Forms.ListView listRules;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colExression;
        private System.Windows.Forms.ColumnHeader colResult;
        private System.Windows.Forms.ToolStripButton butEdit;
        private System.Windows.Forms.ColumnHeader obsoleteTestCase;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set together when a row is selected and cleared together by Resync; deselecting leaves
        /// the previous pair in place.
        /// </summary>
        private ListViewItem currentItem = null;
        private ResultRule currentRule = null;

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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultRuleExpressionUI));
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.butNewCondition = new System.Windows.Forms.ToolStripButton();
            this.butEdit = new System.Windows.Forms.ToolStripButton();
            this.butDelete = new System.Windows.Forms.ToolStripButton();
            this.listRules = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colExression = new System.Windows.Forms.ColumnHeader();
            this.colResult = new System.Windows.Forms.ColumnHeader();
            this.obsoleteTestCase = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butNewCondition,
            this.butEdit,
            this.butDelete});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(356, 25);
            this.toolStrip2.TabIndex = 1;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // butNewCondition
            // 
            this.butNewCondition.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.butNewCondition.Image = ((System.Drawing.Image)(resources.GetObject("butNewCondition.Image")));
            this.butNewCondition.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butNewCondition.Name = "butNewCondition";
            this.butNewCondition.Size = new System.Drawing.Size(53, 22);
            this.butNewCondition.Text = "New &rule";
            this.butNewCondition.Click += new System.EventHandler(this.butNewCondition_Click);
            // 
            // butEdit
            // 
            this.butEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.butEdit.Image = ((System.Drawing.Image)(resources.GetObject("butEdit.Image")));
            this.butEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butEdit.Name = "butEdit";
            this.butEdit.Size = new System.Drawing.Size(50, 22);
            this.butEdit.Text = "Edit rule";
            this.butEdit.Click += new System.EventHandler(this.butEdit_Click);
            // 
            // butDelete
            // 
            this.butDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butDelete.Image = ((System.Drawing.Image)(resources.GetObject("butDelete.Image")));
            this.butDelete.ImageTransparentColor = System.Drawing.Color.Black;
            this.butDelete.Name = "butDelete";
            this.butDelete.Size = new System.Drawing.Size(23, 22);
            this.butDelete.Text = "Bedingung löschen";
            this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
            // 
            // listRules
            // 
            this.listRules.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.listRules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colExression,
            this.colResult,
            this.obsoleteTestCase});
            this.listRules.FullRowSelect = true;
            this.listRules.HideSelection = false;
            this.listRules.Location = new System.Drawing.Point(0, 25);
            this.listRules.MultiSelect = false;
            this.listRules.Name = "listRules";
            this.listRules.Size = new System.Drawing.Size(356, 236);
            this.listRules.SmallImageList = this.imageList1;
            this.listRules.TabIndex = 2;
            this.listRules.UseCompatibleStateImageBehavior = false;
            this.listRules.View = System.Windows.Forms.View.Details;
            this.listRules.SelectedIndexChanged += new System.EventHandler(this.listRules_SelectedIndexChanged);
            this.listRules.DoubleClick += new System.EventHandler(this.listRules_DoubleClick);
            // 
            // colName
            // 
            this.colName.Text = "Condition";
            this.colName.Width = 247;
            // 
            // colExression
            // 
            this.colExression.Text = "Expression:";
            this.colExression.Width = 163;
            // 
            // colResult
            // 
            this.colResult.Text = "Result:";
            this.colResult.Width = 78;
            // 
            // obsoleteTestCase
            // 
            this.obsoleteTestCase.Text = "Obsolet:";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "otheroptions.ico");
            // 
            // ResultRuleExpressionUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listRules);
            this.Controls.Add(this.toolStrip2);
            this.Name = "ResultRuleExpressionUI";
            this.Size = new System.Drawing.Size(356, 261);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Class Members
        /// <summary>
        /// AddNewRule and the selection handler read model.ResultRules with no null check, so Model
        /// has to be set before the user can act on the list.
        /// </summary>
        private TestModel model = null;
        #endregion
        #region Public Accessors
        /// <summary>
        /// A non-null model rebuilds the list; assigning null leaves the old rows shown.
        /// </summary>
        public TestModel Model
        {
            set
            {
                model = value;
                // Resync reads model.ResultRules, so it only runs when there is a model to read.
                if (model != null)
                    Resync();
            }
            get { return model; }
        }
        #endregion
        #region Constructors

        public ResultRuleExpressionUI()
        {
            // The list stays empty after construction until a non-null Model is assigned.
            InitializeComponent();
        }
        #endregion

        #region Private Methods
        private void Resync()
        {
            // The old rows are discarded below, so the selection must not keep pointing at them.
            currentRule = null;
            currentItem = null;

            // Clearing first means assigning Model again rebuilds the rows instead of appending
            // duplicates.
            this.listRules.Items.Clear();

            foreach (ResultRule rule in model.ResultRules)
            {
                AddNewRuleToList(rule);
            }
        }
        private void AddNewRuleToList(ResultRule rule)
        {
            // Subitem order must follow the column order: name, expression, result, obsolete flag.
            ListViewItem item = new ListViewItem(rule.RuleName);
            // Index 0 is the only image that InitializeComponent registers in imageList1.
            item.ImageIndex = 0;
            item.SubItems.Add(rule.RuleExpression);
            item.SubItems.Add(rule.ClearTextResult);
            // The flag is shown as its ToString text, so it reads as True or False in the fourth
            // column.
            item.SubItems.Add(rule.ObsoleteTestCase.ToString());
            this.listRules.Items.Add(item);
        }

        private void AddNewRule()
        {
            ResultRule rule = new ResultRule();
            rule.RuleName = NEW_RULE;
            // Only the default name is checked, so just one unrenamed new rule can exist at a
            // time.
            if (!model.ResultRules.HasResultRule(rule.RuleName))
            {
                // The new row is appended but not selected, so currentRule keeps its old value
                // until the user clicks the new row.
                model.ResultRules.Add(rule);
                AddNewRuleToList(rule);
            }
            else
            {
                MessageBox.Show("A rulw with the name '" + rule.RuleName + "' already exists!");
            }
        }
        private void DeleteRule()
        {
            if (currentRule != null)
            {
                model.ResultRules.Remove(currentRule);
                // Model and list are changed together so rows and rules stay in step.
                listRules.Items.Remove(currentItem);
                // Nothing is selected after the row is gone.
                currentRule = null;
                currentItem = null;
            }
        }
        private void EditRule()
        {
            if (currentRule != null)
            {
                FrmRuleExpressionEditor frm = new FrmRuleExpressionEditor();
                // The dialog gets the rule object itself rather than a copy. Its Resync runs after
                // Rule and Model are set and before the dialog is shown.
                frm.Rule = currentRule;
                frm.Model = model;
                frm.Resync();
                // The editor changes currentRule in place; the row is refreshed however the dialog
                // was closed.
                frm.ShowDialog();
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here.
                frm.Dispose();

                // Clear also removes the first subitem; Text must be set before the Adds so the
                // name lands in the first column again.
                currentItem.SubItems.Clear();
                // Writing the possibly renamed RuleName back into Text keeps the name lookup in
                // listRules_SelectedIndexChanged finding this rule. For example, a rule renamed
                // from "New rule" to "Limit" is found again as "Limit" on the next selection.
                currentItem.Text = currentRule.RuleName;
                currentItem.SubItems.Add(currentRule.RuleExpression);
                currentItem.SubItems.Add(currentRule.ClearTextResult);
                currentItem.SubItems.Add(currentRule.ObsoleteTestCase.ToString());
            }
        }
        #endregion

        #region Event Handlers

        #region Toolbar Buttons
        private void butNewCondition_Click(object sender, System.EventArgs e)
        {
            AddNewRule();
        }

        private void butEdit_Click(object sender, System.EventArgs e)
        {
            EditRule();
        }

        private void butDelete_Click(object sender, System.EventArgs e)
        {
            DeleteRule();
        }
        #endregion

        #region List View
        private void listRules_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listRules.SelectedItems.Count > 0)
            {
                currentItem = listRules.SelectedItems[0];
                // The lookup goes only by the first-column text. For example, clicking the row
                // named "New rule" sets currentRule to whatever GetRuleByName returns for "New
                // rule".
                currentRule = model.ResultRules.GetRuleByName(currentItem.Text);

            }
        }
        private void listRules_DoubleClick(object sender, System.EventArgs e)
        {
            // This runs the same path as the Edit button and works on the pair last stored by the
            // selection handler.
            EditRule();
        }
        #endregion
        #endregion
    }
}
