/*
 * Command payload with a base64-encoded certificate and an optional digital signature id.
 */
using System;

namespace Demands.Application.View.DTO.Command;

public class AddDigitalSignatureCommandViewDTO : CommandViewDTO
{
    public string Base64Certificate { get; set; }

    public Guid? DigitalSignatureId { get; set; }
}
