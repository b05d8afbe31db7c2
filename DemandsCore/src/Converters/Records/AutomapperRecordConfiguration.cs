/*
 * Registers a pair of AutoMapper maps between a storage record type and its data DTO. Subclasses
 * shape each direction through the ConfigureToDTO and ConfigureFromDTO hooks. Unless
 * OnlyConvertToDTO is true, the DTO-to-record map builds no fresh object: it reuses a record with
 * the same Id that the EF Core context already tracks, or creates, tracks and returns a new one.
 */
using System;
using System.Linq;
using AutoMapper;
using Microsoft.EntityFrameworkCore;

namespace Demands.Core.Converters.Records;

internal class AutomapperRecordConfiguration<TRecord, TDataDTO> : IAutomapperConfiguration where TRecord : Demands.Storage.Model.Record, new() where TDataDTO : Demands.Core.Data.DTO.EntityDataDTO
{
    protected virtual bool OnlyConvertToDTO => false;

    public virtual void Configure(AutoMapper.MapperConfigurationExpression config)
    {
        AutoMapper.IMappingExpression<TRecord, TDataDTO> expression1 = config.CreateMap<TRecord, TDataDTO>();
        this.ConfigureToDTO(expression1);
        if (this.OnlyConvertToDTO)
            return;
        // ConstructUsing replaces plain instantiation, so mapping onto an existing tracked entity
        // updates it in place instead of producing a detached copy.
        AutoMapper.IMappingExpression<TDataDTO, TRecord> mappingExpression = ((AutoMapper.IMappingExpressionBase<TDataDTO, TRecord, AutoMapper.IMappingExpression<TDataDTO, TRecord>>) config.CreateMap<TDataDTO, TRecord>()).ConstructUsing((Func<TDataDTO, ResolutionContext, TRecord>) ((dto, c) =>
        {
            // Mapping a DTO to a record needs a DemandsContext in the mapping Items under the key
            // "Context".
            Demands.Storage.DemandsContext context = (Demands.Storage.DemandsContext) c.Items["Context"];
            // Searches only entities the context already tracks in Local, not the database.
            TRecord record = context.Set<TRecord>().Local.SingleOrDefault<TRecord>((Func<TRecord, bool>) (x => x.Id == dto.Id));
            if ((object) record == null)
            {
                record = new TRecord()  { 
                    Id = dto.Id
                };
                context.Set<TRecord>().Add(record);
            }
            return record;
        }));
        this.ConfigureFromDTO(mappingExpression);
    }

    protected virtual void ConfigureToDTO(AutoMapper.IMappingExpression<TRecord, TDataDTO> config)
    {
    }

    protected virtual void ConfigureFromDTO(AutoMapper.IMappingExpression<TDataDTO, TRecord> config)
    {
    }
}
