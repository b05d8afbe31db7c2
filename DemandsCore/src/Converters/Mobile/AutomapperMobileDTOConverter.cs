/*
 * Generic base for the mobile converters. Configure adds an AutoMapper map from entity to DTO and,
 * unless a subclass sets OnlyConvertToDTO, the reverse map, giving subclasses ConfigureToDTO and
 * ConfigureFromDTO to adjust each one. ConvertToDTO and ConvertFromDTO hand objects to Mapper.Map,
 * and Mark, Type and DTOType tell which pair and client the converter serves.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO;
using Demands.Services;
using Demands.Storage;
using System;
using System.Collections.Generic;
using Mapper = Demands.Storage.Mapper;

namespace Demands.Core.Converters.Mobile
{
    public class AutomapperMobileDTOConverter<TEntity, TMobileDto> :
    IDTOConverter,
    IAutomapperConfiguration where TMobileDto : MobileDTO
    {
        /// <summary>
        /// User and Profile go through UserService, which calls
        /// Service&lt;IUserService&gt;.GetInstance on every access rather than holding an instance.
        /// </summary>
        public User User => UserService.User;

        public IUserService UserService => Service<IUserService>.GetInstance();

        public Model.Profiles.Profile Profile => User.Profile;
        public DTOConverterMark Mark { get; } = DTOConverterMark.Mobile;
        public Type Type { get; } = typeof(TEntity);
        public Type DTOType { get; } = typeof(TMobileDto);
        protected virtual bool OnlyConvertToDTO { get { return false; } }

        public object ConvertToDTO(object entity)
        {
            return Mapper.Map<TMobileDto>(entity);
        }

        public object ConvertFromDTO(object dataDTO, Document document)
        {
            // The target document is put into the mapping context's Items under the key
            // "Document", where resolvers of the DTO-to-entity map can read it; ConvertToDTO
            // passes no document.
            return Mapper.Map<TEntity>(dataDTO, x => ((IDictionary<string, object>)x.Items)["Document"] = document);
        }

        public virtual void Configure(MapperConfigurationExpression config)
        {
            var withDocument = config.CreateMap<TEntity, TMobileDto>();

            ConfigureToDTO(withDocument);

            // Skipped for one-way converters, so no DTO-to-entity map is created for them.
            if (!OnlyConvertToDTO)
            {
                var documentByDto = config.CreateMap<TMobileDto, TEntity>();

                ConfigureFromDTO(documentByDto);
            }
        }

        protected virtual void ConfigureToDTO(IMappingExpression<TEntity, TMobileDto> config)
        {

        }
        protected virtual void ConfigureFromDTO(IMappingExpression<TMobileDto, TEntity> config)
        {

        }
    }
}
