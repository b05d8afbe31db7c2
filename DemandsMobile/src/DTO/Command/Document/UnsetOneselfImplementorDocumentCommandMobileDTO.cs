using System;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда "Не участвовать в реализации" удалит текущего сотрудника из состава исполнителей </summary>
    public class UnsetOneselfImplementorDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Идентификатор задачи (когда null, устанавливаем действие без задачи) </summary>
        public Guid? TaskId => Slot?.TaskId;

        /// <summary> Слот реализации </summary>
        public ImplementationSlotMobileDTO Slot { get; set; }

        /// <summary> Комментарий (что бы не потерять с кем пересечься) </summary>
        public string Comment { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "UnsetOneselfImplementorDocumentCommand";
    }
}
