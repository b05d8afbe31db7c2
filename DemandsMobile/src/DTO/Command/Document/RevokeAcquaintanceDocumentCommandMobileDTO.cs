using System.Collections.Generic;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures.Acquaintances;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда на отмену ознакомления для всех указанных сотрудников </summary>
    public class RevokeAcquaintanceDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Должности сотрудников </summary>
        public List<AppointmentMobileDTO> AcquaintanceAppointments { get; set; }

        /// <summary> Слоты, в которых будут отменены ознакомления </summary>
        public List<AcquaintanceSlotMobileDTO> RevokedSlots { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "RevokeAcquaintanceDocumentCommand";

        /// <summary> Создать команду отмены ознакомления  </summary>
        public RevokeAcquaintanceDocumentCommandMobileDTO()
        {
            // Both lists start empty so a freshly built command serializes arrays rather than
            // nulls, and callers can add items without creating the lists first.
            AcquaintanceAppointments = new List<AppointmentMobileDTO>();
            // The slots revoked here are separate from the appointments above, so either list may
            // stay empty.
            RevokedSlots = new List<AcquaintanceSlotMobileDTO>();
        }
    }
}
