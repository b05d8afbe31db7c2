using Demands.Core.Model.DocumentTypes;

namespace Demands.Services.Types.Factories;

/// <summary>Code that adjusts every built document type (it sees all of them, one at a time).</summary>
public interface IDocumentTypeConfiguration
{
    void Configure(DocumentType documentType);
}
