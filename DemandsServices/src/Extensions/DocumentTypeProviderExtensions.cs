/*
 * Shortcut that fetches the demand document type from a provider, using the id declared by the
 * demand type factory.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Services.Types;
using Demands.Services.Types.Factories;

namespace Demands.Services.Extensions
{
    public static class DocumentTypeProviderExtensions
    {
        public static DocumentType Demand(this IDocumentTypeProvider self) =>
            self.GetType(DemandTypeFactory<Document>.DocumentTypeId);
    }
}
