// Stand-in for LidorSystems IntegralUI TreeListView: a node tree shown as the rows of an owner-drawn WinForms ListView (Details view).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LidorSystems.IntegralUI.Lists.Style;
using LidorSystems.IntegralUI.Style;

namespace LidorSystems.IntegralUI.Lists
{
  public enum ScrollMode { Normal, Special }
  public enum ColumnContentType { Text, Numeric }
  public enum ContentControlVisibility { Both }

  /// <summary>
  /// Expandable rows with check boxes and multi-selection. The nodes are the model; the ListView only
  /// shows the expanded ones. AfterCheck, AfterSelect and the subitems' ValueChanged fire after a
  /// change, whether the user or the code made it.
  /// </summary>
  public class TreeListView : Control, ISupportInitialize
  {
    const int Indent = 16;
    readonly Rows list = new Rows { View = View.Details, FullRowSelect = true, HideSelection = false,
      OwnerDraw = true, MultiSelect = false, Dock = DockStyle.Fill };
    SelectionMode selectionMode = SelectionMode.One;
    int suspended;
    bool dirty, syncing, selectPending, extending;
    internal TreeListViewNode focused;
    TreeListViewNode focusedBefore;
    List<TreeListViewNode> selectedBefore;

    public TreeListView()
    {
      Nodes = new NodeCollection(this, null);
      Columns = new ColumnCollection(this);
      ContentPanel.Controls.Add(list);
      Controls.Add(ContentPanel);
      list.DrawColumnHeader += (s, e) => e.DrawDefault = true;
      list.DrawSubItem += DrawCell;
      list.ItemSelectionChanged += (s, e) =>
      {
        if (syncing || !IsHandleCreated) return;
        if (!selectPending)
        {
          selectPending = true;
          extending = (ModifierKeys & (Keys.Control | Keys.Shift)) != 0;
          selectedBefore = SelectedNodes;
          focusedBefore = focused;
          foreach (TreeListViewNode n in All()) n.selected &= Shows(n) || extending;
          BeginInvoke((MethodInvoker)UserSelected);
        }
        ((TreeListViewNode)e.Item.Tag).selected = e.IsSelected;
      };
      list.MouseUp += OnListMouseUp;
      list.keyDown = OnListKeyDown;
    }

    public event ObjectEventHandler AfterCheck;
    public event ObjectEventHandler AfterSelect;

    public Panel ContentPanel { get; } = new Panel { Dock = DockStyle.Fill };
    public NodeCollection Nodes { get; }
    public ColumnCollection Columns { get; }
    /// <summary>All selected nodes, collapsed ones too, in tree order.</summary>
    public List<TreeListViewNode> SelectedNodes { get { return All().Where(n => n.selected).ToList(); } }

    public bool CheckBoxes { get; set; }
    public bool ApplyFocusStyle { get; set; }
    public SelectionMode SelectionMode
    {
      get { return selectionMode; }
      set { selectionMode = value; list.MultiSelect = value > SelectionMode.One; }
    }
    public ListItemColorStyle SelectedNodeStyle { get; } = new ListItemColorStyle { BackColor = SystemColors.Highlight };
    public ListItemColorStyle FocusedNodeStyle { get; } = new ListItemColorStyle { BackColor = SystemColors.Highlight };
    public ListColumnFormatStyle ColumnFormatStyle { get; } = new ListColumnFormatStyle();
    public ListFormatStyle FormatStyle { get; } = new ListFormatStyle();
    /// <summary>
    /// Footer is only stored in this stub and no footer row is drawn, whereas the IntegralUI
    /// TreeListView shows its column footers when Footer is true.
    /// </summary>
    public bool Footer { get; set; }
    public bool UseTheme { get; set; }
    public bool ScrollBarUseTheme { get; set; }
    public ScrollMode ScrollMode { get; set; }
    public VisualStyle VisualStyle { get; set; }

    public void BeginInit() { }
    public void EndInit() { }

    /// <summary>Nests: the rows are rebuilt when the last ResumeUpdate balances the first SuspendUpdate.</summary>
    public void SuspendUpdate() { suspended++; }
    public void ResumeUpdate()
    {
      if (suspended > 0) suspended--;
      Changed(false);
    }

    public void ExpandAll() { SetExpanded(true); }
    public void CollapseAll() { SetExpanded(false); }

