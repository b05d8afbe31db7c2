/*
 * Builds the full mobile DTO for a document opened on the client. ToDTO picks the deadline that
 * applies to the current profile and asks the types provider for a DTO instance matching the
 * document's runtime class. It then copies the core fields into that instance. Finally,
 * ConvertCustomFields uses reflection to write the document type's custom field values into
 * properties found by attribute key.
 */
using Demands.Services;
using Demands.Application.Mobile;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Documents;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils;
using System.Linq;
using System;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Organization;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.NoteStickers;

namespace Demands.Core.Converters.Mobile
{
	public class DocumentMobileDTOConverter : AutomapperMobileDTOConverter<Document, DocumentMobileDTO>
	{
		private static IDocumentTextFormatter TextFormatter => Service<IDocumentTextFormatter>.GetInstance();
		private static IOrgTextFormatter _orgText => Service<IOrgTextFormatter>.GetInstance();
		private static IDocumentFieldMobileService DocumentFieldService => Service<IDocumentFieldMobileService>.GetInstance();
		private static DocumentMobileDTOTypesProvider TypesProvider => Service<DocumentMobileDTOTypesProvider>.GetInstance();

		public override void Configure(AutoMapper.MapperConfigurationExpression config)
		{
			config.CreateMap<Document, DocumentMobileDTO>().ConvertUsing(ToDTO);
		}

		private DocumentMobileDTO ToDTO(Document self, DocumentMobileDTO a)
		{
			if (self == null) return null;

			// Among deadline entries whose holder sets share at least one holder with the profile,
			// the latest date wins. For example, with entries at day 10 for {A} and day 20 for
			// {B}, and profile holders {A}, day 10 is used. When nothing matches, the document's
			// own Deadline is taken.
			var holders = Profile.GetHolders();
			DateTime? deadLine = self.GetDeadlinesHolders()
				.Where(x => holders.Overlaps(x.Value))
				.OrderByDescending(x => x.Key)
				.Select(x => new DateTime?(x.Key))
				.FirstOrDefault();

			deadLine = deadLine ?? self.Deadline;
			// The DTO class is chosen from the document's runtime class name, so the custom-field
			// lookup below sees that concrete DTO type's properties.
			var dto = TypesProvider.GetDocument(self.GetType().Name);

			dto.Id = self.Id;
			dto.Number = self.Number.ToString();
			dto.Title = self.Title;
			dto.Text = TextFormatter.FormatLinkedDocuments(self.Text, self.GetReferences(), self.Id);
			// Classification is matched by member name, while State below is cast by numeric
			// value.
			dto.SecurityClassification = (Demands.Mobile.DTO.SecurityClassification)Enum.Parse(typeof(Demands.Mobile.DTO.SecurityClassification), self.SecurityClassification.ToString());
			dto.SecurityClassificationNumber = self.SecurityClassificationNumber;
			dto.Request = self.Request.ToMobileDTO();
			dto.State = (Demands.Mobile.DTO.Documents.DocumentState)self.State;
			dto.Deadline = deadLine;
			dto.CreateDate = self.CreateDate;
			dto.Author = self.AuthorProfile.Appointment.ToMobileDTO();
			dto.DocumentType = GetDocumentType(self, dto);
			
			dto.Attachments = self.Attachments.Select(x => x.ToMobileDTO()).ToList();
			dto.ReceiversOrgUnits = _orgText.GetOrgUnitNameGroups(self.GetReceivers());
			var acquaintanceDistribution = self.AcquaintanceDistribution;
			dto.AcquaintanceDistribution = acquaintanceDistribution.ToMobileDTO();
			ConvertCustomFields(self, dto);
			return dto;
		}

		private static DocumentTypeMobileDTO GetDocumentType(Document self, DocumentMobileDTO dto)
		{
			var dtoType = self.Type.ToMobileDTO();
			dtoType.TypeName = TypesProvider.GetDTOType(self.GetType().Name);

			return dtoType;
		}

		private static void ConvertCustomFields(Document self, DocumentMobileDTO dto)
		{
			// A value is skipped when its Value is null, or when no DTO property has a first
			// CustomFieldAttribute (inherited ones included) with the same Key. Enum values are
			// parsed case-insensitively into the property's type; every other value is assigned as
			// is.
			var customFieldValues = DocumentFieldService.ConvertToMobileDTO(self.Type.Id, self.CustomFields);
			var type = dto.GetType();
			foreach (var customField in customFieldValues)
			{
				if (customField.Value != null)
				{
					var property = type.GetProperties()
						.FirstOrDefault(x =>
						{
							var attributes = x.GetCustomAttributes(typeof(CustomFieldAttribute), true);
							if (attributes.Length > 0)
							{
								var customAttribute = attributes.First() as CustomFieldAttribute;
								return customAttribute?.Key == customField.Key;
							}
							return false;
						});

					if (property != null)
					{
						object value = customField.Value is EnumValueMobileDTO ? Enum.Parse(property.PropertyType, (customField.Value as EnumValueMobileDTO).Value, true) : customField.Value;
						property?.SetValue(dto, value);
					}
				}
			}
		}
	}
}
