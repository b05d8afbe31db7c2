/*
 * Command input naming the digital signature to remove; its id is nullable.
 */
using System;

namespace Demands.Application.View.DTO.Command
{
    public class RemoveDigitalSignatureCommandViewDTO : CommandViewDTO
    {
        public Guid? DigitalSignatureId { get; set; }
    }
}
