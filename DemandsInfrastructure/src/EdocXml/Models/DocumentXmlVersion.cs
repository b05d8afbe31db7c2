using System.Xml.Serialization;

namespace Demands.Infrastructure.EdocXml.Models;

/// <summary>
/// Version of the exchange XML format; written as its number ("1.1").
/// </summary>
[XmlType("version")]
public enum DocumentXmlVersion
{
    [XmlEnum("1.1")]
    Item11,
}
