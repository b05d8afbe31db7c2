/*
 * Maps a DocumentNode into a search index document: the node's Id is the document key, and its
 * fields become named tokens that DocumentRelationService filters on and reads back.
 */
using Demands.Core.Model;
using Cyriren.SearchEngine;
using System.Linq;

namespace Demands.Infrastructure.Search.DocumentRelations
{
    public class DocumentRelationDefinition : DocumentDefinition<DocumentNode>
    {
        public override void Build(IDocumentDefinitionBuilder<DocumentNode> builder)
        {
            builder.Id(x => x.Id);
            builder.Token("Id").Value(x => x.Id);
            builder.Token("Title").Value(x => x.Title);
            builder.Token("Subtitle").Value(x => x.Subtitle);
            builder.Token("RelationType").Value(x => x.RelationType);
            builder.Token("RelationGraphId").Value(x => x.RelationGraphId);
            // ParentIds is registered with Values rather than Value, so one node stores several
            // parent ids under a single token.
            builder.Token("ParentIds").Values(x => x.ParentIds);
            builder.Tokens(Enumerable.Empty<TokenDefinition<DocumentNode>>()).Build(this);
        }
    }
}
