using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда на отзыв подписи документа </summary>
    public class RevokeSignDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Слот согласования </summary>
        public ApprovementSlotMobileDTO Slot { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "RevokeSignDocumentCommand";
    }
}
