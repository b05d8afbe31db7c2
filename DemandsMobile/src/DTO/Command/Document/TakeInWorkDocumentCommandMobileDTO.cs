using System;
using System.ComponentModel.DataAnnotations;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда "Взять в работу" автоматически установит текущего сотрудника исполнителем с отчетной,
    /// для реализации этого он должен быть проставлен как соисполнитель при перенаправлении для ознакомления.
    /// </summary>
    public class TakeInWorkDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Идентификатор задачи (когда null, устанавливаем действие без задачи) </summary>
        public Guid? TaskId => Slot?.TaskId;

        /// <summary> Слот ознакомления </summary>
        public ImplementationSlotMobileDTO Slot { get; set; }

        /// <summary> Состав AcquaintanceWithDocumentCommandMobileDTO </summary>
        public AcquaintanceWithDocumentCommandMobileDTO AcquaintanceWithCommand { get; set; }

        /// <summary> Состав SetResponsiblesDocumentCommandMobileDTO </summary>
        public SetResponsiblesDocumentCommandMobileDTO SetResponsiblesCommand { get; set; }

        /// <summary> Настаивать на отвтетственности? (Если нет UnsetOneselfCommand) </summary>
        [Required]
        public bool? InsistOnImplementing { get; set; }

        /// <summary> Состав ImplementDocumentCommandMobileDTO </summary>
        public ImplementDocumentCommandMobileDTO ImplementCommand { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "TakeInWorkDocumentCommand";
    }
}
