/*
 * Carries a document type configuration as one JSON string. Toward the DTO, the whole entity is
 * serialized into ValueJson. Back from the DTO, a custom converter deserializes that string
 * instead of mapping members one by one. The concrete configuration class is looked up by the
 * DTO's Id, so a derived configuration comes back as its own type.
 */
using AutoMapper;
using Demands.Application.View;
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Model.DocumentTypeConfigurations;
using System;

namespace Demands.Core.Converters.Data;

internal class DocumentTypeConfigurationDataDTOConverter : AutomapperDataDTOConverter<DocumentTypeConfiguration, DocumentTypeConfigurationDataDTO>
{
	private IJsonSerializer JsonSerializer => Service<IJsonSerializer>.GetInstance();
	private DocumentTypeConfigurationViewProvider DocumentTypeConfigurationViewProvider => Service<DocumentTypeConfigurationViewProvider>.GetInstance();

	protected override void ConfigureFromDTO(IMappingExpression<DocumentTypeConfigurationDataDTO, DocumentTypeConfiguration> config)
	{
		base.ConfigureFromDTO(config);
		config
			.ForMember(x => x.ShortName, x => x.Ignore())
			.ForMember(x => x.Name, x => x.Ignore())
			.ForMember(x => x.DiscussionMessageReceiverScope, x => x.Ignore());

		// ConvertUsing hands the whole DTO-to-entity conversion to the Convert overload below, so
		// the entity is built from ValueJson alone.
		config.ConvertUsing(Convert);
	}

	protected override void ConfigureToDTO(IMappingExpression<DocumentTypeConfiguration, DocumentTypeConfigurationDataDTO> config)
	{
		base.ConfigureToDTO(config);
		config.ForMember(x => x.ValueJson, opts => opts.MapFrom(Convert));
	}

	private string Convert(DocumentTypeConfiguration entity, DocumentTypeConfigurationDataDTO _)
	{
		return JsonSerializer.Serialize(entity);
	}

	private DocumentTypeConfiguration Convert(DocumentTypeConfigurationDataDTO dataDto, DocumentTypeConfiguration _)
	{
		var configType = DocumentTypeConfigurationViewProvider.GetConfigurationType(dataDto.Id);
		// When no configuration type is known for the Id, the JSON is read as the base
		// DocumentTypeConfiguration instead.
		if (configType != null)
		{
			return (DocumentTypeConfiguration)JsonSerializer.Deserialize(dataDto.ValueJson, configType);
		}
		return JsonSerializer.Deserialize<DocumentTypeConfiguration>(dataDto.ValueJson);
	}
}
