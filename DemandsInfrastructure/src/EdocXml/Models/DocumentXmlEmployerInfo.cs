/*
 * Employer block of the export: organization name, INN, OGRN, KPP, job title and the nested
 * document info, written as employerinfoType.
 */
using System.Xml.Serialization;

namespace Demands.Infrastructure.EdocXml.Models;

[XmlType("employerinfoType")]
public class DocumentXmlEmployerInfo
{
    [XmlElement("employername")]
    public required string EmployerName { get; set; }
    
    [XmlElement("innemployer")]
    public required string InnEmployer { get; set; }
    
    [XmlElement("ogrn")]
    public required string Ogrn { get; set; }
    
    [XmlElement("kpp")]
    public required string Kpp { get; set; }
    
    /// <summary>
    /// Filled from GetJobApplicantPostName, which defaults to null; a null string element is
    /// omitted.
    /// </summary>
    [XmlElement("jobtitle")]
    public required string JobTitle { get; set; }
    
    [XmlElement("docinfo")]
    public required DocumentXmlDocInfo DocInfo { get; set; }
}
