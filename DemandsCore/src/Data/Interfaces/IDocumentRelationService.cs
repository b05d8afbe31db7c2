using Demands.Core.Model.Documents;

namespace Demands.Core.Data.Interfaces;

public interface IDocumentRelationService
{
    /// <summary>Rebuilds the relation graphs the document belongs to in the relation index.</summary>
    Task UpdateRelationGraphs(Document document);
}
