namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда на отправку документа на согласование/утверждение </summary>
    public abstract class SendToApprovementBaseDocumentCommandMobileDTO : DocumentCommandMobileDTO
    { }
}
