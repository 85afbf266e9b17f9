using System;

namespace NetUpdate
{
    /// <summary>
    /// Column of a property in the grids that Utils.ToDataTable builds: title, type, visibility, width
    /// (0 keeps the grid's) and whether it is read-only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GridColInfo : Attribute
    {
        public GridColInfo(string title, Type colType, bool visible, int colWidth, bool readOnly)
        {
            Title = title;
            ColType = colType;
            Visible = visible;
            ColWidth = colWidth;
            ReadOnly = readOnly;
        }

        public string Title { get; }
        public Type ColType { get; }
        public bool Visible { get; }
        public int ColWidth { get; }
        public bool ReadOnly { get; }
    }
}
