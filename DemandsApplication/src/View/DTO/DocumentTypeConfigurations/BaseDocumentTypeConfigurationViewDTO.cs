/*
 * Holds a configuration id and a Type value, which derived configuration views inherit.
 */
namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

public class BaseDocumentTypeConfigurationViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public Type Type { get; set; }
}
