using Demands.Tablet.DTO.Signatures;
using System;

namespace Demands.Tablet.DTO.Command.Document
{
    /// <summary>
    /// DTO команды отказа от согласования документа
    /// </summary>
    public class RejectDemandCommandTabletDTO : DocumentCommandTabletDTO
    {
        /// <summary>
        /// Выбранный слот
        /// </summary>
        public ApprovementSlotTabletDTO Slot { get; set; }

        /// <summary>
        /// Id выбранного листа с резолюцией
        /// </summary>
        public Guid? ScratchListId { get; set; }

        /// <summary>
        /// Комментарий согласующего
        /// </summary>
        public string Comment { get; set; }
    }
}
