/*
 * Command input naming a registry and its number components; the component list starts empty
 * rather than null.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.Registries;

namespace Demands.Application.View.DTO.Command.Registries;

public class EditRegistryNumberComponentsCommandViewDTO : CommandViewDTO
{
	public Guid RegistryId { get; set; }
	public List<RegistryNumberComponentViewDTO> NumberComponents { get; set; } = new List<RegistryNumberComponentViewDTO>();
}
