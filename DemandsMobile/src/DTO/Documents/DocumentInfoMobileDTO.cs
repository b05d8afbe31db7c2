/*
 * A short reference to a document: id, title, type id, number, and custom fields keyed by string
 * whose values may be null.
 */
using System;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents
{
    public class DocumentInfoMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }
        public string Title { get; set; } = default!;
        public Guid TypeId { get; set; }
        public string Number { get; set; } = default!;
        public Dictionary<string, object?> CustomFields { get; set; } = new();
    }
}
