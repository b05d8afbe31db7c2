/*
 * A validation message, set by the only constructor, with an optional linked document id and a
 * linked document number.
 */
using System;

namespace Demands.Mobile.DTO
{
    public class ValidationResultMobileDTO
    {
        public string Message { get; set; }

        public Guid? LinkedDocumentId { get; set; }

        public string LinkedDocumentNumber { get; set; }

        public ValidationResultMobileDTO(string message)
        {
            Message = message;
        }
    }
}
