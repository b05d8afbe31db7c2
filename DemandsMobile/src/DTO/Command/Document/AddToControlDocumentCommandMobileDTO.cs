/*
 * Places a document under control and needs only the inherited identifiers.
 */
namespace Demands.Mobile.DTO.Command.Document
{
    public class AddToControlDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public override string CommandTypeName => "AddToControlDocumentCommand";
    }
}
