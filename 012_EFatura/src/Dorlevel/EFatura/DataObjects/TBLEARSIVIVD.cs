/*
 * Holds one e-archive invoice row: the branch, the invoice number and date, the buyer's title and
 * tax or identity number, the installation number, the amounts with their currency, the delivery
 * form, and who recorded it and when.
 */
using System;

namespace Dorlevel.EFatura.DataObjects
{
    /// <summary>
    /// An e-archive invoice issued on the tax office's portal (GONDERIMSEKLI 1 electronic, 2 paper).
    /// </summary>
    public class TBLEARSIVIVD
    {
        public short SUBE_KODU { get; set; }

        public string GIB_FATIRS_NO { get; set; }

        public DateTime TARIH { get; set; }

        public string UNVAN { get; set; }

        public string VKNTCKN { get; set; }

        public string TESISATNO { get; set; }

        public decimal VERGIDAHILTUTAR { get; set; }

        public decimal VERGITUTAR { get; set; }

        public decimal ODENECEKTUTAR { get; set; }

        public string PARABIRIMI { get; set; }

        public short GONDERIMSEKLI { get; set; }

        public DateTime KAYITTARIHI { get; set; }

        public string KAYITYAPANKUL { get; set; }
    }
}
