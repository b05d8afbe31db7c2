/*
 * Details view for a document type configuration. It wraps only the save command for that
 * configuration.
 */
using Demands.Application.View.DTO.Command.DocumentTypeConfigurations;
using Demands.Application.View.DTO.Queries.DocumentTypeConfigurations;

namespace Demands.Application.View.DTO.DocumentDetails;

public class DocumentTypeConfigurationDetailsViewDTO : ViewDTO
{
    public SaveDocumentTypeConfigurationCommandViewDTO SaveCommand { get; set; }
}
