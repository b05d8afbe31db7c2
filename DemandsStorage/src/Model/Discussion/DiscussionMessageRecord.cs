using System;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;

namespace Demands.Storage.Model.Discussion
{
    public class DiscussionMessageRecord : Record
    {
        /// <summary>
        /// Содержимое сообщения
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// Дата редактирования, не заполняется до первого редактирования
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// Дата удаления, не заполняется, пока сообщение не удалено
        /// </summary>
        public DateTime? DeleteTime { get; set; }
        /// <summary>
        /// Сотрудник - отправитель (не совпадает с Id сотрудника).
        /// </summary>
        public Guid SenderProfileRealEmployeeId { get; set; }
        /// <summary>
        /// The sender profile is identified by the real employee id, this type and the appointment
        /// id together.
        /// </summary>
        public ProfileType SenderProfileType { get; set; }
        public Guid SenderProfileAppointmentId { get; set; }
        /// <summary>
        /// Получатели
        /// </summary>
        public List<DiscussionMessageReceiverRecord> Receivers { get; set; }
        /// <summary>
        /// Прочтения сообщения
        /// </summary>
        public List<DiscussionMessageReadoutRecord> Readouts { get; set; }
        /// <summary>
        /// Связь с обсуждаемым документом
        /// </summary>
        public DocumentRecord Document { get; set; }
        /// <summary>
        /// Связь с обсуждаемым документом
        /// </summary>
        public Guid DocumentId { get; set; }
        /// <summary>
        /// Кэширует вложения сообщения
        /// </summary>
        public string AttachmentsJson { get; set; }
        /// <summary>
        /// Количество вложений
        /// </summary>
        public int AttachmentsCount { get; set; }
        /// <summary>Сообщение, на которое ответили (цитата)</summary>
        public Guid? QuoteId { get; set; }
        /// <summary>Цитируемое сообщение</summary>
        public DiscussionMessageRecord Quote { get; set; }

        /// <summary>
        /// Collections start empty so new messages can add receivers and readouts without null
        /// checks.
        /// </summary>
        public DiscussionMessageRecord()
        {
            Receivers = new List<DiscussionMessageReceiverRecord>();
            Readouts = new List<DiscussionMessageReadoutRecord>();
        }
    }
}
