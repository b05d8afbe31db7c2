using System.Collections.Generic;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Перенаправить для ознакомления </summary>
    public class SendToAcquaintanceDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Слот согласования и в случае письма с проектом распределения </summary>
        public ApprovementSlotMobileDTO Slot { get; set; }

        /// <summary> Должности сотрудников, которые будут ознакомлены </summary>
        public List<AppointmentMobileDTO> AcquaintanceAppointments { get; set; }

        /// <summary> Должностные лица, на которых пишется распределение (только для письма с проектом распределения) </summary>
        public List<OrgUnitMobileDTO> AcquaintanceOrgUnits { get; set; }

        /// <summary> Комментарий к ознакомлению </summary>
        public string Comment { get; set; }

        /// <summary> Перечень предлагаемых комментариев </summary>
        public List<string> SuggestedComments { get; set; }

        /// <summary> Состав SetResponsiblesDocumentCommandMobileDTO </summary>
        public SetResponsiblesDocumentCommandMobileDTO SetResponsiblesCommand { get; set; }

        /// <summary> Состав SetOneselfImplementorDocumentCommandMobileDTO </summary>
        public SetOneselfImplementorDocumentCommandMobileDTO SetOneselfImplementorCommand { get; set; }

        /// <summary> Состав ImplementDocumentCommandMobileDTO </summary>
        public ImplementDocumentCommandMobileDTO ImplementCommand { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "SendToAcquaintanceDocumentCommand";

        /// <summary> Создать команду перенаправления для ознакомления </summary>
        public SendToAcquaintanceDocumentCommandMobileDTO()
        {
            // Only the appointments and suggested comments start as empty lists.
            // AcquaintanceOrgUnits stays null until set, and it applies only to a letter with a
            // distribution project.
            AcquaintanceAppointments = new List<AppointmentMobileDTO>();
            // Suggested comments start empty so the client can add server-provided text without a
            // null check.
            SuggestedComments = new List<string>();
        }
    }
}
