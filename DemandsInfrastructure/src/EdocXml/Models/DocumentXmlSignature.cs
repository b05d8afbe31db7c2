/*
 * Base signature shape: the date written as year-month-day, the signer's SNILS, and a choice
 * element.
 */
using System.Xml.Serialization;
using Demands.Infrastructure.EdocXml.Extensions;

namespace Demands.Infrastructure.EdocXml.Models;

[XmlType("signatureType")]
public class DocumentXmlSignature
{
    [XmlIgnore]
    public required DateTime Date { get; set; }
    
    [XmlElement("date")]
    public string XmlDate 
    {
        get => Date.ToXmlDate();
        set => Date = DateTime.Parse(value);
    }
    
    [XmlElement("snils")]
    public required string Snils { get; set; }
    
    /// <summary>
    /// The serializer names the element by runtime type, writing a bool as simple and a
    /// DocumentXmlX509Signature as x509.
    /// </summary>
    [XmlElement("simple", typeof(bool))]
    [XmlElement("x509", typeof(DocumentXmlX509Signature))]
    public required object Choice { get; set; }
}
