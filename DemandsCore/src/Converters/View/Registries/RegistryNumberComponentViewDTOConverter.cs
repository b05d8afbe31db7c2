/*
 * Registers the mapping between a registry number component and its view DTO, relying entirely on
 * the base class defaults with no member overrides.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Signatures;
using Demands.Core.Converters;
using Demands.Core.Configuration;
using Demands.Core.Converters.View;
using Demands.Core.Model.Registries;
using Demands.Core.Model.Documents;
using Demands.Application.View.DTO.Registries;

namespace Demands.Core.Converters.View.Registries
{
    public class RegistryNumberComponentViewDTOConverter : AutomapperViewDTOConverter<RegistryNumberComponent, RegistryNumberComponentViewDTO>
    {
    }
}
