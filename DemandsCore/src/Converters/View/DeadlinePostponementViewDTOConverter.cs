/*
 * Adjusts the base view converter for DeadlinePostponement so that mapping from the view DTO never
 * sets CreateTime from DeadlinePostponementViewDTO.
 */
namespace Demands.Core.Converters.View;

using Demands.Core.Model.Signatures;
using Demands.Application.View.DTO.Signatures;

public class DeadlinePostponementViewDTOConverter 
	: AutomapperViewDTOConverter<DeadlinePostponement, DeadlinePostponementViewDTO>
{
	protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<DeadlinePostponementViewDTO, DeadlinePostponement> config)
	{
		config.ForMember(x => x.CreateTime, opts => opts.Ignore());
	}
}
