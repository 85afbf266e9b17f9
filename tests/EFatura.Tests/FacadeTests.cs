/*
 * Checks that EFaturaFacade.AfterCreateXml adds to an invoice's header tax total one 0 % subtotal
 * summing the lines taxed at 0 % under code 0015, and leaves other invoices and other documents
 * alone. Subtotal and Invoice build small invoices with chosen line and header subtotals, and Run
 * applies the facade to one and returns the same object, changed in place.
 */
using System.Linq;
using System.Xml.Linq;
using Dorlevel.EFatura;
using Dorlevel.EFatura.Common;
using Dorlevel.EFatura.Enums;
using Dorlevel.EFatura.MainDoc;
using Dorlevel.EFatura.Utility;
using Xunit;

namespace EFatura.Tests
{
    public class FacadeTests
    {
        internal static TaxSubtotalType Subtotal(double amount, double percent, string code = "0015", CurrencyCodeContentType currency = CurrencyCodeContentType.TRY)
        {
            return new TaxSubtotalType
            {
                TaxableAmount = new TaxableAmountType { Value = amount, currencyID = currency },
                TaxAmount = new TaxAmountType { Value = amount * percent / 100, currencyID = currency },
                Percent = new PercentType { Value = percent },
                TaxCategory = new TaxCategoryType { TaxScheme = new TaxSchemeType { TaxTypeCode = new TaxTypeCodeType { Value = code } } }
            };
        }

        internal static InvoiceType Invoice(TaxSubtotalType[] header, params TaxSubtotalType[] lines)
        {
            return new InvoiceType
            {
                ID = new IdentifierType { Value = "ABC2026000000001" },
                UUID = new IdentifierType { Value = "7d3c1c1e-0000-4000-8000-000000000001" },
                TaxTotal = header == null ? new TaxTotalType[0] : new[] { new TaxTotalType { TaxSubtotal = header } },
                InvoiceLine = lines.Select(l => new InvoiceLineType { TaxTotal = new TaxTotalType { TaxSubtotal = new[] { l } } }).ToArray()
            };
        }

        private static InvoiceType Run(InvoiceType invoice)
        {
            new EFaturaFacade { Document = invoice }.AfterCreateXml();
            return invoice;
        }

        [Fact]
        public void AfterCreateXml_AddsTheZeroRateLinesToTheHeaderOfTheWrittenInvoice()
        {
            string xml = EnvelopeTests.DataFile("invoice.xml");
            var read = (InvoiceType)Serialization.DeSerializeObject(xml, typeof(InvoiceType));

            Run(read);

            // The invoice written back is the one read with a 0 % subtotal of the zero-rate lines in its
            // header, which carries the first such line's category.
            var expected = XElement.Parse(xml);
            XNamespace cac = UblNamespaces.Cac, cbc = UblNamespaces.Cbc;
            // In the sample the second invoice line is the first zero-rate one, so its TaxCategory
            // is the one expected in the new header subtotal.
            var category = expected.Elements(cac + "InvoiceLine").ElementAt(1).Descendants(cac + "TaxCategory").Single();
            var currency = new XAttribute("currencyID", "TRY");
            expected.Element(cac + "TaxTotal").Add(new XElement(cac + "TaxSubtotal", new XElement(cbc + "TaxableAmount", currency, "350"),
                new XElement(cbc + "TaxAmount", currency, "0"), new XElement(cbc + "Percent", "0"), category));
            EnvelopeTests.AssertSameXml(expected, Serialization.SerializeObject(read));
        }

        [Fact]
        public void AfterCreateXml_LeavesInvoicesWithoutZeroRateLinesOrWithAZeroRateHeaderAlone()
        {
            Assert.Single(Run(Invoice(new[] { Subtotal(200, 18) }, Subtotal(200, 18))).TaxTotal[0].TaxSubtotal);
            // A 0 % line under code 9015 does not count, so the header stays as it was.
            Assert.Single(Run(Invoice(new[] { Subtotal(200, 18) }, Subtotal(50, 0, "9015"))).TaxTotal[0].TaxSubtotal);
            // A header that already has a 0 % subtotal gets no second one, though the lines add up
            // to 130.
            Assert.Single(Run(Invoice(new[] { Subtotal(100, 0) }, Subtotal(100, 0), Subtotal(30, 0))).TaxTotal[0].TaxSubtotal);
            // With no header tax total nothing is added, and TaxTotal stays empty.
            Assert.Empty(Run(Invoice(null, Subtotal(100, 0))).TaxTotal);

            // The header takes the first zero-rate line's currency.
            var usd = Run(Invoice(new[] { Subtotal(10, 18, currency: CurrencyCodeContentType.USD) }, Subtotal(5, 0, currency: CurrencyCodeContentType.USD), Subtotal(7, 0, currency: CurrencyCodeContentType.USD)));
            // Example: lines of 5 and 7 at 0 % add a second header subtotal of 12 in USD.
            Assert.Equal(new object[] { 12.0, CurrencyCodeContentType.USD }, new object[] { usd.TaxTotal[0].TaxSubtotal[1].TaxableAmount.Value, usd.TaxTotal[0].TaxSubtotal[1].TaxableAmount.currencyID });

            // Other documents are not touched.
            new EFaturaFacade { Document = new DespatchAdviceType() }.AfterCreateXml();
        }
    }
}
