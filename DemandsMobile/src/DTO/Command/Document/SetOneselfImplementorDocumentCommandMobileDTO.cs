using System;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary>
    /// Команда "Взять в работу" автоматически установит текущего сотрудника исполнителем с отчетной,
    /// для реализации этого он должен быть проставлен как соисполнитель при перенаправлении для ознакомления.
    /// </summary>
    public class SetOneselfImplementorDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Комментарий (отчеты и контроль) </summary>
        public string Comment { get; set; }

        /// <summary> Срок (отчеты и контроль) </summary>
        public DateTime? Deadline { get; set; }

        /// <summary> Состав AcquaintanceWithDocumentCommandMobileDTO </summary>
        public AcquaintanceWithDocumentCommandMobileDTO AcquaintanceWithCommand { get; set; }

        /// <summary> Состав SetResponsiblesDocumentCommandMobileDTO </summary>
        public SetResponsiblesDocumentCommandMobileDTO SetResponsiblesCommand { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "SetOneselfImplementorDocumentCommand";
    }
}
