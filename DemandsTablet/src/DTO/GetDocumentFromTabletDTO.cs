/*
 * Request DTO naming a document and the tab it is read from.
 */
using System;

namespace Demands.Tablet.DTO
{
    public class GetDocumentFromTabletDTO : TabletDTO
    {
        public Guid DocumentId { get; set; }
        public Guid TabId { get; set; }
    }
}
