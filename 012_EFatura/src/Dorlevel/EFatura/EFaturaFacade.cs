/*
 * Adds a 0% subtotal to the invoice header, built from the line-level subtotals that have tax type
 * code "0015" and 0 percent. AfterCreateXml is the entry point and runs this only when fObj is an
 * InvoiceType. The helper returns early if the header has no tax totals, already has a 0%
 * subtotal, or no line matches.
 */
using Dorlevel.EFatura.Common;
using Dorlevel.EFatura.MainDoc;

using System.Collections.Generic;
using System.Linq;

namespace Dorlevel.EFatura
{
    public partial class EFaturaFacade
    {
        private void AddZeroPercentTaxesToHeader(InvoiceType aInvoice)
        {
            List<TaxTotalType> aInvoiceTaxTotal = aInvoice.TaxTotal.ToList();

            if (!aInvoiceTaxTotal.Any())
                return;

            // Header'da Kdv 0 tanımlı ise tek bir category sürüyor ve hesap bozuluyor.
            if (aInvoiceTaxTotal.Where(x => x.TaxSubtotal != null).SelectMany(y => y.TaxSubtotal).Any(z => z != null && z.Percent != null && z.Percent.Value == 0))
                return;

            // Detayda varsa onları buna add etmek lazım.
            var detailsTaxSubTotal = aInvoice.InvoiceLine.Where(line => line?.TaxTotal != null && line.TaxTotal.TaxSubtotal != null)
                .SelectMany(line => line.TaxTotal.TaxSubtotal)
                .Where(subtotal => subtotal != null
                                   && subtotal.TaxCategory != null
                                   && subtotal.TaxCategory.TaxScheme != null
                                   && subtotal.TaxCategory.TaxScheme.TaxTypeCode != null
                                   && subtotal.Percent != null
                                   && subtotal.TaxCategory.TaxScheme.TaxTypeCode.Value == "0015"
                                   && subtotal.Percent.Value == 0).ToList();


            if (!(detailsTaxSubTotal.Any()))
                return;

            double taxableAmount=0;
            // The taxable amounts of all matching lines are added up, so lines with 100 and 250
            // give a header subtotal of 350.
            taxableAmount = detailsTaxSubTotal.Sum(subtotal => subtotal.TaxableAmount.Value);

            var taxCategory = new TaxCategoryType();
            var currencyID = Enums.CurrencyCodeContentType.TRY;

            if (detailsTaxSubTotal.Any())
            {
                // Category and currency come from the first matching line, and every other
                // matching line is merged under them.
                taxCategory = detailsTaxSubTotal.First().TaxCategory;
                currencyID = detailsTaxSubTotal.First().TaxableAmount.currencyID;
            }

            var actual = new TaxSubtotalType
            {
                TaxableAmount = new TaxableAmountType { Value = taxableAmount, currencyID = currencyID },
                TaxAmount = new TaxAmountType { Value = 0, currencyID = currencyID },
                Percent = new PercentType { Value = 0 },
                TaxCategory = taxCategory
            };

            // Append returns a new sequence, so the array is rebuilt, and only the first header
            // TaxTotal receives the subtotal.
            aInvoice.TaxTotal[0].TaxSubtotal = aInvoice.TaxTotal[0].TaxSubtotal.Append(actual).ToArray();
        }

        public void AfterCreateXml()
        {
            // This compares the exact type, so an object whose runtime type is derived from
            // InvoiceType does not match.
            if (fObj.GetType() == typeof(InvoiceType))
            {
                AddZeroPercentTaxesToHeader((InvoiceType)fObj);
            }
        }
    }
}
