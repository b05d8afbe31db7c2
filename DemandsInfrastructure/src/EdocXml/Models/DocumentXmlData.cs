/*
 * Root envelope of the export: the employer content, a Guid id, the creation date and the format
 * version, serialized as wredcData.
 */
using System.Xml.Serialization;
using Demands.Infrastructure.EdocXml.Extensions;

namespace Demands.Infrastructure.EdocXml.Models;

[XmlType("wredcData")]
public class DocumentXmlData
{
    [XmlElement("content")]
    public required DocumentXmlEmployerInfo Content { get; set; }

    [XmlElement("id")]
    public required Guid Id { get; set; }

    [XmlIgnore]
    public required DateTime Created { get; set; }

    /// <summary>
    /// The serializer writes this string instead of Created, so only the date part is output and
    /// reading it back gives midnight.
    /// </summary>
    [XmlElement("created")]
    public string CreatedDate
    {
        get => Created.ToXmlDate();
        set => Created = DateTime.Parse(value);
    }

    [XmlElement("version")]
    public required DocumentXmlVersion Version { get; set; }
}
