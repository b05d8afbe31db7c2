/*
 * Maps document types both ways. To the DTO it copies id, name, description and category. Back
 * from the DTO it ignores every field but Id and returns whatever the type provider holds for that
 * id.
 */
using Demands.Mobile.DTO.Documents;
using Demands.Services.Types;
using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Converters.Mobile
{
	public class DocumentTypeMobileDTOConverter : AutomapperMobileDTOConverter<DocumentType, DocumentTypeMobileDTO>
	{
		private static IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

		protected override void ConfigureToDTO(AutoMapper.IMappingExpression<DocumentType, DocumentTypeMobileDTO> config)
		{
			config.ConvertUsing((x, _) => new DocumentTypeMobileDTO
			{
				Id = x.Id,
				Name = x.Name,
				Description = x.Description,
				Category = x.Category,
			});
		}

		protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<DocumentTypeMobileDTO, DocumentType> config)
		{
			config.ConvertUsing(x => DocumentTypeProvider.GetType(x.Id));
		}
	}
}
