using System;
using Demands.Tablet.DTO.Employee;

namespace Demands.Tablet.DTO.Command
{
    /// <summary>
    /// Информация о делегировании документа
    /// </summary>
    public class DocumentCommandDelegationTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id Empowerment
        /// </summary>
        public Guid EmpowermentSlotId { get; set; }

        /// <summary>
        /// Кто делегировал
        /// </summary>
        public AppointmentTabletDTO Granter { get; set; }

        /// <summary>
        /// Кому делегированно
        /// </summary>
        public ProfileTabletDTO ReceiverProfile { get; set; }

        /// <summary>
        /// Время делегирования
        /// </summary>
        public DateTime GrantTime { get; set; }
    }
}
