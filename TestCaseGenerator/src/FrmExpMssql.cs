/*
 * Shows a modal dialog that collects a SQL Server connection through the ConnectionUI control and
 * a destination table name. On load, the control is bound to a SqlConnectionProperties instance.
 * The OK handler reads that instance's full connection string and the typed table name, then sets
 * DialogResult to OK. Callers read ConnectionString and DestTableName after the dialog closes;
 * both stay empty unless OK ran with a table name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.OleDb;
using Microsoft.Data.ConnectionUI;

namespace TestCaseGenerator
{
    public class FrmExpMssql : System.Windows.Forms.Form
    {
        /// <summary>
        /// The control and the OK handler share this instance: the control edits it, and
        /// ToFullString later reads those edits.
        /// </summary>
        SqlConnectionProperties props = new SqlConnectionProperties();
        string connectionString = "";
        string destTableName = "";
        #region textBox accessors
        public string ConnectionString
        {
            get { return connectionString; }
        }
        public string DestTableName
        {
            get { return destTableName; }
        }
        #endregion
        private Microsoft.Data.ConnectionUI.SqlConnectionUIControl sqlConnectionUIControl1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textDestTableName;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FrmExpMssql()
        {
            //
            // Erforderlich für die Win Form-Designerunterstützung
            //
            InitializeComponent();
        }
        private void FrmExpMssql_Load(object sender, System.EventArgs e)
        {
            // Binding happens in Load, so the control holds the properties object before the user
            // can see or edit it.
            this.sqlConnectionUIControl1.Initialize(props);
        }

        #region Button events

        private void butOK_Click(object sender, System.EventArgs e)
        {
            // check that table name is specified 
            if (textDestTableName.Text != "")
            {
                // Only a non-empty table name reaches this point; a name made of spaces still
                // passes, because the check compares only with the empty string.
                connectionString = props.ToFullString();
                destTableName = textDestTableName.Text;
                // Closes the dialog with OK. The button itself carries no result: Mono closes a
                // modal dialog as soon as a result is set, even when it is reset to None.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // The dialog stays open. The message says a missing table will be created and an
                // existing one deleted.
                MessageBox.Show("Bitte unbedingt einen Namen für die Zieltabelle angeben\nFalls diese nicht existiert, wird sie neu erstellt.\nAchtung! Eine bestehende Tabelle mit diesem Namen wird gelöscht!");
            }
        }

        private void butCancel_Click(object sender, System.EventArgs e)
        {
            // butCancel also carries DialogResult.Cancel and is the form's CancelButton, so Esc
            // ends the dialog the same way and leaves both results empty.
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
            sqlConnectionUIControl1 = new Microsoft.Data.ConnectionUI.SqlConnectionUIControl();
            groupBox1 = new System.Windows.Forms.GroupBox();
            textDestTableName = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            butOK = new System.Windows.Forms.Button();
            butCancel = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // sqlConnectionUIControl1
            // 
            this.sqlConnectionUIControl1.Location = new System.Drawing.Point(13, 13);
            this.sqlConnectionUIControl1.Margin = new System.Windows.Forms.Padding(0);
            this.sqlConnectionUIControl1.MinimumSize = new System.Drawing.Size(350, 360);
            this.sqlConnectionUIControl1.Name = "sqlConnectionUIControl1";
            this.sqlConnectionUIControl1.Size = new System.Drawing.Size(350, 360);
            this.sqlConnectionUIControl1.TabIndex = 0;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(textDestTableName);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new System.Drawing.Point(13, 381);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(350, 56);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Destination Table";
            // 
            // textDestTableName
            // 
            textDestTableName.Location = new System.Drawing.Point(58, 17);
            textDestTableName.Name = "textDestTableName";
            textDestTableName.Size = new System.Drawing.Size(280, 20);
            textDestTableName.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(7, 20);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(37, 13);
            label1.TabIndex = 0;
            label1.Text = "Table:";
            // 
            // butOK
            // 
            butOK.Location = new System.Drawing.Point(210, 444);
            butOK.Name = "butOK";
            butOK.Size = new System.Drawing.Size(75, 23);
            butOK.TabIndex = 2;
            butOK.Text = "&OK";
            butOK.UseVisualStyleBackColor = true;
            butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            butCancel.Location = new System.Drawing.Point(291, 444);
            butCancel.Name = "butCancel";
            butCancel.Size = new System.Drawing.Size(75, 23);
            butCancel.TabIndex = 3;
            butCancel.Text = "&Cancel";
            butCancel.UseVisualStyleBackColor = true;
            butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // FrmExpMssql
            // 
            this.AcceptButton = butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = butCancel;
            this.ClientSize = new System.Drawing.Size(378, 484);
            this.Controls.Add(butCancel);
            this.Controls.Add(butOK);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.sqlConnectionUIControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmExpMssql";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Export Microsoft SQL-Server / SQLCE";
            this.Load += new System.EventHandler(this.FrmExpMssql_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
