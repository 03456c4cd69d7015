using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Iocomp.Instrumentation.Plotting;
using LidorSystems.IntegralUI.Lists;
using Mono.Data.Sqlite;

namespace Roboocyte2Plus.Tests
{
    /// <summary>
    /// Runs the main form as the program does, in the HOME that tests/run.sh points at a temporary folder:
    /// clears that folder's settings (only a home marked as the tests' own), writes a sample plate through the
    /// Recorder stand-in, closes the message boxes the form shows and keeps their texts, and reaches the form's
    /// own members by name.
    /// </summary>
    public sealed class FormHarness : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public MainForm Form;
        public string Folder;
        private readonly Timer watcher = new Timer { Interval = 50 };
        /// <summary>Answers the next modal dialog of this type (e.g. DlgExportData) before it is closed with OK.</summary>
        public Action<Form> AnswerDialog;

        public FormHarness(bool withPlate = true)
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!File.Exists(Path.Combine(home, ".tests-home"))) {
                throw new InvalidOperationException("HOME is not a home folder made for the tests; run them with tests/run.sh");
            }
            foreach (string dir in new[] { ".config", ".mono" }) {
                if (Directory.Exists(Path.Combine(home, dir))) Directory.Delete(Path.Combine(home, dir), true);
            }
            Folder = Path.Combine(home, "plates", Guid.NewGuid().ToString("N"));
            if (withPlate) {
                PlateFile = Recorder.SamplePlate.Write(Folder);
            }
            watcher.Tick += (s, e) => CloseDialogs();
            watcher.Start();
        }

        public string PlateFile { get; private set; }

        /// <summary>The database file the sample plate is recorded in.</summary>
        public string Database { get { return Path.Combine(Folder, "Roboocyte2.accdb"); } }

        /// <summary>Creates and shows the main form; its Load runs here.</summary>
        public MainForm Start()
        {
            Form = new MainForm();
            Form.Show();
            Application.DoEvents();
            return Form;
        }

        /// <summary>Starts the form and opens the sample plate.</summary>
        public FormHarness StartWithPlate()
        {
            Start();
            Call("LoadPlate", PlateFile);
            return this;
        }

        /// <summary>Selects the node of the plate tree at the path below the plate node; the lists fill.</summary>
        public void SelectTree(params int[] path)
        {
            TreeView tv = Get<TreeView>("tvPlate");
            TreeNode n = tv.Nodes[0];
            foreach (int i in path) n = n.Nodes[i];
            tv.SelectedNode = n;
            Application.DoEvents();
        }

        /// <summary>Selects the rows picked, with the rows below them, in a list (the results list unless named) as a click does and lets the form handle it.</summary>
        public void Select(Func<TreeListViewNode, bool> pick, string list = "tlvResults")
        {
            var tlv = Get<TreeListView>(list);
            FieldInfo busy = typeof(MainForm).GetField("inSelection", BindingFlags.Instance | BindingFlags.NonPublic);
            busy.SetValue(Form, true);
            Select(tlv.Nodes, false, pick);
            busy.SetValue(Form, false);
            Call("HandleTlvAfterSelect", tlv);
        }

        static void Select(IEnumerable<TreeListViewNode> nodes, bool above, Func<TreeListViewNode, bool> pick)
        {
            foreach (TreeListViewNode n in nodes) {
                n.Selected = above || pick(n);
                Select(n.Nodes, n.Selected, pick);
            }
        }

        /// <summary>The first row of a list with the recording ID in its second column.</summary>
        public TreeListViewNode Row(string list, int id)
        {
            return All(Get<TreeListView>(list).Nodes).First(n => n.SubItems.Count > 1 && n.SubItems[1].Text == id.ToString());
        }

        /// <summary>The nodes and all nodes below them, each before its children.</summary>
        public static IEnumerable<TreeListViewNode> All(IEnumerable<TreeListViewNode> nodes)
        {
            return nodes.SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        /// <summary>Runs one SQL statement on a database file, the values as parameters @p0, @p1, …, and returns the first value.</summary>
        public static object Db(string file, string sql, params object[] values)
        {
            using (var c = new SqliteConnection("Data Source=" + file))
            using (var cmd = new SqliteCommand(sql, c)) {
                c.Open();
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>A field or property of o, also a private one of a base class.</summary>
        public static object Member(object o, string name)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;
            for (Type t = o.GetType(); ; t = t.BaseType) {
                FieldInfo f = t.GetField(name, any);
                PropertyInfo p = t.GetProperty(name, any);
                if (f != null || p != null) return f != null ? f.GetValue(o) : p.GetValue(o);
            }
        }

        /// <summary>The plot of a Robo2DataDisplay panel.</summary>
        public static Plot PlotOf(object panel) { return (Plot)Member(panel, "plot"); }

        private void CloseDialogs()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) {
                if (f == Form || !f.Modal) continue;
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null) {
                    Messages.Add((string)text.GetValue(f));
                    f.Close();
                } else if (AnswerDialog != null) {
                    Action<Form> answer = AnswerDialog;
                    AnswerDialog = null;
                    answer(f);
                }
            }
        }

        public object Call(string method, params object[] args)
        {
            MethodInfo m = typeof(MainForm).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Single(x => x.Name == method && x.GetParameters().Length == args.Length);
            try {
                object result = m.Invoke(Form, args);
                Application.DoEvents();
                return result;
            } catch (TargetInvocationException e) {
                throw e.InnerException;
            }
        }

        public T Get<T>(string member) { return (T)Member(Form, member); }

        public void Dispose()
        {
            watcher.Stop();
            if (Form != null && !Form.IsDisposed) Form.Close();
            Application.DoEvents();
        }
    }
}
