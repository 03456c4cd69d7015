/*
 * A settings dialog that shows the database file, ini file paths and two plate directories as
 * read-only labels. It lets the user pick a user-defined plate folder and choose which of three
 * directories opens by default when loading plates from the file system. The constructor fills the
 * labels from its arguments and the shared ApplicationSettings object, then checks the radio
 * button that matches DefaultDirectoryIndex. The folder picker writes its path into the settings
 * at once. OK maps the checked radio button back to an index from 0 to 2 before closing.
 */
using System.ComponentModel;
using System.Drawing;
using System;
using System.Windows.Forms;
using Robo2DB;

namespace Roboocyte2Plus
{
  public class DlgSetDirectories : Form
  {
    #region Variable Declarations
    
    private IContainer components;

    private Label label2;
    private Label lblDBPathDisplay;
    private Label lblIniFilePathDisplay;
    private Label lblIniFilePath;
    private Button buttonCancel;
    private Button buttonOK;
    private Label lblR2IniFilePathDisplay;
    private Label lblR2IniFilePath;
    private Label label3;
    private PictureBox pictureBoxOpenFolderR2PlusPlates;
    private Label label4;
    private Label labelRoboinjectPlatesDirectory;
    private Label label6;
    private Label labelRoboocyte2PlatesDirectory;
    public Label labelRoboocyte2PlusPlatesDirectory;
    private CheckBox checkBoxUseR2PlusPlatePath;
    private FolderBrowserDialog folderBrowserDialog;
    private GroupBox groupBoxDefaultDirectory;
    private RadioButton rbUserDefinedDirectory;
    private RadioButton rbRobocyte2Directory;
    private RadioButton rbRoboinjectDirectory;

    /// <summary>
    /// The caller's settings object, which the handlers change in place; edits made here are seen
    /// through the caller's own reference.
    /// </summary>
    private ApplicationSettings appSettings;

    #endregion

    #region Initialization

