using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Infrastructure.EdocXml;

/// <summary>
/// Export settings of one document type, seen without its document type.
/// </summary>
public interface IEdocXmlDocumentOptions
{
    /// <summary>The exact runtime document type the settings are for.</summary>
    Type Type { get; }

    /// <summary>One of DocumentXmlDocumentType.ValidTypes.</summary>
    string XmlDocumentType { get; }

    Func<Document, OrgUnit> GetEmployer { get; }

    Func<Document, IReadOnlyCollection<Signature>> GetEmployerSignatures { get; }

    Func<Document, string?> GetJobApplicantPostName { get; }

    Func<Document, bool> CanExport { get; }
}
