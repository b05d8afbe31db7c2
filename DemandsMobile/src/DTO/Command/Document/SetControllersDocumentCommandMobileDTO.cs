using System;
using System.Collections.Generic;
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда на установку контролеров реализации </summary>
    public class SetControllersDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Слот </summary>
        public Guid SlotId { get; set; }

        /// <summary> Роль </summary>
        public Guid SeatId { get; set; }

        /// <summary> Контролеры </summary>
        public List<ControllerMobileDTO> Controllers { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "SetControllersDocumentCommand";

        /// <summary> Создать команду установки контролеров реализации  </summary>
        public SetControllersDocumentCommandMobileDTO()
        {
            // The list starts empty so controllers can be appended directly. SlotId and SeatId are
            // non-nullable Guids and default to Guid.Empty unless they are set.
            Controllers = new List<ControllerMobileDTO>();
        }

        /// <summary> Назначаемый контролер </summary>
        public class ControllerMobileDTO : MobileDTO
        {
            /// <summary> Назначаемый контролер </summary>
            public AppointmentMobileDTO Appointment { get; set; }
        }
    }
}
