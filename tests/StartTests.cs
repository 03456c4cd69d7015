/*
 * Starts the main form through FormHarness and checks which File menu commands and toolbar buttons
 * are enabled, with and without a database.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Roboocyte2Plus.Tests
{
    public class StartTests
    {
        static string[] EnabledFileItems(FormHarness h)
        {
            // OfType drops separators and other non-menu entries, and the result keeps menu order,
            // which the exact-sequence assertion below relies on.
            return h.Get<ToolStripMenuItem>("menuFile").DropDownItems.OfType<ToolStripMenuItem>()
                    .Where(i => i.Enabled && i.Available).Select(i => i.Text).ToArray();
        }

        [Fact]
        public void WithoutADatabaseOnlyExitAndExportAreEnabled()
        {
            using (var h = new FormHarness(withPlate: false)) {
                h.Start();
                Assert.Contains(h.Messages, m => m.StartsWith("Could not find database: "));
                Assert.Equal(new[] { "Export...", "Exit" }, EnabledFileItems(h));
                Assert.False(h.Get<ToolStripButton>("toolStripButtonOpenPlate").Enabled);
            }
        }

        [Fact]
        public void TheRecordedDatabaseOpensAndEnablesTheFileMenu()
        {
            using (var h = new FormHarness()) {
                h.Start();
                Assert.Empty(h.Messages);
                Assert.Contains("Open Plate from File System", EnabledFileItems(h));
                // Startup must make the harness's database the manager's current one.
                Assert.Equal(h.Database, Robo2DB.Robo2DBManager.CurrentDatabase);
            }
        }
    }
}
