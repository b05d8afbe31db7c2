using System.Collections.Generic;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда на отправку на предварительное согласование </summary>
    public class SendToPreapprovementDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Слот предварительного согласования </summary>
        public ApprovementSlotMobileDTO ApprovementSlot { get; set; }

        /// <summary> Должности сотрудников которым направлено согласование </summary>
        public List<PreapproverViewDTO> Preapprovers { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "SendToPreapprovementDocumentCommand";

        /// <summary> Создать команду отправки на предварительное согласование </summary>
        public SendToPreapprovementDocumentCommandMobileDTO()
        {
            // The list starts empty so callers can add preapprovers one by one. Each entry pairs a
            // signer with its own comment, so two entries for the same appointment may carry
            // different comments.
            Preapprovers = new List<PreapproverViewDTO>();
        }

        /// <summary> Вьюха предварительного согласования </summary>
        public class PreapproverViewDTO
        {
            /// <summary> Подписывающий (должность или подразделение) </summary>
            public AppointmentMobileDTO Appointment { get; set; }

            /// <summary> Комментарий </summary>
            public string Comment { get; set; }
        }
    }
}
