// Stand-in for JWC.MruStripMenu / MruStripMenuInline (the public "MruStripMenu" recent-file menu code).
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace JWC
{
    /// <summary>
    /// Recently used files, newest first, shown as menu items and kept in a registry key under
    /// HKEY_CURRENT_USER (Mono keeps its registry in the user's home folder).
    /// </summary>
    public class MruStripMenu
    {
        public delegate void ClickedHandler(int number, string filename);

        private readonly ToolStripMenuItem owningMenu;
        private readonly ToolStripMenuItem recentFileMenuItem;
        private readonly ClickedHandler clickedHandler;
        private readonly string registryKeyName;
        private readonly int maxEntries;
        private readonly List<string> files = new List<string>();
        private readonly List<ToolStripItem> items = new List<ToolStripItem>();

        /// <summary>The entries take the place of recentFileMenuItem in owningMenu; the list is read from the registry.</summary>
        protected MruStripMenu(ToolStripMenuItem owningMenu, ToolStripMenuItem recentFileMenuItem, ClickedHandler clickedHandler, string registryKeyName, int maxEntries)
        {
            this.owningMenu = owningMenu;
            this.recentFileMenuItem = recentFileMenuItem;
            this.clickedHandler = clickedHandler;
            this.registryKeyName = registryKeyName;
            this.maxEntries = maxEntries;
            recentFileMenuItem.Visible = false;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKeyName)) {
                for (int i = 1; key != null && i <= maxEntries && key.GetValue("File" + i) is string file; i++) {
                    files.Add(file);
                }
            }
            ShowItems();
        }

        /// <summary>Puts fileName at the top of the list.</summary>
        public void AddFile(string fileName)
        {
            files.Remove(fileName);
            files.Insert(0, fileName);
            if (files.Count > maxEntries) {
                files.RemoveAt(maxEntries);
            }
            ShowItems();
        }

        public void RemoveFile(string fileName)
        {
            files.Remove(fileName);
            ShowItems();
        }

        public void SaveToRegistry()
        {
            Registry.CurrentUser.DeleteSubKeyTree(registryKeyName, false);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKeyName)) {
                for (int i = 0; i < files.Count; i++) {
                    key.SetValue("File" + (i + 1), files[i]);
                }
            }
        }

        private void ShowItems()
        {
            foreach (ToolStripItem item in items) {
                owningMenu.DropDownItems.Remove(item);
            }
            items.Clear();
            int index = owningMenu.DropDownItems.IndexOf(recentFileMenuItem);
            for (int i = 0; i < files.Count; i++) {
                int number = i;
                string file = files[i];
                var item = new ToolStripMenuItem((i + 1) + " " + file);
                item.Click += (s, e) => clickedHandler(number, file);
                items.Add(item);
                owningMenu.DropDownItems.Insert(index + 1 + i, item);
            }
        }
    }

    /// <summary>Recent files shown as items of the owning menu itself.</summary>
    public class MruStripMenuInline : MruStripMenu
    {
        public MruStripMenuInline(ToolStripMenuItem owningMenu, ToolStripMenuItem recentFileMenuItem, ClickedHandler clickedHandler, string registryKeyName, int maxEntries)
            : base(owningMenu, recentFileMenuItem, clickedHandler, registryKeyName, maxEntries)
        {
        }
    }
}
