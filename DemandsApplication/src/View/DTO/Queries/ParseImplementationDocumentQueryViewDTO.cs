/*
 * Document query carrying raw text to parse for a document.
 */
namespace Demands.Application.View.DTO.Queries;

public class ParseImplementationDocumentQueryViewDTO : DocumentQueryViewDTO
{
    public string Text { get; set; }
}
