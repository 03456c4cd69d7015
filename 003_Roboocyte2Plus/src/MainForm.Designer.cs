namespace Roboocyte2Plus
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        public const string NAString = "N/A";
        private const string defaultDatabase = "Roboocyte2.accdb";
        private const string appSettingsFileNameRoboinject = "RoboInjectParams.ini";
        private const string appSettingsFileNameRobo2 = "Roboocyte2.ini";
        private const string RoboinjectProductName = "Roboinject";
        private const string Robo2ProductName = "Roboocyte2";
        private const string appSettingsFileName = "Roboocyte2+.ini";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuSettings;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.SplitContainer splitContainerTreeList;
        private System.Windows.Forms.TreeView tvPlate;
        private System.Windows.Forms.TabControl tabControlListViews;
        private System.Windows.Forms.TabPage tabPageResults;
        private System.Windows.Forms.TabPage tabPageSettings;
        private System.Windows.Forms.ToolStripMenuItem menuFileOpenPlateFromFileSystem;
        private Robo2DB.Roboocyte2DataSet roboocyte2DataSet;
        private System.Windows.Forms.BindingSource platesBindingSource;
        private Robo2DB.Roboocyte2DataSetTableAdapters.PlatesTableAdapter platesTableAdapter;
        private Robo2DB.Roboocyte2DataSetTableAdapters.TableAdapterManager tableAdapterManager;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private Robo2DB.Roboocyte2DataSetTableAdapters.PlateRecordingsTableAdapter plateRecordingsTableAdapter;
        private System.Windows.Forms.BindingSource plateRecordingsBindingSource;
        private System.Windows.Forms.ToolStripButton toolStripButtonOpenPlate;
        private System.Windows.Forms.OpenFileDialog openPlateFileDialog;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuFileExit;
        private System.Windows.Forms.BindingSource rOIsBindingSource;
        private Robo2DB.Roboocyte2DataSetTableAdapters.CorrectionROIsTableAdapter rOIsTableAdapter;
        private System.Windows.Forms.BindingSource additionalROIsBindingSource;
        private Robo2DB.Roboocyte2DataSetTableAdapters.AnalysisROIsTableAdapter analysisROIsTableAdapter;
        private System.Windows.Forms.TabPage tabPageInfo;
        private System.Windows.Forms.Panel panelPlots;
        private System.Windows.Forms.SplitContainer splitContainerPlots;
        private System.Windows.Forms.Panel panelControl;
        private System.Windows.Forms.CheckBox checkBoxLeakSubtraction;
        private System.Windows.Forms.ToolStripMenuItem menuFileRecentFile;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem menuHelpAbout;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelRawDataPlotControls;
        private System.Windows.Forms.Button buttonSetROICursors;
        private LidorSystems.IntegralUI.Lists.TreeListView tlvResults;
        private LidorSystems.IntegralUI.Lists.TreeListView tlvSettings;
        private LidorSystems.IntegralUI.Lists.TreeListView tlvInfo;
        private System.Windows.Forms.Button buttonZoomToFit;
        private System.Windows.Forms.ToolTip toolTipPlotControl;
        private System.Windows.Forms.CheckBox checkBoxBaselineSubtraction;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.CheckBox checkBoxDriftCorrection;
        private System.Windows.Forms.ComboBox comboBoxTimeUnit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPageLiquids;
        private LidorSystems.IntegralUI.Lists.TreeListView tlvLiquids;
        private System.Windows.Forms.BindingSource appliedCompoundsBindingSource;
        private Robo2DB.Roboocyte2DataSetTableAdapters.AppliedCompoundsTableAdapter appliedCompoundsTableAdapter;
        private System.Windows.Forms.BindingSource versionHistoryBindingSource;
        private Robo2DB.Roboocyte2DataSetTableAdapters.VersionHistoryTableAdapter versionHistoryTableAdapter;
        private System.Windows.Forms.Button buttonRetrieveCursors;
        private System.Windows.Forms.Panel panelVoltagePlot;
        private System.Windows.Forms.Panel panelCurrentPlot;
        private System.Windows.Forms.BindingSource rOICompoundsBindingSource;
        private Robo2DB.Roboocyte2DataSetTableAdapters.ROICompoundsTableAdapter rOICompoundsTableAdapter;
        private System.Windows.Forms.ToolStripMenuItem menuSettingsDirectories;
        private System.Windows.Forms.Panel panelListTabs;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButtonSelectAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonExpandAll;
        private System.Windows.Forms.Button buttonShowHideCorrectionROIs;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem menuSelectDatabase;
        private System.Windows.Forms.OpenFileDialog openDatabaseDialog;
        private System.Windows.Forms.ToolStripMenuItem menuFileClosePlate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem menuFileOpenPlate;
        private System.Windows.Forms.TabPage tabPageInjectionInfos;
        private LidorSystems.IntegralUI.Lists.TreeListView tlvInjectionInfos;

        private bool AnalysisDebug;
        private bool inSelection;
        private bool fromControlCheckBox;
        private bool mainFormLoaded;
        private int allListsExpandedState;
        private int allListsSelectedState;
        private bool areCorrectionRoisVisible;
        private TimeUnitHandler timeUnit;
        private WellSeriesTreeTag wstn;
        private string appSettingsFilePathRobo2;
        private string appSettingsFilePath;
        private string roboocyte2PlatesDirectory;
        private string roboinjectPlatesDirectory;
        private RoboPropDll.PlateSettings plateSettings;
        private Robo2FileIO.RawDataReader dataReader;
        private Robo2DataDisplay.PropertyGUIMode displayRecordingProperty;
        private Robo2DataDisplay.PanelIOCModeRecordingAnnotation displayRecording;
        private Robo2DataDisplay.PropertyGUIMode displayVoltageProperty;
        private Robo2DataDisplay.PanelIOCModeRecording displayVoltage;
        private System.Windows.Forms.TabControl tabControlIVDoseResponsePlots;
        private System.Windows.Forms.TabPage tabPageIVPlot;
        private Robo2DataDisplay.PropertyGUIMode displayIVPlotProperty;
        private Robo2PlusGUI.IVPlot displayIVPlot;
        private System.Windows.Forms.TabPage tabPageDoseResponsePlot;
        private Robo2DataDisplay.PropertyGUIMode displayDoseResponsePlotProperty;
        private Robo2PlusGUI.DoseResponsePlot displayDoseResponsePlot;
        private JWC.MruStripMenu mruMenu;
        private Robo2Analyzer.RoiAnalyzer Analyzer;
        private PropRobo2Analyzer.PropAnalyzer propAnalyzer;
        private ListViewHelper listViewHelper;
        private DBListViewQueries dbQueryHelper;
        private DBtoViewColumnMap DBtoViewMap;
        private Robo2DB.Robo2DBManager dbMan;
        private Robo2DB.Roboocyte2DataSetTableAdapters.SampleInfosTableAdapter sampleInfosTableAdapter;
        private Robo2DB.Roboocyte2DataSetTableAdapters.SampleTableAdapter sampleTableAdapter;
        private AllListItemMaps listItemMaps;
        private R2PlusResultProperties.DoseResponseCurveCollection doseResponseCurves;
        private bool isPlotUpdateSuspended;
        private bool isDBUpdateSuspended;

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
    }
}
