using Demands.Core.Model;

namespace Demands.Infrastructure.Search.DocumentRelations
{
    /// <summary>
    /// A document in the relation index: one node of a relation graph of one relation type, with
    /// the ids of the documents it is related to (its parents).
    /// </summary>
    public class DocumentNode
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public DocumentRelationType RelationType { get; set; }
        public Guid RelationGraphId { get; set; }
        public List<Guid> ParentIds { get; set; } = new();
    }
}
