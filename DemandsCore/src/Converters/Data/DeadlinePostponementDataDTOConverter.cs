/*
 * Maps deadline postponements to and from data DTOs. The decision maker travels as an appointment
 * Id, which is resolved through Organization on the way in. CreateTime passes through
 * ConvertOrCreate in both directions, so an unset time gets a fallback value.
 */
using System;
using AutoMapper;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Data;

public class DeadlinePostponementDataDTOConverter : AutomapperDataDTOConverter<DeadlinePostponement, DeadlinePostponementDataDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<DeadlinePostponementDataDTO, DeadlinePostponement> config)
    {
        config.ForMember(x => x.DecisionMaker,
            opts => opts.MapFrom(x => Organization.ToAppointment(x.DecisionMakerAppointmentId)))
            .ForMember(x => x.CreateTime,
            opts => opts.MapFrom(x => ConvertOrCreate(x.CreateTime, x.NewDeadline)));
    }

    protected override void ConfigureToDTO(IMappingExpression<DeadlinePostponement, DeadlinePostponementDataDTO> config)
    {
        config.ForMember(x => x.DecisionMakerAppointmentId,
            opts => opts.MapFrom(x => x.DecisionMaker.Id))
            .ForMember(x => x.CreateTime,
            opts => opts.MapFrom(x => ConvertOrCreate(x.CreateTime, x.NewDeadline)));
    }

    /// <summary>
    /// DateTime.MinValue counts as unset. The fallback is SystemTime.Now, capped at the new
    /// deadline. With now at 10:00 and a deadline of 09:00 the result is 09:00; with no deadline it
    /// is simply now.
    /// </summary>
    private static DateTime ConvertOrCreate(DateTime createTime, DateTime? newDeadline)
    {
        if (createTime != DateTime.MinValue)
            return createTime;

        if (!newDeadline.HasValue)
            return SystemTime.Now;

        if (SystemTime.Now < newDeadline.Value)
            return SystemTime.Now;
        else
            return newDeadline.Value;
    }
}
