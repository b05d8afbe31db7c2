/*
 * Query for one registry's details by RegistryId.
 */
using System;

namespace Demands.Application.View.DTO.Queries.Registries;

public class GetRegistryDetailsQueryViewDTO : QueryViewDTO
{
    public Guid RegistryId { get; set; }
}
