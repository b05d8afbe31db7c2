/*
 * Base for converters between a domain entity and its tablet DTO, tagged with the Tablet mark and
 * both types. Configure always registers an entity-to-DTO map, and also a reverse map unless a
 * subclass sets OnlyConvertToDTO. Subclasses adjust each map by overriding ConfigureToDTO or
 * ConfigureFromDTO. Both conversions run through the shared Demands.Storage.Mapper, so Configure
 * must already be applied to its configuration.
 */
using AutoMapper;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Storage;
using Demands.Tablet.DTO;
using System;

namespace Demands.Core.Converters.Tablet
{
    public class AutomapperTabletDTOConverter<TEntity, TTabletDTO> : IDTOConverter, IAutomapperConfiguration
        where TTabletDTO : TabletDTO
    {
        public DTOConverterMark Mark { get; } = DTOConverterMark.Tablet;

        public Type Type { get; } = typeof(TEntity);
        public Type DTOType { get; } = typeof(TTabletDTO);

        public User User => Service<IUserService>.GetInstance().User;
        public Demands.Core.Model.Profiles.Profile Profile => User.Profile;

        protected virtual bool OnlyConvertToDTO { get; } = false;

        public object ConvertToDTO(object entity)
        {
            return Demands.Storage.Mapper.Map<TTabletDTO>(entity);
        }

        public object ConvertFromDTO(object dataDTO, Document document)
        {
            // The document is put into the mapping context's Items under "Document". Reverse maps,
            // such as the approval slot lookup, read it from there to resolve ids against that
            // document.
            return Demands.Storage.Mapper.Map<TEntity>(dataDTO, api => api.Items["Document"] = document);
        }

        public virtual void Configure(MapperConfigurationExpression config)
        {
            var c = config.CreateMap<TEntity, TTabletDTO>();

            ConfigureToDTO(c);

            if (!OnlyConvertToDTO)
            {
                var c1 = config.CreateMap<TTabletDTO, TEntity>();

                ConfigureFromDTO(c1);
            }
        }

        protected virtual void ConfigureToDTO(IMappingExpression<TEntity, TTabletDTO> config)
        {
        }

        protected virtual void ConfigureFromDTO(IMappingExpression<TTabletDTO, TEntity> config)
        {
        }
    }
}
