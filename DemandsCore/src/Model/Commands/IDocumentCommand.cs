using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Commands;

/// <summary>A request to change one document, made by a profile.</summary>
public interface IDocumentCommand
{
    Document Document { get; set; }
}
