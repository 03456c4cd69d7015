/*
 * Shows a dialog where the user picks which data columns to export and in what order, the output
 * file, the column separator and which kinds of data to include; the caller reads the choices
 * through the public properties once the dialog closes with OK. An ordered dictionary maps every
 * column name to a selected flag and is the source of truth from which the Available list is
 * rebuilt. Columns selected later are appended to the Selected list, and the up and down buttons
 * reorder blocks there. AvailableColumnNames must be set before the column buttons are used, since
 * they dereference the dictionary it creates.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Roboocyte2Plus
{
    public partial class DlgExportData : Form
    {
        /// <summary>
        /// Keys keep the order given to AvailableColumnNames; values are boxed bools, true when the
        /// column currently sits in the Selected list.
        /// </summary>
        OrderedDictionary allAvailableColumnNames;

        /// <summary>
        /// Assigning resets the dialog: every flag becomes false, both lists are emptied, and the
        /// Available list is refilled in the set's enumeration order. A name repeated in the input
        /// would make OrderedDictionary.Add throw, which an ISet rules out.
        /// </summary>
        public ISet<String> AvailableColumnNames
        {
            set
            {
                if (this.allAvailableColumnNames == null)
                {
                    this.allAvailableColumnNames = new OrderedDictionary();
                }
                else
                {
                    this.allAvailableColumnNames.Clear();
                }
                this.listBoxAvailableColumns.Items.Clear();
                this.listBoxSelectedColumns.Items.Clear();
                foreach (String colName in value)
                {
                    allAvailableColumnNames.Add(colName, false);
                    this.listBoxAvailableColumns.Items.Add(colName);
                }
                // Preselects the first entry so that pressing the select button at once moves
                // something.
                if (listBoxAvailableColumns.Items.Count > 0)
                {
                    this.listBoxAvailableColumns.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Builds a new HashSet from the Selected list's items on each read, so later changes to
        /// the dialog do not alter a set already returned.
        /// </summary>
        public ISet<String> SelectedColumnNames
        {
            get
            {
                HashSet<String> selectedColNames = new HashSet<string>();
                foreach (String colName in this.listBoxSelectedColumns.Items)
                {
                    selectedColNames.Add(colName);
                }
                return selectedColNames;
            }
        }

        public String ExportFilePath
        {
            get { return textBoxExportFilePath.Text; }
            set { textBoxExportFilePath.Text = value; }
        }

        public bool ExportTable
        {
            get { return this.checkBoxExportTable.Checked; }
        }

        public bool ExportResults
        {
            get { return this.checkBoxExportResults.Checked; }
        }

        public bool ExportTrace
        {
            get { return this.checkBoxExportTrace.Checked; }
        }

        /// <summary>
        /// Voltage counts only together with Trace, matching the trace checkbox handler that clears
        /// and disables Voltage when Trace is off.
        /// </summary>
        public bool ExportVoltage
        {
            get { bool exportVoltage = this.checkBoxExportTrace.Checked && this.checkBoxExportVoltage.Checked; ; return exportVoltage; }
        }

        /// <summary>
        /// Starts as a tab and is changed only by the radio buttons and by the separator text box
        /// losing focus.
        /// </summary>
        public char ColumnSeparator { get; private set; }

        public DlgExportData()
        {
            InitializeComponent();
            ColumnSeparator = '\t';
            // Gives the Available list the initial focus so keyboard selection works as soon as
            // the dialog opens.
            this.ActiveControl = this.listBoxAvailableColumns;
        }

        /// <summary>
        /// Opens in the folder of the current path, or in the chooser's own folder when the path is
        /// empty or not valid. The path only changes if the user confirms the dialog.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            String currentDir = String.Empty;
            try
            {
                currentDir = Path.GetDirectoryName(ExportFilePath);
            }
            catch (ArgumentException)
            {
            }
            this.saveFileDialog1.InitialDirectory = currentDir;
            this.saveFileDialog1.FileName = ExportFilePath;
            if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                ExportFilePath = this.saveFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Rebuilds from the dictionary rather than appending, so a deselected column returns to
        /// its original position. For example, with columns A, B, C and only B selected, the list
        /// becomes A, C.
        /// </summary>
        private void updateAvailableColumnListBox()
        {
            this.listBoxAvailableColumns.Items.Clear();
            foreach (DictionaryEntry entry in this.allAvailableColumnNames)
            {
                if (!(bool)entry.Value)
                {
                    this.listBoxAvailableColumns.Items.Add((String)entry.Key);
                }
            }
        }

        /// <summary>
        /// Moves the highlighted entries of either list to the other side. Selecting appends them
        /// to the Selected list in highlight order; deselecting removes them and lets the Available
        /// list be rebuilt. Afterwards, a neighbour of the moved block is highlighted so that
        /// repeated clicks keep working.
        /// </summary>
        private void processSelectedEntries(ListBox currentListBox, bool selectCol)
        {
            // Nothing is highlighted, so there is nothing to move, and the neighbour lookup below
            // would index an empty collection.
            if (currentListBox.SelectedIndex < 0) return;

            // Selected from the Available ListBox need to also be
            // selected for the Selected ListBox; so keep track of them
            List<String> selectedItems = new List<string>();

            foreach (String selectedColName in currentListBox.SelectedItems)
            {
                allAvailableColumnNames[selectedColName] = selectCol;
                selectedItems.Add(selectedColName);
            }

            // Are there more unselected list items before/after
            // the selected ones? If so, try to set the selection to
            // they are still displayed one after deselecting them
            int firstSelectedIndex = currentListBox.SelectedIndices[0] - 1;
            // The neighbours are captured by name before the lists change, because their indices
            // shift once the moved items are gone. For example, with Available A, B, C, D and B, C
            // highlighted, entryBefore is A and entryAfterwards is D. After the move the list is
            // A, D, the name search finds D at index 1, and D is highlighted.
            int lastSelectedIndex = currentListBox.SelectedIndices[currentListBox.SelectedIndices.Count - 1] + 1;

            string entryBefore = (firstSelectedIndex < 0) ? null : (String)currentListBox.Items[firstSelectedIndex];
            string entryAfterwards = (lastSelectedIndex >= currentListBox.Items.Count) ? null : (String)currentListBox.Items[lastSelectedIndex];

            // select from Available and append to Selected
            // deselect from Selected and add to Available
            if (selectCol)
            {
                foreach (String selectedColName in selectedItems)
                {
                    this.listBoxSelectedColumns.Items.Add(selectedColName);
                }
            }
            else
            {
                foreach (String selectedColName in selectedItems)
                {
                    this.listBoxSelectedColumns.Items.Remove(selectedColName);
                }
            }

            // Runs in both directions: on select it drops the moved names, and on deselect it
            // restores them in dictionary order.
            this.updateAvailableColumnListBox();

            // set the selection to the item after the selection if possible,
            // otherwise, try to set it to the one before, otherwise don't select anything
            if (entryAfterwards == null)
            {
                entryAfterwards = entryBefore;
                if (entryAfterwards == null) return;
            }
            for (int i = 0; i < currentListBox.Items.Count; i++)
			{
                if ((String)currentListBox.Items[i] == entryAfterwards)
                {
                    lastSelectedIndex = i;
                }
			}
            currentListBox.SetSelected(lastSelectedIndex, true);
        }

        private void buttonSelectColumn_Click(object sender, EventArgs e)
        {
            processSelectedEntries(this.listBoxAvailableColumns, true);
        }

        private void buttonDeselectColumns_Click(object sender, EventArgs e)
        {
            processSelectedEntries(this.listBoxSelectedColumns, false);
        }

        private void buttonDeselectAll_Click(object sender, EventArgs e)
        {
            // If nothing is selected, the Available list is left untouched, along with its current
            // highlight.
            if (this.listBoxSelectedColumns.Items.Count == 0) return;
            for (int i = 0; i < this.allAvailableColumnNames.Count; i++)
            {
                // The integer indexer of OrderedDictionary sets the value at that position while
                // keeping the key.
                this.allAvailableColumnNames[i] = false;
            }
            this.listBoxSelectedColumns.Items.Clear();
            this.updateAvailableColumnListBox();
        }

        /// <summary>
        /// Replaces any custom order in the Selected list with the dictionary's original order. It
        /// does nothing when the Available list is already empty.
        /// </summary>
        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            if (this.listBoxAvailableColumns.Items.Count == 0) return;
            this.listBoxSelectedColumns.Items.Clear();
            for (int i = 0; i < this.allAvailableColumnNames.Count; i++)
            {
                this.allAvailableColumnNames[i] = true;
            }
            foreach (DictionaryEntry entry in this.allAvailableColumnNames)
            {
                this.listBoxSelectedColumns.Items.Add(entry.Key);
            }
            this.listBoxAvailableColumns.Items.Clear();
        }

        /// <summary>
        /// Both radio buttons share this handler, and CheckedChanged fires on the button being
        /// unchecked as well as on the one being checked. Only the newly checked button is acted
        /// on, so each switch is applied once.
        /// </summary>
        private void radioButtonColumnSeparator_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton chkButton = sender as RadioButton;
            if (chkButton == null)
            {
                MessageBox.Show("Sender is not a RadioButton");
                return;
            }
            if (!chkButton.Checked)
            {
                return;
            }

            if (chkButton == this.radioButtonTabColumnSeparator)
            {
                this.textBoxDefinedColumnSeparator.Clear();
                this.textBoxDefinedColumnSeparator.Enabled = false;
                this.ColumnSeparator = '\t';
            }
            else if (chkButton == this.radioButtonDefinedColumnSeparator)
            {
                this.textBoxDefinedColumnSeparator.Enabled = true;
                // Choosing a defined character presets a semicolon so that the box and
                // ColumnSeparator agree from the start.
                this.textBoxDefinedColumnSeparator.Text = ";";
                this.ColumnSeparator = ';';
            }
        }

        /// <summary>
        /// The box allows at most one character, so the text is either one character, which becomes
        /// the separator, or empty, which falls back to a semicolon.
        /// </summary>
        private void textBoxDefinedColumnSeparator_OnLostFocus(object sender, EventArgs e)
        {
            String s = this.textBoxDefinedColumnSeparator.Text;
            if (s.Length == 1)
            {
                this.ColumnSeparator = s[0];
            }
            else
            {
                this.ColumnSeparator = ';';
            }
        }

        private void DlgExportData_FormClosing(object sender, FormClosingEventArgs e)
        {
            return;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The dialog closes with OK only when a table export has at least one column and at least
        /// one export kind is checked. On failure it stays open after the message.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // must have selected columns, when exporting a table      
            if (this.checkBoxExportTable.Checked && this.listBoxSelectedColumns.Items.Count == 0)
            {
                MessageBox.Show("No columns to export selected");
                return;
            }
            if (!this.checkBoxExportTable.Checked && !this.checkBoxExportResults.Checked && !this.checkBoxExportTrace.Checked && !this.checkBoxExportVoltage.Checked)
            {
                MessageBox.Show("Please select at least one Export Option");
                return;
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Voltage depends on Trace, so turning Trace off also unchecks Voltage. Without this, a
        /// hidden checked state could persist while the box is disabled.
        /// </summary>
        private void checkBoxExportTrace_CheckedChanged(object sender, EventArgs e)
        {

            if (this.checkBoxExportTrace.Checked)
            {
                this.checkBoxExportVoltage.Enabled = true;
            }
            else
            {
                this.checkBoxExportVoltage.Checked = false;
                this.checkBoxExportVoltage.Enabled = false;
            }
        }

        private void checkBoxExportTable_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Refills the Selected list in the new order, then marks each previously highlighted name
        /// as selected again so the moved block stays highlighted for further clicks.
        /// </summary>
        private void buildUpSelectedColumnListBox(List<String> newOrderedColumns, HashSet<String> selectedColumns)
        {
            this.listBoxSelectedColumns.Items.Clear();
            foreach (String s in newOrderedColumns)
            {
                this.listBoxSelectedColumns.Items.Add(s);
            }
            foreach (String s in selectedColumns)
            {
                this.listBoxSelectedColumns.SelectedItem = s;
            }
        }

        /// <summary>
        /// Shifts each contiguous block of highlighted columns up by one place. One column is held
        /// back while scanning: a highlighted column that follows an unhighlighted held one is
        /// emitted first, jumping over it. For example, A, B, C, D with C and D highlighted becomes
        /// A, C, D, B. A block already at the top stays in place.
        /// </summary>
        private void buttonColumnUp_Click(object sender, EventArgs e)
        {
            if (listBoxSelectedColumns.SelectedIndex < 0 || listBoxSelectedColumns.Items.Count < 2) return;

            HashSet<String> selectedItems = new HashSet<string>();

            foreach (String selectedColName in listBoxSelectedColumns.SelectedItems)
            {
                selectedItems.Add(selectedColName);
            }

            List<String> newOrderedColumns = new List<string>();
            String firstCol = (String)listBoxSelectedColumns.Items[0];
            for (int i = 1; i < listBoxSelectedColumns.Items.Count; i++)
            {
                String secondCol = (String)listBoxSelectedColumns.Items[i];
                if (!selectedItems.Contains(firstCol) && selectedItems.Contains(secondCol))
                {
                    newOrderedColumns.Add(secondCol);
                }
                else
                {
                    newOrderedColumns.Add(firstCol);
                    firstCol = secondCol;
                }
            }
            newOrderedColumns.Add(firstCol);

            this.buildUpSelectedColumnListBox(newOrderedColumns, selectedItems);
        }

        private void buttonColumnDown_Click(object sender, EventArgs e)
        {
            if (listBoxSelectedColumns.SelectedIndex < 0 || listBoxSelectedColumns.Items.Count < 2) return;

            HashSet<String> selectedItems = new HashSet<string>();

            foreach (String selectedColName in listBoxSelectedColumns.SelectedItems)
            {
                selectedItems.Add(selectedColName);
            }

            List<String> newOrderedColumns = new List<string>();
            // Mirrors the up move by scanning from the end and inserting at the front. For
            // example, A, B, C, D with A and B highlighted becomes C, A, B, D.
            String firstCol = (String)listBoxSelectedColumns.Items[listBoxSelectedColumns.Items.Count - 1];
            for (int i = listBoxSelectedColumns.Items.Count - 2; 0 <= i; i--)
            {
                String secondCol = (String)listBoxSelectedColumns.Items[i];
                if (!selectedItems.Contains(firstCol) && selectedItems.Contains(secondCol))
                {
                    newOrderedColumns.Insert(0, secondCol);
                }
                else
                {
                    newOrderedColumns.Insert(0, firstCol);
                    firstCol = secondCol;
                }
            }
            newOrderedColumns.Insert(0, firstCol);

            this.buildUpSelectedColumnListBox(newOrderedColumns, selectedItems);
        }
    }
}
