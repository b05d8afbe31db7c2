using System;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда "Взять в работу ответственность" автоматически установит текущего сотрудника исполнителем с отчетной,
    /// для реализации этого он должен быть проставлен как ответственный при делегировании ответственности.</summary>
    public class SetOneselfResponsibleDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Идентификатором задачи либо назначения или делегирования ответственности или процесса подчиненного.</summary>
        public Guid? TaskId => GranterDelegation?.TaskId ?? Slot?.TaskId;

        /// <summary> Слот реализации </summary>
        public ImplementationSlotMobileDTO Slot { get; set; }

        /// <summary> Делегирование ответственности </summary>
        public ImplementationDelegationMobileDTO GranterDelegation { get; set; }

        /// <summary> Комментарий </summary>
        public string Comment { get; set; }

        /// <summary> Срок </summary>
        public DateTime? Deadline { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "SetOneselfResponsibleDocumentCommand";
    }
}
