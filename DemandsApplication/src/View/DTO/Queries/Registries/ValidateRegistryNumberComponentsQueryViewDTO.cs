/*
 * Query that sends registry number components for validation. It has the same shape as the example
 * query but is a distinct type.
 */
using Demands.Application.View.DTO.Registries;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Queries.Registries;

public class ValidateRegistryNumberComponentsQueryViewDTO : QueryViewDTO
{
    public List<RegistryNumberComponentViewDTO> NumberComponents { get; set; } = [];
}
