/*
 * Fills a details list with the PlateID and PlateFile of each row of the Plates table. The chosen
 * row is resolved to a file only when the form closes with OK. The OK button, Enter and a
 * double-click on a row all end with DialogResult OK. Closing is where FindPlateFile searches the
 * plate directories.
 */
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
            // The order of this array is the search order in FindPlateFile.
            plateDirectories = new[] { roboocyte2PlusPlatesDir, roboocyte2PlatesDir, roboinjectPlatesDir };
            InitializeComponent();
            labelDatabase.Text = "Database: " + currentDatabase;
            foreach (DataRow row in dataSet.Tables["Plates"].Rows) {
                listViewPlates.Items.Add(new ListViewItem(new[] { row["PlateID"].ToString(), row["PlateFile"].ToString() }));
            }
        }

        private void InitializeComponent()
        {
            labelDatabase = new Label();
            listViewPlates = new ListView();
            buttonOK = new Button();
            buttonCancel = new Button();

            // labelDatabase
            labelDatabase.Location = new Point(12, 9);
            labelDatabase.Size = new Size(440, 20);
            labelDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            // listViewPlates
            listViewPlates.View = View.Details;
            listViewPlates.FullRowSelect = true;
            listViewPlates.MultiSelect = false;
            listViewPlates.HideSelection = false;
            listViewPlates.Location = new Point(12, 32);
            listViewPlates.Size = new Size(440, 260);
            listViewPlates.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listViewPlates.Columns.Add("Plate ID", 150);
            listViewPlates.Columns.Add("Plate file", 280);
            listViewPlates.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; };

            // buttonOK
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(296, 302);
            buttonOK.Size = new Size(75, 23);
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            // buttonCancel
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(377, 302);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            // DlgDBPlates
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
            // Runs on every close. With Cancel, or with no row selected, SelectedPlate keeps its
            // empty value.
            if (DialogResult == DialogResult.OK && listViewPlates.SelectedItems.Count > 0) {
                SelectedPlate = FindPlateFile(listViewPlates.SelectedItems[0].SubItems[1].Text);
            }
        }

        /// <summary>The first existing file with plateFile's name in the plate directories, or empty.</summary>
        private string FindPlateFile(string plateFile)
        {
            // Only the file name of the stored path is used. Example: a stored path ending in
            // P01.rpf is looked up as P01.rpf in each plate directory, whatever folder the
            // database names.
            string name = Path.GetFileName(plateFile);
            foreach (string dir in plateDirectories) {
                // Plate directories given as null or empty are skipped.
                if (name != String.Empty && !String.IsNullOrEmpty(dir) && File.Exists(Path.Combine(dir, name))) {
                    return Path.Combine(dir, name);
                }
            }
            return String.Empty;
        }
    }
}
