// Stand-in for Telerik UI for WinForms' lists: RadDropDownList is a ComboBox and RadListControl a
// ListBox whose entries are RadListDataItem objects, filled by hand or from a bound DataSource (the
// first entry is picked on binding); SelectedItem/SelectedIndex read back what the user picked.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls.UI.Data
{
    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);

    /// <summary>
    /// Carries no Position, unlike Telerik's, whose Position gives the new index.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
    }
}

namespace Telerik.WinControls
{
    public enum RadDropDownStyle { DropDown, DropDownList }
}

namespace Telerik.WinControls.UI
{
    public class RadListDataItem
    {
        internal IRadList Owner;

        public RadListDataItem(string text, object dataBoundItem = null)
        {
            Text = text;
            DataBoundItem = dataBoundItem;
        }

        /// <summary>
        /// Settable only inside this assembly, while Telerik's RadListDataItem.Text has a public
        /// setter.
        /// </summary>
        public string Text { get; internal set; }

        public object DataBoundItem { get; }

        public bool Selected
        {
            get { return Owner != null && Owner.SelectedItem == this; }
            set
            {
                if (Owner == null) return;
                if (value) Owner.SelectedItem = this;
                else if (Owner.SelectedItem == this) Owner.SelectedItem = null;
            }
        }

        public override string ToString()
        {
            return Text;
        }
    }

    internal interface IRadList
    {
        RadListDataItem SelectedItem { get; set; }
    }

    /// <summary>
    /// The entries of a list; every change is shown by the Windows Forms list behind it.
    /// </summary>
    public class RadListDataItemCollection : Collection<RadListDataItem>
    {
        private readonly IRadList _owner;
        private readonly IList _shown;

        internal RadListDataItemCollection(IRadList owner, IList shown)
        {
            _owner = owner;
            _shown = shown;
        }

        public void Add(string text)
        {
            Add(new RadListDataItem(text));
        }

        protected override void InsertItem(int index, RadListDataItem item)
        {
            item.Owner = _owner;
            base.InsertItem(index, item);
            _shown.Insert(index, item);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _shown.RemoveAt(index);
        }

        protected override void SetItem(int index, RadListDataItem item)
        {
            item.Owner = _owner;
            base.SetItem(index, item);
            _shown[index] = item;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _shown.Clear();
        }

        /// <summary>
        /// Makes one entry per element of the data source, showing its displayMember property.
        /// </summary>
        internal void Bind(object dataSource, string displayMember)
        {
            Clear();
            var list = dataSource as IEnumerable;
            if (list == null) return;
            foreach (var element in list)
                Add(new RadListDataItem(Display(element, displayMember), element));
        }

        internal static string Display(object element, string member)
        {
            if (element == null) return string.Empty;
            if (string.IsNullOrEmpty(member)) return element.ToString();
            var property = TypeDescriptor.GetProperties(element).Find(member, true);
            return property == null ? element.ToString() : Convert.ToString(property.GetValue(element));
        }

        internal int FindStringExact(string text)
        {
            for (int i = 0; i < Count; i++)
                if (string.Equals(this[i].Text, text, StringComparison.CurrentCultureIgnoreCase))
                    return i;
            return -1;
        }
    }

    public class RadDropDownListElement
    {
        private readonly RadDropDownList _owner;

        internal RadDropDownListElement(RadDropDownList owner)
        {
            _owner = owner;
        }

        public int DropDownWidth
        {
            get { return _owner.DropDownWidth; }
            set { _owner.DropDownWidth = value; }
        }

        public int FindStringExact(string text)
        {
            return _owner.Items.FindStringExact(text);
        }
    }

    public class RadDropDownList : ComboBox, IRadList, ISupportInitialize
    {
        private object _dataSource;
        private string _displayMember;
        private bool _binding;

        public RadDropDownList()
        {
            Items = new RadListDataItemCollection(this, base.Items);
            DropDownListElement = new RadDropDownListElement(this);
            DropDownStyle = RadDropDownStyle.DropDown;
        }

        public new event PositionChangedEventHandler SelectedIndexChanged;

        public new RadListDataItemCollection Items { get; }

        public RadDropDownListElement DropDownListElement { get; }

        public new RadDropDownStyle DropDownStyle
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDownList ? RadDropDownStyle.DropDownList : RadDropDownStyle.DropDown; }
            set { base.DropDownStyle = value == RadDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public new object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                Rebind();
            }
        }

        public new string DisplayMember
        {
            get { return _displayMember; }
            set
            {
                _displayMember = value;
                for (int i = 0; i < Items.Count; i++)
                    if (Items[i].DataBoundItem != null)
                    {
                        Items[i].Text = RadListDataItemCollection.Display(Items[i].DataBoundItem, value);
                        base.Items[i] = Items[i];
                    }
            }
        }

        public new RadListDataItem SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null; }
            set { SelectedIndex = value == null ? -1 : Items.IndexOf(value); }
        }

        /// <summary>
        /// Makes the entries again from the data source and picks the first one; an empty list shows no text.
        /// </summary>
        public void Rebind()
        {
            int previous = SelectedIndex;
            _binding = true;
            try
            {
                Items.Bind(_dataSource, _displayMember);
                if (Items.Count > 0)
                    base.SelectedIndex = 0;
                else
                    base.Text = string.Empty;
            }
            finally
            {
                _binding = false;
            }
            if (previous >= 0 || SelectedIndex >= 0)
                OnSelectedIndexChanged(EventArgs.Empty);
            OnTextChanged(EventArgs.Empty);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (_binding) return;
            base.OnSelectedIndexChanged(e);
            SelectedIndexChanged?.Invoke(this, new PositionChangedEventArgs());
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_binding)
                base.OnTextChanged(e);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadListControl : ListBox, IRadList, ISupportInitialize
    {
        private object _dataSource;
        private string _displayMember;

        public RadListControl()
        {
            Items = new RadListDataItemCollection(this, base.Items);
        }

        public new RadListDataItemCollection Items { get; }

        public bool AutoScroll { get; set; }

        public new object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                Rebind();
            }
        }

        public new string DisplayMember
        {
            get { return _displayMember; }
            // Only stored here: items that are already bound keep their old texts until DataSource
            // is set again or Rebind runs. Telerik's RadListControl updates the item texts when
            // DisplayMember changes.
            set { _displayMember = value; }
        }

        public new RadListDataItem SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null; }
            set { SelectedIndex = value == null ? -1 : Items.IndexOf(value); }
        }

        public void Rebind()
        {
            Items.Bind(_dataSource, _displayMember);
            if (Items.Count > 0)
                SelectedIndex = 0;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
