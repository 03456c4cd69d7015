namespace Roboocyte2Plus {
    using LidorSystems.IntegralUI;
    using LidorSystems.IntegralUI.Lists;
    using System.Windows.Forms;
    using System;
    partial class MainForm {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileOpenPlate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFileRecentFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFileOpenPlateFromFileSystem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileClosePlate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSettingsDirectories = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuSelectDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonOpenPlate = new System.Windows.Forms.ToolStripButton();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.splitContainerTreeList = new System.Windows.Forms.SplitContainer();
            this.tvPlate = new System.Windows.Forms.TreeView();
            this.tabControlListViews = new System.Windows.Forms.TabControl();
            this.tabPageResults = new System.Windows.Forms.TabPage();
            this.tlvResults = new LidorSystems.IntegralUI.Lists.TreeListView();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.tlvSettings = new LidorSystems.IntegralUI.Lists.TreeListView();
            this.tabPageInfo = new System.Windows.Forms.TabPage();
            this.tlvInfo = new LidorSystems.IntegralUI.Lists.TreeListView();
            this.tabPageLiquids = new System.Windows.Forms.TabPage();
            this.tlvLiquids = new LidorSystems.IntegralUI.Lists.TreeListView();
            this.tabPageInjectionInfos = new System.Windows.Forms.TabPage();
            this.tlvInjectionInfos = new LidorSystems.IntegralUI.Lists.TreeListView();
            this.panelListTabs = new System.Windows.Forms.Panel();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSelectAll = new System.Windows.Forms.ToolStripButton();
            this.panelPlots = new System.Windows.Forms.Panel();
            this.splitContainerPlots = new System.Windows.Forms.SplitContainer();
            this.panelVoltagePlot = new System.Windows.Forms.Panel();
            this.panelCurrentPlot = new System.Windows.Forms.Panel();
            this.panelRawDataPlotControls = new System.Windows.Forms.Panel();
            this.buttonShowHideCorrectionROIs = new System.Windows.Forms.Button();
            this.buttonRetrieveCursors = new System.Windows.Forms.Button();
            this.buttonZoomToFit = new System.Windows.Forms.Button();
            this.buttonSetROICursors = new System.Windows.Forms.Button();
            this.panelControl = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxTimeUnit = new System.Windows.Forms.ComboBox();
            this.checkBoxDriftCorrection = new System.Windows.Forms.CheckBox();
            this.checkBoxBaselineSubtraction = new System.Windows.Forms.CheckBox();
            this.checkBoxLeakSubtraction = new System.Windows.Forms.CheckBox();
            this.roboocyte2DataSet = new Robo2DB.Roboocyte2DataSet();
            this.platesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.platesTableAdapter = new Robo2DB.Roboocyte2DataSetTableAdapters.PlatesTableAdapter();
            this.tableAdapterManager = new Robo2DB.Roboocyte2DataSetTableAdapters.TableAdapterManager();
            this.analysisROIsTableAdapter = new Robo2DB.Roboocyte2DataSetTableAdapters.AnalysisROIsTableAdapter();
            this.appliedCompoundsTableAdapter = new Robo2DB.Roboocyte2DataSetTableAdapters.AppliedCompoundsTableAdapter();
            this.rOIsTableAdapter = new Robo2DB.Roboocyte2DataSetTableAdapters.CorrectionROIsTableAdapter();
            this.plateRecordingsTableAdapter = new Robo2DB.Roboocyte2DataSetTableAdapters.PlateRecordingsTableAdapter();
            this.rOICompoundsTableAdapter = new Robo2DB.Roboocyte2DataSetTableAdapters.ROICompoundsTableAdapter();
            this.versionHistoryTableAdapter = new Robo2DB.Roboocyte2DataSetTableAdapters.VersionHistoryTableAdapter();
            this.plateRecordingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.openPlateFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.rOIsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.additionalROIsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolTipPlotControl = new System.Windows.Forms.ToolTip(this.components);
            this.appliedCompoundsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.versionHistoryBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.rOICompoundsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.openDatabaseDialog = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTreeList)).BeginInit();
            this.splitContainerTreeList.Panel1.SuspendLayout();
            this.splitContainerTreeList.Panel2.SuspendLayout();
            this.splitContainerTreeList.SuspendLayout();
            this.tabControlListViews.SuspendLayout();
            this.tabPageResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlvResults)).BeginInit();
            this.tabPageSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlvSettings)).BeginInit();
            this.tabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlvInfo)).BeginInit();
            this.tabPageLiquids.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlvLiquids)).BeginInit();
            this.tabPageInjectionInfos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlvInjectionInfos)).BeginInit();
            this.panelListTabs.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.panelPlots.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPlots)).BeginInit();
            this.splitContainerPlots.Panel1.SuspendLayout();
            this.splitContainerPlots.SuspendLayout();
            this.panelRawDataPlotControls.SuspendLayout();
            this.panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.roboocyte2DataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.platesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.plateRecordingsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rOIsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.additionalROIsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.appliedCompoundsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.versionHistoryBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rOICompoundsBindingSource)).BeginInit();
            this.SuspendLayout();
            // menuStrip1
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuSettings,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(955, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // menuFile
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileOpenPlate,
            this.toolStripMenuItem1,
            this.menuFileRecentFile,
            this.toolStripMenuItem3,
            this.menuFileOpenPlateFromFileSystem,
            this.menuFileClosePlate,
            this.toolStripMenuItem2,
            this.exportToolStripMenuItem,
            this.toolStripMenuItem5,
            this.menuFileExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Size = new System.Drawing.Size(37, 20);
            this.menuFile.Text = "File";
            // menuFileOpenPlate
            this.menuFileOpenPlate.Name = "menuFileOpenPlate";
            this.menuFileOpenPlate.Size = new System.Drawing.Size(223, 22);
            this.menuFileOpenPlate.Text = "Open Plate";
            this.menuFileOpenPlate.Click += new System.EventHandler(this.OnMenuFileOpenPlateClick);
            // toolStripMenuItem1
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(220, 6);
            // menuFileRecentFile
            this.menuFileRecentFile.Name = "menuFileRecentFile";
            this.menuFileRecentFile.Size = new System.Drawing.Size(223, 22);
            this.menuFileRecentFile.Text = "Recent Plate Files";
            // toolStripMenuItem3
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(220, 6);
            // menuFileOpenPlateFromFileSystem
            this.menuFileOpenPlateFromFileSystem.Name = "menuFileOpenPlateFromFileSystem";
            this.menuFileOpenPlateFromFileSystem.Size = new System.Drawing.Size(223, 22);
            this.menuFileOpenPlateFromFileSystem.Text = "Open Plate from File System";
            this.menuFileOpenPlateFromFileSystem.Click += new System.EventHandler(this.OnMenuFileOpenPlateFromFileSystemClick);
            // menuFileClosePlate
            this.menuFileClosePlate.Enabled = false;
            this.menuFileClosePlate.Name = "menuFileClosePlate";
            this.menuFileClosePlate.Size = new System.Drawing.Size(223, 22);
            this.menuFileClosePlate.Text = "Close Plate";
            this.menuFileClosePlate.Click += new System.EventHandler(this.OnMenuFileClosePlateClick);
            // toolStripMenuItem2
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(220, 6);
            // exportToolStripMenuItem
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.exportToolStripMenuItem.Text = "Export...";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // toolStripMenuItem5
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(220, 6);
            // menuFileExit
            this.menuFileExit.Name = "menuFileExit";
            this.menuFileExit.Size = new System.Drawing.Size(223, 22);
            this.menuFileExit.Text = "Exit";
            this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
            // menuSettings
            this.menuSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSettingsDirectories,
            this.toolStripMenuItem4,
            this.menuSelectDatabase});
            this.menuSettings.Name = "menuSettings";
            this.menuSettings.Size = new System.Drawing.Size(61, 20);
            this.menuSettings.Text = "Settings";
            // menuSettingsDirectories
            this.menuSettingsDirectories.Name = "menuSettingsDirectories";
            this.menuSettingsDirectories.Size = new System.Drawing.Size(168, 22);
            this.menuSettingsDirectories.Text = "Directories...";
            this.menuSettingsDirectories.Click += new System.EventHandler(this.menuSettingsDirectories_Click);
            // toolStripMenuItem4
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(165, 6);
            // menuSelectDatabase
            this.menuSelectDatabase.Name = "menuSelectDatabase";
            this.menuSelectDatabase.Size = new System.Drawing.Size(168, 22);
            this.menuSelectDatabase.Text = "Select Database....";
            this.menuSelectDatabase.Click += new System.EventHandler(this.menuSelectDatabase_Click);
            // helpToolStripMenuItem
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelpAbout});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // menuHelpAbout
            this.menuHelpAbout.Name = "menuHelpAbout";
            this.menuHelpAbout.Size = new System.Drawing.Size(107, 22);
            this.menuHelpAbout.Text = "About";
            this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
            // toolStrip1
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonOpenPlate});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(955, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // toolStripButtonOpenPlate
            this.toolStripButtonOpenPlate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOpenPlate.Image = global::Roboocyte2Plus.Properties.Resources.FileOpen;
            this.toolStripButtonOpenPlate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonOpenPlate.Name = "toolStripButtonOpenPlate";
            this.toolStripButtonOpenPlate.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonOpenPlate.Text = "Open Plate";
            this.toolStripButtonOpenPlate.Click += new System.EventHandler(this.toolStripButtonOpenPlate_Click);
            // splitContainerMain
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 49);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // splitContainerMain.Panel1
            this.splitContainerMain.Panel1.Controls.Add(this.splitContainerTreeList);
            // splitContainerMain.Panel2
            this.splitContainerMain.Panel2.AutoScroll = true;
            this.splitContainerMain.Panel2.Controls.Add(this.panelPlots);
            this.splitContainerMain.Panel2.Controls.Add(this.panelControl);
            this.splitContainerMain.Size = new System.Drawing.Size(955, 602);
            this.splitContainerMain.SplitterDistance = 275;
            this.splitContainerMain.TabIndex = 2;
            // splitContainerTreeList
            this.splitContainerTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTreeList.Location = new System.Drawing.Point(0, 0);
            this.splitContainerTreeList.Name = "splitContainerTreeList";
            // splitContainerTreeList.Panel1
            this.splitContainerTreeList.Panel1.Controls.Add(this.tvPlate);
            // splitContainerTreeList.Panel2
            this.splitContainerTreeList.Panel2.Controls.Add(this.tabControlListViews);
            this.splitContainerTreeList.Panel2.Controls.Add(this.panelListTabs);
            this.splitContainerTreeList.Size = new System.Drawing.Size(955, 275);
            this.splitContainerTreeList.SplitterDistance = 301;
            this.splitContainerTreeList.TabIndex = 0;
            // tvPlate
            this.tvPlate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvPlate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvPlate.HideSelection = false;
            this.tvPlate.Location = new System.Drawing.Point(0, 0);
            this.tvPlate.Name = "tvPlate";
            this.tvPlate.Size = new System.Drawing.Size(301, 275);
            this.tvPlate.TabIndex = 0;
            this.tvPlate.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OntvPlateAfterSelect);
            // tabControlListViews
            this.tabControlListViews.Controls.Add(this.tabPageResults);
            this.tabControlListViews.Controls.Add(this.tabPageSettings);
            this.tabControlListViews.Controls.Add(this.tabPageInfo);
            this.tabControlListViews.Controls.Add(this.tabPageLiquids);
            this.tabControlListViews.Controls.Add(this.tabPageInjectionInfos);
            this.tabControlListViews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlListViews.Location = new System.Drawing.Point(39, 0);
            this.tabControlListViews.Name = "tabControlListViews";
            this.tabControlListViews.SelectedIndex = 0;
            this.tabControlListViews.Size = new System.Drawing.Size(611, 275);
            this.tabControlListViews.TabIndex = 0;
            // tabPageResults
            this.tabPageResults.Controls.Add(this.tlvResults);
            this.tabPageResults.Location = new System.Drawing.Point(4, 22);
            this.tabPageResults.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageResults.Name = "tabPageResults";
            this.tabPageResults.Size = new System.Drawing.Size(603, 249);
            this.tabPageResults.TabIndex = 0;
            this.tabPageResults.Text = "Results";
            this.tabPageResults.UseVisualStyleBackColor = true;
            // tlvResults
            // tlvResults.ContentPanel
            this.tlvResults.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            this.tlvResults.ContentPanel.Location = new System.Drawing.Point(3, 3);
            this.tlvResults.ContentPanel.Name = "";
            this.tlvResults.ContentPanel.Size = new System.Drawing.Size(596, 236);
            this.tlvResults.ContentPanel.TabIndex = 3;
            this.tlvResults.ContentPanel.TabStop = false;
            this.tlvResults.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlvResults.Footer = false;
            this.tlvResults.Location = new System.Drawing.Point(13, 11);
            this.tlvResults.Name = "tlvResults";
            this.tlvResults.Size = new System.Drawing.Size(602, 242);
            this.tlvResults.TabIndex = 0;
            this.tlvResults.Text = "Results";
            this.tlvResults.AfterCheck += new LidorSystems.IntegralUI.ObjectEventHandler(this.tlvResults_AfterCheck);
            this.tlvResults.AfterSelect += new LidorSystems.IntegralUI.ObjectEventHandler(this.tlvResults_AfterSelect);
            // tabPageSettings
            this.tabPageSettings.Controls.Add(this.tlvSettings);
            this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageSettings.Name = "tabPageSettings";
            this.tabPageSettings.Size = new System.Drawing.Size(603, 249);
            this.tabPageSettings.TabIndex = 1;
            this.tabPageSettings.Text = "Settings";
            this.tabPageSettings.UseVisualStyleBackColor = true;
            // tlvSettings
            // tlvSettings.ContentPanel
            this.tlvSettings.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            this.tlvSettings.ContentPanel.Location = new System.Drawing.Point(3, 3);
            this.tlvSettings.ContentPanel.Name = "";
            this.tlvSettings.ContentPanel.Size = new System.Drawing.Size(588, 212);
            this.tlvSettings.ContentPanel.TabIndex = 3;
            this.tlvSettings.ContentPanel.TabStop = false;
            this.tlvSettings.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlvSettings.Location = new System.Drawing.Point(27, 42);
            this.tlvSettings.Name = "tlvSettings";
            this.tlvSettings.Size = new System.Drawing.Size(594, 218);
            this.tlvSettings.TabIndex = 0;
            this.tlvSettings.Text = "Settings";
            this.tlvSettings.AfterCheck += new LidorSystems.IntegralUI.ObjectEventHandler(this.tlvSettings_AfterCheck);
            this.tlvSettings.AfterSelect += new LidorSystems.IntegralUI.ObjectEventHandler(this.tlvSettings_AfterSelect);
            // tabPageInfo
            this.tabPageInfo.Controls.Add(this.tlvInfo);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 22);
            this.tabPageInfo.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.Size = new System.Drawing.Size(603, 249);
            this.tabPageInfo.TabIndex = 2;
            this.tabPageInfo.Text = "Info";
            this.tabPageInfo.UseVisualStyleBackColor = true;
            // tlvInfo
            // tlvInfo.ContentPanel
            this.tlvInfo.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            this.tlvInfo.ContentPanel.Location = new System.Drawing.Point(3, 3);
            this.tlvInfo.ContentPanel.Name = "";
            this.tlvInfo.ContentPanel.Size = new System.Drawing.Size(578, 194);
            this.tlvInfo.ContentPanel.TabIndex = 3;
            this.tlvInfo.ContentPanel.TabStop = false;
            this.tlvInfo.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlvInfo.Location = new System.Drawing.Point(28, 41);
            this.tlvInfo.Name = "tlvInfo";
            this.tlvInfo.Size = new System.Drawing.Size(584, 200);
            this.tlvInfo.TabIndex = 0;
            this.tlvInfo.Text = "Info";
            this.tlvInfo.AfterCheck += new LidorSystems.IntegralUI.ObjectEventHandler(this.tlvInfo_AfterCheck);
            this.tlvInfo.AfterSelect += new LidorSystems.IntegralUI.ObjectEventHandler(this.tlvInfo_AfterSelect);
            // tabPageLiquids
            this.tabPageLiquids.Controls.Add(this.tlvLiquids);
            this.tabPageLiquids.Location = new System.Drawing.Point(4, 22);
            this.tabPageLiquids.Name = "tabPageLiquids";
            this.tabPageLiquids.Size = new System.Drawing.Size(603, 249);
            this.tabPageLiquids.TabIndex = 3;
            this.tabPageLiquids.Text = "Liquids";
            this.tabPageLiquids.UseVisualStyleBackColor = true;
            // tlvLiquids
            // tlvLiquids.ContentPanel
            this.tlvLiquids.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            this.tlvLiquids.ContentPanel.Location = new System.Drawing.Point(3, 3);
            this.tlvLiquids.ContentPanel.Name = "";
            this.tlvLiquids.ContentPanel.Size = new System.Drawing.Size(596, 236);
            this.tlvLiquids.ContentPanel.TabIndex = 3;
            this.tlvLiquids.ContentPanel.TabStop = false;
            this.tlvLiquids.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlvLiquids.Footer = false;
            this.tlvLiquids.Location = new System.Drawing.Point(20, 22);
            this.tlvLiquids.Name = "tlvLiquids";
            this.tlvLiquids.Size = new System.Drawing.Size(602, 242);
            this.tlvLiquids.TabIndex = 1;
            this.tlvLiquids.Text = "Liquids";
            this.tlvLiquids.AfterCheck += new LidorSystems.IntegralUI.ObjectEventHandler(this.tlvLiquids_AfterCheck);
            this.tlvLiquids.AfterSelect += new LidorSystems.IntegralUI.ObjectEventHandler(this.tlvLiquids_AfterSelect);
            // tabPageInjectionInfos
            this.tabPageInjectionInfos.Controls.Add(this.tlvInjectionInfos);
            this.tabPageInjectionInfos.Location = new System.Drawing.Point(4, 22);
            this.tabPageInjectionInfos.Name = "tabPageInjectionInfos";
            this.tabPageInjectionInfos.Size = new System.Drawing.Size(603, 249);
            this.tabPageInjectionInfos.TabIndex = 4;
            this.tabPageInjectionInfos.Text = "Injection";
            this.tabPageInjectionInfos.UseVisualStyleBackColor = true;
            // tlvInjectionInfos
            // tlvInjectionInfos.ContentPanel
            this.tlvInjectionInfos.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            this.tlvInjectionInfos.ContentPanel.Location = new System.Drawing.Point(3, 3);
            this.tlvInjectionInfos.ContentPanel.Name = "";
            this.tlvInjectionInfos.ContentPanel.Size = new System.Drawing.Size(596, 236);
            this.tlvInjectionInfos.ContentPanel.TabIndex = 3;
            this.tlvInjectionInfos.ContentPanel.TabStop = false;
            this.tlvInjectionInfos.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlvInjectionInfos.Footer = false;
            this.tlvInjectionInfos.Location = new System.Drawing.Point(0, 3);
            this.tlvInjectionInfos.Name = "tlvInjectionInfos";
            this.tlvInjectionInfos.Size = new System.Drawing.Size(602, 242);
            this.tlvInjectionInfos.TabIndex = 2;
            this.tlvInjectionInfos.Text = "InjectionInfos";
            this.tlvInjectionInfos.AfterCheck += new LidorSystems.IntegralUI.ObjectEventHandler(this.tlvInjectionInfos_AfterCheck);
            this.tlvInjectionInfos.AfterSelect += new LidorSystems.IntegralUI.ObjectEventHandler(this.tlvInjectionInfos_AfterSelect);
            // panelListTabs
            this.panelListTabs.Controls.Add(this.toolStrip2);
            this.panelListTabs.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelListTabs.Location = new System.Drawing.Point(0, 0);
            this.panelListTabs.Name = "panelListTabs";
            this.panelListTabs.Size = new System.Drawing.Size(39, 275);
            this.panelListTabs.TabIndex = 1;
            // toolStrip2
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonExpandAll,
            this.toolStripButtonSelectAll});
            this.toolStrip2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(39, 275);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // toolStripButtonExpandAll
            this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExpandAll.Image = global::Roboocyte2Plus.Properties.Resources.expand_all_16x16;
            this.toolStripButtonExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
            this.toolStripButtonExpandAll.Size = new System.Drawing.Size(37, 20);
            this.toolStripButtonExpandAll.Text = "Expand All";
            this.toolStripButtonExpandAll.ToolTipText = "Expand / Collapse All";
            this.toolStripButtonExpandAll.Click += new System.EventHandler(this.toolStripButtonExpandAll_Click);
            // toolStripButtonSelectAll
            this.toolStripButtonSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSelectAll.Image = global::Roboocyte2Plus.Properties.Resources.select_all_16x16;
            this.toolStripButtonSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSelectAll.Name = "toolStripButtonSelectAll";
            this.toolStripButtonSelectAll.Size = new System.Drawing.Size(37, 20);
            this.toolStripButtonSelectAll.Text = "Select All";
            this.toolStripButtonSelectAll.ToolTipText = "Select / Deselect All";
            this.toolStripButtonSelectAll.Click += new System.EventHandler(this.toolStripButtonSelectAll_Click);
            // panelPlots
            this.panelPlots.Controls.Add(this.splitContainerPlots);
            this.panelPlots.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPlots.Location = new System.Drawing.Point(157, 0);
            this.panelPlots.Name = "panelPlots";
            this.panelPlots.Size = new System.Drawing.Size(798, 323);
            this.panelPlots.TabIndex = 1;
            // splitContainerPlots
            this.splitContainerPlots.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerPlots.Location = new System.Drawing.Point(0, 0);
            this.splitContainerPlots.Name = "splitContainerPlots";
            // splitContainerPlots.Panel1
            this.splitContainerPlots.Panel1.AutoScroll = true;
            this.splitContainerPlots.Panel1.Controls.Add(this.panelVoltagePlot);
            this.splitContainerPlots.Panel1.Controls.Add(this.panelCurrentPlot);
            this.splitContainerPlots.Panel1.Controls.Add(this.panelRawDataPlotControls);
            this.splitContainerPlots.Size = new System.Drawing.Size(798, 323);
            this.splitContainerPlots.SplitterDistance = 576;
            this.splitContainerPlots.TabIndex = 0;
            // panelVoltagePlot
            this.panelVoltagePlot.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panelVoltagePlot.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelVoltagePlot.Location = new System.Drawing.Point(0, 213);
            this.panelVoltagePlot.Name = "panelVoltagePlot";
            this.panelVoltagePlot.Size = new System.Drawing.Size(539, 110);
            this.panelVoltagePlot.TabIndex = 2;
            // panelCurrentPlot
            this.panelCurrentPlot.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelCurrentPlot.Location = new System.Drawing.Point(0, 0);
            this.panelCurrentPlot.Name = "panelCurrentPlot";
            this.panelCurrentPlot.Size = new System.Drawing.Size(539, 205);
            this.panelCurrentPlot.TabIndex = 1;
            // panelRawDataPlotControls
            this.panelRawDataPlotControls.Controls.Add(this.buttonShowHideCorrectionROIs);
            this.panelRawDataPlotControls.Controls.Add(this.buttonRetrieveCursors);
            this.panelRawDataPlotControls.Controls.Add(this.buttonZoomToFit);
            this.panelRawDataPlotControls.Controls.Add(this.buttonSetROICursors);
            this.panelRawDataPlotControls.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRawDataPlotControls.Location = new System.Drawing.Point(539, 0);
            this.panelRawDataPlotControls.Name = "panelRawDataPlotControls";
            this.panelRawDataPlotControls.Size = new System.Drawing.Size(37, 323);
            this.panelRawDataPlotControls.TabIndex = 0;
            // buttonShowHideCorrectionROIs
            this.buttonShowHideCorrectionROIs.Image = global::Roboocyte2Plus.Properties.Resources.correction_cursor_16x16;
            this.buttonShowHideCorrectionROIs.Location = new System.Drawing.Point(4, 130);
            this.buttonShowHideCorrectionROIs.Name = "buttonShowHideCorrectionROIs";
            this.buttonShowHideCorrectionROIs.Size = new System.Drawing.Size(30, 23);
            this.buttonShowHideCorrectionROIs.TabIndex = 3;
            this.toolTipPlotControl.SetToolTip(this.buttonShowHideCorrectionROIs, "Show / Hide Baseline ROI and Drift Cursors");
            this.buttonShowHideCorrectionROIs.UseVisualStyleBackColor = true;
            this.buttonShowHideCorrectionROIs.Click += new System.EventHandler(this.buttonShowHideCorrectionROIs_Click);
            // buttonRetrieveCursors
            this.buttonRetrieveCursors.Image = global::Roboocyte2Plus.Properties.Resources.retrieve_cursor_16x16;
            this.buttonRetrieveCursors.Location = new System.Drawing.Point(4, 90);
            this.buttonRetrieveCursors.Name = "buttonRetrieveCursors";
            this.buttonRetrieveCursors.Size = new System.Drawing.Size(30, 23);
            this.buttonRetrieveCursors.TabIndex = 2;
            this.toolTipPlotControl.SetToolTip(this.buttonRetrieveCursors, "Retrieve ROIs and Drift Cursors");
            this.buttonRetrieveCursors.UseVisualStyleBackColor = true;
            this.buttonRetrieveCursors.Click += new System.EventHandler(this.buttonRetrieveCursors_Click);
            // buttonZoomToFit
            this.buttonZoomToFit.Image = global::Roboocyte2Plus.Properties.Resources.zoomtofit_16x16;
            this.buttonZoomToFit.Location = new System.Drawing.Point(4, 17);
            this.buttonZoomToFit.Name = "buttonZoomToFit";
            this.buttonZoomToFit.Size = new System.Drawing.Size(30, 23);
            this.buttonZoomToFit.TabIndex = 1;
            this.toolTipPlotControl.SetToolTip(this.buttonZoomToFit, "Zoom to fit");
            this.buttonZoomToFit.UseVisualStyleBackColor = true;
            this.buttonZoomToFit.Click += new System.EventHandler(this.buttonZoomToFit_Click);
            // buttonSetROICursors
            this.buttonSetROICursors.Image = global::Roboocyte2Plus.Properties.Resources.ROI;
            this.buttonSetROICursors.Location = new System.Drawing.Point(4, 54);
            this.buttonSetROICursors.Name = "buttonSetROICursors";
            this.buttonSetROICursors.Size = new System.Drawing.Size(30, 23);
            this.buttonSetROICursors.TabIndex = 0;
            this.toolTipPlotControl.SetToolTip(this.buttonSetROICursors, "Set ROI limits...");
            this.buttonSetROICursors.UseVisualStyleBackColor = true;
            this.buttonSetROICursors.Click += new System.EventHandler(this.buttonSetROICursors_Click);
            // panelControl
            this.panelControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelControl.Controls.Add(this.label1);
            this.panelControl.Controls.Add(this.comboBoxTimeUnit);
            this.panelControl.Controls.Add(this.checkBoxDriftCorrection);
            this.panelControl.Controls.Add(this.checkBoxBaselineSubtraction);
            this.panelControl.Controls.Add(this.checkBoxLeakSubtraction);
            this.panelControl.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelControl.Location = new System.Drawing.Point(0, 0);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(157, 323);
            this.panelControl.TabIndex = 0;
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 139);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Time Unit:";
            // comboBoxTimeUnit
            this.comboBoxTimeUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTimeUnit.FormattingEnabled = true;
            this.comboBoxTimeUnit.Items.AddRange(new object[] {
            "ms",
            "s",
            "min"});
            this.comboBoxTimeUnit.Location = new System.Drawing.Point(75, 136);
            this.comboBoxTimeUnit.Name = "comboBoxTimeUnit";
            this.comboBoxTimeUnit.Size = new System.Drawing.Size(51, 21);
            this.comboBoxTimeUnit.TabIndex = 3;
            this.comboBoxTimeUnit.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxTimeUnitSelectedIndexChanged);
            // checkBoxDriftCorrection
            this.checkBoxDriftCorrection.AutoSize = true;
            this.checkBoxDriftCorrection.Location = new System.Drawing.Point(17, 43);
            this.checkBoxDriftCorrection.Name = "checkBoxDriftCorrection";
            this.checkBoxDriftCorrection.Size = new System.Drawing.Size(96, 17);
            this.checkBoxDriftCorrection.TabIndex = 2;
            this.checkBoxDriftCorrection.Text = "Drift Correction";
            this.checkBoxDriftCorrection.UseVisualStyleBackColor = true;
            this.checkBoxDriftCorrection.CheckStateChanged += new System.EventHandler(this.OnCheckBoxDriftCorrectionCheckedChanged);
            // checkBoxBaselineSubtraction
            this.checkBoxBaselineSubtraction.AutoSize = true;
            this.checkBoxBaselineSubtraction.Location = new System.Drawing.Point(17, 16);
            this.checkBoxBaselineSubtraction.Name = "checkBoxBaselineSubtraction";
            this.checkBoxBaselineSubtraction.Size = new System.Drawing.Size(123, 17);
            this.checkBoxBaselineSubtraction.TabIndex = 1;
            this.checkBoxBaselineSubtraction.Text = "Baseline Subtraction";
            this.checkBoxBaselineSubtraction.UseVisualStyleBackColor = true;
            this.checkBoxBaselineSubtraction.CheckStateChanged += new System.EventHandler(this.OnCheckBoxBaselineSubtractionCheckedChanged);
            // checkBoxLeakSubtraction
            this.checkBoxLeakSubtraction.AutoSize = true;
            this.checkBoxLeakSubtraction.Location = new System.Drawing.Point(17, 93);
            this.checkBoxLeakSubtraction.Name = "checkBoxLeakSubtraction";
            this.checkBoxLeakSubtraction.Size = new System.Drawing.Size(107, 17);
            this.checkBoxLeakSubtraction.TabIndex = 0;
            this.checkBoxLeakSubtraction.Text = "Leak Subtraction";
            this.checkBoxLeakSubtraction.UseVisualStyleBackColor = true;
            this.checkBoxLeakSubtraction.CheckStateChanged += new System.EventHandler(this.OnCheckBoxLeakSubtractionCheckedChanged);
            // roboocyte2DataSet
            this.roboocyte2DataSet.DataSetName = "Roboocyte2_TestDataSet";
            this.roboocyte2DataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // platesBindingSource
            this.platesBindingSource.DataMember = "Plates";
            this.platesBindingSource.DataSource = this.roboocyte2DataSet;
            // platesTableAdapter
            this.platesTableAdapter.ClearBeforeFill = true;
            // tableAdapterManager
            this.tableAdapterManager.AnalysisROIsTableAdapter = this.analysisROIsTableAdapter;
            this.tableAdapterManager.AppliedCompoundsTableAdapter = this.appliedCompoundsTableAdapter;
            this.tableAdapterManager.BackupDataSetBeforeUpdate = false;
            this.tableAdapterManager.CorrectionROIsTableAdapter = this.rOIsTableAdapter;
            this.tableAdapterManager.PlateRecordingsTableAdapter = this.plateRecordingsTableAdapter;
            this.tableAdapterManager.PlatesTableAdapter = this.platesTableAdapter;
            this.tableAdapterManager.ResultsTableAdapter = null;
            this.tableAdapterManager.ROICompoundsTableAdapter = this.rOICompoundsTableAdapter;
            this.tableAdapterManager.SampleInfosTableAdapter = null;
            this.tableAdapterManager.SampleTableAdapter = null;
            this.tableAdapterManager.UpdateOrder = Robo2DB.Roboocyte2DataSetTableAdapters.TableAdapterManager.UpdateOrderOption.InsertUpdateDelete;
            this.tableAdapterManager.ValveLogTableAdapter = null;
            this.tableAdapterManager.VersionHistoryTableAdapter = this.versionHistoryTableAdapter;
            this.tableAdapterManager.WellInfosTableAdapter = null;
            this.tableAdapterManager.WellsTableAdapter = null;
            // analysisROIsTableAdapter
            this.analysisROIsTableAdapter.ClearBeforeFill = true;
            // appliedCompoundsTableAdapter
            this.appliedCompoundsTableAdapter.ClearBeforeFill = true;
            // rOIsTableAdapter
            this.rOIsTableAdapter.ClearBeforeFill = true;
            // plateRecordingsTableAdapter
            this.plateRecordingsTableAdapter.ClearBeforeFill = true;
            // rOICompoundsTableAdapter
            this.rOICompoundsTableAdapter.ClearBeforeFill = true;
            // versionHistoryTableAdapter
            this.versionHistoryTableAdapter.ClearBeforeFill = true;
            // plateRecordingsBindingSource
            this.plateRecordingsBindingSource.DataMember = "PlateRecordings";
            this.plateRecordingsBindingSource.DataSource = this.roboocyte2DataSet;
            // rOIsBindingSource
            this.rOIsBindingSource.DataMember = "CorrectionROIs";
            this.rOIsBindingSource.DataSource = this.roboocyte2DataSet;
            // additionalROIsBindingSource
            this.additionalROIsBindingSource.DataMember = "AnalysisROIs";
            this.additionalROIsBindingSource.DataSource = this.roboocyte2DataSet;
            // panel1
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BackgroundImage = global::Roboocyte2Plus.Properties.Resources.Roboocyte2__Logo;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel1.Location = new System.Drawing.Point(705, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(250, 50);
            this.panel1.TabIndex = 3;
            // appliedCompoundsBindingSource
            this.appliedCompoundsBindingSource.DataMember = "AppliedCompounds";
            this.appliedCompoundsBindingSource.DataSource = this.roboocyte2DataSet;
            // versionHistoryBindingSource
            this.versionHistoryBindingSource.DataMember = "VersionHistory";
            this.versionHistoryBindingSource.DataSource = this.roboocyte2DataSet;
            // rOICompoundsBindingSource
            this.rOICompoundsBindingSource.DataMember = "ROICompounds";
            this.rOICompoundsBindingSource.DataSource = this.roboocyte2DataSet;
            // MainForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(955, 651);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerTreeList.Panel1.ResumeLayout(false);
            this.splitContainerTreeList.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTreeList)).EndInit();
            this.splitContainerTreeList.ResumeLayout(false);
            this.tabControlListViews.ResumeLayout(false);
            this.tabPageResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlvResults)).EndInit();
            this.tabPageSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlvSettings)).EndInit();
            this.tabPageInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlvInfo)).EndInit();
            this.tabPageLiquids.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlvLiquids)).EndInit();
            this.tabPageInjectionInfos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlvInjectionInfos)).EndInit();
            this.panelListTabs.ResumeLayout(false);
            this.panelListTabs.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panelPlots.ResumeLayout(false);
            this.splitContainerPlots.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPlots)).EndInit();
            this.splitContainerPlots.ResumeLayout(false);
            this.panelRawDataPlotControls.ResumeLayout(false);
            this.panelControl.ResumeLayout(false);
            this.panelControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.roboocyte2DataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.platesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.plateRecordingsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rOIsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.additionalROIsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.appliedCompoundsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.versionHistoryBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rOICompoundsBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
