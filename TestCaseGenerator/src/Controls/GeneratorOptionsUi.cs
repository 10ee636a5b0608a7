/*
 * Keeps a set of WinForms controls and a GeneratorOptions instance in step in both directions.
 * Assigning CurrentOptions subscribes Resync to the instance's PropertyChanged and copies its
 * values into the controls. Each control's change handler writes its value back into the instance
 * and raises OptionsChanged. The two buttons only raise GeneratingRequested or CheckRequested and
 * leave the actual work to the parent. The control starts disabled on load unless options were
 * assigned first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using TestCaseModel;

namespace TestCaseGenerator.Controls
{
	/// <summary>
	/// UI element for the set of options for generating test cases from a model.
	/// </summary>
	public class GeneratorOptionsUi : UserControl
	{
		private Label label1;
		private ComboBox cboGenerator;
		private Label label2;
		private NumericUpDown numDepth;
		private CheckBox chkApplyRules;
		private CheckBox chkNullConds;
		private CheckBox chkExampleData;
		private CheckBox chkMergeResults;
		private Button butGenerate;
		private Button butCheckModel;
		
		/// <summary>
		/// Records whether Resync is subscribed to currentOptions, so the setter can unsubscribe
		/// from the old instance before replacing it.
		/// </summary>
		private bool eventAdded = false;
		private GeneratorOptions currentOptions = null;
		
		private IContainer components = null;
		
		public GeneratorOptionsUi()
		{
			InitializeComponent();
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.cboGenerator = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.numDepth = new System.Windows.Forms.NumericUpDown();
			this.chkApplyRules = new System.Windows.Forms.CheckBox();
			this.chkNullConds = new System.Windows.Forms.CheckBox();
			this.chkExampleData = new System.Windows.Forms.CheckBox();
			this.chkMergeResults = new System.Windows.Forms.CheckBox();
			this.butGenerate = new System.Windows.Forms.Button();
			this.butCheckModel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numDepth)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(57, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Generator:";
			// 
			// cboGenerator
			// 
			this.cboGenerator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboGenerator.FormattingEnabled = true;
			this.cboGenerator.Items.AddRange(new object[] {
				"Microsoft PICT (external engine)",
				"All Combinations (simple engine)"});
			this.cboGenerator.Location = new System.Drawing.Point(79, 4);
			this.cboGenerator.Name = "cboGenerator";
			this.cboGenerator.Size = new System.Drawing.Size(109, 21);
			this.cboGenerator.TabIndex = 1;
			this.cboGenerator.SelectedIndexChanged += new System.EventHandler(this.cboGenerator_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(70, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Comb. depth:";
			// 
			// numDepth
			// 
			this.numDepth.Location = new System.Drawing.Point(79, 31);
			this.numDepth.Name = "numDepth";
			this.numDepth.Size = new System.Drawing.Size(109, 20);
			this.numDepth.TabIndex = 4;
			this.numDepth.ValueChanged += new System.EventHandler(this.numDepth_ValueChanged);
			// 
			// chkApplyRules
			// 
			this.chkApplyRules.AutoSize = true;
			this.chkApplyRules.Location = new System.Drawing.Point(203, 6);
			this.chkApplyRules.Name = "chkApplyRules";
			this.chkApplyRules.Size = new System.Drawing.Size(168, 17);
			this.chkApplyRules.TabIndex = 5;
			this.chkApplyRules.Text = "Apply result rules to test cases";
			this.chkApplyRules.UseVisualStyleBackColor = true;
			this.chkApplyRules.CheckedChanged += new System.EventHandler(this.chkApplyRules_CheckedChanged);
			// 
			// chkNullConds
			// 
			this.chkNullConds.AutoSize = true;
			this.chkNullConds.Location = new System.Drawing.Point(203, 32);
			this.chkNullConds.Name = "chkNullConds";
			this.chkNullConds.Size = new System.Drawing.Size(151, 17);
			this.chkNullConds.TabIndex = 6;
			this.chkNullConds.Text = "Account for null conditions";
			this.chkNullConds.UseVisualStyleBackColor = true;
			this.chkNullConds.CheckedChanged += new System.EventHandler(this.chkNullConds_CheckedChanged);
			// 
			// chkExampleData
			// 
			this.chkExampleData.AutoSize = true;
			this.chkExampleData.Location = new System.Drawing.Point(377, 6);
			this.chkExampleData.Name = "chkExampleData";
			this.chkExampleData.Size = new System.Drawing.Size(158, 17);
			this.chkExampleData.TabIndex = 7;
			this.chkExampleData.Text = "Generate with example data";
			this.chkExampleData.UseVisualStyleBackColor = true;
			this.chkExampleData.CheckedChanged += new System.EventHandler(this.chkExampleData_CheckedChanged);
			// 
			// chkMergeResults
			// 
			this.chkMergeResults.AutoSize = true;
			this.chkMergeResults.Location = new System.Drawing.Point(377, 29);
			this.chkMergeResults.Name = "chkMergeResults";
			this.chkMergeResults.Size = new System.Drawing.Size(160, 17);
			this.chkMergeResults.TabIndex = 8;
			this.chkMergeResults.Text = "Keep manually edited results";
			this.chkMergeResults.UseVisualStyleBackColor = true;
			this.chkMergeResults.CheckedChanged += new System.EventHandler(this.chkMergeResults_CheckedChanged);
			// 
			// butGenerate
			// 
			this.butGenerate.Location = new System.Drawing.Point(79, 57);
			this.butGenerate.Name = "butGenerate";
			this.butGenerate.Size = new System.Drawing.Size(109, 23);
			this.butGenerate.TabIndex = 9;
			this.butGenerate.Text = "&Generate cases";
			this.butGenerate.UseVisualStyleBackColor = true;
			this.butGenerate.Click += new System.EventHandler(this.butGenerate_Click);
			// 
			// butCheckModel
			// 
			this.butCheckModel.Location = new System.Drawing.Point(203, 57);
			this.butCheckModel.Name = "butCheckModel";
			this.butCheckModel.Size = new System.Drawing.Size(109, 23);
			this.butCheckModel.TabIndex = 10;
			this.butCheckModel.Text = "Check Model";
			this.butCheckModel.UseVisualStyleBackColor = true;
			this.butCheckModel.Click += new System.EventHandler(this.butCheckModel_Click);
			// 
			// GeneratorOptionsUi
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.butCheckModel);
			this.Controls.Add(this.butGenerate);
			this.Controls.Add(this.chkMergeResults);
			this.Controls.Add(this.chkExampleData);
			this.Controls.Add(this.chkNullConds);
			this.Controls.Add(this.chkApplyRules);
			this.Controls.Add(this.numDepth);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cboGenerator);
			this.Controls.Add(this.label1);
			this.Name = "GeneratorOptionsUi";
			this.Size = new System.Drawing.Size(537, 95);
			this.Load += new System.EventHandler(this.GeneratorOptionsUi_Load);
			((System.ComponentModel.ISupportInitialize)(this.numDepth)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		private void GeneratorOptionsUi_Load(object sender, EventArgs e)
		{
			// Disable controls when they shouldn't be available for use, that is until options are given.
			this.Enabled = (currentOptions != null);
		}
		
		/// <summary>
		/// Event raised when the Generate button is clicked and we are requesting the parent raise
		/// some sort of generation method.
		/// </summary>
		public event EventHandler GeneratingRequested;
		/// <summary>
		/// Event raised when any of the options have had their state changed by the UI.
		/// </summary>
		public event EventHandler OptionsChanged;
		/// <summary>
		/// Event raised when requesting that model will be checked.
		/// </summary>
		public event EventHandler CheckRequested;
		
		/// <summary>
		/// Gets or sets the test case generator options displayed and controlled by this UI control.
		/// </summary>
		public GeneratorOptions CurrentOptions 
		{
			get { return currentOptions; }
			set
			{
				// The options given before stop resyncing this control.
				if (eventAdded)
				{
					// This has to run before currentOptions is overwritten, or the old instance
					// would keep driving this control. A freshly built delegate still removes the
					// earlier one because delegates compare by target and method.
					currentOptions.PropertyChanged -= new GeneratorOptions.PropertyChangedEventHandler(Resync);
					eventAdded = false;
				}
				currentOptions = value;
				if (currentOptions != null)
				{
					// Attach a property changed event if necessary.
					if (!eventAdded)
					{
						currentOptions.PropertyChanged += new GeneratorOptions.PropertyChangedEventHandler(Resync);
						eventAdded = true;
					}
					// Resync also enables the control, which undoes the disabled state set on
					// load.
					Resync();
				}
			}
		}
		
		/// <summary>
		/// Synchronises the state of the UI with the state of the options instance.
		/// </summary>
		public void Resync()
		{
			Enabled = true;
			// Setting each control raises its change handler, so a resync writes the same values
			// back into the options and raises OptionsChanged once per changed control. The cast
			// needs the enum values to match the combo item order: 0 for the PICT entry and 1 for
			// All Combinations.
			cboGenerator.SelectedIndex = (int)currentOptions.GeneratorType;
			// NumericUpDown throws ArgumentOutOfRangeException for a depth outside its Minimum and
			// Maximum, which are left at their defaults of 0 and 100 here.
			numDepth.Value = currentOptions.CombinationDepth;
			chkApplyRules.Checked = currentOptions.ApplyRules;
			chkNullConds.Checked = currentOptions.ApplyNullConditions;
			chkExampleData.Checked = currentOptions.GenerateWithExampleData;
			chkMergeResults.Checked = currentOptions.TryToMergeWithEditedResults;
		}
		
		/// <summary>
		/// Notifys interested observers that the options have been changed.
		/// </summary>
		private void OptsChanged()
		{
			if (OptionsChanged != null)
			{
				// Listeners receive null instead of an EventArgs instance.
				OptionsChanged(this, null);
			}
		}
		
		private void cboGenerator_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The reverse cast depends on the same index-to-enum ordering as in Resync.
			currentOptions.GeneratorType = (GlobalSettings.TcGenerator)cboGenerator.SelectedIndex;
			OptsChanged();
		}
		
		private void numDepth_ValueChanged(object sender, EventArgs e)
		{
			// Value is a decimal, so it is narrowed to the int the options expect.
			currentOptions.CombinationDepth = (int)numDepth.Value;
			OptsChanged();
		}

		private void chkNullConds_CheckedChanged(object sender, EventArgs e)
		{
			currentOptions.ApplyNullConditions = chkNullConds.Checked;
			OptsChanged();
		}

		private void chkExampleData_CheckedChanged(object sender, EventArgs e)
		{
			currentOptions.GenerateWithExampleData = chkExampleData.Checked;
			OptsChanged();
		}

		private void chkMergeResults_CheckedChanged(object sender, EventArgs e)
		{
			currentOptions.TryToMergeWithEditedResults = chkMergeResults.Checked;
			OptsChanged();
		}
		
		private void butGenerate_Click(object sender, EventArgs e)
		{
			if (GeneratingRequested != null)
			{
				// Only a notification is sent, and subscribers read CurrentOptions themselves.
				GeneratingRequested(this, null);
			}
		}

		private void chkApplyRules_CheckedChanged(object sender, EventArgs e)
		{
			currentOptions.ApplyRules = chkApplyRules.Checked;
			OptsChanged();
		}

		private void butCheckModel_Click(object sender, EventArgs e)
		{
			if (CheckRequested != null)
			{
				CheckRequested(this, null);
			}
		}
	}
}
