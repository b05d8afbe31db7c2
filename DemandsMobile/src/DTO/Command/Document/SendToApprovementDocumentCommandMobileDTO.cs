namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда на отправку документа на согласование</summary>
    public class SendToApprovementDocumentCommandMobileDTO : SendToApprovementBaseDocumentCommandMobileDTO
    {
        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "SendToApprovementDocumentCommand";
    }
}
