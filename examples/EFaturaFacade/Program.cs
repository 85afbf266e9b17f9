// Does the ERP's part for EFaturaFacade: reads a UBL-TR invoice into InvoiceType, hands it to the facade,
// runs AfterCreateXml and writes the invoice back (to the output file, or to the console).
using System;
using System.IO;
using Dorlevel.EFatura;
using Dorlevel.EFatura.MainDoc;
using Dorlevel.EFatura.Utility;

namespace EFaturaFacadeExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: EFaturaFacade.exe <invoice.xml> [output.xml]");
                return 2;
            }
            var invoice = (InvoiceType)Serialization.DeSerializeObject(File.ReadAllBytes(args[0]), typeof(InvoiceType));
            var facade = new EFaturaFacade { Document = invoice };
            facade.AfterCreateXml();
            string xml = Serialization.SerializeObject(invoice);
            if (args.Length > 1)
                File.WriteAllText(args[1], xml);
            else
                Console.WriteLine(xml);
            return 0;
        }
    }
}
