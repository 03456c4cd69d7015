using System.Data;

namespace Roboocyte2Plus {
    internal partial class DBListViewQueries {
        /// <summary>
        /// Query results backing the list views for the current plate.
        /// </summary>
        private DataSet Robo2DataSet;

        /// <summary>
        /// Identifiers of the plate whose rows the list views show.
        /// </summary>
        private string plateID;
        private string plateGuid;
    }
}
