// Stand-in for Nini.Config (Nini 1.x IniConfigSource); parsing and writing are done by the NuGet package ini-parser-netstandard.
using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

namespace Nini.Config
{
    /// <summary>An ini file. A missing file reads as empty; Save writes it back to the path it was read from.</summary>
    public class IniConfigSource
    {
        private readonly string path;
        private IniData data;

        public IniConfigSource(string filePath)
        {
            path = filePath;
            Reload();
        }

        public ConfigCollection Configs { get; private set; }

        /// <summary>Reads the file again; what was set and not saved is dropped.</summary>
        public void Reload()
        {
            data = File.Exists(path) ? new FileIniDataParser().ReadFile(path, Encoding.UTF8) : new IniData();
            Configs = new ConfigCollection(data);
        }

        public void Save()
        {
            new FileIniDataParser().WriteFile(path, data, new UTF8Encoding(false));
        }
    }

    /// <summary>The sections of an ini file.</summary>
    public class ConfigCollection
    {
        private readonly IniData data;

        internal ConfigCollection(IniData data) { this.data = data; }

        /// <summary>Number of sections in the file.</summary>
        public int Count => data.Sections.Count;

        /// <summary>A missing section reads as empty; Set adds it.</summary>
        public IniConfig this[string name] => new IniConfig(data, name);
    }

    /// <summary>One section of an ini file.</summary>
    public class IniConfig
    {
        private readonly IniData data;
        private readonly string name;

        internal IniConfig(IniData data, string name) { this.data = data; this.name = name; }

        public string GetString(string key, string defaultValue)
        {
            return data.Sections[name]?[key] ?? defaultValue;
        }

        public void Set(string key, object value)
        {
            data.Sections.AddSection(name);
            data.Sections[name][key] = value.ToString();
        }
    }
}
