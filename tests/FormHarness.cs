using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RoboTools;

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
                // The form reads Plate.ini from the settings folder of the running program's product.
                string plateIni = new ConfigFileHelper("Roboocyte2.ini", "Roboocyte2+").GetIniFileName("Plate.ini");
                File.Copy(plateIni, new ConfigFileHelper("Roboocyte2.ini", Application.ProductName).GetIniFileName("Plate.ini"), true);
            }
            watcher.Tick += (s, e) => CloseDialogs();
            watcher.Start();
        }

        public string PlateFile { get; private set; }

        /// <summary>Creates and shows the main form; its Load runs here.</summary>
        public MainForm Start()
        {
            Form = new MainForm();
            Form.Show();
            Application.DoEvents();
            return Form;
        }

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

        public T Get<T>(string member)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            FieldInfo f = typeof(MainForm).GetField(member, all);
            return (T)(f != null ? f.GetValue(Form) : typeof(MainForm).GetProperty(member, all).GetValue(Form));
        }

        public void Dispose()
        {
            watcher.Stop();
            if (Form != null && !Form.IsDisposed) Form.Close();
            Application.DoEvents();
        }
    }
}
