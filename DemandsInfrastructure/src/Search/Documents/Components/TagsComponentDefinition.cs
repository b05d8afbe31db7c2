/*
 * Makes each tag of a document's details a Tag search token keyed on the tag's text and sorted
 * ascending. Build hands the whole details object to BuildTokenDefinitions, which defines that one
 * token.
 */
using Demands.Core.Model;
using Demands.Services.Search;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

public class TagsComponentDefinition : DocumentDetailsComponentDefinition
{
    public override void Build(IComponentDefinitionBuilder<DocumentDetails, DocumentDetails> builder)
    {
        // The identity selector means the token reads from the same DocumentDetails object that
        // the component is built over.
        builder.Get(x => x)
            .Tokens(BuildTokenDefinitions)
            .Build(this);
    }

    private IEnumerable<ITokenDefinitionBuilder<DocumentDetails>> BuildTokenDefinitions(
        ITokenDefinitionsBuilder<DocumentDetails> builder)
    {
        yield return builder.Token(TokenDefinitions.Tag)
            .ValuesWithHolders(x => x.Tags.Select(t => new ValueWithHolders<Tag> { Value = t, 
                Holders = t.HolderId.HasValue ? new[] { t.HolderId.Value } : HoldersList.Any }))
            .String(x => x.Text, true)
            .SortByStringValue(SortDirection.Ascending);
    }

    public TagsComponentDefinition(TokenDefinitionProvider tokenDefinitions) : base(tokenDefinitions)
    {
    }
}
