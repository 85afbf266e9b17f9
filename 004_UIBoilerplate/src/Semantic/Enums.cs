namespace UIBoilerplate.Semantic
{
    public enum Align { Left, Right, Top, Bottom, Center, Justified }

    public enum Color { Red, Orange, Yellow, Olive, Green, Teal, Blue, Violet, Purple, Pink, Brown, Grey, Black }

    public enum Size { Mini, Tiny, Small, Medium, Large, Big, Huge, Massive }

    /// <summary>
    /// Sixteen counted widths, then Equal. Equal is not a count, so any mapping to numbers must
    /// treat it on its own.
    /// </summary>
    public enum Width { One, Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten, Eleven, Twelve, Thirteen, Fourteen, Fifteen, Sixteen, Equal }
}
