using System.Runtime.InteropServices;
namespace Telerik.WinControls.Design
{
    /// <summary>
    /// Represents a class used by the designers to manage new collection items included by the user.
    /// </summary>
    [ComVisible(false)]
    public class NewItemInfo
    {
        /// <summary>
        /// Indicates whether the added item can be edited or not.
        /// </summary>
        public bool AllowEdit;

        /// <summary>
        /// The text of the newly added item.
        /// </summary>
        public string EditText;

        /// <summary>
        /// The target collection to add the new item.
        /// </summary>
        public RadItemCollection TargetCollection;

        /// <summary>
        /// Determines whether the new item will paint glyph or not.
        /// </summary>
        public bool PaintGlyph = true;

        /// <summary>
        /// Indicates whether an option will be added on the context menu of the item collection editor.
        /// </summary>
        public bool AddMenuVerb = true;

        /// <summary>
        /// This constructor copies the attribute's settings into mutable fields, so a designer can
        /// change them per insertion without altering the attribute. The attribute must be
        /// non-null, because its properties are read without a check. The target collection is
        /// stored as given and may be null.
        /// </summary>
        public NewItemInfo(RadNewItemAttribute attribute, RadItemCollection targetCollection)
        {
            this.AllowEdit = attribute.AllowEditItemText;
            this.EditText = attribute.NewItemName;
            this.TargetCollection = targetCollection;
            // This assignment overwrites the field initializer of true. The initializer only
            // applies if these fields are set some other way than through this constructor.
            this.PaintGlyph = attribute.PaintGlyph;
            this.AddMenuVerb = attribute.AddMenuVerb;
        }
    }
}
