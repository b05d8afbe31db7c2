/*
 * Document block of the export: name, number, date, type code, file reference, signatures,
 * attachments and employee info.
 */
using System.Xml.Serialization;
using Demands.Infrastructure.EdocXml.Extensions;

namespace Demands.Infrastructure.EdocXml.Models;

[XmlType("docinfoType")]
public class DocumentXmlDocInfo
{
    [XmlElement("docName")]
    public required string DocName { get; set; }
    
    [XmlElement("docNumber")]
    public required string DocNumber { get; set; }
    
    [XmlIgnore]
    public required DateTime Date { get; set; }
    
    /// <summary>
    /// Date is written through this string, keeping only year-month-day; the setter parses it back.
    /// </summary>
    [XmlElement("date")]
    public string XmlDate
    {
        get => Date.ToXmlDate();
        set => Date = DateTime.Parse(value);
    }
    
    [XmlElement("docType")]
    public required string DocType { get; set; }
    
    /// <summary>
    /// The converter sets this to null, and XmlSerializer omits a null string element.
    /// </summary>
    [XmlElement("annotation")]
    public string? Annotation { get; set; }
    
    [XmlElement("file")]
    public required string File { get; set; }
    
    [XmlElement("size")]
    public required uint Size { get; set; }
    
    /// <summary>
    /// Each entry becomes its own signature element directly under docinfo, with no wrapper
    /// element.
    /// </summary>
    [XmlElement("signature")]
    public required DocumentXmlSignatureWithPoa[] Signature { get; set; }
    
    [XmlElement("attachment")]
    public DocumentXmlAttachment[] Attachment { get; set; } = [];
    
    [XmlElement("employeeinfo")]
    public DocumentXmlEmployeeInfo[] EmployeeInfo { get; set; } = [];
}
