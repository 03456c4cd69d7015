namespace Roboocyte2Plus
{
    partial class DlgExportData
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxExportFilePath = new System.Windows.Forms.TextBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.listBoxAvailableColumns = new System.Windows.Forms.ListBox();
            this.labelListBoxAvailableColumns = new System.Windows.Forms.Label();
            this.listBoxSelectedColumns = new System.Windows.Forms.ListBox();
            this.labelSelectedColumns = new System.Windows.Forms.Label();
            this.buttonSelectColumn = new System.Windows.Forms.Button();
            this.buttonDeselectColumns = new System.Windows.Forms.Button();
            this.buttonDeselAll = new System.Windows.Forms.Button();
            this.groupBoxColumnSeparator = new System.Windows.Forms.GroupBox();
            this.textBoxDefinedColumnSeparator = new System.Windows.Forms.TextBox();
            this.radioButtonDefinedColumnSeparator = new System.Windows.Forms.RadioButton();
            this.radioButtonTabColumnSeparator = new System.Windows.Forms.RadioButton();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.groupBoxExportOptions = new System.Windows.Forms.GroupBox();
            this.checkBoxExportVoltage = new System.Windows.Forms.CheckBox();
            this.checkBoxExportTrace = new System.Windows.Forms.CheckBox();
            this.checkBoxExportTable = new System.Windows.Forms.CheckBox();
            this.labelOutputOrder = new System.Windows.Forms.Label();
            this.buttonColumnUp = new System.Windows.Forms.Button();
            this.buttonColumnDown = new System.Windows.Forms.Button();
            this.checkBoxExportResults = new System.Windows.Forms.CheckBox();
            this.groupBoxColumnSeparator.SuspendLayout();
            this.groupBoxExportOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxExportFilePath
            // 
            this.textBoxExportFilePath.Location = new System.Drawing.Point(21, 19);
            this.textBoxExportFilePath.Name = "textBoxExportFilePath";
            this.textBoxExportFilePath.ReadOnly = true;
            this.textBoxExportFilePath.Size = new System.Drawing.Size(412, 20);
            this.textBoxExportFilePath.TabIndex = 0;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(440, 14);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(92, 28);
            this.buttonBrowse.TabIndex = 1;
            this.buttonBrowse.Text = "Browse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(47, 401);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(103, 27);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(417, 401);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(103, 27);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // listBoxAvailableColumns
            // 
            this.listBoxAvailableColumns.FormattingEnabled = true;
            this.listBoxAvailableColumns.Location = new System.Drawing.Point(21, 86);
            this.listBoxAvailableColumns.Name = "listBoxAvailableColumns";
            this.listBoxAvailableColumns.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAvailableColumns.Size = new System.Drawing.Size(156, 160);
            this.listBoxAvailableColumns.TabIndex = 4;
            // 
            // labelListBoxAvailableColumns
            // 
            this.labelListBoxAvailableColumns.AutoSize = true;
            this.labelListBoxAvailableColumns.Location = new System.Drawing.Point(21, 61);
            this.labelListBoxAvailableColumns.Name = "labelListBoxAvailableColumns";
            this.labelListBoxAvailableColumns.Size = new System.Drawing.Size(96, 13);
            this.labelListBoxAvailableColumns.TabIndex = 5;
            this.labelListBoxAvailableColumns.Text = "Available Columns:";
            // 
            // listBoxSelectedColumns
            // 
            this.listBoxSelectedColumns.FormattingEnabled = true;
            this.listBoxSelectedColumns.Location = new System.Drawing.Point(299, 86);
            this.listBoxSelectedColumns.Name = "listBoxSelectedColumns";
            this.listBoxSelectedColumns.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxSelectedColumns.Size = new System.Drawing.Size(159, 160);
            this.listBoxSelectedColumns.TabIndex = 6;
            // 
            // labelSelectedColumns
            // 
            this.labelSelectedColumns.AutoSize = true;
            this.labelSelectedColumns.Location = new System.Drawing.Point(301, 60);
            this.labelSelectedColumns.Name = "labelSelectedColumns";
            this.labelSelectedColumns.Size = new System.Drawing.Size(95, 13);
            this.labelSelectedColumns.TabIndex = 7;
            this.labelSelectedColumns.Text = "Selected Columns:";
            // 
            // buttonSelectColumn
            // 
            this.buttonSelectColumn.Location = new System.Drawing.Point(203, 97);
            this.buttonSelectColumn.Name = "buttonSelectColumn";
            this.buttonSelectColumn.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectColumn.TabIndex = 8;
            this.buttonSelectColumn.Text = "->";
            this.buttonSelectColumn.UseVisualStyleBackColor = true;
            this.buttonSelectColumn.Click += new System.EventHandler(this.buttonSelectColumn_Click);
            // 
            // buttonDeselectColumns
            // 
            this.buttonDeselectColumns.Location = new System.Drawing.Point(203, 136);
            this.buttonDeselectColumns.Name = "buttonDeselectColumns";
            this.buttonDeselectColumns.Size = new System.Drawing.Size(75, 23);
            this.buttonDeselectColumns.TabIndex = 9;
            this.buttonDeselectColumns.Text = "<-";
            this.buttonDeselectColumns.UseVisualStyleBackColor = true;
            this.buttonDeselectColumns.Click += new System.EventHandler(this.buttonDeselectColumns_Click);
            // 
            // buttonDeselAll
            // 
            this.buttonDeselAll.Location = new System.Drawing.Point(183, 207);
            this.buttonDeselAll.Name = "buttonDeselAll";
            this.buttonDeselAll.Size = new System.Drawing.Size(44, 23);
            this.buttonDeselAll.TabIndex = 10;
            this.buttonDeselAll.Text = "<<--";
            this.buttonDeselAll.UseVisualStyleBackColor = true;
            this.buttonDeselAll.Click += new System.EventHandler(this.buttonDeselectAll_Click);
            // 
            // groupBoxColumnSeparator
            // 
            this.groupBoxColumnSeparator.Controls.Add(this.textBoxDefinedColumnSeparator);
            this.groupBoxColumnSeparator.Controls.Add(this.radioButtonDefinedColumnSeparator);
            this.groupBoxColumnSeparator.Controls.Add(this.radioButtonTabColumnSeparator);
            this.groupBoxColumnSeparator.Location = new System.Drawing.Point(273, 19);
            this.groupBoxColumnSeparator.Name = "groupBoxColumnSeparator";
            this.groupBoxColumnSeparator.Size = new System.Drawing.Size(213, 107);
            this.groupBoxColumnSeparator.TabIndex = 12;
            this.groupBoxColumnSeparator.TabStop = false;
            this.groupBoxColumnSeparator.Text = "Column Separator";
            // 
            // textBoxDefinedColumnSeparator
            // 
            this.textBoxDefinedColumnSeparator.Enabled = false;
            this.textBoxDefinedColumnSeparator.Location = new System.Drawing.Point(156, 68);
            this.textBoxDefinedColumnSeparator.MaxLength = 1;
            this.textBoxDefinedColumnSeparator.Name = "textBoxDefinedColumnSeparator";
            this.textBoxDefinedColumnSeparator.Size = new System.Drawing.Size(27, 20);
            this.textBoxDefinedColumnSeparator.TabIndex = 2;
            this.textBoxDefinedColumnSeparator.LostFocus += new System.EventHandler(this.textBoxDefinedColumnSeparator_OnLostFocus);
            // 
            // radioButtonDefinedColumnSeparator
            // 
            this.radioButtonDefinedColumnSeparator.AutoSize = true;
            this.radioButtonDefinedColumnSeparator.Location = new System.Drawing.Point(36, 71);
            this.radioButtonDefinedColumnSeparator.Name = "radioButtonDefinedColumnSeparator";
            this.radioButtonDefinedColumnSeparator.Size = new System.Drawing.Size(114, 17);
            this.radioButtonDefinedColumnSeparator.TabIndex = 1;
            this.radioButtonDefinedColumnSeparator.TabStop = true;
            this.radioButtonDefinedColumnSeparator.Text = "Defined Character:";
            this.radioButtonDefinedColumnSeparator.UseVisualStyleBackColor = true;
            this.radioButtonDefinedColumnSeparator.CheckedChanged += new System.EventHandler(this.radioButtonColumnSeparator_CheckedChanged);
            // 
            // radioButtonTabColumnSeparator
            // 
            this.radioButtonTabColumnSeparator.AutoSize = true;
            this.radioButtonTabColumnSeparator.Checked = true;
            this.radioButtonTabColumnSeparator.Location = new System.Drawing.Point(36, 26);
            this.radioButtonTabColumnSeparator.Name = "radioButtonTabColumnSeparator";
            this.radioButtonTabColumnSeparator.Size = new System.Drawing.Size(90, 17);
            this.radioButtonTabColumnSeparator.TabIndex = 0;
            this.radioButtonTabColumnSeparator.TabStop = true;
            this.radioButtonTabColumnSeparator.Text = "Tab-Delimited";
            this.radioButtonTabColumnSeparator.UseVisualStyleBackColor = true;
            this.radioButtonTabColumnSeparator.CheckedChanged += new System.EventHandler(this.radioButtonColumnSeparator_CheckedChanged);
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Location = new System.Drawing.Point(251, 207);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size(44, 23);
            this.buttonSelectAll.TabIndex = 13;
            this.buttonSelectAll.Text = "-->>";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // groupBoxExportOptions
            // 
            this.groupBoxExportOptions.Controls.Add(this.checkBoxExportResults);
            this.groupBoxExportOptions.Controls.Add(this.checkBoxExportVoltage);
            this.groupBoxExportOptions.Controls.Add(this.checkBoxExportTrace);
            this.groupBoxExportOptions.Controls.Add(this.groupBoxColumnSeparator);
            this.groupBoxExportOptions.Controls.Add(this.checkBoxExportTable);
            this.groupBoxExportOptions.Location = new System.Drawing.Point(21, 252);
            this.groupBoxExportOptions.Name = "groupBoxExportOptions";
            this.groupBoxExportOptions.Size = new System.Drawing.Size(511, 139);
            this.groupBoxExportOptions.TabIndex = 14;
            this.groupBoxExportOptions.TabStop = false;
            this.groupBoxExportOptions.Text = "Export Options";
            // 
            // checkBoxExportVoltage
            // 
            this.checkBoxExportVoltage.AutoSize = true;
            this.checkBoxExportVoltage.Enabled = false;
            this.checkBoxExportVoltage.Location = new System.Drawing.Point(162, 87);
            this.checkBoxExportVoltage.Name = "checkBoxExportVoltage";
            this.checkBoxExportVoltage.Size = new System.Drawing.Size(62, 17);
            this.checkBoxExportVoltage.TabIndex = 2;
            this.checkBoxExportVoltage.Text = "Voltage";
            this.checkBoxExportVoltage.UseVisualStyleBackColor = true;
            // 
            // checkBoxExportTrace
            // 
            this.checkBoxExportTrace.AutoSize = true;
            this.checkBoxExportTrace.Location = new System.Drawing.Point(162, 29);
            this.checkBoxExportTrace.Name = "checkBoxExportTrace";
            this.checkBoxExportTrace.Size = new System.Drawing.Size(54, 17);
            this.checkBoxExportTrace.TabIndex = 1;
            this.checkBoxExportTrace.Text = "Trace";
            this.checkBoxExportTrace.UseVisualStyleBackColor = true;
            this.checkBoxExportTrace.CheckedChanged += new System.EventHandler(this.checkBoxExportTrace_CheckedChanged);
            // 
            // checkBoxExportTable
            // 
            this.checkBoxExportTable.AutoSize = true;
            this.checkBoxExportTable.Checked = true;
            this.checkBoxExportTable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxExportTable.Location = new System.Drawing.Point(26, 29);
            this.checkBoxExportTable.Name = "checkBoxExportTable";
            this.checkBoxExportTable.Size = new System.Drawing.Size(53, 17);
            this.checkBoxExportTable.TabIndex = 0;
            this.checkBoxExportTable.Text = "Table";
            this.checkBoxExportTable.UseVisualStyleBackColor = true;
            this.checkBoxExportTable.CheckedChanged += new System.EventHandler(this.checkBoxExportTable_CheckedChanged);
            // 
            // labelOutputOrder
            // 
            this.labelOutputOrder.AutoSize = true;
            this.labelOutputOrder.Location = new System.Drawing.Point(480, 61);
            this.labelOutputOrder.Name = "labelOutputOrder";
            this.labelOutputOrder.Size = new System.Drawing.Size(36, 13);
            this.labelOutputOrder.TabIndex = 15;
            this.labelOutputOrder.Text = "Order:";
            // 
            // buttonColumnUp
            // 
            this.buttonColumnUp.Location = new System.Drawing.Point(486, 97);
            this.buttonColumnUp.Name = "buttonColumnUp";
            this.buttonColumnUp.Size = new System.Drawing.Size(21, 62);
            this.buttonColumnUp.TabIndex = 16;
            this.buttonColumnUp.Text = "^";
            this.buttonColumnUp.UseVisualStyleBackColor = true;
            this.buttonColumnUp.Click += new System.EventHandler(this.buttonColumnUp_Click);
            // 
            // buttonColumnDown
            // 
            this.buttonColumnDown.Location = new System.Drawing.Point(486, 168);
            this.buttonColumnDown.Name = "buttonColumnDown";
            this.buttonColumnDown.Size = new System.Drawing.Size(21, 62);
            this.buttonColumnDown.TabIndex = 17;
            this.buttonColumnDown.Text = "v";
            this.buttonColumnDown.UseVisualStyleBackColor = true;
            this.buttonColumnDown.Click += new System.EventHandler(this.buttonColumnDown_Click);
            // 
            // checkBoxExportResults
            // 
            this.checkBoxExportResults.AutoSize = true;
            this.checkBoxExportResults.Checked = true;
            this.checkBoxExportResults.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxExportResults.Location = new System.Drawing.Point(26, 87);
            this.checkBoxExportResults.Name = "checkBoxExportResults";
            this.checkBoxExportResults.Size = new System.Drawing.Size(61, 17);
            this.checkBoxExportResults.TabIndex = 13;
            this.checkBoxExportResults.Text = "Results";
            this.checkBoxExportResults.UseVisualStyleBackColor = true;
            // 
            // DlgExportData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(554, 444);
            this.Controls.Add(this.buttonColumnDown);
            this.Controls.Add(this.buttonColumnUp);
            this.Controls.Add(this.labelOutputOrder);
            this.Controls.Add(this.groupBoxExportOptions);
            this.Controls.Add(this.buttonSelectAll);
            this.Controls.Add(this.buttonDeselAll);
            this.Controls.Add(this.buttonDeselectColumns);
            this.Controls.Add(this.buttonSelectColumn);
            this.Controls.Add(this.labelSelectedColumns);
            this.Controls.Add(this.listBoxSelectedColumns);
            this.Controls.Add(this.labelListBoxAvailableColumns);
            this.Controls.Add(this.listBoxAvailableColumns);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxExportFilePath);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgExportData";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Data Table to ...";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgExportData_FormClosing);
            this.groupBoxColumnSeparator.ResumeLayout(false);
            this.groupBoxColumnSeparator.PerformLayout();
            this.groupBoxExportOptions.ResumeLayout(false);
            this.groupBoxExportOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxExportFilePath;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ListBox listBoxAvailableColumns;
        private System.Windows.Forms.Label labelListBoxAvailableColumns;
        private System.Windows.Forms.ListBox listBoxSelectedColumns;
        private System.Windows.Forms.Label labelSelectedColumns;
        private System.Windows.Forms.Button buttonSelectColumn;
        private System.Windows.Forms.Button buttonDeselectColumns;
        private System.Windows.Forms.Button buttonDeselAll;
        private System.Windows.Forms.GroupBox groupBoxColumnSeparator;
        private System.Windows.Forms.TextBox textBoxDefinedColumnSeparator;
        private System.Windows.Forms.RadioButton radioButtonDefinedColumnSeparator;
        private System.Windows.Forms.RadioButton radioButtonTabColumnSeparator;
        private System.Windows.Forms.Button buttonSelectAll;
        private System.Windows.Forms.GroupBox groupBoxExportOptions;
        private System.Windows.Forms.CheckBox checkBoxExportVoltage;
        private System.Windows.Forms.CheckBox checkBoxExportTrace;
        private System.Windows.Forms.CheckBox checkBoxExportTable;
        private System.Windows.Forms.Label labelOutputOrder;
        private System.Windows.Forms.Button buttonColumnUp;
        private System.Windows.Forms.Button buttonColumnDown;
        private System.Windows.Forms.CheckBox checkBoxExportResults;
    }
}
