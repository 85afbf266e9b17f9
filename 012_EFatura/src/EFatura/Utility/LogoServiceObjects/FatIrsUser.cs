using System;

namespace EFatura.Utility.LogoServiceObjects
{
    public enum IrsFatUserEnum
    {
        Fatura = 1,
        Irsaliye = 2
    }

    /// <summary>
    /// One alias of a registered e-invoice or e-despatch user of the user list.
    /// </summary>
    public class FatIrsUser
    {
        public string Identifier { get; set; }

        public string Alias { get; set; }

        public string Title { get; set; }

        public string Type { get; set; }

        public DateTime RegisterTime { get; set; }

        public IrsFatUserEnum FatIrsUserType { get; set; }
    }
}
