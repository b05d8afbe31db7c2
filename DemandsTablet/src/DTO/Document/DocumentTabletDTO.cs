using System;
using System.Collections.Generic;
using Demands.Tablet.DTO.Employee;

namespace Demands.Tablet.DTO.Document
{
    /// <summary>
    /// Документ
    /// </summary>
    public class DocumentTabletDTO : TabletDTO
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public DocumentTabletDTO()
        {
            // Attachments and Commands start as empty lists. Scratches is not initialised and
            // stays null unless the server supplies it.
            Attachments = new List<AttachmentTabletDTO>();
            // Typed as object so the raw JSON can be deserialized first and then replaced with
            // typed commands by DocumentClientTabletService.
            Commands = new List<object>();
        }

        /// <summary>
        /// Id документа
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Заголовок документа
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Регистрационный номер
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Состояние
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Содержимое
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Тип документа
        /// </summary>
        public DocumentTypeTabletDTO DocumentType { get; set; }

        /// <summary>
        /// Автор
        /// </summary>
        public AppointmentTabletDTO Author { get; set; }

        /// <summary>
        /// Вложения
        /// </summary>
        public List<AttachmentTabletDTO> Attachments { get; set; }

        /// <summary>
        /// Рукописи поверх документов
        /// </summary>
        public List<ScratchListTabletDTO> Scratches { get; set; }

        /// <summary>
        /// Команды которые можно выполнить над документом
        /// </summary>
        public List<object> Commands { get; set; }
    }
}
