using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Отменить команду отклонения документа </summary>
    public class RevertRejectDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Слот согласования </summary>
        public ApprovementSlotMobileDTO Slot { get; set; }

        /// <summary> Комментарий к отмене отклонения</summary>
        public string Comment { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "RevertRejectDocumentCommand";
    }
}
