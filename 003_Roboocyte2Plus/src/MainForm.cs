/*
 * Runs the main window: it reads settings from three INI files (its own, Roboocyte2's and
 * Roboinject's), finds the database file, builds five tree list views and four plots, and opens
 * plate files against that database. The constructor creates the helpers and table adapters, and
 * MainForm_Load then fills AppSettings, which InitPlots and InitWindowPlacement both read, so that
 * order must hold. A plate is opened by the menu, the toolbar or the recent-file list, which all
 * lead to LoadPlate. LoadPlate calls GetPlateIniFilename, DoLoadFile and CheckPlateInDatabase in
 * turn. Only when all three succeed do the shared plateSettings, dataReader and dbQueryHelper
 * switch to the new plate; otherwise the previous plate's state is put back.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using LidorSystems.IntegralUI.Lists;

using Nini.Config;

using Robo2Analyzer;

using R2PlusResultProperties;


using Robo2DataDisplay;
using RoboPropDll;
using Robo2FileIO;
using Robo2PlusGUI;

using PropRobo2Analyzer;

using MSD = Robo2DB.Roboocyte2DataSetTableAdapters;


using RoboTools;

#endregion

namespace Roboocyte2Plus
{
    public partial class MainForm : Form
    {

        private ApplicationSettings AppSettings { get; set; }
        private bool DBDebug = true;
        private bool ListDebug = true;

        private SelectedRecInfos selRecInfos = new SelectedRecInfos();

        /// <summary>
        /// Registry path built from the application's company and product names; the constructor
        /// appends "\MRU" to it for the recent-file menu.
        /// </summary>
        private String mruRegKey = "SOFTWARE\\" + Application.CompanyName + "\\" + Application.ProductName;

        public MainForm()
        {
            InitializeComponent();

            // Stays false until the last step of MainForm_Load, which sets it on both the
            // database-found and database-missing paths.
            mainFormLoaded = false;

            // Node type unknown with index -1 marks that no tree node is chosen; closing a plate
            // resets wstn to this same value.
            wstn = new WellSeriesTreeTag(EnTreeNodeType.unknown, -1);

            dataReader = new RawDataReader();
            propAnalyzer = new PropAnalyzer();
            Analyzer = new RoiAnalyzer(propAnalyzer);
            // InitPlots sets the time axes' unit factor to the reciprocal of this handler's
            // CurrentFactor, so the handler must exist before MainForm_Load calls InitPlots.
            timeUnit = new TimeUnitHandler(1000);

            mruMenu = new JWC.MruStripMenuInline(this.menuFile, this.menuFileRecentFile, new JWC.MruStripMenu.ClickedHandler(this.OnMruFile), mruRegKey + "\\MRU", 16);

            listItemMaps = new AllListItemMaps();
            // The item maps are keyed by the names of the same five list views that
            // CreateListViews later hands to ListViewHelper.
            listItemMaps.Initialize(new List<string>() { tlvResults.Name, tlvSettings.Name, tlvInfo.Name, tlvLiquids.Name, tlvInjectionInfos.Name });

            // This single collection is passed into the DoseResponsePlot built in InitPlots, and
            // LoadPlate clears the two together so they stay in step.
            doseResponseCurves = new DoseResponseCurveCollection();

            allListsExpandedState = 0;
            allListsSelectedState = 0;

            areCorrectionRoisVisible = true;
            isPlotUpdateSuspended = false;

            // database
            this.sampleInfosTableAdapter = new Robo2DB.Roboocyte2DataSetTableAdapters.SampleInfosTableAdapter();
            // The adapter is registered with the shared manager. ClearBeforeFill makes each Fill
            // replace the table's rows instead of appending to them.
            this.tableAdapterManager.SampleInfosTableAdapter = this.sampleInfosTableAdapter;
            this.sampleInfosTableAdapter.ClearBeforeFill = true;

            this.sampleTableAdapter = new Robo2DB.Roboocyte2DataSetTableAdapters.SampleTableAdapter();
            this.tableAdapterManager.SampleTableAdapter = this.sampleTableAdapter;
            this.sampleTableAdapter.ClearBeforeFill = true;

            // Closing a plate stays disabled until LoadPlate actually takes a plate.
            menuFileClosePlate.Enabled = false;
        }

//-----------------------------------------------------------------------------
        private void MainForm_Load(object sender, EventArgs e)
        {
            this.Text = Application.ProductName;
            menuHelpAbout.Text = "About " + Application.ProductName;

            // ini source
            ConfigFileHelper cfhR2Plus = new ConfigFileHelper(appSettingsFileName, Application.ProductName);
            // Resolves this application's own per-user settings INI; AppSettings is built from it
            // below.
            appSettingsFilePath = cfhR2Plus.GetUserAppSettingsIniFileName();

            IniConfigSource cfgSourceR2Plus = new IniConfigSource(appSettingsFilePath);

            AppSettings = new ApplicationSettings(cfgSourceR2Plus);

            // Database updates start suspended unless the DBUpdateAlways setting is on.
            isDBUpdateSuspended = !AppSettings.DBUpdateAlways;

            // roboocyte2 ini source
            ConfigFileHelper cfhR2 = new ConfigFileHelper(appSettingsFileNameRobo2, Robo2ProductName);
            appSettingsFilePathRobo2 = cfhR2.GetUserAppSettingsIniFileName();

            IniConfigSource cfgSourceR2 = new IniConfigSource(appSettingsFilePathRobo2);

            // Roboocyte2's plate folder, or empty when the key is absent; OpenPlate uses it as the
            // default start folder and as the fallback for the other choices.
            roboocyte2PlatesDirectory = cfgSourceR2.Configs["Path"].GetString("PathPlateFiles", String.Empty);

            // roboinject ini source
            ConfigFileHelper cfhRinj = new ConfigFileHelper(appSettingsFileNameRoboinject, RoboinjectProductName);
            String appSettingsFilePathRoboinject = cfhRinj.GetUserAppSettingsIniFileName();

            IniConfigSource cfgSourceRinj = new IniConfigSource(appSettingsFilePathRoboinject);
            
            // Roboinject's plate folder, used by OpenPlate when DefaultDirectoryIndex is 0.
            roboinjectPlatesDirectory = cfgSourceRinj.Configs["Path"].GetString("PathPlateFiles", String.Empty);

            //
            String dbFileName = GetDBFileName(cfgSourceR2, cfgSourceR2Plus, cfhR2);

            // The column map must exist before InitListViews, which passes it to every
            // Add...Columns call.
            DBtoViewMap = ListViewHelper.SetupDBtoViewColumnMap();

            // CreateListViews creates listViewHelper, which InitListViews uses at once, so the two
            // calls cannot swap.
            CreateListViews();
            InitListViews();

            // InitPlots reads AppSettings.YAxisUserCanEdit, so it has to run after AppSettings is
            // assigned above.
            InitPlots();

            // A failure while restoring size, position or splitters is reported only as a warning.
            // Loading then goes on with whatever placement was reached.
            try {
                InitWindowPlacement();
            } catch (InvalidOperationException ioe) {
                DisplayStandardWarningMessage("Window placement: Invalid operation:\n" + ioe.Message);
            } catch (ArgumentOutOfRangeException aoore) {
                DisplayStandardWarningMessage("Window placement: Argument out of range:\n" + aoore.Message);
            }

            // Picks the first time-unit entry at start-up.
            comboBoxTimeUnit.SelectedIndex = 0;


            // The file menu is turned on only when the database file exists and InitDatabase
            // reports success; a missing file turns it off apart from Exit and Export.
            if (File.Exists(dbFileName)) {
                if (InitDatabase(dbFileName)) {
                    EnableFileMenuItems(true);
                }
            } else {
                // An empty name means no ini gave an entry, while a non-empty name that does not
                // exist gives the missing-file message with the path.
                if (dbFileName == String.Empty) {
                    DisplayStandardErrorMessage("No entry for database found in Roboocyte2.ini or Roboocyte2+.ini");
                } else {
                    DisplayStandardErrorMessage("Could not find database: " + dbFileName);
                }
                EnableFileMenuItems(false);
            }

            mainFormLoaded = true;
        }

        /// <summary>
        /// Enable file menu items except for Export
        /// </summary>
        /// <param name="enable">Enable value</param>
        private void EnableFileMenuItems(bool enable)
        {
            // Items are matched by their displayed text, so renaming "Exit" or "Export..." in the
            // designer would make them follow the enable flag as well. Separators have empty text
            // and so follow the flag.
            foreach (ToolStripItem tsi in menuFile.DropDownItems) {
                if (tsi.Text == "Exit" || tsi.Text == "Export...")
                {
                    tsi.Enabled = true;
                }
                else
                {
                    tsi.Enabled = enable;
                }
            }
            // The toolbar button copies the menu item's state, so this line must come after the
            // loop has set that item.
            toolStripButtonOpenPlate.Enabled = menuFileOpenPlateFromFileSystem.Enabled;
        }

        /// <summary>
        /// Picks the database file path from the two INI sources and falls back to a default
        /// location when neither names a file.
        /// </summary>
        private string GetDBFileName(IniConfigSource cfgSourceR2, IniConfigSource cfgSourceR2Plus, ConfigFileHelper cfhR2)
        {
            bool updateAlways = true;
            String dbFileName;

            if (updateAlways) {
                // look first at Roboocyte2+.ini later in Roboocyte2.ini
                dbFileName = cfgSourceR2Plus.Configs["Database"].GetString("DatabaseFile", String.Empty);
                if (dbFileName == String.Empty) {
                    dbFileName = cfgSourceR2.Configs["Database"].GetString("DatabaseFile", String.Empty);
                    if (dbFileName == String.Empty) {
                        // no entry found
                        String localDataPath = cfhR2.GetIniFileBasePath(Environment.SpecialFolder.Personal);
                        dbFileName = Path.Combine(localDataPath, defaultDatabase);
                    }
                }
            }
            else {
                // look first at Roboocyte2.ini later in Roboocyte2+.ini
                dbFileName = cfgSourceR2.Configs["Database"].GetString("DatabaseFile", String.Empty);
                if (dbFileName == String.Empty) {
                    dbFileName = cfgSourceR2Plus.Configs["Database"].GetString("DatabaseFile", String.Empty);
                    if (dbFileName == String.Empty) {
                        // no entry found
                        String localDataPath = cfhR2.GetIniFileBasePath(Environment.SpecialFolder.Personal);
                        dbFileName = Path.Combine(localDataPath, defaultDatabase);
                    }
                }
            }
            return dbFileName;
        }

        private void InitWindowPlacement()
        {
            // Nothing here runs unless RestoreMainWindow is set; then size, position, splitters
            // and panel minimum sizes are all restored together.
            if (AppSettings.RestoreMainWindow) {
                this.Width = AppSettings.WindowWidth;
                this.Height = AppSettings.WindowHeight;
                // second monitor possibly removed
                if (SystemInformation.MonitorCount == 1 && AppSettings.WindowLeft >= SystemInformation.WorkingArea.Width) {
                    this.Top = 0;
                    this.Left = 0;
                } else {
                    // Saved values above -5 (so -4 to -1 as well) are kept, and anything lower
                    // becomes 0; the left edge follows the same rule below.
                    if (AppSettings.WindowTop > -5) {
                        this.Top = AppSettings.WindowTop;
                    } else {
                        this.Top = 0;
                    }
                    if (AppSettings.WindowLeft > -5) {
                        this.Left = AppSettings.WindowLeft;
                    } else {
                        this.Left = 0;
                    }
                }
                // Only distances from 1 to 4999 are applied; 0, negatives or 5000 and more leave
                // the designer's splitter distance in place.
                if (AppSettings.MainSplitterDistance > 0 && AppSettings.MainSplitterDistance < 5000) {
                    splitContainerMain.SplitterDistance = AppSettings.MainSplitterDistance;
                }
                if (AppSettings.TreeListSplitterDistance > 0 && AppSettings.TreeListSplitterDistance < 5000) {
                    splitContainerTreeList.SplitterDistance = AppSettings.TreeListSplitterDistance;
                }
                if (AppSettings.PlotsSplitterDistance > 0 && AppSettings.PlotsSplitterDistance < 5000) {
                    splitContainerPlots.SplitterDistance = AppSettings.PlotsSplitterDistance;
                }
                // The 20-pixel minimum panel sizes are set only on this restore path and only
                // after the distances have been applied.
                splitContainerMain.Panel1MinSize = 20;
                splitContainerMain.Panel2MinSize = 20;

                splitContainerTreeList.Panel1MinSize = 20;
                splitContainerTreeList.Panel2MinSize = 20;

                splitContainerPlots.Panel1MinSize = 20;
                splitContainerPlots.Panel2MinSize = 20;
            }
        }

        private void CreateListViews()
        {
            // The same five controls that the constructor keys listItemMaps by; ListViewHelper
            // gets them in this order.
            List<TreeListView> tlvControls = new List<TreeListView>();
            tlvControls.Add(tlvResults);
            tlvControls.Add(tlvSettings);
            tlvControls.Add(tlvInfo);
            tlvControls.Add(tlvLiquids);
            tlvControls.Add(tlvInjectionInfos);

            listViewHelper = new ListViewHelper(tlvControls);
        }

        private void InitListViews()
        {
            // Custom styles are created before the per-control properties below are set.
            listViewHelper.CreateCustomStyles();

            // set properties
            foreach (TabPage tabpg in tabControlListViews.TabPages) {
                foreach (Control ctrl in tabpg.Controls) {
                    if (ctrl is TreeListView) {
                        TreeListView listview = ctrl as TreeListView;

                        listview.Footer = false;

                        listview.UseTheme = false;
                        listview.ScrollBarUseTheme = true;

                        listview.Dock = DockStyle.Fill;

                        listview.ApplyFocusStyle = true;
                        // Multi-row selection together with check boxes on every list.
                        listview.SelectionMode = SelectionMode.MultiExtended;
                        listview.CheckBoxes = true;
                        listview.ScrollMode = LidorSystems.IntegralUI.Lists.ScrollMode.Special;
                        listview.VisualStyle = LidorSystems.IntegralUI.Style.VisualStyle.Plain;
                        listview.SelectedNodeStyle.BackColor = Color.Moccasin;
                        listview.SelectedNodeStyle.FillStyle = LidorSystems.IntegralUI.Style.FillStyle.Solid;
                        listview.FocusedNodeStyle.BackColor = Color.DarkSeaGreen;
                        listview.FocusedNodeStyle.FillStyle = LidorSystems.IntegralUI.Style.FillStyle.Solid;
                        listview.ColumnFormatStyle.HeaderBorderCornerShape.SetCornerShape(LidorSystems.IntegralUI.Style.CornerShape.Sharp);
                        listview.FormatStyle.BorderCornerShape.SetCornerShape(LidorSystems.IntegralUI.Style.CornerShape.Sharp);
                        listview.Margin = new System.Windows.Forms.Padding(0);
                        listview.Padding = new System.Windows.Forms.Padding(0);
                    }
                }
            }

            // add column collections
            listViewHelper.AddResultListColumns(tlvResults.Name, DBtoViewMap);
            // Each list gets its own column set, all built from the shared DBtoViewMap and found
            // by the control's name.
            listViewHelper.AddSettingsListColumns(tlvSettings.Name, DBtoViewMap);
            listViewHelper.AddInfoListColumns(tlvInfo.Name, DBtoViewMap);
            listViewHelper.AddLiquidsListColumns(tlvLiquids.Name, DBtoViewMap);
            listViewHelper.AddInjectionInfosListColumns(tlvInjectionInfos.Name, DBtoViewMap);
        }

        /// <summary>
        /// Removes only the nodes; columns and styles stay, so the lists can be filled again
        /// without calling InitListViews.
        /// </summary>
        private void ClearListViews()
        {
            foreach (TabPage tabpg in tabControlListViews.TabPages)
            {
                foreach (Control ctrl in tabpg.Controls)
                {
                    if (ctrl is TreeListView)
                    {
                        TreeListView listview = ctrl as TreeListView;
                        listview.Nodes.Clear();
                    }
                }
            }
        }

        private void InitPlots()
        {
            // create display for recordings
            displayRecordingProperty = new PropertyGUIMode();
            displayRecordingProperty.PlotAxisXLabel = "Time [ms]";
            displayRecordingProperty.PlotAxisXMin = 0;
            displayRecordingProperty.PlotAxisXSpan = 5000000;
            // The x unit factor is the reciprocal of the time unit's current factor, so the axis
            // scale follows the chosen time unit.
            displayRecordingProperty.PlotAxisXUnitFactor = 1.0 / timeUnit.CurrentFactor;
            displayRecordingProperty.PlotAxisYMin = -1000000;
            // Min plus span gives a raw y range from -1,000,000 to 100,000 before the unit factor
            // is applied.
            displayRecordingProperty.PlotAxisYSpan = 1100000;
            displayRecordingProperty.PlotAxisYLabel = "Current [nA]";
            displayRecordingProperty.PlotAxisYUnitFactor = 0.0001;
            displayRecording = new PanelIOCModeRecordingAnnotation(displayRecordingProperty);
            // ROI and line cursors are held between zero and the data maximum on both sides.
            displayRecording.RoiCursorsLeftBoundedToZero = true;
            displayRecording.RoiCursorsRightBoundedToMax = true;
            displayRecording.LineCursorsLeftBoundedToZero = true;
            displayRecording.LineCursorsRightBoundedToMax = true;
            displayRecording.ShowXTrackingButton(false);
            displayRecording.ShowYTrackingButtons(false);
            panelCurrentPlot.Controls.Add(displayRecording);
            // Moving an ROI or line cursor on the current plot raises these events to the form.
            displayRecording.EvtROICursor += OnDisplayRecordingEvtROICursor;
            displayRecording.EvtLineCursor += OnDisplayRecordingEvtLineCursor;
            displayRecording.Dock = DockStyle.Fill;
            // Whether the user can edit the left y axis comes from AppSettings, which must already
            // be loaded.
            displayRecording.SetYAxisLeftUserCanEdit(AppSettings.YAxisUserCanEdit);
            displayRecording.SetLabelVisible(true);

            // create display for volage values
            displayVoltageProperty = new PropertyGUIMode();
            displayVoltageProperty.PlotAxisXLabel = "Time [ms]";
            displayVoltageProperty.PlotAxisXMin = 0;
            displayVoltageProperty.PlotAxisXSpan = 5000000;
            displayVoltageProperty.PlotAxisXUnitFactor = 1.0 / timeUnit.CurrentFactor;
            displayVoltageProperty.PlotAxisXTitleMarginSpacing = 0;
            displayVoltageProperty.PlotAxisYLabel = "Voltage [mV]";
            displayVoltageProperty.PlotAxisYUnitFactor = 0.0001;
            // The voltage plot has no y min or span set here, and its y min/max inputs and label
            // are hidden.
            displayVoltage = new PanelIOCModeRecording(displayVoltageProperty);
            panelVoltagePlot.Controls.Add(displayVoltage);
            displayVoltage.ShowXTrackingButton(false);
            displayVoltage.ShowYTrackingButtons(false);
            displayVoltage.ShowYMinMaxInputControls(false);
            displayVoltage.SetLabelVisible(false);
            displayVoltage.Dock = DockStyle.Fill;

            // create tab control for dose-resonpse and IV-plot
            tabControlIVDoseResponsePlots = new TabControl();
            tabControlIVDoseResponsePlots.SelectedIndex = 0;
            tabControlIVDoseResponsePlots.TabIndex = 0;
            tabControlIVDoseResponsePlots.Dock = DockStyle.Fill;
            // The handler picks the plot by tab index, so it relies on the IV page being added
            // before the dose-response page below.
            tabControlIVDoseResponsePlots.SelectedIndexChanged += OnTabControlIVDoseResponsePlots_SelectedIndexChanged;
            splitContainerPlots.Panel2.Controls.Add(tabControlIVDoseResponsePlots);

            // create IV-Plot
            tabPageIVPlot = new TabPage();
            tabPageIVPlot.Text = "IV-Curve";

            displayIVPlotProperty = new PropertyGUIMode();
            displayIVPlotProperty.PlotAxisXLabel = "Voltage [mV]";
            // The IV x axis spans 300 from -200, so it covers -200 to 100 before its unit factor
            // of 1.
            displayIVPlotProperty.PlotAxisXMin = -200;
            displayIVPlotProperty.PlotAxisXSpan = 300;
            displayIVPlotProperty.PlotAxisXUnitFactor = 1;
            displayIVPlotProperty.PlotAxisXTitleMarginSpacing = 0;
            displayIVPlotProperty.PlotAxisYLabel = "Current [nA]";
            displayIVPlotProperty.PlotAxisYUnitFactor = 1.0;
            // The IV plot shares the y-axis edit setting with the current plot and raises
            // EvtChangeCurrentValue back to the form.
            displayIVPlot = new IVPlot(displayIVPlotProperty);
            displayIVPlot.SetLabelVisible(true);
            displayIVPlot.SetLabelEnabled(true);
            displayIVPlot.LimitMinLower = false;
            displayIVPlot.Dock = DockStyle.Fill;
            displayIVPlot.SetYAxisLeftUserCanEdit(AppSettings.YAxisUserCanEdit);
            displayIVPlot.EvtChangeCurrentValue += OnDisplayIVPlotEvtChangeCurrentValue;
            tabPageIVPlot.Controls.Add(displayIVPlot);
            tabControlIVDoseResponsePlots.Controls.Add(tabPageIVPlot);

            // create doserespone-plot
            tabPageDoseResponsePlot = new TabPage();
            tabPageDoseResponsePlot.Text = "Dose-Response-Curve";

            displayDoseResponsePlotProperty = new PropertyGUIMode();
            // The dose-response x axis is logarithmic. A second y axis is labelled for area beside
            // the current axis.
            displayDoseResponsePlotProperty.PlotAxisXScaleType = PropertyGUIMode.ScaleType.Logarithmic;
            displayDoseResponsePlotProperty.PlotAxisXLabel = "Concentration [mM]";
            displayDoseResponsePlotProperty.PlotAxisXMin = 0;
            displayDoseResponsePlotProperty.PlotAxisXSpan = 30000;
            displayDoseResponsePlotProperty.PlotAxisXUnitFactor = 1;
            displayDoseResponsePlotProperty.PlotAxisXTitleMarginSpacing = 0;
            displayDoseResponsePlotProperty.PlotAxisYLabel = "Current [nA]";
            displayDoseResponsePlotProperty.PlotAxisYUnitFactor = 1.0;
            displayDoseResponsePlotProperty.PlotAxisY2Label = "Area [nAs]";
            displayDoseResponsePlotProperty.PlotAxisY2UnitFactor = 1.0;
            // The plot draws from the same doseResponseCurves collection that the form owns.
            displayDoseResponsePlot = new DoseResponsePlot(displayDoseResponsePlotProperty, doseResponseCurves);
            displayDoseResponsePlot.SetLabelVisible(true);
            displayDoseResponsePlot.SetLabelEnabled(true);
            displayDoseResponsePlot.SetToolBarButtonHelpingCrossVisible(false);
            displayDoseResponsePlot.LimitMinLower = false;
            displayDoseResponsePlot.Dock = DockStyle.Fill;
            displayDoseResponsePlot.EvtChangeCurrentValue += OnDisplayDoseResponsePlotEvtChangeCurrentValue;
            // The plot asks the form to redraw through this event when the curve fit needs
            // updating.
            displayDoseResponsePlot.EvtRedrawToUpdateCurveFit += OnDisplayDoseResponsePlotEvtRedrawToUpdateCurveFit;
            tabPageDoseResponsePlot.Controls.Add(displayDoseResponsePlot);
            tabControlIVDoseResponsePlots.Controls.Add(tabPageDoseResponsePlot);


        }

        private void OnTabControlIVDoseResponsePlots_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl tabControl = (TabControl)sender;
            // Index 0 is the IV page, and any other index shows the dose-response plot.
            switch (tabControl.SelectedIndex) {
                case 0:
                    ShowIVPlot();
                    break;
                default:
                    showDoseResponsePlot();
                    break;
            }
        }
//-----------------------------------------------------------------------------
// MRU menu
//-----------------------------------------------------------------------------
        private void OnMruFile(int number, String filename)
        {
            // A recent-file click takes the same LoadPlate path as the Open dialog, so a file that
            // has since gone is reported and dropped from the recent list there.
            LoadPlate(filename);
        }

//-----------------------------------------------------------------------------
// File menu
//-----------------------------------------------------------------------------   
        private Tuple<bool, String> GetPlateIniFilename()
        {
            // Plate.ini is looked up in the Roboocyte2 settings folder, where Roboocyte2.ini is.
            ConfigFileHelper cfgHelper = new ConfigFileHelper(appSettingsFileNameRobo2, Robo2ProductName);
            // Plate.ini is resolved in the Roboocyte2 settings folder, and the path is returned
            // either way so failure messages can name it.
            String filename = cfgHelper.GetIniFileName("Plate.ini");
            if (File.Exists(filename)) {
                IniConfigSource cfgSourcePlate = new IniConfigSource(filename);
                // The file counts as usable only if it exists and parses into at least one
                // section; an empty file gives false.
                if (cfgSourcePlate.Configs.Count > 0) {
                    return Tuple.Create(true, filename);
                }
            }
            return Tuple.Create(false, filename);
        }

        private void OnMenuFileOpenPlateFromFileSystemClick(object sender, EventArgs e)
        {
            OpenPlate();
        }

        private void toolStripButtonOpenPlate_Click(object sender, EventArgs e)
        {
            OpenPlate();
        }

        private void OnMenuFileClosePlateClick(object sender, EventArgs e)
        {
            RemovePlateEntriesFromGui();
            // Dropping the query helper means nothing can query the closed plate. Database
            // selection is enabled again only while no plate is open. No tree node is chosen any
            // more, so changing the time unit has no lists to refill.
            dbQueryHelper = null;
            wstn = new WellSeriesTreeTag(EnTreeNodeType.unknown, -1);

            // Resets the title, dropping the plate ID that LoadPlate appended.
            this.Text = Application.ProductName;

            menuSelectDatabase.Enabled = true;
            menuFileClosePlate.Enabled = false;
        }

        private void OpenPlate()
        {
            ConfigFileHelper cfgHelper = new ConfigFileHelper(appSettingsFileNameRobo2, Robo2ProductName);
            String appPath = cfgHelper.GetUserAppSettingsIniFileName();

            String initialDir;
            // DefaultDirectoryIndex picks the start folder: 0 is Roboinject's plate folder, 1 is
            // Roboocyte2's, and 2 is this application's own plate folder unless that is empty. Any
            // other value, or an empty own folder, falls back to Roboocyte2's folder.
            int defaultSelector = AppSettings.DefaultDirectoryIndex;
            switch (defaultSelector) {
                case 0:
                    initialDir = roboinjectPlatesDirectory;
                    break;
                case 1:
                    initialDir = roboocyte2PlatesDirectory;
                    break;
                case 2:
                    initialDir = (AppSettings.Roboocyte2PlusPlatesDirectory == String.Empty) ? roboocyte2PlatesDirectory : AppSettings.Roboocyte2PlusPlatesDirectory;
                    break;
                default:
                    initialDir = roboocyte2PlatesDirectory;
                    break;
            }

            openPlateFileDialog.InitialDirectory = initialDir;
            // Two filter entries: plate files with PlateSettings.FileExtension first, then all
            // files.
            openPlateFileDialog.Filter =
                "Roboocyte2 plate files (*." + PlateSettings.FileExtension + ")" +
                "|*." + PlateSettings.FileExtension + "|All files (*.*)|*.*";

            // Cancelling the dialog loads nothing and leaves the open plate as it is.
            if (openPlateFileDialog.ShowDialog() == DialogResult.OK) {
                LoadPlate(openPlateFileDialog.FileName);
            }
        }

        private void LoadPlate(String fileName)
        {
            // The open plate's settings and raw data reader are put aside: they come back when the
            // new plate is not taken, and the reader is closed once it is.
            PlateSettings openPlateSettings = plateSettings;
            RawDataReader openDataReader = dataReader;
            dataReader = new RawDataReader();
            // Decides in the finally block which reader is closed and whether the previous plate's
            // state is put back.
            bool opened = false;
            try {
                Tuple<bool, String> iniTuple = GetPlateIniFilename();
                // With no usable Plate.ini the load stops; the finally block still closes the
                // fresh reader and restores the previous one.
                if (iniTuple.Item1 == false) {
                    DisplayStandardErrorMessage("Could not find file: " + iniTuple.Item2 + "\nCan not open plate");
                    return;
                }
                // If the file is missing here, for example an old recent-list entry, a message is
                // shown, the entry is dropped from the recent list and the screen is left as it is.
                if (File.Exists(fileName) == false) {
                    String msg = "Plate file not found: " + fileName;
                    DisplayStandardErrorMessage(msg);
                    mruMenu.RemoveFile(fileName);
                    return;
                }

                // The wait cursor is reset in the finally block, so every exit path, early returns
                // included, puts back the default cursor.
                this.Cursor = Cursors.WaitCursor;

                // The lists, plots and curves are cleared only after the new plate and its raw
                // data have opened and the plate was found in the database. Otherwise the plate
                // already shown stays on screen.
                if (DoLoadFile(fileName, iniTuple.Item2)) {
                    try {
                        // Result codes from CheckPlateInDatabase: 0 is a match, 2 is the same GUID
                        // under another plate ID, and any other value (1) is not found.
                        int result = CheckPlateInDatabase(plateSettings.PlateInfo.guid.ToString(), plateSettings.PlateInfo.PlateID);
                        if (result == 0) {
                            ClearListViews();
                            PlotClear();
                            displayDoseResponsePlot.RemoveAllDRCs();
                            doseResponseCurves.Clear();
                            displayIVPlot.RemoveChannels();
                            opened = true;
                            // The query helper is bound to this plate's ID and GUID text and
                            // replaces any helper from the previous plate.
                            dbQueryHelper = new DBListViewQueries(roboocyte2DataSet, plateSettings.PlateInfo.PlateID, plateSettings.PlateInfo.guid.ToString());
                            QueryAndFillTreeView(plateSettings.PlateInfo.PlateID);
                            this.Text = Application.ProductName + " - " + plateSettings.PlateInfo.PlateID;
                            // Only a taken plate is added to the recent list, and database
                            // selection stays locked while it is open.
                            mruMenu.AddFile(fileName);
                            menuSelectDatabase.Enabled = false;
                            menuFileClosePlate.Enabled = true;
                        } else if (result == 2) {
                            DisplayStandardErrorMessage("Plate found in database " + AppSettings.DatabaseFile + " with same GUID but different plate name");
                        } else {
                            DisplayStandardErrorMessage("Plate not found in database: " + AppSettings.DatabaseFile);
                        }
                    } catch (ArgumentException ae) {
                        // An ArgumentException from the database check or list filling closes the
                        // new reader, resets the title and drops the file from the recent list.
                        dataReader.Close();
                        this.Text = Application.ProductName;
                        String errorMsg = String.Format("Error retrieving data from database: " + AppSettings.DatabaseFile + "\n" + ae.Message);
                        DisplayStandardErrorMessage(errorMsg);
                        mruMenu.RemoveFile(fileName);
                    }

                    // Once the plate is taken, no dose-response curve built while the lists were
                    // filled outlives the load. The curve collection and the plot are cleared
                    // together so the plot never holds curves the collection has lost.
                    if (opened) {
                        displayDoseResponsePlot.RemoveAllDRCs();
                        doseResponseCurves.Clear();
                    }
                }
            } catch (FileNotFoundException fnfe) {
                // Reports a missing raw data file; any exception other than these two still passes
                // through the finally block and then leaves the method.
                String errorMsg = "Raw data file for the plate is missing: " + fnfe.Message;
                DisplayStandardErrorMessage(errorMsg);
            } catch (Robo2FileIO.ExcFileIO fioe) {
                String errorMsg = "Could not load plate file: " + fioe.Message;
                DisplayStandardErrorMessage(errorMsg);
            } finally {
                // Example: plate A is open and loading B fails the database check, so opened is
                // false, B's reader is closed, and A's reader and settings come back. If B is
                // taken, A's reader is closed instead.
                if (opened) {
                    openDataReader.Close();
                } else {
                    dataReader.Close();
                    dataReader = openDataReader;
                    plateSettings = openPlateSettings;
                }
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Looks the plate up by GUID and compares the stored plate ID with the one from the plate
        /// file.
        /// </summary>
        private int CheckPlateInDatabase(String plateGuid, String rpfPlateID)
        {
            String dbPlateID;
            // The ID comparison is an exact, case-sensitive string match. For example, GUID found
            // with "P1" in the database while the file says "P2" gives 2.
            if (dbMan.PlateInDatabase(plateGuid, out dbPlateID)) {
                if (dbPlateID != rpfPlateID) {
                    // plate with same GUID but different id found
                    return 2;
                } else {
                    // plate found in DB
                    return 0;
                }
            } else {
                // plate not found in DB
                return 1;
            }
        }

        /// <summary>
        /// Open files associated with plate, i.e. plate file (rpf) and raw data file (xrd).
        /// </summary>
        /// <param name="plateFile">Full path to plate (rpf) file.</param>
        /// <returns>Indicating whether opening of plate and raw data files were successful or not.</returns>
        private bool DoLoadFile(String plateFile, String iniFile)
        {
            // plateSettings is replaced before loading; when LoadPlate does not take the plate it
            // restores the previous settings itself.
            plateSettings = new PlateSettings();
            // Item1 is the success flag, and Item2 carries the error text shown in the message
            // below.
            Tuple<bool, String> tuple = plateSettings.LoadForRoboocyte2(plateFile, iniFile);
            if (tuple.Item1) {
                // LoadPlate hands in a new reader and closes the last plate's once this one is taken.
                dataReader.Close();
                // The raw data file is the plate path with its extension changed to the raw data
                // extension, in the same folder.
                if (plateSettings.IsRoboInjectFile == false) {
                    String rawDataFileName = Path.ChangeExtension(plateFile, RawDataIO.RawDataFileExtension);
                    dataReader.Open(rawDataFileName);
                    // A reader that fails to open is closed again and false is returned, so
                    // LoadPlate keeps the previous plate.
                    if (dataReader.FileOpen) {
                        return true;
                    }
                    dataReader.Close();
                    return false;
                }
                // A Roboinject plate has no raw data file. The reader stays closed, only a warning
                // is shown, and true lets LoadPlate go on to the database check.
                DisplayStandardWarningMessage("No recordings found for the plate: " + plateSettings.PlateInfo.PlateID);
                return true;
            } else {
                MessageBox.Show("Cannot open plate file " + plateFile + "\n" + tuple.Item2, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

    }
}
