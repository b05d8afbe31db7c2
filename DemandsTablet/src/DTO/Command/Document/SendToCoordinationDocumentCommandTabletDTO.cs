using Demands.Tablet.DTO.Signatures;
using Demands.Tablet.DTO.Employee;
using System;

namespace Demands.Tablet.DTO.Command.Document
{
    /// <summary>
    /// Команда отправки докумета коордиатору
    /// </summary>
    public class SendToCoordinationDocumentCommandTabletDTO : DocumentCommandTabletDTO
    {
        /// <summary>
        /// Id включаемого в маршрут сотрудника
        /// </summary>
        public Guid CoordinatorAppointmentId { get; set; }

        /// <summary>
        /// Id выбранного листа с рукописями
        /// </summary>
        public Guid ScratchListId { get; set; }
    }
}