    void SetExpanded(bool expanded)
    {
      foreach (TreeListViewNode n in All()) n.expanded = expanded;
      Changed(true);
    }

    internal IEnumerable<TreeListViewNode> All(NodeCollection nodes = null)
    {
      foreach (TreeListViewNode n in nodes ?? Nodes)
      {
        yield return n;
        foreach (TreeListViewNode c in All(n.Nodes)) yield return c;
      }
    }

    /// <summary>Called on every change of the model; structure changes rebuild the rows, others repaint.</summary>
    internal void Changed(bool structure)
    {
      dirty |= structure;
      if (suspended > 0) return;
      if (dirty) Rebuild(); else list.Invalidate();
    }

    void Rebuild()
    {
      dirty = false;
      if (list.FocusedItem != null) focused = (TreeListViewNode)list.FocusedItem.Tag;
      syncing = true;
      list.BeginUpdate();
      list.Items.Clear();
      var rows = new List<ListViewItem>();
      AddRows(Nodes, 0, rows);
      list.Items.AddRange(rows.ToArray());
      foreach (ListViewItem it in rows) if (((TreeListViewNode)it.Tag).selected) it.Selected = true;
      if (focused != null && Shows(focused)) list.FocusedItem = focused.item;
      list.EndUpdate();
      syncing = false;
    }

    void AddRows(NodeCollection nodes, int level, List<ListViewItem> rows)
    {
      foreach (TreeListViewNode n in nodes)
      {
        var it = new ListViewItem(new string[Math.Max(1, list.Columns.Count)]) { Tag = n };
        n.item = it;
        n.level = level;
        rows.Add(it);
        if (n.expanded) AddRows(n.Nodes, level + 1, rows);
      }
    }

    internal void AddColumn(TreeListViewColumn c)
    {
      list.Columns.Add(c.header, c.Width, c.FormatStyle.ContentAlign);
      Changed(true);
    }

    internal bool Shows(TreeListViewNode n) { return n.item != null && n.item.ListView == list; }

    internal void SetSelected(TreeListViewNode n)
    {
      if (Shows(n))
      {
        syncing = true;
        n.item.Selected = n.selected;
        syncing = false;
      }
      Changed(false);
      AfterSelect?.Invoke(this, new ObjectEventArgs(n));
    }

    internal void RaiseAfterCheck(TreeListViewNode n)
    {
      Changed(false);
      AfterCheck?.Invoke(this, new ObjectEventArgs(n));
    }

    /// <summary>
    /// One AfterSelect per user action that changed the selection or focus: the rows' selection goes
    /// to the nodes; hidden nodes keep theirs when the user extends the selection (Ctrl, Shift), else lose it.
    /// </summary>
    void UserSelected()
    {
      selectPending = false;
      if (list.FocusedItem != null) focused = (TreeListViewNode)list.FocusedItem.Tag;
      foreach (TreeListViewNode n in All()) n.selected = Shows(n) ? n.item.Selected : extending && n.selected;
      list.Invalidate();
      if (focused != focusedBefore || !SelectedNodes.SequenceEqual(selectedBefore))
        AfterSelect?.Invoke(this, new ObjectEventArgs(focused));
    }

    void OnListMouseUp(object sender, MouseEventArgs e)
    {
      ListViewItem it = list.GetItemAt(e.X, e.Y);
      if (it == null || e.Button != MouseButtons.Left) return;
      var n = (TreeListViewNode)it.Tag;
      int left = it.Bounds.X, col = 0;
      while (col < list.Columns.Count - 1 && e.X >= left + list.Columns[col].Width) left += list.Columns[col++].Width;
      int x = e.X - left - n.level * Indent;
      if (col == 0 && x >= 0 && x < Indent && n.Nodes.Count > 0)
      {
        n.expanded = !n.expanded;
        Changed(true);
      }
      else if (col == 0 && x >= Indent && x < 2 * Indent && CheckBoxes && n.CheckBoxVisible)
        n.Checked = !n.Checked;
      else if (col > 0 && col < n.SubItems.Count && n.SubItems[col].IsCheck && n.SubItems[col].Visible)
        n.SubItems[col].Value = n.SubItems[col].IsOn ? CheckState.Unchecked : CheckState.Checked;
    }

