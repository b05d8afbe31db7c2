/*
 * Adds no members to BaseDocumentTypeConfigurationViewDTO.
 */
namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

public class DocumentTypeConfigurationViewDTO : BaseDocumentTypeConfigurationViewDTO
{
}
