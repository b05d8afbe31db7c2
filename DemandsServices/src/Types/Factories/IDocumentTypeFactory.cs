using Demands.Core.Model.DocumentTypes;

namespace Demands.Services.Types.Factories;

/// <summary>Builds one document type in code.</summary>
public interface IDocumentTypeFactory
{
    Guid TypeId { get; }

    DocumentType Create();
}
