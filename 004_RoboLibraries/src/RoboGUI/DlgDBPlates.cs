using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RoboGUI
{
    /// <summary>
    /// Lists the plates of the database's Plates table. On OK, SelectedPlate is the full path of
    /// the chosen plate's file: the first of the plate directories (Roboocyte2+, Roboocyte2,
    /// RoboInject) that holds a file with the name in the row's PlateFile. Empty when none is chosen or found.
    /// </summary>
    public class DlgDBPlates : Form
    {
        private readonly string[] plateDirectories;
        private ListView listViewPlates;
        private Label labelDatabase;
        private Button buttonOK;
        private Button buttonCancel;

        public string SelectedPlate { get; private set; } = String.Empty;

        public DlgDBPlates(DataSet dataSet, string currentDatabase, string roboinjectPlatesDir, string roboocyte2PlatesDir, string roboocyte2PlusPlatesDir)
        {
            plateDirectories = new[] { roboocyte2PlusPlatesDir, roboocyte2PlatesDir, roboinjectPlatesDir };
            InitializeComponent();
            labelDatabase.Text = "Database: " + currentDatabase;
            foreach (DataRow row in dataSet.Tables["Plates"].Rows) {
                listViewPlates.Items.Add(new ListViewItem(new[] { row["PlateID"].ToString(), row["PlateFile"].ToString() }));
            }
        }

        private void InitializeComponent()
        {
            labelDatabase = new Label { Location = new Point(12, 9), Size = new Size(440, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            listViewPlates = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, Location = new Point(12, 32), Size = new Size(440, 260), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            listViewPlates.Columns.Add("Plate ID", 150);
            listViewPlates.Columns.Add("Plate file", 280);
            listViewPlates.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(296, 302), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(377, 302), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { labelDatabase, listViewPlates, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(464, 337);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Open Plate from Database";
            FormClosing += OnFormClosing;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && listViewPlates.SelectedItems.Count > 0) {
                SelectedPlate = FindPlateFile(listViewPlates.SelectedItems[0].SubItems[1].Text);
            }
        }

        /// <summary>The first existing file with plateFile's name in the plate directories, or empty.</summary>
        private string FindPlateFile(string plateFile)
        {
            string name = Path.GetFileName(plateFile);
            foreach (string dir in plateDirectories) {
                if (name != String.Empty && !String.IsNullOrEmpty(dir) && File.Exists(Path.Combine(dir, name))) {
                    return Path.Combine(dir, name);
                }
            }
            return String.Empty;
        }
    }
}
