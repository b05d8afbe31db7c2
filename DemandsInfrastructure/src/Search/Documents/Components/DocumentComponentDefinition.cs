using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.Search;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components
{
    /// <summary>
    /// Base for components that read the document of the details. Configure registers the
    /// component with the document definition.
    /// </summary>
    public abstract class DocumentComponentDefinition : ComponentDefinition<DocumentDetails, Document>, IDocumentComponentDefinition
    {
        protected readonly TokenDefinitionProvider TokenDefinitions;

        public void Configure(IDocumentDefinitionBuilder<DocumentDetails> builder)
        {
            builder.Component(this);
        }

        protected DocumentComponentDefinition(TokenDefinitionProvider tokenDefinitions)
        {
            TokenDefinitions = tokenDefinitions;
        }
    }

    /// <summary>
    /// Base for components that index documents of one kind (a document class or an interface a
    /// document implements); documents of other kinds get none of its tokens.
    /// </summary>
    public abstract class DocumentComponentDefinition<T> : ComponentDefinition<DocumentDetails, T>, IDocumentComponentDefinition
        where T : class
    {
        protected readonly TokenDefinitionProvider TokenDefinitions;

        public override void Build(IComponentDefinitionBuilder<DocumentDetails, T> builder)
        {
            builder
                .Get(x => x.Document as T)
                .Tokens(BuildTokenDefinitions)
                .Build(this);
        }

        protected abstract IEnumerable<ITokenDefinitionBuilder<T>> BuildTokenDefinitions(ITokenDefinitionsBuilder<T> builder);

        public void Configure(IDocumentDefinitionBuilder<DocumentDetails> builder)
        {
            builder.Component(this);
        }

        protected DocumentComponentDefinition(TokenDefinitionProvider tokenDefinitions)
        {
            TokenDefinitions = tokenDefinitions;
        }
    }
}
