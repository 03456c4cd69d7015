/*
 * Loads the program's settings once from four sections of an INI source (Settings, GUI, Path,
 * Database) and writes them back on request. Each entry is parsed with a fallback, so a missing or
 * unparsable entry yields its default. Window layout and path choices change only in memory until
 * SaveGuiToIni or SavePathToIni runs, while DatabaseFile is written as soon as it is set. Every
 * write goes through Store, which reloads the file, sets the keys of one section and saves.
 */
using System;
using Nini.Config;

namespace Roboocyte2Plus
{
    /// <summary>
    /// The program's own settings, read from Roboocyte2+.ini. An entry the file does not hold gets its default.
    /// Saving re-reads the file first, so keys written meanwhile by other code (PathExportDirectory) are kept.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Shared by reading and saving; each Store call reloads it before changing it.
        /// </summary>
        private readonly IniConfigSource source;

        public bool DBUpdateAlways { get; private set; }
        public bool RestoreMainWindow { get; private set; }
        public bool YAxisUserCanEdit { get; private set; }
        public int WindowWidth { get; set; }
        public int WindowHeight { get; set; }
        public int WindowTop { get; set; }
        public int WindowLeft { get; set; }
        public int MainSplitterDistance { get; set; }
        public int TreeListSplitterDistance { get; set; }
        public int PlotsSplitterDistance { get; set; }
        /// <summary>
        /// 0 = RoboInject plate directory, 1 = Roboocyte2 plate directory, 2 = Roboocyte2PlusPlatesDirectory.
        /// </summary>
        public int DefaultDirectoryIndex { get; set; }
        public string Roboocyte2PlusPlatesDirectory { get; set; }

        private string databaseFile;
        /// <summary>
        /// The database in use; setting it stores it under [Database] DatabaseFile at once.
        /// </summary>
        public string DatabaseFile
        {
            get { return databaseFile; }
            // Each assignment reloads, writes and saves the INI file, even when the value is
            // unchanged.
            set { databaseFile = value; Store("Database", "DatabaseFile", value); }
        }

        public ApplicationSettings(IniConfigSource source)
        {
            this.source = source;
            // The sections are used without a null check, so the source is expected to contain all
            // four of them.
            IniConfig settings = source.Configs["Settings"], gui = source.Configs["GUI"], path = source.Configs["Path"];
            DBUpdateAlways = GetBool(settings, "DBUpdateAlways", true);
            YAxisUserCanEdit = GetBool(settings, "YAxisUserCanEdit", true);
            // Without a saved layout the designer's window layout stays.
            RestoreMainWindow = GetBool(settings, "RestoreMainWindow", gui.GetString("WindowWidth", "") != "");
            WindowWidth = GetInt(gui, "WindowWidth", 971);
            WindowHeight = GetInt(gui, "WindowHeight", 690);
            WindowTop = GetInt(gui, "WindowTop", 0);
            WindowLeft = GetInt(gui, "WindowLeft", 0);
            MainSplitterDistance = GetInt(gui, "MainSplitterDistance", 0);
            TreeListSplitterDistance = GetInt(gui, "TreeListSplitterDistance", 0);
            PlotsSplitterDistance = GetInt(gui, "PlotsSplitterDistance", 0);
            // The default of 1 selects the Roboocyte2 plate directory.
            DefaultDirectoryIndex = GetInt(path, "DefaultDirectoryIndex", 1);
            Roboocyte2PlusPlatesDirectory = path.GetString("Roboocyte2PlusPlatesDirectory", String.Empty);
            // The field is set rather than the property, so that loading does not trigger a save.
            databaseFile = source.Configs["Database"].GetString("DatabaseFile", String.Empty);
        }

        public void SaveGuiToIni()
        {
            Store("GUI", "WindowWidth", WindowWidth, "WindowHeight", WindowHeight, "WindowTop", WindowTop, "WindowLeft", WindowLeft,
                  "MainSplitterDistance", MainSplitterDistance, "TreeListSplitterDistance", TreeListSplitterDistance,
                  "PlotsSplitterDistance", PlotsSplitterDistance);
        }

        public void SavePathToIni()
        {
            Store("Path", "DefaultDirectoryIndex", DefaultDirectoryIndex, "Roboocyte2PlusPlatesDirectory", Roboocyte2PlusPlatesDirectory);
        }

        /// <summary>
        /// keysAndValues alternates key strings and values, e.g. ("Path", "DefaultDirectoryIndex",
        /// 1, "Roboocyte2PlusPlatesDirectory", dir). Reloading first means only these keys replace
        /// what the file holds now.
        /// </summary>
        private void Store(string section, params object[] keysAndValues)
        {
            source.Reload();
            for (int i = 0; i < keysAndValues.Length; i += 2) {
                source.Configs[section].Set((string)keysAndValues[i], keysAndValues[i + 1]);
            }
            source.Save();
        }

        private static bool GetBool(IniConfig config, string key, bool defaultValue)
        {
            bool value;
            // bool.TryParse accepts only true or false, in any letter case; "1", "yes" or an empty
            // entry give the default.
            return bool.TryParse(config.GetString(key, String.Empty), out value) ? value : defaultValue;
        }

        private static int GetInt(IniConfig config, string key, int defaultValue)
        {
            int value;
            // A value such as "971px" or an empty entry fails to parse and gives the default.
            return int.TryParse(config.GetString(key, String.Empty), out value) ? value : defaultValue;
        }
    }
}
