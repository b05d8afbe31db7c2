using Demands.Tablet.DTO.Signatures;

namespace Demands.Tablet.DTO.Command.Document
{ 
    /// <summary>
    /// DTO команды отмены согласования документа
    /// </summary>
    public class RevertAcceptDemandCommandTabletDTO : DocumentCommandTabletDTO
    {
        /// <summary>
        /// Выбранный слот
        /// </summary>
        public ApprovementSlotTabletDTO Slot { get; set; }

        /// <summary>
        /// Комментарий согласующего
        /// </summary>
        public string Comment { get; set; }
    }
}
