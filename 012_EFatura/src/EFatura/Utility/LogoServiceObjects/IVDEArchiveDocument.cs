namespace EFatura.Utility.LogoServiceObjects
{
    /// <summary>
    /// An e-archive invoice of the tax office's list (documentJSon of GetDocumentList with IVDARCHIVE).
    /// </summary>
    public class IVDEArchiveDocument
    {
        public string FaturaNo { get; set; }

        public string DuzenlenmeTarihi { get; set; }

        public string Unvan { get; set; }

        public string MukellefVkn { get; set; }

        public string TesisatNumarasi { get; set; }

        public decimal ToplamTutar { get; set; }

        public decimal VergilerTutari { get; set; }

        public decimal OdenecekTutar { get; set; }

        public string ParaBirimi { get; set; }

        public string GonderimSekli { get; set; }
    }
}
