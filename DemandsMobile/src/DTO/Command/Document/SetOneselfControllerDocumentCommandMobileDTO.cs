using System;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда на установку текущего сотрудника контролером слота реализации </summary>
    public class SetOneselfControllerDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Идентификатор задачи </summary>
        public Guid TaskId { get; set; }

        /// <summary> Состав SetControllersDocumentCommandMobileDTO </summary>
        public SetControllersDocumentCommandMobileDTO SetControllersCommand { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "SetOneselfControllerDocumentCommand";
    }
}
