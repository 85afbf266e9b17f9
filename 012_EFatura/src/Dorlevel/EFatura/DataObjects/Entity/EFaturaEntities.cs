using System;

namespace Dorlevel.EFatura.DataObjects.Entity
{
    /// <summary>
    /// An envelope sent (TIP 1) or received (TIP 2); ZARFTIP 1 carries invoices or despatches, 3 an
    /// application or receipt advice. DURUM is the last status code, ZARFXML the envelope's XML.
    /// </summary>
    public class TBLEFATZARF
    {
        public int INCKEYNO { get; set; }

        public string ZARFID { get; set; }

        public short TIP { get; set; }

        public byte ZARFTIP { get; set; }

        public short SUBE_KODU { get; set; }

        public string GONDEREN { get; set; }

        public string ALICI { get; set; }

        public string DOSYAADI { get; set; }

        public DateTime? TARIH { get; set; }

        public string DURUM { get; set; }

        public string ZARFXML { get; set; }
    }

    /// <summary>
    /// A document of an envelope.
    /// </summary>
    public class TBLEFATURA
    {
        public int ZARF_INCKEYNO { get; set; }

        public string UUID { get; set; }

        public string FATIRS_NO { get; set; }

        public byte[] XMLVERI { get; set; }
    }

    /// <summary>
    /// An invoice of the integrator's list for a user: its envelope and UUID.
    /// </summary>
    public class TBLENTEGEFAT
    {
        public string ZARFID { get; set; }

        public string UUID { get; set; }

        public int USERID { get; set; }
    }

    /// <summary>
    /// An e-invoice alias of a registered user (AKTIF "E"/"H"; C_YEDEK1 "E" when made passive by hand).
    /// </summary>
    public class TBLEFATCARI
    {
        public string IDENTIFIER { get; set; }

        public string ALIAS { get; set; }

        public string TITLE { get; set; }

        public string EFATTYPE { get; set; }

        public DateTime TARIH { get; set; }

        public short PROFILEID { get; set; }

        public string AKTIF { get; set; }

        public string C_YEDEK1 { get; set; }
    }

    /// <summary>
    /// An e-despatch alias of a registered user, as TBLEFATCARI.
    /// </summary>
    public class TBLEIRSCARI : TBLEFATCARI
    {
    }
}
