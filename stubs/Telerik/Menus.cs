// Stand-in for Telerik UI for WinForms' menus: RadMenu is a MenuStrip, RadContextMenu a
// ContextMenuStrip, and each RadItem carries the ToolStripItem that shows it.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public abstract class RadItem : RadElement
    {
        private ElementVisibility _visibility;

        protected RadItem(ToolStripItem item)
        {
            Item = item;
        }

        public ToolStripItem Item { get; }

        public string Text
        {
            get { return Item.Text; }
            set { Item.Text = value; }
        }

        public string Name
        {
            get { return Item.Name; }
            set { Item.Name = value; }
        }

        public string AccessibleName
        {
            get { return Item.AccessibleName; }
            set { Item.AccessibleName = value; }
        }

        public string AccessibleDescription
        {
            get { return Item.AccessibleDescription; }
            set { Item.AccessibleDescription = value; }
        }

        public bool Enabled
        {
            get { return Item.Enabled; }
            set { Item.Enabled = value; }
        }

        public ElementVisibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                // Hidden and Collapsed both set Visible to false here, so neither keeps the item's
                // space; in Telerik a Hidden element still keeps its place in the layout and only
                // Collapsed removes it.
                Item.Visible = value == ElementVisibility.Visible;
            }
        }
    }
}

namespace Telerik.WinControls.UI
{
    public class RadItemOwnerCollection
    {
        private readonly ToolStripItemCollection _items;

        internal RadItemOwnerCollection(ToolStripItemCollection items)
        {
            _items = items;
        }

        public void AddRange(RadItem[] items)
        {
            foreach (var item in items)
                _items.Add(item.Item);
        }
    }

    public class RadMenuItem : RadItem
    {
        public RadMenuItem() : base(new ToolStripMenuItem())
        {
            Item.Click += (sender, e) => Click?.Invoke(this, e);
            Items = new RadItemOwnerCollection(((ToolStripMenuItem)Item).DropDownItems);
        }

        public event EventHandler Click;

        public RadItemOwnerCollection Items { get; }
    }

    public class RadMenuSeparatorItem : RadItem
    {
        public RadMenuSeparatorItem() : base(new ToolStripSeparator())
        {
        }
    }

    public class RadMenu : MenuStrip, ISupportInitialize
    {
        public RadMenu()
        {
            Items = new RadItemOwnerCollection(base.Items);
        }

        public new RadItemOwnerCollection Items { get; }

        public RootRadElement RootElement { get; } = new RootRadElement();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadContextMenu : Component
    {
        public RadContextMenu()
        {
            Items = new RadItemOwnerCollection(Strip.Items);
        }

        public RadContextMenu(IContainer container) : this()
        {
            container.Add(this);
        }

        internal ContextMenuStrip Strip { get; } = new ContextMenuStrip();

        public RadItemOwnerCollection Items { get; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Strip.Dispose();
            base.Dispose(disposing);
        }
    }
}
