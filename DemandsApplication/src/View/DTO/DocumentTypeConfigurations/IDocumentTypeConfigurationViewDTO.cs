using Demands.Common.Configurations;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

/// <summary>The view of a document type's custom configuration of type TConfig.</summary>
public interface IDocumentTypeConfigurationViewDTO<TConfig>
	where TConfig : IDocumentTypeCustomConfiguration
{
}
