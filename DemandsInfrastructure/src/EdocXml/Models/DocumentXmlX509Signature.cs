/*
 * Reference to a detached signature file, giving its name and size, written as x509SignatureType.
 */
using System.Xml.Serialization;

namespace Demands.Infrastructure.EdocXml.Models;

[XmlType("x509SignatureType")]
public class DocumentXmlX509Signature
{
    [XmlElement("file")]
    public required string File { get; set; }
    
    [XmlElement("size")]
    public required uint Size { get; set; }
}
