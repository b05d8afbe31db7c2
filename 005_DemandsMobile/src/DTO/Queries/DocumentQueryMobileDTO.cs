using Demands.Request;
using System;

namespace Demands.Mobile.DTO.Queries
{
    /// <summary>
    /// Base query aimed at one document of a given type.
    /// </summary>
    public class DocumentQueryMobileDTO : QueryMobileDTO, IDocumentQueryDTO
    {
        public Guid DocumentId { get; set; }

        public Guid DocumentTypeId { get; set; }
    }
}
