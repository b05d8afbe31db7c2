/*
 * Directed link of a given relation type from a source document to a target document, each held by
 * id and navigation, plus a ChainId.
 */
using Demands.Core.Model;

namespace Demands.Storage.Model
{
    public class DocumentRelationRecord : Record
    {
        public Guid SourceId { get; set; }
        public DocumentRecord Source { get; set; }
        public Guid TargetId { get; set; }
        public DocumentRecord Target { get; set; }
        public DocumentRelationType Type { get; set; }
        public Guid ChainId { get; set; }
   }
}
