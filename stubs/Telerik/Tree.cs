// Stand-in for Telerik UI for WinForms' RadTreeView: a TreeView bound to a list of objects, with
// DisplayMember and ChildMember written per level as "level0\level1" (ChildMember's level-1 part
// names the property that holds each root object's children).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadTreeNode : TreeNode
    {
        private RadContextMenu _contextMenu;
        private bool _visible = true;
        private TreeNode _parent;
        private int _index;

        public RadTreeNode(string text, object dataBoundItem) : base(text)
        {
            DataBoundItem = dataBoundItem;
        }

        public object DataBoundItem { get; }

        /// <summary>
        /// The image is only stored and the underlying TreeNode never draws it, while a Telerik
        /// RadTreeNode shows its Image beside the text.
        /// </summary>
        public Image Image { get; set; }

        public new RadContextMenu ContextMenu
        {
            get { return _contextMenu; }
            set
            {
                _contextMenu = value;
                ContextMenuStrip = value == null ? null : value.Strip;
            }
        }

        /// <summary>
        /// A hidden node stays in the data but is taken out of the tree.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value == _visible) return;
                _visible = value;
                if (!value)
                {
                    _parent = Parent;
                    _index = Index;
                    Remove();
                }
                else if (_parent != null)
                    _parent.Nodes.Insert(Math.Min(_index, _parent.Nodes.Count), this);
            }
        }
    }

    public class RadTreeViewEventArgs : EventArgs
    {
        public RadTreeViewEventArgs(RadTreeNode node)
        {
            Node = node;
        }

        public RadTreeNode Node { get; }
    }

    public class RadTreeView : TreeView, ISupportInitialize
    {
        private object _dataSource;
        private string _displayMember;
        private string _childMember;

        public delegate void RadTreeViewEventHandler(object sender, RadTreeViewEventArgs e);

        public event RadTreeViewEventHandler SelectedNodeChanged;

        /// <summary>
        /// Stored only and never applied, unlike Telerik, where it changes the gap between nodes.
        /// </summary>
        public int SpacingBetweenNodes { get; set; }

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; Bind(); }
        }

        public string DisplayMember
        {
            get { return _displayMember; }
            set { _displayMember = value; Bind(); }
        }

        public string ChildMember
        {
            get { return _childMember; }
            set { _childMember = value; Bind(); }
        }

        public new RadTreeNode SelectedNode
        {
            get { return base.SelectedNode as RadTreeNode; }
            set { base.SelectedNode = value; }
        }

        private void Bind()
        {
            Nodes.Clear();
            var roots = _dataSource as IEnumerable;
            if (roots == null) return;
            var display = (_displayMember ?? "").Split('\\');
            var children = (_childMember ?? "").Split('\\');
            foreach (var root in roots)
            {
                var node = new RadTreeNode(Value(root, display[0]) as string ?? Convert.ToString(root), root);
                Nodes.Add(node);
                if (children.Length < 2 || !(Value(root, children[1]) is IEnumerable items)) continue;
                foreach (var item in items)
                    node.Nodes.Add(new RadTreeNode(Value(item, display.Length > 1 ? display[1] : display[0]) as string ?? Convert.ToString(item), item));
            }
        }

        private static object Value(object element, string member)
        {
            var property = string.IsNullOrEmpty(member) ? null : TypeDescriptor.GetProperties(element).Find(member, true);
            return property == null ? null : property.GetValue(element);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            SelectedNodeChanged?.Invoke(this, new RadTreeViewEventArgs(e.Node as RadTreeNode));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
