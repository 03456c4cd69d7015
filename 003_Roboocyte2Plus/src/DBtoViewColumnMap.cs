using System;
using System.Collections.Generic;
using System.Linq;

namespace Roboocyte2Plus
{
    /// <summary>
    /// Maps database columns to list headings, the lists showing them and display converters (the value types
    /// handed to BuildUpMap are not needed: the exporter takes the types from the DataSet).
    /// Entries are positional (ListViewHelper addresses them by index); a DB column may appear in several entries.
    /// </summary>
    class DBtoViewColumnMap
    {
        private List<string> dbColumnNames = new List<string>();
        private List<string> viewColumnNames = new List<string>();
        private List<ISet<string>> treeMembership = new List<ISet<string>>();
        private Dictionary<string, Func<object, string>> converters = new Dictionary<string, Func<object, string>>();

        public void BuildUpMap(List<string> dbColumnNames, List<string> viewColumnNames, List<TypeCode> types, List<ISet<string>> treeMembership)
        {
            this.dbColumnNames = dbColumnNames;
            this.viewColumnNames = viewColumnNames;
            this.treeMembership = treeMembership;
        }

        /// <summary>
        /// The DB column name of entry i.
        /// </summary>
        public string this[int i] => dbColumnNames[i];

        public string GetViewNameForDBColumn(string dbColumnName) => viewColumnNames[dbColumnNames.IndexOf(dbColumnName)];

        public void SetStringConverterForDBColumn(string dbColumnName, Func<object, string> converter) => converters[dbColumnName] = converter;

        /// <summary>
        /// null when the column has no converter of its own.
        /// </summary>
        public Func<object, string> GetStringConverterForDBColumn(string dbColumnName)
        {
            Func<object, string> converter;
            return converters.TryGetValue(dbColumnName, out converter) ? converter : null;
        }

        public HashSet<string> GetDBColumnsForViewName(string viewName)
        {
            return new HashSet<string>(dbColumnNames.Where((name, i) => viewColumnNames[i] == viewName));
        }

        /// <summary>
        /// The headings a table export can offer: every named heading of the recording tables (the injection
        /// infos are no columns of those), plus "Extremum", which the exporter computes from Minimum and Maximum.
        /// </summary>
        public ISet<string> GetAllViewColumnNames()
        {
            var names = new HashSet<string>(viewColumnNames.Where((name, i) => name != "" && !(treeMembership[i].Count == 1 && treeMembership[i].Contains("InjectionInfos"))));
            names.Add("Extremum");
            return names;
        }
    }
}
