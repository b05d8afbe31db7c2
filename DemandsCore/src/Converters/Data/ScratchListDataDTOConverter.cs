/*
 * Maps scratch lists to and from DTOs. The DTO carries the author as an employee id, which is
 * resolved back to an employee on the way in.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using AutoMapper;

namespace Demands.Core.Converters.Data
{
    public class ScratchListDataDTOConverter : AutomapperDataDTOConverter
        <ScratchList, ScratchListDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<ScratchList, ScratchListDataDTO> config)
        {
            base.ConfigureToDTO(config);
            // Author.Id is read directly, so a scratch list must have an author before mapping.
            config
				.ForMember(
					x => x.AuthorEmployeeId,
					x => x.MapFrom((s, _) => s.Author.Id)
				);
        }

        protected override void ConfigureFromDTO(IMappingExpression<ScratchListDataDTO, ScratchList> config)
        {
            base.ConfigureFromDTO(config);
            // The base rules run first, and this rule then resolves AuthorEmployeeId into the
            // Author employee.
            config
                .ForMember(
                    x => x.Author,
                    x => x.MapFrom((s, _) => s.AuthorEmployeeId.ToEmployee())
                );
        }
    }
}
