/*
 * Ties tag text to a document id; the tag id, token and edit flag may be null.
 */
using Demands.Mobile.DTO.Search;
using System;

namespace Demands.Mobile.DTO
{
    public class TagMobileDTO : MobileDTO
    {
        public Guid? Id { get; set; }

        public string Text { get; set; }

        public Guid DocumentId { get; set; }

        public TokenMobileDTO? Token { get; set; }

        public bool? CanEdit { get; set; }
    }
}
