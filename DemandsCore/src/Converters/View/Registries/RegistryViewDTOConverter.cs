/*
 * Maps a registry to its view object by the base converter's name-matching conventions, with one
 * member left out of the copy.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Core.Converters;
using Demands.Core.Converters.View;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Registries;
using Demands.Core.Model;

namespace Demands.Core.Converters.View.Registries
{
    public class RegistryViewDTOConverter : AutomapperViewDTOConverter<Registry, RegistryViewDTO>
    {
        /// <summary>
        /// The counter is never copied from the registry, so the view object keeps its default
        /// value.
        /// </summary>
        protected override void ConfigureToDTO(IMappingExpression<Registry, RegistryViewDTO> config)
        {
            // The base setup runs first, so its shared member rules stay in place and the Counter
            // rule below is added after them.
            base.ConfigureToDTO(config);

            // Counter is the only member given its own rule here.
            config.ForMember(x => x.Counter, x =>
            {
                x.Ignore();
            });
        }
    }
}
