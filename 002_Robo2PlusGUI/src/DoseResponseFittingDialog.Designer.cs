namespace Robo2PlusGUI
{
    partial class DoseResponseFittingDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.labelFittingType = new System.Windows.Forms.Label();
            this.labelParameter1 = new System.Windows.Forms.Label();
            this.labelParameter2 = new System.Windows.Forms.Label();
            this.labelParameter3 = new System.Windows.Forms.Label();
            this.labelParameter4 = new System.Windows.Forms.Label();
            this.textBoxParameter2 = new System.Windows.Forms.TextBox();
            this.checkBoxHoldParameter1 = new System.Windows.Forms.CheckBox();
            this.checkBoxHoldParameter2 = new System.Windows.Forms.CheckBox();
            this.textBoxParameter3 = new System.Windows.Forms.TextBox();
            this.textBoxParameter1 = new System.Windows.Forms.TextBox();
            this.textBoxParameter4 = new System.Windows.Forms.TextBox();
            this.checkBoxHoldParameter3 = new System.Windows.Forms.CheckBox();
            this.checkBoxHoldParameter4 = new System.Windows.Forms.CheckBox();
            this.buttonFit = new System.Windows.Forms.Button();
            this.checkBoxSave = new System.Windows.Forms.CheckBox();
            this.buttonSelectionDown = new System.Windows.Forms.Button();
            this.buttonSelectionUp = new System.Windows.Forms.Button();
            this.comboBoxDRCurves = new System.Windows.Forms.ComboBox();
            this.buttonShowInitialParameters = new System.Windows.Forms.Button();
            this.buttonExportDRCs = new System.Windows.Forms.Button();
            this.buttonCalcStartParams = new System.Windows.Forms.Button();
            this.checkBoxVaryStartParameters = new System.Windows.Forms.CheckBox();
            this.buttonShowUsedStartParameters = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelFittingType
            // 
            this.labelFittingType.AutoSize = true;
            this.labelFittingType.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFittingType.Location = new System.Drawing.Point(31, 13);
            this.labelFittingType.Name = "labelFittingType";
            this.labelFittingType.Size = new System.Drawing.Size(106, 17);
            this.labelFittingType.TabIndex = 0;
            this.labelFittingType.Text = "Logistic Fit (4P)";
            // 
            // labelParameter1
            // 
            this.labelParameter1.AutoSize = true;
            this.labelParameter1.Location = new System.Drawing.Point(5, 43);
            this.labelParameter1.Name = "labelParameter1";
            this.labelParameter1.Size = new System.Drawing.Size(127, 13);
            this.labelParameter1.TabIndex = 1;
            this.labelParameter1.Text = "Lower Asymptote (y_min):";
            // 
            // labelParameter2
            // 
            this.labelParameter2.AutoSize = true;
            this.labelParameter2.Location = new System.Drawing.Point(5, 92);
            this.labelParameter2.Name = "labelParameter2";
            this.labelParameter2.Size = new System.Drawing.Size(130, 13);
            this.labelParameter2.TabIndex = 2;
            this.labelParameter2.Text = "Upper Asymptote (y_max):";
            // 
            // labelParameter3
            // 
            this.labelParameter3.AutoSize = true;
            this.labelParameter3.Location = new System.Drawing.Point(5, 143);
            this.labelParameter3.Name = "labelParameter3";
            this.labelParameter3.Size = new System.Drawing.Size(63, 13);
            this.labelParameter3.TabIndex = 3;
            this.labelParameter3.Text = "EC50/IC50:";
            // 
            // labelParameter4
            // 
            this.labelParameter4.AutoSize = true;
            this.labelParameter4.Location = new System.Drawing.Point(5, 192);
            this.labelParameter4.Name = "labelParameter4";
            this.labelParameter4.Size = new System.Drawing.Size(92, 13);
            this.labelParameter4.TabIndex = 4;
            this.labelParameter4.Text = "Slope/Steepness:";
            // 
            // textBoxParameter2
            // 
            this.textBoxParameter2.Location = new System.Drawing.Point(5, 112);
            this.textBoxParameter2.Name = "textBoxParameter2";
            this.textBoxParameter2.Size = new System.Drawing.Size(92, 20);
            this.textBoxParameter2.TabIndex = 6;
            this.textBoxParameter2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxParameter2.Leave += new System.EventHandler(this.OnTextBoxParameterLeave);
            // 
            // checkBoxHoldParameter1
            // 
            this.checkBoxHoldParameter1.AutoSize = true;
            this.checkBoxHoldParameter1.Location = new System.Drawing.Point(143, 64);
            this.checkBoxHoldParameter1.Name = "checkBoxHoldParameter1";
            this.checkBoxHoldParameter1.Size = new System.Drawing.Size(48, 17);
            this.checkBoxHoldParameter1.TabIndex = 7;
            this.checkBoxHoldParameter1.Text = "Hold";
            this.checkBoxHoldParameter1.UseVisualStyleBackColor = true;
            this.checkBoxHoldParameter1.Visible = false;
            // 
            // checkBoxHoldParameter2
            // 
            this.checkBoxHoldParameter2.AutoSize = true;
            this.checkBoxHoldParameter2.Location = new System.Drawing.Point(143, 114);
            this.checkBoxHoldParameter2.Name = "checkBoxHoldParameter2";
            this.checkBoxHoldParameter2.Size = new System.Drawing.Size(48, 17);
            this.checkBoxHoldParameter2.TabIndex = 8;
            this.checkBoxHoldParameter2.Text = "Hold";
            this.checkBoxHoldParameter2.UseVisualStyleBackColor = true;
            this.checkBoxHoldParameter2.Visible = false;
            // 
            // textBoxParameter3
            // 
            this.textBoxParameter3.Location = new System.Drawing.Point(5, 162);
            this.textBoxParameter3.Name = "textBoxParameter3";
            this.textBoxParameter3.Size = new System.Drawing.Size(92, 20);
            this.textBoxParameter3.TabIndex = 9;
            this.textBoxParameter3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxParameter3.Leave += new System.EventHandler(this.OnTextBoxParameterLeave);
            // 
            // textBoxParameter1
            // 
            this.textBoxParameter1.Location = new System.Drawing.Point(5, 62);
            this.textBoxParameter1.Name = "textBoxParameter1";
            this.textBoxParameter1.Size = new System.Drawing.Size(92, 20);
            this.textBoxParameter1.TabIndex = 10;
            this.textBoxParameter1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxParameter1.Leave += new System.EventHandler(this.OnTextBoxParameterLeave);
            // 
            // textBoxParameter4
            // 
            this.textBoxParameter4.Location = new System.Drawing.Point(5, 211);
            this.textBoxParameter4.Name = "textBoxParameter4";
            this.textBoxParameter4.Size = new System.Drawing.Size(104, 20);
            this.textBoxParameter4.TabIndex = 11;
            this.textBoxParameter4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxParameter4.Leave += new System.EventHandler(this.OnTextBoxParameterLeave);
            // 
            // checkBoxHoldParameter3
            // 
            this.checkBoxHoldParameter3.AutoSize = true;
            this.checkBoxHoldParameter3.Location = new System.Drawing.Point(143, 164);
            this.checkBoxHoldParameter3.Name = "checkBoxHoldParameter3";
            this.checkBoxHoldParameter3.Size = new System.Drawing.Size(48, 17);
            this.checkBoxHoldParameter3.TabIndex = 12;
            this.checkBoxHoldParameter3.Text = "Hold";
            this.checkBoxHoldParameter3.UseVisualStyleBackColor = true;
            this.checkBoxHoldParameter3.Visible = false;
            // 
            // checkBoxHoldParameter4
            // 
            this.checkBoxHoldParameter4.AutoSize = true;
            this.checkBoxHoldParameter4.Location = new System.Drawing.Point(143, 213);
            this.checkBoxHoldParameter4.Name = "checkBoxHoldParameter4";
            this.checkBoxHoldParameter4.Size = new System.Drawing.Size(48, 17);
            this.checkBoxHoldParameter4.TabIndex = 13;
            this.checkBoxHoldParameter4.Text = "Hold";
            this.checkBoxHoldParameter4.UseVisualStyleBackColor = true;
            this.checkBoxHoldParameter4.Visible = false;
            // 
            // buttonFit
            // 
            this.buttonFit.Location = new System.Drawing.Point(5, 245);
            this.buttonFit.Name = "buttonFit";
            this.buttonFit.Size = new System.Drawing.Size(81, 26);
            this.buttonFit.TabIndex = 14;
            this.buttonFit.Text = "Calculate Fit";
            this.buttonFit.UseVisualStyleBackColor = true;
            this.buttonFit.Click += new System.EventHandler(this.OnButtonFitClick);
            // 
            // checkBoxSave
            // 
            this.checkBoxSave.AutoSize = true;
            this.checkBoxSave.Location = new System.Drawing.Point(161, 315);
            this.checkBoxSave.Name = "checkBoxSave";
            this.checkBoxSave.Size = new System.Drawing.Size(51, 17);
            this.checkBoxSave.TabIndex = 15;
            this.checkBoxSave.Text = "Save";
            this.checkBoxSave.UseVisualStyleBackColor = true;
            this.checkBoxSave.Visible = false;
            // 
            // buttonSelectionDown
            // 
            this.buttonSelectionDown.Location = new System.Drawing.Point(5, 350);
            this.buttonSelectionDown.Name = "buttonSelectionDown";
            this.buttonSelectionDown.Size = new System.Drawing.Size(33, 21);
            this.buttonSelectionDown.TabIndex = 16;
            this.buttonSelectionDown.Text = "<";
            this.buttonSelectionDown.UseVisualStyleBackColor = true;
            this.buttonSelectionDown.Click += new System.EventHandler(this.OnButtonSelectionDownClick);
            // 
            // buttonSelectionUp
            // 
            this.buttonSelectionUp.Location = new System.Drawing.Point(126, 350);
            this.buttonSelectionUp.Name = "buttonSelectionUp";
            this.buttonSelectionUp.Size = new System.Drawing.Size(33, 21);
            this.buttonSelectionUp.TabIndex = 17;
            this.buttonSelectionUp.Text = ">";
            this.buttonSelectionUp.UseVisualStyleBackColor = true;
            this.buttonSelectionUp.Click += new System.EventHandler(this.OnButtonSelectionUpClick);
            // 
            // comboBoxDRCurves
            // 
            this.comboBoxDRCurves.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxDRCurves.CausesValidation = false;
            this.comboBoxDRCurves.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxDRCurves.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDRCurves.FormattingEnabled = true;
            this.comboBoxDRCurves.Location = new System.Drawing.Point(44, 350);
            this.comboBoxDRCurves.Name = "comboBoxDRCurves";
            this.comboBoxDRCurves.Size = new System.Drawing.Size(76, 21);
            this.comboBoxDRCurves.TabIndex = 18;
            this.comboBoxDRCurves.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnComboBoxDRCurvesDrawItem);
            this.comboBoxDRCurves.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxDRCurvesSelectedIndexChanged);
            // 
            // buttonShowInitialParameters
            // 
            this.buttonShowInitialParameters.Location = new System.Drawing.Point(80, 392);
            this.buttonShowInitialParameters.Name = "buttonShowInitialParameters";
            this.buttonShowInitialParameters.Size = new System.Drawing.Size(69, 26);
            this.buttonShowInitialParameters.TabIndex = 19;
            this.buttonShowInitialParameters.Text = "Start Parameters";
            this.buttonShowInitialParameters.UseVisualStyleBackColor = true;
            this.buttonShowInitialParameters.Visible = false;
            this.buttonShowInitialParameters.Click += new System.EventHandler(this.OnButtonShowInitialOrFittedParametersClick);
            // 
            // buttonExportDRCs
            // 
            this.buttonExportDRCs.Location = new System.Drawing.Point(5, 309);
            this.buttonExportDRCs.Name = "buttonExportDRCs";
            this.buttonExportDRCs.Size = new System.Drawing.Size(154, 26);
            this.buttonExportDRCs.TabIndex = 20;
            this.buttonExportDRCs.Text = "Export Data and Fit";
            this.buttonExportDRCs.UseVisualStyleBackColor = true;
            this.buttonExportDRCs.Visible = false;
            // 
            // buttonCalcStartParams
            // 
            this.buttonCalcStartParams.Location = new System.Drawing.Point(5, 277);
            this.buttonCalcStartParams.Name = "buttonCalcStartParams";
            this.buttonCalcStartParams.Size = new System.Drawing.Size(154, 26);
            this.buttonCalcStartParams.TabIndex = 21;
            this.buttonCalcStartParams.Text = "Estimate Start Parameters";
            this.buttonCalcStartParams.UseVisualStyleBackColor = true;
            this.buttonCalcStartParams.Click += new System.EventHandler(this.OnButtonCalcStartParamsClick);
            // 
            // checkBoxVaryStartParameters
            // 
            this.checkBoxVaryStartParameters.AutoSize = true;
            this.checkBoxVaryStartParameters.Location = new System.Drawing.Point(92, 251);
            this.checkBoxVaryStartParameters.Name = "checkBoxVaryStartParameters";
            this.checkBoxVaryStartParameters.Size = new System.Drawing.Size(69, 17);
            this.checkBoxVaryStartParameters.TabIndex = 22;
            this.checkBoxVaryStartParameters.Text = "Vary Par.";
            this.checkBoxVaryStartParameters.UseVisualStyleBackColor = true;
            // 
            // buttonShowUsedStartParameters
            // 
            this.buttonShowUsedStartParameters.Location = new System.Drawing.Point(5, 392);
            this.buttonShowUsedStartParameters.Name = "buttonShowUsedStartParameters";
            this.buttonShowUsedStartParameters.Size = new System.Drawing.Size(127, 23);
            this.buttonShowUsedStartParameters.TabIndex = 23;
            this.buttonShowUsedStartParameters.Text = "Show Start Parameters";
            this.buttonShowUsedStartParameters.UseVisualStyleBackColor = true;
            this.buttonShowUsedStartParameters.Click += new System.EventHandler(this.OnButtonShowUsedStartParametersClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(103, 165);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 13);
            this.label1.TabIndex = 24;
            this.label1.Text = "mM";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(103, 115);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 13);
            this.label2.TabIndex = 25;
            this.label2.Text = "nA";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(103, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 13);
            this.label3.TabIndex = 26;
            this.label3.Text = "nA";
            // 
            // DoseResponseFittingDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonShowUsedStartParameters);
            this.Controls.Add(this.checkBoxVaryStartParameters);
            this.Controls.Add(this.buttonCalcStartParams);
            this.Controls.Add(this.buttonExportDRCs);
            this.Controls.Add(this.buttonShowInitialParameters);
            this.Controls.Add(this.comboBoxDRCurves);
            this.Controls.Add(this.buttonSelectionUp);
            this.Controls.Add(this.buttonSelectionDown);
            this.Controls.Add(this.checkBoxSave);
            this.Controls.Add(this.buttonFit);
            this.Controls.Add(this.checkBoxHoldParameter4);
            this.Controls.Add(this.checkBoxHoldParameter3);
            this.Controls.Add(this.textBoxParameter4);
            this.Controls.Add(this.textBoxParameter1);
            this.Controls.Add(this.textBoxParameter3);
            this.Controls.Add(this.checkBoxHoldParameter2);
            this.Controls.Add(this.checkBoxHoldParameter1);
            this.Controls.Add(this.textBoxParameter2);
            this.Controls.Add(this.labelParameter4);
            this.Controls.Add(this.labelParameter3);
            this.Controls.Add(this.labelParameter2);
            this.Controls.Add(this.labelParameter1);
            this.Controls.Add(this.labelFittingType);
            this.Name = "DoseResponseFittingDialog";
            this.Size = new System.Drawing.Size(168, 421);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelFittingType;
        private System.Windows.Forms.Label labelParameter1;
        private System.Windows.Forms.Label labelParameter2;
        private System.Windows.Forms.Label labelParameter3;
        private System.Windows.Forms.Label labelParameter4;
        private System.Windows.Forms.TextBox textBoxParameter2;
        private System.Windows.Forms.CheckBox checkBoxHoldParameter1;
        private System.Windows.Forms.CheckBox checkBoxHoldParameter2;
        private System.Windows.Forms.TextBox textBoxParameter3;
        private System.Windows.Forms.TextBox textBoxParameter1;
        private System.Windows.Forms.TextBox textBoxParameter4;
        private System.Windows.Forms.CheckBox checkBoxHoldParameter3;
        private System.Windows.Forms.CheckBox checkBoxHoldParameter4;
        private System.Windows.Forms.Button buttonFit;
        private System.Windows.Forms.CheckBox checkBoxSave;
        private System.Windows.Forms.Button buttonSelectionDown;
        private System.Windows.Forms.Button buttonSelectionUp;
        private System.Windows.Forms.ComboBox comboBoxDRCurves;
        private System.Windows.Forms.Button buttonShowInitialParameters;
        private System.Windows.Forms.Button buttonExportDRCs;
        private System.Windows.Forms.Button buttonCalcStartParams;
        private System.Windows.Forms.CheckBox checkBoxVaryStartParameters;
        private System.Windows.Forms.Button buttonShowUsedStartParameters;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
    }
}
