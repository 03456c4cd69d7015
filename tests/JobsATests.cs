/*
 * Drives the main form through FormHarness the way a user would: it opens databases and plates
 * through menus, the toolbar and file dialogs, selects tree nodes and list rows, checks rows and
 * closes the window. Dialogs are answered by setting AnswerDialog before the click that opens
 * them. Every message box text is collected in h.Messages, so the tests compare against the last
 * message or all of them. State carried between steps lives in the harness folder, its
 * Roboocyte2.accdb and the settings files the form writes. The static
 * Robo2DBManager.CurrentDatabase shows which database is in use.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Iocomp.Instrumentation.Plotting;
using LidorSystems.IntegralUI.Lists;
using RoboTools;
using Xunit;
using static Roboocyte2Plus.Tests.FormHarness;

namespace Roboocyte2Plus.Tests
{
    /// <summary>Databases, plates and the five lists as a user works with them (issue 13).</summary>
    public class JobsATests
    {
        /// <summary>
        /// These five lists mirror each other: selection, checks, select-all and expand-all are
        /// asserted across all of them.
        /// </summary>
        static readonly string[] ListNames = { "tlvResults", "tlvSettings", "tlvInfo", "tlvLiquids", "tlvInjectionInfos" };

        /// <summary>Answers Mono's file dialog: types the path into the file name box and presses Open.</summary>
        static Action<Form> Choose(string path)
        {
            return f => {
                // Only the plain ComboBox in DropDown style is taken as the file name box. Single
                // fails if the dialog has none or more than one.
                f.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                f.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
            };
        }

        static TreeListView List(FormHarness h, string name) { return h.Get<TreeListView>(name); }

        /// <summary>
        /// Joins a row's cell texts with |, so a whole row compares as one string.
        /// </summary>
        static string Cells(TreeListViewNode n) { return string.Join("|", n.SubItems.Select(s => s.Text)); }

        [Fact]
        public void SelectDatabaseRefusesReadOnlyFilesOpensAnotherAndReportsAForeignFile()
        {
            using (var h = new FormHarness()) {
                h.Start();
                // The second plate is written in its own folder with its own Roboocyte2.accdb
                // beside it, and db names that file. foreign is a plain text file next to it.
                string other = Recorder.SamplePlate.Write(Path.Combine(h.Folder, "other"), "Plate2");
                string db = Path.Combine(Path.GetDirectoryName(other), "Roboocyte2.accdb"), foreign = db + ".txt";
                File.WriteAllText(foreign, "not a database " + new string('x', 200));

                // A read-only file is refused with a message. The attribute is reset afterwards so
                // that choosing db again can succeed.
                File.SetAttributes(db, FileAttributes.ReadOnly);
                h.AnswerDialog = Choose(db);
                h.Call("menuSelectDatabase_Click", null, EventArgs.Empty);
                Assert.Equal("Database is readonly: " + db, h.Messages.Last());
                File.SetAttributes(db, FileAttributes.Normal);

                h.AnswerDialog = Choose(foreign);
                h.Call("menuSelectDatabase_Click", null, EventArgs.Empty);
                // A file that is not a database fails the update, and the message ends with a
                // closing notice. The check on CurrentDatabase shows that the first database is
                // still in use.
                Assert.StartsWith("Database update failed: ", h.Messages.Last());
                Assert.EndsWith("\nClosing Program", h.Messages.Last());
                Assert.Equal(h.Database, Robo2DB.Robo2DBManager.CurrentDatabase);

                h.AnswerDialog = Choose(db);
                h.Call("menuSelectDatabase_Click", null, EventArgs.Empty);
                // Choosing db again adds no message to the two so far, and it becomes the current
                // database.
                Assert.Equal(2, h.Messages.Count);
                Assert.Equal(db, Robo2DB.Robo2DBManager.CurrentDatabase);
                // Its plates open now; the first database's plate is not found in it.
                h.Call("LoadPlate", h.PlateFile);
                // The first plate's GUID is not in the other database, so that plate is not found.
                Assert.StartsWith("Plate not found in database: " + db, h.Messages.Last());
                h.Call("LoadPlate", other);
                // The window title names the plate that was opened.
                Assert.Equal(h.Form.ProductName + " - Plate2", h.Form.Text);
            }
        }

        [Fact]
        public void TheToolbarButtonOpensAPlateWithItsTitleAndTreeCounts()
        {
            using (var h = new FormHarness()) {
                h.Start();
                // The open-plate button shows the file dialog, which is answered with the sample
                // plate's path.
                h.AnswerDialog = Choose(h.PlateFile);
                h.Get<ToolStripButton>("toolStripButtonOpenPlate").PerformClick();
                Application.DoEvents();
                Assert.Empty(h.Messages);
                Assert.Equal(h.Form.ProductName + " - Plate1", h.Form.Text);
                TreeNode plate = h.Get<TreeView>("tvPlate").Nodes.Cast<TreeNode>().Single();
                // Per well 6 dose-response, 7 IV and 5 leak recordings.
                Assert.Equal("Plate1 (Wells: 4, Recs: 72, 28)", plate.Text);
                Assert.Equal(new[] { "Row A (Wells: 2, Recs: 36, 14)", "Row B (Wells: 2, Recs: 36, 14)" }, plate.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("Well A2 (Recs: 18, 7)", plate.Nodes[0].Nodes[1].Text);
                // While a plate is open the database cannot be switched. Closing the plate enables
                // the menu again, as the close test checks.
                Assert.False(h.Get<ToolStripMenuItem>("menuSelectDatabase").Enabled);
            }
        }

        [Fact]
        public void EachBadPlateGivesItsMessageAndLeavesTheOpenPlate()
        {
            using (var h = new FormHarness().StartWithPlate()) {
                h.SelectTree(0, 0);
                string dir = Path.Combine(h.Folder, "bad"), text = File.ReadAllText(h.PlateFile);
                Directory.CreateDirectory(dir);
                // noRaw sits in a folder without raw data. newGuid and otherID sit beside the
                // original and get a copy of its .xrd file, so each differs only in GUID or plate
                // ID.
                string noRaw = Path.Combine(dir, "NoRaw.rpf"), newGuid = Path.Combine(h.Folder, "NewGuid.rpf"), otherID = Path.Combine(h.Folder, "OtherID.rpf");
                File.WriteAllText(noRaw, text);
                File.WriteAllText(otherID, text.Replace("PlateID=Plate1", "PlateID=Other"));
                File.WriteAllText(newGuid, System.Text.RegularExpressions.Regex.Replace(text, "GUID=.*", "GUID=" + Guid.NewGuid()));
                foreach (string f in new[] { newGuid, otherID }) File.Copy(Path.ChangeExtension(h.PlateFile, "xrd"), Path.ChangeExtension(f, "xrd"));
                // This is where the form looks for Plate.ini. Moving it away makes the next
                // LoadPlate fail on reading it.
                string plateIni = new ConfigFileHelper("Roboocyte2.ini", "Roboocyte2").GetIniFileName("Plate.ini");
                string db = h.Database;

                File.Move(plateIni, plateIni + ".away");
                h.Call("LoadPlate", h.PlateFile);
                // The ini is put back at once, so each later load fails only for its own reason.
                File.Move(plateIni + ".away", plateIni);
                h.Call("LoadPlate", Path.Combine(dir, "Gone.rpf"));
                h.Call("LoadPlate", noRaw);
                h.Call("LoadPlate", newGuid);
                h.Call("LoadPlate", otherID);
                // The messages come in call order. The raw data message is cut to its first 40
                // characters, the fixed text before the path.
                Assert.Equal(new[] {
                    "Could not find file: " + plateIni + "\nCan not open plate",
                    "Plate file not found: " + Path.Combine(dir, "Gone.rpf"),
                    "Raw data file for the plate is missing: ",
                    "Plate not found in database: " + db,
                    "Plate found in database " + db + " with same GUID but different plate name" },
                    h.Messages.Select(m => m.StartsWith("Raw") ? m.Substring(0, 40) : m));

                // The open plate, its lists and its raw data are as they were.
                Assert.Equal(h.Form.ProductName + " - Plate1", h.Form.Text);
                // Well A1 stays selected, with its four header rows.
                Assert.Equal(4, List(h, "tlvResults").Nodes.Count);
                Assert.Equal("Plate1", h.Get<RoboPropDll.PlateSettings>("plateSettings").PlateInfo.PlateID);
                // The raw data reader still reads recording 1 of the open plate.
                Assert.NotNull(h.Get<Robo2FileIO.RawDataReader>("dataReader").ReadRecording(1, RoboPropDll.PropAmplifier.CHID_IC));
            }
        }

        [Fact]
        public void OpenPlateListsTheDatabasesPlatesAndOpensTheChosenOne()
        {
            using (var h = new FormHarness()) {
                h.Start();
                // A plate whose file is in none of the plate folders opens nothing; found there, it opens.
                File.Move(h.PlateFile, h.PlateFile + ".away");
                foreach (bool found in new[] { false, true }) {
                    if (found) File.Move(h.PlateFile + ".away", h.PlateFile);
                    // The dialog must list exactly Plate1 in both rounds. The answer selects it
                    // and presses OK.
                    h.AnswerDialog = f => {
                        ListView plates = f.Controls.OfType<ListView>().Single();
                        Assert.Equal("Plate1", plates.Items.Cast<ListViewItem>().Single().Text);
                        plates.Items[0].Selected = true;
                        f.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    };
                    h.Get<ToolStripMenuItem>("menuFileOpenPlate").PerformClick();
                    Application.DoEvents();
                    // Without the file the title stays bare; with it, the plate name is appended.
                    // Neither round shows a message.
                    Assert.Equal(h.Form.ProductName + (found ? " - Plate1" : ""), h.Form.Text);
                }
                Assert.Empty(h.Messages);
            }
        }

        [Fact]
        public void ARecentPlateReopensAfterARestartAndAGoneOneIsDropped()
        {
            using (var h = new FormHarness().StartWithPlate()) {
                h.Form.Close();
                // The new form reads the recent list back from the settings the first form saved
                // when it closed.
                h.Start();
                // A recent entry's text is its number and the full path. The lookup returns null
                // once the entry is gone.
                Func<ToolStripItem> recent = () => h.Get<ToolStripMenuItem>("menuFile").DropDownItems.Cast<ToolStripItem>()
                    .SingleOrDefault(i => i.Text == "1 " + h.PlateFile);
                recent().PerformClick();
                Assert.Equal(h.Form.ProductName + " - Plate1", h.Form.Text);

                File.Move(h.PlateFile, h.PlateFile + ".away");
                // An entry whose file was moved away gives the not-found message once, and it is
                // dropped from the menu.
                recent().PerformClick();
                Assert.Equal("Plate file not found: " + h.PlateFile, h.Messages.Single());
                Assert.Null(recent());
            }
        }

        [Fact]
        public void ClosePlateClearsTheTreeListsAndTitle()
        {
            using (var h = new FormHarness().StartWithPlate()) {
                h.SelectTree();
                h.Get<ToolStripMenuItem>("menuFileClosePlate").PerformClick();
                Assert.Empty(h.Get<TreeView>("tvPlate").Nodes);
                Assert.All(ListNames, n => Assert.Empty(List(h, n).Nodes));
                // With no plate open, the title is just the product name, the database can be
                // switched again and Close Plate is disabled.
                Assert.Equal(h.Form.ProductName, h.Form.Text);
                Assert.True(h.Get<ToolStripMenuItem>("menuSelectDatabase").Enabled);
                Assert.False(h.Get<ToolStripMenuItem>("menuFileClosePlate").Enabled);
                // No node is chosen any more: another time unit has nothing to refill.
                h.Get<ComboBox>("comboBoxTimeUnit").SelectedIndex = 1;
                Assert.Empty(List(h, "tlvResults").Nodes);
            }
        }

        [Fact]
        public void APlateRowOrWellFillsTheFiveListsWithTheDatabaseValuesInTheChosenUnit()
        {
            using (var h = new FormHarness()) {
                // An area so small that it takes more than 28 decimals.
                Db(h.Database, "UPDATE AnalysisROIs SET Area = 1e-20 WHERE RecordingID = 2");
                // With no path, the plate node itself is chosen: four wells of four headers each
                // give 16 result rows.
                h.StartWithPlate().SelectTree();
                Assert.Equal(16, List(h, "tlvResults").Nodes.Count);
                h.SelectTree(1);
                // Row B's node limits every info row to wells whose text starts with B.
                Assert.All(All(List(h, "tlvInfo").Nodes), n => Assert.StartsWith("B", n.Content.ToString()));
                h.SelectTree(0, 0);
                // For well A1, every list shows the same four header texts.
                Assert.All(ListNames, n => Assert.Equal(new[] { "A1 (6)", "A1 (7) IV -100 to 20 mV", "A1 (4)", "A1" },
                    List(h, n).Nodes.Select(x => x.Content.ToString())));
                // Recording 1 of A1: ROI 0 and 1 of the analysis, 500 Hz, 0.1 uM acetylcholine, one injected sample.
                Assert.Equal("A1|1|1|0|-1|6946|0|2010|-1|-6.7675|2000|8000", Cells(h.Row("tlvResults", 1)));
                // The one injected sample shows as the single child of recording 1.
                Assert.Equal("1", h.Row("tlvResults", 1).Nodes.Single().SubItems[3].Text);
                // The tiny area is printed in plain decimals, not in exponent form.
                Assert.Equal("0.000000000000000000000001", h.Row("tlvResults", 2).SubItems[9].Text);
                Assert.StartsWith("A1|1|500|1900|", Cells(h.Row("tlvSettings", 1)));
                Assert.Equal("A1|1|03/14/2024 09:00:00|500|-60|Std||VoltageClamp", Cells(h.Row("tlvInfo", 1)));
                Assert.StartsWith("A1|1|0|2|Rack1|1|1|ND96|Acetylcholine|0.1|uM|", Cells(h.Row("tlvLiquids", 1)));
                Assert.StartsWith("A1|1|recorder|alpha7 nAChR 1|50.6|03/11/2024 09:00:00|", Cells(h.Row("tlvInjectionInfos", 1)));

                // Choosing seconds refills the list. The millisecond values, such as 6946 and
                // 2010, become 6.946 and 2.010, with three decimals.
                h.Get<ComboBox>("comboBoxTimeUnit").SelectedItem = "s";
                Assert.Equal("A1|1|1|0|-1|6.946|0|2.010|-1|-6.7675|2.000|8.000", Cells(h.Row("tlvResults", 1)));
            }
        }

        [Fact]
        public void ARecordingSelectedInOneListIsSelectedInTheOtherFour()
        {
            using (var h = new FormHarness().StartWithPlate()) {
                // A dose-response recording (below a series header) and an IV step (below an IV curve header).
                foreach (var (from, well, id) in new[] { ("tlvResults", 0, 2), ("tlvInjectionInfos", 1, 26) }) {
                    h.SelectTree(0, well);
                    // Setting Selected and then pumping events lets the list's own selection
                    // handling update the other lists.
                    h.Row(from, id).Selected = true;
                    Application.DoEvents();
                    // Across all selected rows of every list, Distinct must leave only the chosen
                    // ID.
                    Assert.All(ListNames, n => Assert.Equal(new[] { id.ToString() },
                        All(List(h, n).Nodes).Where(x => x.Selected).Select(x => x.SubItems[1].Text).Distinct()));
                }
            }
        }

        /// <summary>Clicks the shown row of a node in its second column as the user does, with Ctrl held or not.</summary>
        static void ClickRow(TreeListView tlv, TreeListViewNode n, bool ctrl)
        {
            // Mono's ListView reads Ctrl from the keyboard state of its X11 driver.
            const BindingFlags any = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;
            // Reaches the keyboard state table of Mono's XplatUI driver through private fields.
            object driver = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetField("driver", any).GetValue(null);
            object keyboard = driver.GetType().GetField("Keyboard", any).GetValue(driver);
            byte[] keys = (byte[])Member(keyboard, "key_state_table");
            var rows = (ListView)Member(tlv, "list");
            Rectangle r = ((ListViewItem)Member(n, "item")).Bounds;
            // X lies 5 pixels into the second column, and Y 3 pixels into the row.
            var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + rows.Columns[0].Width + 5, r.Y + 3, 0);
            // 0x11 is the Windows virtual-key code for Ctrl, and 0x80 its key-down bit. It is
            // cleared after the click so later input does not see Ctrl held.
            keys[0x11] = (byte)(ctrl ? 0x80 : 0);
            // Invoking the mouse handlers on the inner item control runs the ListView's own click
            // handling, the same path a real click takes.
            foreach (string m in new[] { "OnMouseDown", "OnMouseUp" }) typeof(Control).GetMethod(m, any).Invoke(Member(rows, "item_control"), new object[] { e });
            keys[0x11] = 0;
            Application.DoEvents();
        }

        [Fact]
        public void CtrlClickingACollapsedIVHeaderAddsItsCurveAndAPlainClickReplacesTheSelection()
        {
            using (var h = new FormHarness().StartWithPlate()) {
                h.SelectTree();
                TreeListView tlv = List(h, "tlvResults");
                Func<string, TreeListViewNode> header = s => tlv.Nodes.First(n => n.Content.ToString().StartsWith(s));
                // The first label of the recording plot says how many recordings are drawn.
                Plot plot = PlotOf(h.Get<object>("displayRecording"));
                ClickRow(tlv, header("A1 (7)"), false);
                // Ctrl adds A2's seven IV recordings to A1's: 14 in the plot and two curves in the
                // IV plot.
                ClickRow(tlv, header("A2 (7)"), true);
                Assert.Equal("multiple recordings: (14)", plot.Labels[0].Text);
                Assert.Equal(2, PlotOf(h.Get<object>("displayIVPlot")).Channels.Count);
                // A plain click replaces the whole selection with B1's seven.
                ClickRow(tlv, header("B1 (7)"), false);
                Assert.Equal("multiple recordings: (7)", plot.Labels[0].Text);
            }
        }

        [Fact]
        public void SelectAllAndExpandAllActOnAllFiveListsAndToggle()
        {
            using (var h = new FormHarness().StartWithPlate()) {
                h.SelectTree(0);
                // Expansion is read from the node's private field.
                var expanded = typeof(TreeListViewNode).GetField("expanded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // The first press of each button selects and expands every node in all five lists;
                // the second clears both, so the buttons toggle.
                foreach (bool on in new[] { true, false }) {
                    h.Get<ToolStripButton>("toolStripButtonSelectAll").PerformClick();
                    h.Get<ToolStripButton>("toolStripButtonExpandAll").PerformClick();
                    Application.DoEvents();
                    Assert.All(ListNames, n => Assert.All(All(List(h, n).Nodes), x => {
                        Assert.Equal(on, x.Selected);
                        Assert.Equal(on, (bool)expanded.GetValue(x));
                    }));
                }
            }
        }

        [Fact]
        public void UncheckingARecordingDisablesItInTheDatabaseAndTheOtherLists()
        {
            using (var h = new FormHarness().StartWithPlate()) {
                string db = h.Database;
                // Reads the Enabled flag of the one row that is unchecked and checked again below.
                const string enabled = "SELECT Enabled FROM PlateRecordings WHERE WellID = 0 AND RecordingID = 3";
                h.SelectTree(0, 0);
                // Unchecking in the info list carries over to every list and to the Enabled
                // column.
                h.Row("tlvInfo", 3).Checked = false;
                Application.DoEvents();
                Assert.All(ListNames, n => Assert.False(h.Row(n, 3).Checked));
                Assert.False((bool)Db(db, enabled));
                // The row is written back by its key: no other recording changes.
                Assert.Equal(1L, Db(db, "SELECT count(*) FROM PlateRecordings WHERE NOT Enabled"));
                // While updates are suspended only the loaded data changes, until the window closes.
                h.Form.GetType().GetField("isDBUpdateSuspended", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(h.Form, true);
                // Checking the row again in another list updates all lists at once…
                h.Row("tlvLiquids", 3).Checked = true;
                Assert.All(ListNames, n => Assert.True(h.Row(n, 3).Checked));
                // …but the file still holds false while updates are suspended.
                Assert.False((bool)Db(db, enabled));
                h.Form.Close();
                // Closing the window writes the pending change.
                Assert.True((bool)Db(db, enabled));
            }
        }

        [Fact]
        public void ClosingSavesTheLayoutAndTheNextStartRestoresIt()
        {
            using (var h = new FormHarness()) {
                h.Start();
                h.Get<SplitContainer>("splitContainerTreeList").SplitterDistance = 222;
                h.Get<SplitContainer>("splitContainerPlots").SplitterDistance = 333;
                // The settings file the form saves its layout to.
                string ini = h.Get<string>("appSettingsFilePath");
                h.Get<ToolStripMenuItem>("menuFileExit").PerformClick();
                // Exit stores the splitter distance under the GUI section of that file.
                Assert.Equal("222", new Nini.Config.IniConfigSource(ini).Configs["GUI"].GetString("TreeListSplitterDistance", ""));
                h.Start();
                Assert.Equal(222, h.Get<SplitContainer>("splitContainerTreeList").SplitterDistance);
                Assert.Equal(333, h.Get<SplitContainer>("splitContainerPlots").SplitterDistance);
                // A window last placed on a monitor that is no longer there opens in the corner.
                h.Form.Close();
                var source = new Nini.Config.IniConfigSource(ini);
                // The saved left edge is put 100 pixels beyond the working area, off every screen.
                source.Configs["GUI"].Set("WindowLeft", SystemInformation.WorkingArea.Width + 100);
                source.Save();
                h.Start();
                Assert.Equal(new Point(0, 0), h.Form.Location);
            }
        }
    }
}
