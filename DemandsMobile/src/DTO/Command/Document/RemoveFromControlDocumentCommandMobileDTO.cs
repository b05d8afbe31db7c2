/*
 * Removes a document from control and adds nothing to the inherited members.
 */
namespace Demands.Mobile.DTO.Command.Document
{
    public class RemoveFromControlDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public override string CommandTypeName => "RemoveFromControlDocumentCommand";
    }
}
