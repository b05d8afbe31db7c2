/*
 * Signature with an added powerOfAttorney element, written after the inherited date, snils and
 * choice elements.
 */
using System.Xml.Serialization;

namespace Demands.Infrastructure.EdocXml.Models;

[XmlType("signatureWithPOA")]
public class DocumentXmlSignatureWithPoa : DocumentXmlSignature
{
    [XmlElement("powerOfAttorney")]
    public required DocumentXmlPowerOfAttorneyType PowerOfAttorney { get; set; }
}
