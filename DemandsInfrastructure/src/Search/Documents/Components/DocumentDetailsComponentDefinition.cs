/*
 * Base for components built from DocumentDetails. It keeps the token definitions for subclasses,
 * and Configure adds the component to a document definition.
 */
using Demands.Core.Model;
using Demands.Services.Search;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components
{
    public abstract class DocumentDetailsComponentDefinition : ComponentDefinition<DocumentDetails, DocumentDetails>, IDocumentComponentDefinition
    {
        protected readonly TokenDefinitionProvider TokenDefinitions;

        public void Configure(IDocumentDefinitionBuilder<DocumentDetails> builder)
        {
            // Adds this instance as a component of the document definition being built.
            builder.Component(this);
        }

        protected DocumentDetailsComponentDefinition(TokenDefinitionProvider tokenDefinitions)
        {
            TokenDefinitions = tokenDefinitions;
        }
    }
}
