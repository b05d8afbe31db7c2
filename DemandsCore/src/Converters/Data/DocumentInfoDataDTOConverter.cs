using AutoMapper;
using Demands.Core.Converters;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model;
using Demands.Services.Types.Factories;
using Demands.Services.Types;
using System;

namespace Demands.Core.Converters.Data
{
	/// <summary>
	///  Конвертер модели информации о документе в модель передачи
	/// </summary>
	public class DocumentInfoDataDTOConverter : AutomapperDataDTOConverter<DocumentInfo, DocumentInfoDataDTO>
	{
		/// <summary>
		/// Resolved on every access rather than cached, so the converter always uses whichever
		/// provider the service locator currently holds.
		/// </summary>
		private static IDocumentTypeProvider DocumentTypes => Service<IDocumentTypeProvider>.GetInstance();
		private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();

		protected override void ConfigureToDTO(IMappingExpression<DocumentInfo, DocumentInfoDataDTO> config)
			{
				base.ConfigureToDTO(config);
				config
					.ForMember(x => x.Number, x => x.MapFrom(GetDocumentNumber))
					.ForMember(x => x.TypeId, x => x.MapFrom(GetDocumentTypeId))
					.ForMember(x => x.CustomFields, x => x.MapFrom(d => DocumentFieldService.ConvertToDataDTO(d.Type.Id, d.CustomFields)));
			}

			protected override void ConfigureFromDTO(IMappingExpression<DocumentInfoDataDTO, DocumentInfo> config)
			{
				base.ConfigureFromDTO(config);
				config
					.ForMember(x => x.Number, x => x.MapFrom(GetDocumentNumber))
					.ForMember(x => x.Type, x => x.MapFrom(GetDocumentType))
					.ForMember(x => x.CustomFields, x => x.MapFrom(d => DocumentFieldService.ConvertFromDataDTO(d.TypeId, d.CustomFields)));
			}

		/// <summary>
		///  Получить номер документа
		/// </summary>
		/// <param name="dataDTO"> Модель передачи </param>
		private DocumentNumber GetDocumentNumber(DocumentInfoDataDTO dataDTO, DocumentInfo _)
		{
			// ParseExact fails on a number that is not in the exact expected format instead of
			// producing a partial value.
			return DocumentNumber.ParseExact(dataDTO.Number);
		}

		/// <summary>
		///  Получить номер документа
		/// </summary>
		/// <param name="entity"> Модель </param>
		private string GetDocumentNumber(DocumentInfo entity, DocumentInfoDataDTO _)
		{
			return entity.Number.ToString();
		}

		/// <summary>
		///  Получить тип документа
		/// </summary>
		/// <param name="dataDTO"> Модель передачи </param>
		private DocumentType GetDocumentType(DocumentInfoDataDTO dataDTO, DocumentInfo _)
		{
			// An empty TypeId means no type was sent; the generic document type is used instead.
			if (dataDTO.TypeId == Guid.Empty)
			{
				// Writes the default back into the DTO itself, so later member maps such as
				// CustomFields see the same type id.
				dataDTO.TypeId = DemandTypeFactory<Demands.Core.Model.Documents.Document>.DocumentTypeId;
			}
			return DocumentTypes.GetType(dataDTO.TypeId);
		}

		/// <summary>
		///  Получить тип документа
		/// </summary>
		/// <param name="entity"> Модель </param>
		private Guid GetDocumentTypeId(DocumentInfo entity, DocumentInfoDataDTO _)
		{
			return entity.Type.Id;
		}
	}
}
