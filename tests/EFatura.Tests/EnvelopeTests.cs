/*
 * Builds standard business document envelopes in memory, zips them as the services send them, and
 * checks that EnvelopeHelper reads them back and that the zip and MD5 helpers agree with each
 * other. Envelope and Response make the documents, Zip turns them into bytes, and AssertSameXml
 * compares written XML with expected XML; CyberServiceTests and FacadeTests reuse these helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Dorlevel.EFatura.Common;
using Dorlevel.EFatura.Envelope;
using Dorlevel.EFatura.MainDoc;
using Dorlevel.EFatura.Utility;
using Xunit;
using ElementType = Dorlevel.EFatura.Enums.ElementType;

namespace EFatura.Tests
{
    public class EnvelopeTests
    {
        /// <summary>
        /// A UBL-TR document of the test's folder, as it is written.
        /// </summary>
        internal static string DataFile(string name)
        {
            // Files are read from the test run's base directory, so the XML samples have to be in
            // the output folder.
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name));
        }

        /// <summary>
        /// Fails unless both documents hold the same elements, attributes and texts in the same order.
        /// </summary>
        internal static void AssertSameXml(XElement expected, string actual)
        {
            Func<XElement, XElement> tree = root =>
            {
                // Works on a copy so that the caller's element keeps its namespace declarations.
                root = new XElement(root);
                // With xmlns attributes gone, names still carry their full namespaces, so
                // documents that declare prefixes elsewhere or under other prefixes compare equal;
                // XElement.Parse also drops indentation whitespace.
                root.DescendantsAndSelf().Attributes().Where(a => a.IsNamespaceDeclaration).Remove();
                return root;
            };
            // DeepEquals also checks the order of children and attributes; the actual XML is shown
            // as the failure message.
            Assert.True(XNode.DeepEquals(tree(expected), tree(XElement.Parse(actual))), actual);
        }

        internal static ApplicationResponseType Response(string code, string referenceId)
        {
            // Example: Response("1300", id) gives code 1300, description "Yanıt 1300" and
            // reference id; the UUID is new on every call.
            return new ApplicationResponseType
            {
                UUID = new IdentifierType { Value = Guid.NewGuid().ToString() },
                DocumentResponse = new[]
                {
                    new DocumentResponseType
                    {
                        Response = new ResponseType { ResponseCode = new TextType { Value = code }, Description = new[] { new TextType { Value = "Yanıt " + code } } },
                        DocumentReference = new DocumentReferenceType { ID = new IdentifierType { Value = referenceId } }
                    }
                }
            };
        }

        internal static StandardBusinessDocument Envelope(string instanceId, string receiver, params Tuple<string, BaseElement>[] elements)
        {
            // One PackageElements per tuple, in order; Item1 is written as the type string even
            // when it is no known ElementType, as with SYSTEMENVELOPE below.
            var package = new Package { Elements = new PackageElements[elements.Length] };
            for (int i = 0; i < elements.Length; i++)
            {
                var xml = new XmlDocument();
                // Serialized and reparsed because ElementList.Any takes XmlElement nodes, not the
                // objects themselves.
                xml.LoadXml(Serialization.SerializeObject(elements[i].Item2));
                package.Elements[i] = new PackageElements { ElementType = elements[i].Item1, ElementList = new ElementList { Any = new[] { xml.DocumentElement } } };
            }
            // A null receiver gives an empty receiver array, as the bare envelope in the test
            // uses.
            return new StandardBusinessDocument
            {
                StandardBusinessDocumentHeader = new StandardBusinessDocumentHeader
                {
                    Sender = new[] { new Partner("urn:mail:defaultgb@gonderen.com.tr") },
                    Receiver = receiver == null ? new Partner[0] : new[] { new Partner(receiver) },
                    DocumentIdentification = new DocumentIdentification { InstanceIdentifier = instanceId }
                },
                Package = package
            };
        }

        /// <summary>
        /// The envelope zipped as the services send it.
        /// </summary>
        internal static byte[] Zip(object document)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            try
            {
                // The temp file is deleted in finally, also when zipping fails, and each call
                // takes a new name so calls don't share a file.
                ZipOperations.ZipContent(Serialization.SerializeObject(document), file);
                return File.ReadAllBytes(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ZippedEnvelope_ReadsBackWithItsHeaderAndDocuments()
        {
            var invoice = FacadeTests.Invoice(new[] { FacadeTests.Subtotal(100, 18) }, FacadeTests.Subtotal(100, 18));
            var envelope = Envelope("ENV-1", "urn:mail:defaultpk@alici.com.tr",
                Tuple.Create("INVOICE", (BaseElement)invoice), Tuple.Create("APPLICATIONRESPONSE", (BaseElement)Response("KABUL", invoice.UUID.Value)), Tuple.Create("SYSTEMENVELOPE", (BaseElement)new ReceiptAdviceType()));

            var request = EnvelopeHelper.Instance.GetInsertEnvelopeRequest(Zip(envelope));

            Assert.Equal("ENV-1", request.StandardBusinessDocument.StandardBusinessDocumentHeader.DocumentIdentification.InstanceIdentifier);
            Assert.Equal("urn:mail:defaultpk@alici.com.tr", request.StandardBusinessDocument.StandardBusinessDocumentHeader.Receiver[0].Identifier.Value);
            Assert.Contains("<sh:StandardBusinessDocument", request.XmlString);
            // Three elements were packed but only two are read: SYSTEMENVELOPE is no ElementType,
            // as the Throws below shows, and it is left out of PackageElements.
            Assert.Equal(2, request.PackageElements.Count);
            var readInvoice = Assert.IsType<InvoiceType>(request.PackageElements[0]);
            // Subtotal(100, 18) on both line and header gives taxable 100 and percent 18, read
            // back as the same doubles.
            Assert.Equal(new object[] { invoice.UUID.Value, 100.0, 18.0 }, new object[] { readInvoice.UUID.Value, readInvoice.InvoiceLine[0].TaxTotal.TaxSubtotal[0].TaxableAmount.Value, readInvoice.TaxTotal[0].TaxSubtotal[0].Percent.Value });
            var answer = Assert.IsType<ApplicationResponseType>(request.PackageElements[1]);
            Assert.Equal(new[] { "KABUL", "Yanıt KABUL", invoice.UUID.Value }, new[] { answer.GetResponseCode(), answer.GetResponseDesc(), answer.GetReferenceId() });
            Assert.Equal(ElementType.etApplicationResponse, request.StandardBusinessDocument.Package.Elements[1].ElementType.GetXmlEnumFromString<ElementType>());
            Assert.Throws<ArgumentException>(() => "SYSTEMENVELOPE".GetXmlEnumFromString<ElementType>());

            // An envelope without receivers reads too; an empty response gives empty texts.
            var bare = EnvelopeHelper.Instance.GetInsertEnvelopeRequest(Zip(Envelope("ENV-2", null)));
            // The receiver list may come back null or empty, and both pass.
            Assert.Empty(bare.StandardBusinessDocument.StandardBusinessDocumentHeader.Receiver ?? new Partner[0]);
            Assert.Equal("", new ApplicationResponseType().GetResponseCode() + new ApplicationResponseType().GetReferenceId());
        }

        [Fact]
        public void ZipAndHashUtilities_WorkOnFilesAndBytes()
        {
            // MD5 of "abc" as 32 lowercase hex digits.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Hash.GetMD5Hash(Encoding.ASCII.GetBytes("abc")));
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string zip = Path.Combine(folder, "ENV-3.zip");
                ZipOperations.ZipContent("<a>ğüşİ</a>", zip);
                // The path overload hashes the file's contents, so it matches the byte overload.
                Assert.Equal(MD5Hash.GetMD5Hash(File.ReadAllBytes(zip)), MD5Hash.GetMD5Hash(zip));
                // Turkish letters survive zipping and extracting as UTF-8.
                Assert.Equal("<a>ğüşİ</a>", Encoding.UTF8.GetString(ZipOperations.Extract(File.ReadAllBytes(zip))));

                string target = Path.Combine(folder, "out");
                Directory.CreateDirectory(target);
                Assert.True(ZipOperations.ExtracttoFile(File.ReadAllBytes(zip), target));
                // The entry lands in target as ENV-3.xml, the zip's name with an xml extension.
                Assert.Equal("<a>ğüşİ</a>", File.ReadAllText(Path.Combine(target, "ENV-3.xml")));
                // Bytes that are not a zip give false instead of an exception.
                Assert.False(ZipOperations.ExtracttoFile(Encoding.ASCII.GetBytes("not a zip"), target));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
