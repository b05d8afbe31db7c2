using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Отменить команду отказа согласования документа </summary>
    public class RevertRefuseToApproveDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Слот согласования </summary>
        public ApprovementSlotMobileDTO Slot { get; set; }

        /// <summary> Комментарий к отмене отказа согласования </summary>
        public string Comment { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "RevertRefuseToApproveDocumentCommand";
    }
}
