using System;
using Demands.Core.Model.DocumentTypes;
using Demands.Services.Types;

namespace Demands.Core.Converters;

/// <summary>
/// A document type from its id, as the stored user settings keep the muted types
/// (<see cref="Data.UserSettingsDataDTOConverter"/>).
/// </summary>
public class DocumentTypeGuidConverter
	: IAutomapperConfiguration
{
	private static IDocumentTypeProvider DocumentTypes => Service<IDocumentTypeProvider>.GetInstance();

	public void Configure(AutoMapper.MapperConfigurationExpression config)
	{
		config.CreateMap<Guid, DocumentType>()
			.ConvertUsing(id => DocumentTypes.GetType(id));
	}
}
