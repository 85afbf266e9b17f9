// Stand-in for Telerik UI for WinForms' element tree (RadElement, RootRadElement, primitives) and its
// message box and localization: elements only hold the values the forms set; RadMessageBox shows a
// Windows Forms MessageBox.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public enum ElementVisibility { Visible }

    public class RadElement
    {
        private readonly List<RadElement> _children = new List<RadElement>();

        public RadElement(params RadElement[] children)
        {
            _children.AddRange(children);
        }

        public Padding Padding { get; set; }

        public Color ForeColor { get; set; }

        public Font Font { get; set; }

        public RadElement GetChildAt(int index)
        {
            return index < _children.Count ? _children[index] : null;
        }
    }

    public class RootRadElement : RadElement
    {
        public RootRadElement(params RadElement[] children) : base(children)
        {
        }

        public bool ApplyShapeToControl { get; set; }

        public Rectangle ControlBounds { get; set; }
    }

    public enum RadMessageIcon { Info, Question, Exclamation, Error }

    public static class RadMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            var icons = new[] { MessageBoxIcon.Information, MessageBoxIcon.Question, MessageBoxIcon.Exclamation, MessageBoxIcon.Error };
            // Shows a plain Windows Forms MessageBox, not Telerik's themed RadMessageBox window.
            return MessageBox.Show(text, caption, buttons, icons[(int)icon]);
        }
    }

    public class RadMessageLocalizationProvider
    {
        public virtual string GetLocalizedString(string id)
        {
            // Returns the id itself; Telerik's default provider returns the English text for each
            // id.
            return id;
        }
    }
}

namespace Telerik.WinControls.Primitives
{
    public class BorderPrimitive : RadElement
    {
    }
}

namespace Telerik.WinControls.Localization
{
    public static class LocalizationProvider<T> where T : class
    {
        public static T CurrentProvider { get; set; }
    }
}

namespace Telerik.WinControls.Enumerations
{
    public enum ToggleState { Off, On }
}
