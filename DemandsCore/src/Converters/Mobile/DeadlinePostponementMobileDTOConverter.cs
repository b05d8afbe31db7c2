/*
 * Maps a deadline postponement both ways for mobile; CreateTime is never taken from the DTO.
 */
using AutoMapper;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Core.Converters.Mobile
{
    public class DeadlinePostponementMobileDTOConverter : AutomapperMobileDTOConverter<DeadlinePostponement, DeadlinePostponementMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<DeadlinePostponementMobileDTO, DeadlinePostponement> config)
        {
            config.ForMember(x => x.CreateTime, opts => opts.Ignore());
        }
    }
}
