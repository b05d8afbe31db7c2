using Demands.Tablet.DTO.Employee;
using System;
using System.Collections.Generic;

namespace Demands.Tablet.DTO.Command.Document
{
    /// <summary>
    /// Команды которая даёт возможность отменить отправку документа на согласование всем коордиаторам разом
    /// Отдельная команда, а не ссылка на <see cref="SendToCoordinationDocumentCommandTabletDTO"/> потому что нужно сливать листы с
    /// черновиками
    /// </summary>
    public class RevokeCoordinationDocumentCommandTabletDTO : DocumentCommandTabletDTO
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public RevokeCoordinationDocumentCommandTabletDTO()
        {
            // Starts as an empty list, so a command created without ids carries an empty array
            // rather than null.
            CoordinatorsAppointmentsIds = new List<Guid>();
        }

        /// <summary>
        /// Id назначений согласующих которым надо отозаать
        /// </summary>
        public List<Guid> CoordinatorsAppointmentsIds { get; set; }
    }
}
