using System;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда "Не контролировать" удалит текущего сотрудника из состава контролеров реализации </summary>
    public class UnsetOneselfControllerDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Слот </summary>
        public Guid SlotId { get; set; }

        /// <summary> Роль </summary>
        public Guid SeatId { get; set; }

        /// <summary> Комментарий (что бы не потерять с кем пересечься) </summary>
        public string Comment { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "UnsetOneselfControllerDocumentCommand";
    }
}
