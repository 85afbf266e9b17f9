/*
 * Provides a small toolbar button that, while its IsSearching property is true, answers a mouse
 * press by clearing the text of the nearest enclosing ToolbarTextBoxElement. Its look comes from a
 * state manager registered once per type and from IsSearching, which redraws the element whenever
 * it changes.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Telerik.WinControls.UI
{
    [ComVisible(false)]
    public class ToolbarTextBoxButton : RadButtonElement
    {
        /// <summary>
        /// Defaults to false, so a new button ignores presses until IsSearching is set.
        /// </summary>
        public static RadProperty IsSearchingProperty = RadProperty.Register(
            nameof(IsSearching),
            typeof(bool),
            typeof(ToolbarTextBoxButton),
            new RadElementPropertyMetadata(
                false, ElementPropertyOptions.AffectsDisplay));


        static ToolbarTextBoxButton()
        {
            ItemStateManagerFactoryRegistry.AddStateManagerFactory(
                new SearchBarTextBoxButtonStateManager(), typeof(ToolbarTextBoxButton));
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.MinSize = new Size(15, 15);
        }

        public bool IsSearching
        {
            get { return (bool)this.GetValue(IsSearchingProperty); }
            set { this.SetValue(IsSearchingProperty, value); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // While not searching, the press is dropped entirely, including the base button's own
            // mouse-down handling.
            if (IsSearching)
            {
                base.OnMouseDown(e);
                var textBoxElement = this.FindAncestor<ToolbarTextBoxElement>();
                // With no enclosing text box element, only the base press handling runs.
                if (textBoxElement != null)
                    textBoxElement.Text = string.Empty;
            }
        }
    }
}
