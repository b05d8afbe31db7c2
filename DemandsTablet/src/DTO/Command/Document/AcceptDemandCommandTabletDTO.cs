using Demands.Tablet.DTO.Signatures;
using System;

namespace Demands.Tablet.DTO.Command.Document
{
    /// <summary>
    /// DTO команды согласования документа
    /// </summary>
    public class AcceptDemandCommandTabletDTO : DocumentCommandTabletDTO
    {
        /// <summary>
        /// Выбранный слот
        /// </summary>
        public ApprovementSlotTabletDTO Slot { get; set; }

        /// <summary>
        /// Id выбранного листа с поручением
        /// </summary>
        public Guid? ScratchListId { get; set; }

        /// <summary>
        /// Комментарий согласующего
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// УЭП
        /// </summary>
        public string DigitalSignature { get; set; }

        /// <summary>
        /// Серийный номер ключа ЭП
        /// </summary>
        public string DigitalSerialNumber { get; set; }

        /// <summary>
        /// Для установки подписи нужно указать загруженный файл
        /// </summary>
        public Guid? DigitallySignedFileId { get; set; }
    }
}
