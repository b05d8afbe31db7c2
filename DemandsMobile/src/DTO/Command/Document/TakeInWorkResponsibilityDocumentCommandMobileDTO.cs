using System;
using System.ComponentModel.DataAnnotations;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда "Взять в оработу ответственность" автоматически установит текущего сотрудника исполнителем с отчетной,
    /// для реализации этого он должен быть проставлен как ответственный при делегировании ответственности.</summary>
    public class TakeInWorkResponsibilityDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary>Идентификатором задачи либо назначения или делегирования ответственности или процесса подчиненного.</summary>
        public Guid? TaskId => Delegation?.TaskId ?? Slot?.TaskId;

        /// <summary> Слот реализации </summary>
        public ImplementationSlotMobileDTO Slot { get; set; }

        /// <summary> Делегирование ответственности </summary>
        public ImplementationDelegationMobileDTO Delegation { get; set; }

        /// <summary> Состав AcquaintanceWithDocumentCommandMobileDTO </summary>
        public AcquaintanceWithDocumentCommandMobileDTO AcquaintanceWithCommand { get; set; }

        /// <summary> Состав SetResponsiblesDocumentCommandMobileDTO </summary>
        public SetResponsiblesDocumentCommandMobileDTO SetResponsiblesCommand { get; set; }

        /// <summary> Настаивать на отметке о планируемой готовности к реализации? </summary>
        [Required]
        public bool? InsistOnMarkingAsReadyForImplement { get; set; }

        /// <summary> Состав MarkAsReadyForImplementDocumentCommandMobileDTO </summary>
        public MarkAsReadyForImplementDocumentCommandMobileDTO MarkAsReadyForImplementCommand { get; set; }

        /// <summary> Настаивать на отвтетственности? (Если нет UnsetOneselfCommand) </summary>
        [Required]
        public bool? InsistOnImplementing { get; set; }

        /// <summary> Состав ImplementDocumentCommandMobileDTO </summary>
        public ImplementDocumentCommandMobileDTO ImplementCommand { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "TakeInWorkResponsibilityDocumentCommand";
    }
}