    void OnListKeyDown(object sender, KeyEventArgs e)
    {
      var n = list.FocusedItem?.Tag as TreeListViewNode;
      if (n == null) return;
      if (e.KeyCode == Keys.Space && CheckBoxes && n.CheckBoxVisible) n.Checked = !n.Checked;
      else if ((e.KeyCode == Keys.Right || e.KeyCode == Keys.Left) && n.Nodes.Count > 0)
      {
        n.expanded = e.KeyCode == Keys.Right;
        Changed(true);
      }
      else return;
      e.Handled = true;
    }

    void DrawCell(object sender, DrawListViewSubItemEventArgs e)
    {
      var n = (TreeListViewNode)e.Item.Tag;
      int col = e.ColumnIndex;
      Rectangle r = e.Bounds;
      if (col == 0) r.Width = list.Columns[0].Width;
      Color back = n == focused && ApplyFocusStyle && n.selected ? FocusedNodeStyle.BackColor
        : n.selected ? SelectedNodeStyle.BackColor : n.NormalStyle?.BackColor ?? list.BackColor;
      using (var b = new SolidBrush(back)) e.Graphics.FillRectangle(b, r);
      TreeListViewSubItem si = col < n.SubItems.Count ? n.SubItems[col] : null;
      if (col == 0)
      {
        int x = r.X + n.level * Indent;
        if (n.Nodes.Count > 0)
        {
          var box = new Rectangle(x + 4, r.Y + (r.Height - 9) / 2, 8, 8);
          e.Graphics.FillRectangle(Brushes.White, box);
          e.Graphics.DrawRectangle(Pens.Gray, box);
          e.Graphics.DrawLine(Pens.Black, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
          if (!n.expanded) e.Graphics.DrawLine(Pens.Black, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
        }
        x += Indent;
        if (CheckBoxes)
        {
          if (n.CheckBoxVisible)
            ControlPaint.DrawCheckBox(e.Graphics, x, r.Y + (r.Height - 13) / 2, 13, 13,
              n.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
          x += Indent;
        }
        r = new Rectangle(x, r.Y, Math.Max(0, r.Right - x), r.Height);
      }
      if (si != null && !si.Visible) return;
      if (si != null && si.IsCheck)
      {
        ControlPaint.DrawCheckBox(e.Graphics, r.X + 3, r.Y + (r.Height - 13) / 2, 13, 13,
          si.IsOn ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
        return;
      }
      HorizontalAlignment align = Columns.Count > col ? Columns[col].FormatStyle.ContentAlign : HorizontalAlignment.Left;
      TextRenderer.DrawText(e.Graphics, si != null ? si.Text : col == 0 ? n.Content?.ToString() : null, list.Font, r, list.ForeColor,
        TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis |
        (align == HorizontalAlignment.Right ? TextFormatFlags.Right : align == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : 0));
    }
  }

  /// <summary>The ListView showing the rows; it sees a key only when the tree did not handle it.</summary>
  class Rows : ListView
  {
    internal KeyEventHandler keyDown;
    public override bool PreProcessMessage(ref Message msg)
    {
      var e = new KeyEventArgs((Keys)(int)msg.WParam | ModifierKeys);
      if (msg.Msg == 0x100) keyDown(this, e); // WM_KEYDOWN
      return e.Handled || base.PreProcessMessage(ref msg);
    }
  }

  /// <summary>Child nodes of a TreeListView or of a node.</summary>
  public class NodeCollection : Collection<TreeListViewNode>
  {
    readonly TreeListView tree;
    readonly TreeListViewNode parent;
    internal NodeCollection(TreeListView tree, TreeListViewNode parent) { this.tree = tree; this.parent = parent; }
    internal TreeListView Tree { get { return tree ?? parent?.Tree; } }

    protected override void InsertItem(int index, TreeListViewNode item)
    {
      base.InsertItem(index, item);
      item.owner = this;
      Tree?.Changed(true);
    }

    protected override void RemoveItem(int index)
    {
      this[index].owner = null;
      base.RemoveItem(index);
      Tree?.Changed(true);
    }

    protected override void ClearItems()
    {
      foreach (TreeListViewNode n in this) n.owner = null;
      base.ClearItems();
      Tree?.Changed(true);
    }
  }

  public class TreeListViewNode
  {
    internal NodeCollection owner;
    internal ListViewItem item;
    internal int level;
    internal bool expanded, selected;
    bool isChecked;

    public TreeListViewNode(string text)
    {
      Content = text;
      Nodes = new NodeCollection(null, this);
      SubItems = new SubItemCollection(this);
    }

    internal TreeListView Tree { get { return owner?.Tree; } }

    public NodeCollection Nodes { get; }
    /// <summary>SubItems[i] is the cell of column i.</summary>
    public SubItemCollection SubItems { get; }
    public object Tag { get; set; }
    /// <summary>Position among the siblings, -1 before the node is added.</summary>
    public int Index { get { return owner == null ? -1 : owner.IndexOf(this); } }
    /// <summary>Position among all nodes of the list in tree order, collapsed ones included.</summary>
    public int FlatIndex { get { return Tree == null ? -1 : Tree.All().TakeWhile(n => n != this).Count(); } }
    public bool Focused { get { return Tree != null && Tree.focused == this; } }
    public bool CheckBoxVisible { get; set; } = true;
    public bool StyleFromParent { get; set; }
    public ListItemColorStyle NormalStyle { get; set; }

    /// <summary>Shown in the first column when the node has no subitems.</summary>
    public object Content
    {
      get { return content; }
      set { content = value; Tree?.Changed(false); }
    }
    object content;

    public bool Checked
    {
      get { return isChecked; }
      set
      {
        if (isChecked == value) return;
        isChecked = value;
        Tree?.RaiseAfterCheck(this);
      }
    }

    public bool Selected
    {
      get { return selected; }
      set
      {
        if (selected == value) return;
        selected = value;
        Tree?.SetSelected(this);
      }
    }

    public int GetNodeCount(bool includeSubTrees)
    {
      return Nodes.Sum(n => 1 + (includeSubTrees ? n.GetNodeCount(true) : 0));
    }
  }

  public class SubItemCollection : Collection<TreeListViewSubItem>
  {
    readonly TreeListViewNode node;
    internal SubItemCollection(TreeListViewNode node) { this.node = node; }

    protected override void InsertItem(int index, TreeListViewSubItem item)
    {
      base.InsertItem(index, item);
      item.Parent = node;
      node.Tree?.Changed(false);
    }
  }

  /// <summary>A cell; a CheckState or bool Value makes it a check box.</summary>
  public class TreeListViewSubItem
  {
    string text;
    object value;
    bool visible = true;

    public TreeListViewSubItem(string text) { this.text = text; }

    public event ObjectEventHandler ValueChanged;
    public TreeListViewNode Parent { get; internal set; }

    public string Text
    {
      get { return text; }
      set { text = value; Parent?.Tree?.Changed(false); }
    }

    public bool Visible
    {
      get { return visible; }
      set { visible = value; Parent?.Tree?.Changed(false); }
    }

    /// <summary>Raises ValueChanged with the new value: what the code set, or a CheckState for a click.</summary>
    public object Value
    {
      get { return value; }
      set
      {
        if (Equals(this.value, value)) return;
        this.value = value;
        Parent?.Tree?.Changed(false);
        ValueChanged?.Invoke(this, new ObjectEventArgs(value));
      }
    }

    internal bool IsCheck { get { return value is CheckState || value is bool; } }
    internal bool IsOn { get { return value is bool b ? b : value is CheckState s && s != CheckState.Unchecked; } }
  }

  public class ColumnCollection : Collection<TreeListViewColumn>
  {
    readonly TreeListView tree;
    internal ColumnCollection(TreeListView tree) { this.tree = tree; }

    protected override void InsertItem(int index, TreeListViewColumn item)
    {
      base.InsertItem(index, item);
      tree.AddColumn(item);
    }
  }

  public class TreeListViewColumn
  {
    internal readonly string header;
    /// <summary>
    /// This stub drops the footer argument, while the IntegralUI column keeps it as the text shown
    /// in its footer.
    /// </summary>
    public TreeListViewColumn(string header, string footer) { this.header = header; }

    public int Width { get; set; } = 100;
    public ColumnContentType ContentType { get; set; }
    public ContentControlVisibility ContentControlVisibility { get; set; }
    public bool StyleFromParent { get; set; }
    /// <summary>
    /// FixedWidth is only stored in this stub, so the user can still drag the column's width,
    /// whereas IntegralUI keeps a fixed-width column from being resized.
    /// </summary>
    public bool FixedWidth { get; set; }
    public ListColumnFormatStyle FormatStyle { get; set; } = new ListColumnFormatStyle();
    public ListColumnColorStyle NormalStyle { get; set; }
    public ListColumnColorStyle HoverStyle { get; set; }
  }
}
