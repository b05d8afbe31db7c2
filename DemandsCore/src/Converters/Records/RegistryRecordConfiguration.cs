/*
 * Maps stored registry records to and from registry DTOs. Two structured DTO members are kept as
 * JSON text columns on the record. The serializer passed to the constructor is captured once and
 * called inside the mapping lambdas each time a map runs.
 */
using System.Collections.Generic;
using AutoMapper;
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Registries;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records
{
    class RegistryRecordConfiguration : AutomapperRecordConfiguration<RegistryRecord, RegistryDataDTO>
    {
        private IJsonSerializer _jsonSerializer;

        public RegistryRecordConfiguration(IJsonSerializer jsonSerializer)
        {
            this._jsonSerializer = jsonSerializer;
        }

        /// <summary>
        /// Going to storage, the NumberComponents list and the RetroactiveRegistrationStrategy
        /// object are each serialized into their matching Json string column.
        /// </summary>
        protected override void ConfigureFromDTO(IMappingExpression<RegistryDataDTO, RegistryRecord> config)
        {
            config
                .ForMember(x => x.NumberComponentsJson, x => x.MapFrom(x => _jsonSerializer.Serialize(x.NumberComponents)))
                .ForMember(x => x.RetroactiveRegistrationStrategyJson, x => x.MapFrom(x => _jsonSerializer.Serialize(x.RetroactiveRegistrationStrategy)));
        }

        /// <summary>
        /// Reverses ConfigureFromDTO by parsing each JSON column back into its type, with the
        /// number components read as a List of RegistryNumberComponentDataDTO.
        /// </summary>
        protected override void ConfigureToDTO(IMappingExpression<RegistryRecord, RegistryDataDTO> config)
        {
            config
                .ForMember(x => x.NumberComponents, x => x.MapFrom(x => _jsonSerializer.Deserialize<List<RegistryNumberComponentDataDTO>>(x.NumberComponentsJson)))
                .ForMember(x => x.RetroactiveRegistrationStrategy, x => x.MapFrom(x => _jsonSerializer.Deserialize<RetroactiveRegistrationStrategyDataDTO>(x.RetroactiveRegistrationStrategyJson)));
        }
    }
}
