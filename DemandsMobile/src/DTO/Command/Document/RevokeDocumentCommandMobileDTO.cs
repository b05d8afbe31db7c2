namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда на отмену действия над документом </summary>
    public class RevokeDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Комментарий (что бы не потерять подписывающего) </summary>
        public string Comment { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "RevokeDocumentCommand";
    }
}
