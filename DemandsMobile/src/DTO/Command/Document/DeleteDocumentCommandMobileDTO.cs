/*
 * Deletes a document and carries no data beyond the inherited members.
 */
namespace Demands.Mobile.DTO.Command.Document
{
    public class DeleteDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public override string CommandTypeName => "DeleteDocumentCommand";
    }
}
