// Stand-in for Janus.Windows.UI.CommandBars (Janus control suite): a command manager whose bars
// are plain Windows Forms tool strips, with the members ScanDialog uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
    public enum CommandBarType
    {
        ToolBar,
        Menu
    }

    public enum CommandStyle
    {
        Default,
        ImageOnly
    }

    public enum CommandType
    {
        Command,
        Separator,
        ToggleButton
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(UICommand command)
        {
            Command = command;
        }

        public UICommand Command { get; private set; }
    }

    /// <summary>
    /// A command definition (held by the manager) or an entry of a bar or of another command,
    /// which names its definition by Key.
    /// </summary>
    public class UICommand
    {
        private bool _checked;
        private readonly List<ToolStripItem> _items = new List<ToolStripItem>();

        public event CommandEventHandler Click;

        public UICommand(string key)
        {
            Key = key;
            Commands = new List<UICommand>();
        }

        public string Key { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public string ToolTipText { get; set; }
        public Icon Icon { get; set; }
        public CommandType CommandType { get; set; }
        public List<UICommand> Commands { get; private set; }

        /// <summary>
        /// The checked state of a ToggleButton command, shown by every entry made for it.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                foreach (ToolStripItem item in _items)
                {
                    if (item is ToolStripMenuItem) ((ToolStripMenuItem)item).Checked = value;
                    else if (item is ToolStripButton) ((ToolStripButton)item).Checked = value;
                }
            }
        }

        internal void AddItem(ToolStripItem item)
        {
            _items.Add(item);
            item.Click += delegate { if (Click != null) Click(this, new CommandEventArgs(this)); };
        }
    }

    public class UICommandManager : Component, ISupportInitialize
    {
        public UICommandManager(IContainer container)
        {
            container.Add(this);
            CommandBars = new List<UICommandBar>();
            Commands = new List<UICommand>();
        }

        public List<UICommandBar> CommandBars { get; private set; }
        public List<UICommand> Commands { get; private set; }
        public ContainerControl ContainerControl { get; set; }
        public Guid Id { get; set; }
        public UIRebar TopRebar { get; set; }
        public UIRebar BottomRebar { get; set; }
        public UIRebar LeftRebar { get; set; }
        public UIRebar RightRebar { get; set; }

        internal UICommand Find(string key)
        {
            return Commands.Find(c => c.Key == key);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// The strip along one side of the form that holds command bars.
    /// </summary>
    public class UIRebar : Control, ISupportInitialize
    {
        /// <summary>
        /// In this stub the bars in CommandBars are only listed, never added as child controls, so
        /// the rebar shows none of them; a Janus rebar lays out and shows its bars.
        /// </summary>
        public UIRebar()
        {
            CommandBars = new List<UICommandBar>();
        }

        public UICommandManager CommandManager { get; set; }
        public List<UICommandBar> CommandBars { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// A menu bar or tool bar; its entries become tool strip items once initialisation ends.
    /// </summary>
    public class UICommandBar : ToolStrip, ISupportInitialize
    {
        public UICommandBar()
        {
            Dock = DockStyle.None;
            Commands = new List<UICommand>();
        }

        public UICommandManager CommandManager { get; set; }
        public CommandBarType CommandBarType { get; set; }
        public CommandStyle CommandsStyle { get; set; }
        public List<UICommand> Commands { get; private set; }
        public string Key { get; set; }
        public int RowIndex { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Items.Clear();
            foreach (UICommand entry in Commands)
                Items.Add(CreateItem(entry, CommandBarType == CommandBarType.Menu));
        }

        private ToolStripItem CreateItem(UICommand entry, bool menu)
        {
            if (entry.CommandType == CommandType.Separator)
                return new ToolStripSeparator();
            UICommand def = CommandManager.Find(entry.Key) ?? entry;
            Image image = def.Icon == null ? null : def.Icon.ToBitmap();
            ToolStripItem item;
            if (menu)
            {
                ToolStripMenuItem mi = new ToolStripMenuItem(def.Text, image);
                foreach (UICommand sub in def.Commands)
                    mi.DropDownItems.Add(CreateItem(sub, true));
                mi.Checked = def.Checked;
                item = mi;
            }
            else
            {
                ToolStripButton button = new ToolStripButton(def.Text, image);
                if (CommandsStyle == CommandStyle.ImageOnly)
                    button.DisplayStyle = ToolStripItemDisplayStyle.Image;
                button.Checked = def.Checked;
                item = button;
            }
            item.ToolTipText = def.ToolTipText;
            def.AddItem(item);
            return item;
        }
    }
}
