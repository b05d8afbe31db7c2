/*
 * Maps a procuration DTO back to a Procuration: after the base configuration, ConvertUsing makes
 * the result come only from looking up the DTO's Id through Organization.ToProcuration.
 */
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Mobile
{
	public class ProcurationInfoMobileDTOConverter : AutomapperMobileDTOConverter<Procuration, ProcurationInfoMobileDTO>
	{
		protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<ProcurationInfoMobileDTO, Procuration> config)
		{
			base.ConfigureFromDTO(config);
			config.ConvertUsing(x => ConvertFromDTO(x));
		}

		private Procuration ConvertFromDTO(ProcurationInfoMobileDTO dto)
		{
			return Organization.ToProcuration(dto.Id);
		}
	}
}
