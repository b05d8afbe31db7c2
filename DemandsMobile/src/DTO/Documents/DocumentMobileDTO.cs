using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures.Acquaintances;
using System;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents
{
    /// <summary>
    /// Базовый класс документа
    /// </summary>
    public abstract class DocumentMobileDTO : MobileDTO
    {
        /// <summary>
        /// Идентификатор документа
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Регистрационный номер
        /// </summary>
        public string Number { get; set; } = default!;
        /// <summary>
        /// Заголовок
        /// </summary>
        public string Title { get; set; } = default!;
        /// <summary>
        /// Описание
        /// </summary>
        /// <remarks>
        /// Может быть пустым
        /// </remarks>
        public string Text { get; set; } = default!;
        /// <summary>
        /// Состояние документа
        /// </summary>
        public DocumentState State { get; set; }
        /// <summary>
        /// Плановый срок
        /// </summary>
        /// <remarks>
        /// Может быть пустым
        /// </remarks>
        public DateTime? Deadline { get; set; }
        /// <summary>
        /// Дата регистрации
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Признак документа ДСП
        /// </summary>
        public SecurityClassification SecurityClassification { get; set; }
        /// <summary>
        /// Гриф ограничения доступа документа (в случае не документа ДСП опускается)
        /// </summary>
        public string SecurityClassificationNumber { get; set; }
        /// <summary>
        /// Документ-основание
        /// </summary>
        /// <remarks>
        /// Может быть пустым
        /// </remarks>
        public DocumentInfoMobileDTO? Request { get; set; }
        /// <summary>
        /// Список рассылки документа
        /// </summary>
        public List<string> ReceiversOrgUnits { get; set; }
        /// <summary>
        /// Автор документа
        /// </summary>
        public AppointmentMobileDTO Author { get; set; } = default!;
        /// <summary>
        /// Тип документа
        /// </summary>
        public DocumentTypeMobileDTO DocumentType { get; set; } = default!;
        /// <summary>
        /// Список простых вложений документа
        /// </summary>
        public List<AttachmentMobileDTO> Attachments { get; set; }
        /// <summary>
        /// Настраиваемые поля документа
        /// </summary>
        public Dictionary<string, object?> CustomFields { get; set; }
        /// <summary>
        /// Starts as a new instance so the distribution is present even when nothing was assigned.
        /// </summary>
        public AcquaintanceDistributionMobileDTO AcquaintanceDistribution { get; set; } = new ();
        /// <summary>
        /// Attachments and ReceiversOrgUnits start as empty lists so callers can add to them
        /// without a null check; CustomFields gets no such default and stays null until assigned.
        /// </summary>
        public DocumentMobileDTO()
        {
            Attachments = new ();
            ReceiversOrgUnits = new ();
        }
    }
}
