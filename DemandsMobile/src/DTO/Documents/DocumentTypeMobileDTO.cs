/*
 * Describes a document type by its id, with an optional name, category, description and type name,
 * each null unless assigned.
 */
using System;
namespace Demands.Mobile.DTO.Documents
{
    public class DocumentTypeMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? Category { get; set; } = default;
        public string? Description { get; set; } = default;
        public DocumentDTOType? TypeName { get; set; } = default!;
    }
}
