/*
 * XML shape of one attached file: name, size, annotation, extension and two signature lists,
 * written as attachmentType.
 */
using System.Xml.Serialization;

namespace Demands.Infrastructure.EdocXml.Models;

[XmlType("attachmentType")]
public class DocumentXmlAttachment
{
    [XmlElement("file")]
    public required string File { get; set; }

    [XmlElement("size")]
    public required uint Size { get; set; }

    [XmlElement("annotation")]
    public required string Annotation { get; set; }

    [XmlElement("extention")]
    public required string Extention { get; set; }

    /// <summary>
    /// Arrays marked with XmlElement are written as repeated elements with no wrapper, so an empty
    /// array writes no employersign elements.
    /// </summary>
    [XmlElement("employersign")]
    public required DocumentXmlSignatureWithPoa[] EmployerSign { get; set; } = [];

    [XmlElement("employeesign")]
    public required DocumentXmlSignatureWithPoa[] EmployeeSign { get; set; } = [];
}
