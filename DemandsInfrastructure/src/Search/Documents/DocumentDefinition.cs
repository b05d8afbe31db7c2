/*
 * Defines how a DocumentDetails is indexed: its id is the wrapped document's id, and its holders
 * are gathered from several related sources. Each injected component definition then adds its own
 * settings to the same builder, and the definition is built with no tokens.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Infrastructure.Search.Documents.Components;
using Demands.Services;
using Demands.Services.Triggers;
using Cyriren.SearchEngine;
using IDocumentDefinitionBuilder = Cyriren.SearchEngine.IDocumentDefinitionBuilder<Demands.Core.Model.DocumentDetails>;

namespace Demands.Infrastructure.Search.Documents;

public class DocumentDefinition : DocumentDefinition<DocumentDetails>
{
    private readonly IReadOnlyCollection<IDocumentComponentDefinition> _componentDefinitions;

    private static DocumentMiscService _documentMiscService => Service<DocumentMiscService>.GetInstance();

    public DocumentDefinition(IReadOnlyCollection<IDocumentComponentDefinition> componentDefinitions)
    {
        _componentDefinitions = componentDefinitions;
    }

    public override void Build(IDocumentDefinitionBuilder builder)
    {
        builder
            .Id(x => x.Document.Id)
            .Holders(GetHolders);

        // Components run after Id and Holders and before Build(this), so whatever they add to the
        // builder is part of the built definition.
        _componentDefinitions.ForEach(x => x.Configure(builder));
        
        builder.Tokens(Enumerable.Empty<TokenDefinition<DocumentDetails>>()).Build(this);
    }

    private IEnumerable<Guid> GetHolders(DocumentDetails details)
    {
        var underControl = _documentMiscService.GetUnderControlHolders(details.Document);
        // Tags without a HolderId are filtered out first, so Value is only read on ids that are
        // present.
        var employees = details.Tags.Where(x => x.HolderId != null).Select(x => x.HolderId.Value);
        var persons = details.Discussion.SelectMany(x =>
            x.ReadersEmployees.Union(x.Receivers.Where(r => r.Employee != null).Select(r => r.Employee))
                .Union(x.SenderProfile.RealEmployee).Union(x.SenderProfile.Employee))
            .Select(x => x.Id);
        // Union already drops repeated ids, so a person found both as a tag holder and as a
        // discussion reader appears once.
        var holders = details.Document.GetHolders().Select(x => x.Id).Union(persons).Union(employees).Union(underControl);
        return holders.Distinct();
    }
}
