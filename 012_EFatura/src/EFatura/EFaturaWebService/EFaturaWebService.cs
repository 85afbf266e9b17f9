// Data types of the product's own e-invoice web service, as its service reference generates them: the
// ones the service clients and EnvelopeHelper use.
using System.Runtime.Serialization;

namespace EFatura.EFaturaWebService
{
    [DataContract]
    public class documentReturnType
    {
        [DataMember] public string msg { get; set; }
    }

    [DataContract]
    public class base64Binary
    {
        [DataMember] public string contentType { get; set; }
        [DataMember] public byte[] Value { get; set; }
    }

    [DataContract]
    public class documentType
    {
        [DataMember] public base64Binary binaryData { get; set; }
        [DataMember] public string fileName { get; set; }
        [DataMember] public string hash { get; set; }
    }
}
