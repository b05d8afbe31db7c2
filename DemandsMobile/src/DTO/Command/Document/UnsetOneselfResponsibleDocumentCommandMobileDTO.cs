using System;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary>
    /// Команда "Не отвечать за реализацию" удалит текущего сотрудника из состава ответственных.
    /// </summary>
    public class UnsetOneselfResponsibleDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary>Идентификатором задачи либо назначения или делегирования ответственности или процесса подчиненного.</summary>
        public Guid? TaskId => GranterDelegation?.TaskId ?? Slot?.TaskId;

        /// <summary> Слот реализации </summary>
        public ImplementationSlotMobileDTO Slot { get; set; }

        /// <summary> Делегирование ответственности </summary>
        public ImplementationDelegationMobileDTO GranterDelegation { get; set; }

        /// <summary> Комментарий (что бы не потерять кому передал) </summary>
        public string Comment { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "UnsetOneselfResponsibleDocumentCommand";
    }
}