    /// <summary>
    /// Releases the resources used by the form.
    /// Called automatically by .NET.
    /// </summary>
    /// <param name="disposing">True if managed resourse are to be disposed; false otherwise</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Initializes the components on the form.
    /// </summary>
    private void InitializeComponent()
    {
      this.label2 = new System.Windows.Forms.Label();
      this.lblDBPathDisplay = new System.Windows.Forms.Label();
      this.lblIniFilePathDisplay = new System.Windows.Forms.Label();
      this.lblIniFilePath = new System.Windows.Forms.Label();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.lblR2IniFilePathDisplay = new System.Windows.Forms.Label();
      this.lblR2IniFilePath = new System.Windows.Forms.Label();
      this.checkBoxUseR2PlusPlatePath = new System.Windows.Forms.CheckBox();
      this.labelRoboocyte2PlusPlatesDirectory = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.pictureBoxOpenFolderR2PlusPlates = new System.Windows.Forms.PictureBox();
      this.label4 = new System.Windows.Forms.Label();
      this.labelRoboinjectPlatesDirectory = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.labelRoboocyte2PlatesDirectory = new System.Windows.Forms.Label();
      this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
      this.groupBoxDefaultDirectory = new System.Windows.Forms.GroupBox();
      this.rbRoboinjectDirectory = new System.Windows.Forms.RadioButton();
      this.rbRobocyte2Directory = new System.Windows.Forms.RadioButton();
      this.rbUserDefinedDirectory = new System.Windows.Forms.RadioButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOpenFolderR2PlusPlates)).BeginInit();
      this.groupBoxDefaultDirectory.SuspendLayout();
      this.SuspendLayout();
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(8, 22);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(75, 13);
      this.label2.TabIndex = 18;
      this.label2.Text = "Database File:";
      // 
      // lblDBPathDisplay
      // 
      this.lblDBPathDisplay.AutoEllipsis = true;
      this.lblDBPathDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblDBPathDisplay.Location = new System.Drawing.Point(119, 18);
      this.lblDBPathDisplay.Name = "lblDBPathDisplay";
      this.lblDBPathDisplay.Size = new System.Drawing.Size(563, 20);
      this.lblDBPathDisplay.TabIndex = 17;
      this.lblDBPathDisplay.Text = "xx";
      // 
      // lblIniFilePathDisplay
      // 
      this.lblIniFilePathDisplay.AutoEllipsis = true;
      this.lblIniFilePathDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblIniFilePathDisplay.Location = new System.Drawing.Point(119, 77);
      this.lblIniFilePathDisplay.Name = "lblIniFilePathDisplay";
      this.lblIniFilePathDisplay.Size = new System.Drawing.Size(563, 20);
      this.lblIniFilePathDisplay.TabIndex = 20;
      this.lblIniFilePathDisplay.Text = "xx";
      // 
      // lblIniFilePath
      // 
      this.lblIniFilePath.AutoSize = true;
      this.lblIniFilePath.Location = new System.Drawing.Point(8, 81);
      this.lblIniFilePath.Name = "lblIniFilePath";
      this.lblIniFilePath.Size = new System.Drawing.Size(65, 13);
      this.lblIniFilePath.TabIndex = 19;
      this.lblIniFilePath.Text = "Ini File Path:";
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(359, 314);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 22;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(259, 314);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 21;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // lblR2IniFilePathDisplay
      // 
      this.lblR2IniFilePathDisplay.AutoEllipsis = true;
      this.lblR2IniFilePathDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblR2IniFilePathDisplay.Location = new System.Drawing.Point(119, 42);
      this.lblR2IniFilePathDisplay.Name = "lblR2IniFilePathDisplay";
      this.lblR2IniFilePathDisplay.Size = new System.Drawing.Size(563, 20);
      this.lblR2IniFilePathDisplay.TabIndex = 24;
      this.lblR2IniFilePathDisplay.Text = "xx";
      // 
      // lblR2IniFilePath
      // 
      this.lblR2IniFilePath.AutoSize = true;
      this.lblR2IniFilePath.Location = new System.Drawing.Point(8, 46);
      this.lblR2IniFilePath.Name = "lblR2IniFilePath";
      this.lblR2IniFilePath.Size = new System.Drawing.Size(101, 13);
      this.lblR2IniFilePath.TabIndex = 23;
      this.lblR2IniFilePath.Text = "Roboocyte2 Ini File:";
      // 
      // checkBoxUseR2PlusPlatePath
      // 
      this.checkBoxUseR2PlusPlatePath.AutoSize = true;
      this.checkBoxUseR2PlusPlatePath.Location = new System.Drawing.Point(119, 298);
      this.checkBoxUseR2PlusPlatePath.Name = "checkBoxUseR2PlusPlatePath";
      this.checkBoxUseR2PlusPlatePath.Size = new System.Drawing.Size(162, 17);
      this.checkBoxUseR2PlusPlatePath.TabIndex = 25;
      this.checkBoxUseR2PlusPlatePath.Text = "Use Roboocyte2+ plate path";
      this.checkBoxUseR2PlusPlatePath.UseVisualStyleBackColor = true;
      this.checkBoxUseR2PlusPlatePath.Visible = false;
      // 
      // labelRoboocyte2PlusPlatesDirectory
      // 
      this.labelRoboocyte2PlusPlatesDirectory.AutoEllipsis = true;
      this.labelRoboocyte2PlusPlatesDirectory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.labelRoboocyte2PlusPlatesDirectory.Location = new System.Drawing.Point(119, 185);
      this.labelRoboocyte2PlusPlatesDirectory.Name = "labelRoboocyte2PlusPlatesDirectory";
      this.labelRoboocyte2PlusPlatesDirectory.Size = new System.Drawing.Size(535, 20);
      this.labelRoboocyte2PlusPlatesDirectory.TabIndex = 27;
      this.labelRoboocyte2PlusPlatesDirectory.Text = "xx";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(8, 185);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(106, 32);
      this.label3.TabIndex = 26;
      this.label3.Text = "User Defined Plate Path:";
      // 
      // pictureBoxOpenFolderR2PlusPlates
      // 
      this.pictureBoxOpenFolderR2PlusPlates.BackgroundImage = global::Roboocyte2Plus.Properties.Resources.OpenFolder;
      this.pictureBoxOpenFolderR2PlusPlates.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.pictureBoxOpenFolderR2PlusPlates.Location = new System.Drawing.Point(660, 185);
      this.pictureBoxOpenFolderR2PlusPlates.Name = "pictureBoxOpenFolderR2PlusPlates";
      this.pictureBoxOpenFolderR2PlusPlates.Size = new System.Drawing.Size(22, 22);
      this.pictureBoxOpenFolderR2PlusPlates.TabIndex = 28;
      this.pictureBoxOpenFolderR2PlusPlates.TabStop = false;
      this.pictureBoxOpenFolderR2PlusPlates.Click += new System.EventHandler(this.pictureBoxOpenFolderR2PlusPlates_Click);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(8, 127);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(93, 13);
      this.label4.TabIndex = 30;
      this.label4.Text = "Roboinject Plates:";
      // 
      // labelRoboinjectPlatesDirectory
      // 
      this.labelRoboinjectPlatesDirectory.AutoEllipsis = true;
      this.labelRoboinjectPlatesDirectory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.labelRoboinjectPlatesDirectory.Location = new System.Drawing.Point(119, 123);
      this.labelRoboinjectPlatesDirectory.Name = "labelRoboinjectPlatesDirectory";
      this.labelRoboinjectPlatesDirectory.Size = new System.Drawing.Size(563, 20);
      this.labelRoboinjectPlatesDirectory.TabIndex = 29;
      this.labelRoboinjectPlatesDirectory.Text = "xx";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(8, 158);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(100, 13);
      this.label6.TabIndex = 32;
      this.label6.Text = "Roboocyte2 Plates:";
      // 
      // labelRoboocyte2PlatesDirectory
      // 
      this.labelRoboocyte2PlatesDirectory.AutoEllipsis = true;
      this.labelRoboocyte2PlatesDirectory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.labelRoboocyte2PlatesDirectory.Location = new System.Drawing.Point(119, 154);
      this.labelRoboocyte2PlatesDirectory.Name = "labelRoboocyte2PlatesDirectory";
      this.labelRoboocyte2PlatesDirectory.Size = new System.Drawing.Size(563, 20);
      this.labelRoboocyte2PlatesDirectory.TabIndex = 31;
      this.labelRoboocyte2PlatesDirectory.Text = "xx";
      // 
      // folderBrowserDialog
      // 
      this.folderBrowserDialog.Description = "Choose Directory of Plate Files";
      // 
      // groupBoxDefaultDirectory
      // 
      this.groupBoxDefaultDirectory.Controls.Add(this.rbUserDefinedDirectory);
      this.groupBoxDefaultDirectory.Controls.Add(this.rbRobocyte2Directory);
      this.groupBoxDefaultDirectory.Controls.Add(this.rbRoboinjectDirectory);
      this.groupBoxDefaultDirectory.Location = new System.Drawing.Point(119, 221);
      this.groupBoxDefaultDirectory.Name = "groupBoxDefaultDirectory";
      this.groupBoxDefaultDirectory.Size = new System.Drawing.Size(563, 56);
      this.groupBoxDefaultDirectory.TabIndex = 33;
      this.groupBoxDefaultDirectory.TabStop = false;
      this.groupBoxDefaultDirectory.Text = "Default Directory when opening Plates from File System";
      // 
      // rbRoboinjectDirectory
      // 
      this.rbRoboinjectDirectory.AutoSize = true;
      this.rbRoboinjectDirectory.Location = new System.Drawing.Point(15, 25);
      this.rbRoboinjectDirectory.Name = "rbRoboinjectDirectory";
      this.rbRoboinjectDirectory.Size = new System.Drawing.Size(108, 17);
      this.rbRoboinjectDirectory.TabIndex = 0;
      this.rbRoboinjectDirectory.TabStop = true;
      this.rbRoboinjectDirectory.Text = "Roboinject Plates";
      this.rbRoboinjectDirectory.UseVisualStyleBackColor = true;
      // 
      // rbRobocyte2Directory
      // 
      this.rbRobocyte2Directory.AutoSize = true;
      this.rbRobocyte2Directory.Location = new System.Drawing.Point(219, 25);
      this.rbRobocyte2Directory.Name = "rbRobocyte2Directory";
      this.rbRobocyte2Directory.Size = new System.Drawing.Size(115, 17);
      this.rbRobocyte2Directory.TabIndex = 1;
      this.rbRobocyte2Directory.TabStop = true;
      this.rbRobocyte2Directory.Text = "Roboocyte2 Plates";
      this.rbRobocyte2Directory.UseVisualStyleBackColor = true;
      // 
      // rbUserDefinedDirectory
      // 
      this.rbUserDefinedDirectory.AutoSize = true;
      this.rbUserDefinedDirectory.Location = new System.Drawing.Point(413, 25);
      this.rbUserDefinedDirectory.Name = "rbUserDefinedDirectory";
      this.rbUserDefinedDirectory.Size = new System.Drawing.Size(87, 17);
      this.rbUserDefinedDirectory.TabIndex = 2;
      this.rbUserDefinedDirectory.TabStop = true;
      this.rbUserDefinedDirectory.Text = "User Defined";
      this.rbUserDefinedDirectory.UseVisualStyleBackColor = true;
      // 
      // DlgSetDirectories
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(692, 349);
      this.Controls.Add(this.groupBoxDefaultDirectory);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.labelRoboocyte2PlatesDirectory);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.labelRoboinjectPlatesDirectory);
      this.Controls.Add(this.pictureBoxOpenFolderR2PlusPlates);
      this.Controls.Add(this.labelRoboocyte2PlusPlatesDirectory);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.checkBoxUseR2PlusPlatePath);
      this.Controls.Add(this.lblR2IniFilePathDisplay);
      this.Controls.Add(this.lblR2IniFilePath);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.lblIniFilePathDisplay);
      this.Controls.Add(this.lblIniFilePath);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.lblDBPathDisplay);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DlgSetDirectories";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Files and Directories";
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOpenFolderR2PlusPlates)).EndInit();
      this.groupBoxDefaultDirectory.ResumeLayout(false);
      this.groupBoxDefaultDirectory.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Constructor for DlgSetDirectories class that creates a new DlgSetDirectories object that sets and displays the intial parameters
    /// </summary>
    /// <param name="appSettings">Used to get/set the application settings</param>
    /// <param name="iniFilePath">Initial value for the iniFilePath</param>
    /// <param name="R2IniFilePath">Initial value for the Roboocyte2 ini file path</param>
    /// <param name="roboinjectPlatesDirectory">Initial value for the plate directory</param>
    /// <param name="roboocyte2PlatesDirectory">Initial value for the plate directory</param>
    public DlgSetDirectories(ApplicationSettings appSettings, string iniFilePath, string R2IniFilePath, string roboinjectPlatesDirectory, string  roboocyte2PlatesDirectory)
    {
      this.appSettings = appSettings;

      // The controls are created here, so the label and radio button assignments below must come
      // after this call.
      InitializeComponent();

      //Set the intial values for the labels
      lblDBPathDisplay.Text = Robo2DBManager.CurrentDatabase;
      lblIniFilePathDisplay.Text = iniFilePath;
      lblIniFilePathDisplay.Visible = Program.PowerUser;  // Only allow power users change the ini file name
      lblIniFilePath.Visible = Program.PowerUser;  // Only allow power users change the ini file name
      lblR2IniFilePathDisplay.Text = R2IniFilePath;
      labelRoboinjectPlatesDirectory.Text = roboinjectPlatesDirectory;
      labelRoboocyte2PlatesDirectory.Text = roboocyte2PlatesDirectory;
      labelRoboocyte2PlusPlatesDirectory.Text = appSettings.Roboocyte2PlusPlatesDirectory;

      // The index maps as 0 = Roboinject, 1 = Roboocyte2, 2 = user defined, the same mapping
      // buttonOK_Click writes back. An out-of-range value such as 5 or -1 falls to the
      // user-defined choice.
      switch (appSettings.DefaultDirectoryIndex)
      {
        case 0:
          rbRoboinjectDirectory.Checked = true;
          break;
        case 1:
          rbRobocyte2Directory.Checked = true;
          break;
        case 2:
          rbUserDefinedDirectory.Checked = true;
          break;
        default:
          rbUserDefinedDirectory.Checked = true;
          break;
      }
    }
    #endregion

    #region Event Handling

    private void pictureBoxOpenFolderR2PlusPlates_Click(object sender, EventArgs e)
    {
        // The picker starts at the current folder only when one is shown; with an empty label it
        // opens at its own default.
        if (labelRoboocyte2PlusPlatesDirectory.Text != string.Empty) { folderBrowserDialog.SelectedPath = labelRoboocyte2PlusPlatesDirectory.Text; }

        if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
        {
            labelRoboocyte2PlusPlatesDirectory.Text = folderBrowserDialog.SelectedPath;
            // The path is stored as soon as it is picked, so it stays in the settings even if the
            // dialog is then closed with Cancel.
            appSettings.Roboocyte2PlusPlatesDirectory = folderBrowserDialog.SelectedPath;
        }
    }
    /// <summary>
    /// The button's DialogResult is OK, so a modal caller sees OK after Close. If no radio button
    /// is checked, DefaultDirectoryIndex keeps its previous value.
    /// </summary>
    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      if (rbRoboinjectDirectory.Checked)
      {
        appSettings.DefaultDirectoryIndex = 0;
      }
      else if (rbRobocyte2Directory.Checked)
      {
        appSettings.DefaultDirectoryIndex = 1;
      }
      else if (rbUserDefinedDirectory.Checked)
      {
        appSettings.DefaultDirectoryIndex = 2;
      }

      Close();
    }

    #endregion
  }
}
