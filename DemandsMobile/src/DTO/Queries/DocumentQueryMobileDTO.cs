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
        /// <summary>
        /// Written first by the JSON converter itself, so it is not serialized as a member.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Type => GetType().Name;
    }
}
