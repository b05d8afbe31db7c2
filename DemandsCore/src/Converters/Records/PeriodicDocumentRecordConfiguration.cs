/*
 * Sets up two-way AutoMapper mappings between a stored periodic document record and its DTO. The
 * record keeps the blueprint as JSON text and the author profile and schedule as flat columns,
 * while the DTO holds all three as nested objects. Going to the DTO, the blueprint JSON is
 * deserialized and the profile and schedule are rebuilt from their columns. Going back, the
 * blueprint is serialized and the nested fields are split into columns. In each direction the base
 * configuration runs first, and these member rules are added after it.
 */
using System;
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

class PeriodicDocumentRecordConfiguration : AutomapperRecordConfiguration<PeriodicDocumentRecord, PeriodicDocumentDataDTO>
{
    /// <summary>
    /// The resolver lambdas call instance methods, so this serializer is used each time a mapping
    /// runs, not only when the map is configured.
    /// </summary>
    private readonly IJsonSerializer _jsonSerializer;

    public PeriodicDocumentRecordConfiguration(IJsonSerializer jsonSerializer)
    {
        _jsonSerializer = jsonSerializer;
    }

    protected override void ConfigureToDTO(AutoMapper.IMappingExpression<PeriodicDocumentRecord, PeriodicDocumentDataDTO> config)
    {
        base.ConfigureToDTO(config);

        config
            .ForMember(x => x.Blueprint,
                x => x.MapFrom((record, _) => GetBlueprint(record)))
            .ForMember(x => x.AuthorProfile,
                x => x.MapFrom((record, _) => GetAuthorProfile(record)))
            .ForMember(x => x.Schedule,
                x => x.MapFrom((record, _) => GetSchedule(record)));
    }

    protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<PeriodicDocumentDataDTO, PeriodicDocumentRecord> config)
    {
        base.ConfigureFromDTO(config);

        // Each flat column reads one field of the nested DTO object; for example,
        // AuthorProfile.Type becomes AuthorProfileType and Schedule.Period becomes SchedulePeriod.
        config
            .ForMember(x => x.BlueprintJson,
                x => x.MapFrom((dto, _) => GetBlueprintJson(dto))
            )
            .ForMember(x => x.AuthorProfileAppointmentId,
                x => x.MapFrom((d, _) => d.AuthorProfile.AppointmentId)
            )
            .ForMember(x => x.AuthorProfileRealEmployeeId,
                x => x.MapFrom((d, _) => d.AuthorProfile.RealEmployeeId)
            )
            .ForMember(x => x.AuthorProfileType,
                x => x.MapFrom((d, _) => d.AuthorProfile.Type)
            )
            .ForMember(x => x.SchedulePeriod,
                x => x.MapFrom((d, _) => d.Schedule.Period)
            )
            .ForMember(x => x.ScheduleStartTime,
                x => x.MapFrom((d, _) => d.Schedule.StartTime)
            );
    }

    private string GetBlueprintJson(PeriodicDocumentDataDTO dto)
    {
        return _jsonSerializer.Serialize(dto.Blueprint);
    }

    private DocumentBlueprintDataDTO GetBlueprint(PeriodicDocumentRecord record)
    {
        return _jsonSerializer.Deserialize<DocumentBlueprintDataDTO>(record.BlueprintJson);
    }

    private ProfileDataDTO GetAuthorProfile(PeriodicDocumentRecord record)
    {
        // The profile Id has no column of its own. It is recomputed by Profile.GenerateId from the
        // same three columns that fill Type, AppointmentId and RealEmployeeId.
        return new ProfileDataDTO
        {
            Id = Profile.GenerateId(record.AuthorProfileType, record.AuthorProfileRealEmployeeId, record.AuthorProfileAppointmentId),
            Type = record.AuthorProfileType,
            AppointmentId = record.AuthorProfileAppointmentId,
            RealEmployeeId = record.AuthorProfileRealEmployeeId
        };
    }

    private PeriodicDocumentScheduleDataDTO GetSchedule(PeriodicDocumentRecord record)
    {
        return new PeriodicDocumentScheduleDataDTO
        {
            StartTime = record.ScheduleStartTime,
            Period = record.SchedulePeriod
        };
    }
}
