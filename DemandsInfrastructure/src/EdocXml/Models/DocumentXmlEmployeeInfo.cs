/*
 * Author block of the export: last, first and patronymic names, post, and the author's signature
 * with an optional power of attorney, written as employeeInfoType.
 */
using System.Xml.Serialization;

namespace Demands.Infrastructure.EdocXml.Models;

[XmlType("employeeInfoType")]
public class DocumentXmlEmployeeInfo
{
    [XmlElement("lastNameinfo")]
    public required string LastNameInfo { get; set; }
    
    [XmlElement("firstnameinfo")]
    public required string FirstNameInfo { get; set; }
    
    [XmlElement("patronymicinfo")]
    public required string PatronymicInfo { get; set; }
    
    [XmlElement("jobtitle")]
    public required string JobTitle { get; set; }
    
    [XmlElement("signature")] 
    public required DocumentXmlSignatureWithPoa Signature { get; set; }
}
