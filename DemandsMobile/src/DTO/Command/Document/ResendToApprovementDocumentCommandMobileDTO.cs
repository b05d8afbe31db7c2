/*
 * Resends to approval and adds nothing to the send-to-approvement base except its CommandTypeName.
 */
namespace Demands.Mobile.DTO.Command.Document
{
    public class ResendToApprovementDocumentCommandMobileDTO : SendToApprovementBaseDocumentCommandMobileDTO
    {
        public override string CommandTypeName => "ResendToApprovementDocumentCommand";
    }
}
