// Stand-in for ModernUI's FirstFloor.ModernUI.Windows.Controls.BBCodeBlock: shows BBCode text with its
// [tag] markup left out.
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class BBCodeBlock : TextBlock
    {
        private string _bbCode;

        public BBCodeBlock()
        {
            TextWrapping = TextWrapping.Wrap;
        }

        public string BBCode
        {
            get { return _bbCode; }
            set
            {
                _bbCode = value;
                Text = value == null ? null : Regex.Replace(value, @"\[/?\w+(=[^\]]*)?\]", "");
            }
        }
    }
}
