/*
 * File reference for a power of attorney. The nested element of the same type is left null by the
 * converter and then omitted from the output.
 */
using System.Xml.Serialization;

namespace Demands.Infrastructure.EdocXml.Models;

[XmlType("powerOfAttorneyType")]
public class DocumentXmlPowerOfAttorneyType
{
    [XmlElement("file")]
    public required string File { get; set; }
    
    [XmlElement("size")]
    public required uint Size { get; set; }
    
    [XmlElement("powerOfAttorney")]
    public required DocumentXmlPowerOfAttorneyType PowerOfAttorney { get; set; }
}
