using System;
using System.IO;

namespace RoboTools
{
    /// <summary>Finds a product's ini files: &lt;ApplicationData&gt;/&lt;productName&gt;/&lt;iniFileName&gt;.</summary>
    public class ConfigFileHelper
    {
        private readonly string iniFileName;
        private readonly string productName;

        public ConfigFileHelper(string iniFileName, string productName)
        {
            this.iniFileName = iniFileName;
            this.productName = productName;
        }

        /// <summary>Full path of the product's own ini file.</summary>
        public string GetUserAppSettingsIniFileName()
        {
            return GetIniFileName(iniFileName);
        }

        /// <summary>Full path of fileName in the product's settings folder, which is created so that the file can be saved.</summary>
        public string GetIniFileName(string fileName)
        {
            string dir = Path.Combine(GetIniFileBasePath(Environment.SpecialFolder.ApplicationData), productName);
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, fileName);
        }

        /// <summary>The special folder itself; Personal is the home folder.</summary>
        public string GetIniFileBasePath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }
    }
}
