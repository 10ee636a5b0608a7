/*
 * Dialog that edits one ResultRule in place. The caller sets Rule and Model, then calls Resync,
 * which copies the rule into the controls and fills the result list from the model. OK copies the
 * controls back into that same rule object. Cancel only closes the dialog, and the rule stays
 * untouched because the controls held only copies of its values.
 */
using System;
using System.Windows.Forms;
using TestCaseModel;

namespace TestCaseGenerator
{
    /// <summary>
    /// Edits one result rule: name, expression, result, state and obsolete flag. OK writes them
    /// into the rule, Cancel leaves it as it was.
    /// </summary>
    public class FrmRuleExpressionEditor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Both Rule and Model must be set before Resync, which reads the rule's fields and the
        /// model's TestResults.
        /// </summary>
        private ResultRule rule = null;
        private TestModel model = null;
        public ResultRule Rule
        {
            get { return rule; }
            set { rule = value; }
        }
        public TestModel Model
        {
            get { return model; }
            set { model = value; }
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textName;
        private System.Windows.Forms.TextBox textExpression;
        private System.Windows.Forms.ComboBox cboResult;
        private System.Windows.Forms.CheckBox chkResultState;
        private System.Windows.Forms.CheckBox chkObsolete;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FrmRuleExpressionEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the rule; the results to choose from are the model's.
        /// </summary>
        public void Resync()
        {
            textName.Text = rule.RuleName;
            textExpression.Text = rule.RuleExpression;
            cboResult.Items.Clear();
            // The drop-down lists result ids, and the rule stores the chosen id as ResultName.
            // That is why the selection is set only after the items are filled.
            foreach (ExpectedResult result in model.TestResults)
            {
                cboResult.Items.Add(result.Id);
            }
            cboResult.SelectedItem = rule.ResultName;
            chkResultState.Checked = rule.ResultState;
            chkObsolete.Checked = rule.ObsoleteTestCase;
        }

        #region Button events

        private void butOK_Click(object sender, System.EventArgs e)
        {
            rule.RuleName = textName.Text;
            rule.RuleExpression = textExpression.Text;
            // With nothing selected, the rule gets an empty result name, never null.
            rule.ResultName = (cboResult.SelectedItem != null) ? (string)cboResult.SelectedItem : "";
            rule.ResultState = chkResultState.Checked;
            rule.ObsoleteTestCase = chkObsolete.Checked;
            // The button's DialogResult is OK, so ShowDialog reports OK. By then the rule has
            // already been changed.
            this.Close();
        }

        private void butCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textName = new System.Windows.Forms.TextBox();
            this.textExpression = new System.Windows.Forms.TextBox();
            this.cboResult = new System.Windows.Forms.ComboBox();
            this.chkResultState = new System.Windows.Forms.CheckBox();
            this.chkObsolete = new System.Windows.Forms.CheckBox();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Name:";
            // 
            // textName
            // 
            this.textName.Location = new System.Drawing.Point(90, 12);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(330, 20);
            this.textName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Text = "Expression:";
            // 
            // textExpression
            // 
            this.textExpression.Location = new System.Drawing.Point(90, 38);
            this.textExpression.Name = "textExpression";
            this.textExpression.Size = new System.Drawing.Size(330, 20);
            this.textExpression.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Text = "Result:";
            // 
            // cboResult
            // 
            this.cboResult.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboResult.Location = new System.Drawing.Point(90, 64);
            this.cboResult.Name = "cboResult";
            this.cboResult.Size = new System.Drawing.Size(150, 21);
            this.cboResult.TabIndex = 2;
            // 
            // chkResultState
            // 
            this.chkResultState.AutoSize = true;
            this.chkResultState.Location = new System.Drawing.Point(250, 66);
            this.chkResultState.Name = "chkResultState";
            this.chkResultState.TabIndex = 3;
            this.chkResultState.Text = "Result is true";
            // 
            // chkObsolete
            // 
            this.chkObsolete.AutoSize = true;
            this.chkObsolete.Location = new System.Drawing.Point(90, 92);
            this.chkObsolete.Name = "chkObsolete";
            this.chkObsolete.TabIndex = 4;
            this.chkObsolete.Text = "Obsolete test case (matching cases are dropped)";
            // 
            // butOK
            // 
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.Location = new System.Drawing.Point(264, 122);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 5;
            this.butOK.Text = "&OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(345, 122);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 6;
            this.butCancel.Text = "&Cancel";
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // FrmRuleExpressionEditor
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(432, 157);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.chkObsolete);
            this.Controls.Add(this.chkResultState);
            this.Controls.Add(this.cboResult);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textExpression);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmRuleExpressionEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Result rule";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
