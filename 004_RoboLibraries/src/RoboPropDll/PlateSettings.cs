using System;
using Nini.Config;

namespace RoboPropDll
{
    /// <summary>
    /// A plate file (*.rpf), INI text written by the recording program:
    /// [Plate] GUID=&lt;Guid&gt;, PlateID=&lt;name&gt;, Layout=&lt;section of Plate.ini&gt;, RoboInject=true|false.
    /// Plate.ini holds one section per layout with Rows= and Columns=.
    /// </summary>
    public class PlateSettings
    {
        public static string FileExtension = "rpf";

        public PlateInfo PlateInfo { get; private set; }
        public PlateConfig Config { get; private set; }
        public bool IsRoboInjectFile { get; private set; }

        /// <summary>Reads the plate file and its layout from Plate.ini; Item2 says what is wrong when Item1 is false.</summary>
        public Tuple<bool, string> LoadForRoboocyte2(string plateFile, string plateIniFile)
        {
            IniConfig plate;
            try {
                plate = new IniConfigSource(plateFile).Configs["Plate"];
            } catch (Exception e) {
                return Tuple.Create(false, "Not a plate file: " + e.Message);
            }
            string guid = plate.GetString("GUID", null);
            string id = plate.GetString("PlateID", null);
            string layout = plate.GetString("Layout", null);
            Guid g;
            if (!Guid.TryParse(guid, out g) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(layout)) {
                return Tuple.Create(false, "Not a plate file: [Plate] needs GUID, PlateID and Layout");
            }
            var cfg = new IniConfigSource(plateIniFile).Configs[layout];
            int rows, cols;
            if (!int.TryParse(cfg.GetString("Rows", null), out rows) || !int.TryParse(cfg.GetString("Columns", null), out cols)) {
                return Tuple.Create(false, "Plate layout " + layout + " not found in " + plateIniFile);
            }
            PlateInfo = new PlateInfo { guid = g, PlateID = id };
            Config = new PlateConfig(rows, cols);
            IsRoboInjectFile = plate.GetString("RoboInject", "false").Equals("true", StringComparison.OrdinalIgnoreCase);
            return Tuple.Create(true, string.Empty);
        }
    }

    public class PlateInfo
    {
        public Guid guid;
        public string PlateID;
    }

    /// <summary>Plate layout: rows A, B, … (index 0 is A); wells numbered row by row from 0, named like A1.</summary>
    public class PlateConfig
    {
        public readonly int Rows, Columns;

        public PlateConfig(int rows, int columns) { Rows = rows; Columns = columns; }

        public string GetRowNameFromRowIndex(int rowIndex) { return ((char)('A' + rowIndex)).ToString(); }

        public string GetWellNameFromIndex(int wellIndex) { return GetRowNameFromRowIndex(wellIndex / Columns) + (wellIndex % Columns + 1); }
    }
}
