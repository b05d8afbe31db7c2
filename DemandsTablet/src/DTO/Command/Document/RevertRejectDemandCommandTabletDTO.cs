using Demands.Tablet.DTO.Signatures;

namespace Demands.Tablet.DTO.Command.Document
{
    /// <summary>
    /// DTO команды отмены отказа от согласования документа
    /// </summary>
    public class RevertRejectDemandCommandTabletDTO : DocumentCommandTabletDTO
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
