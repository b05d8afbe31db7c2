using System.ComponentModel.DataAnnotations;

namespace Demands.Mobile.DTO.Documents.MeetingProtocols
{
    /// <summary>
    /// Тип срока поручения протокола совещания
    /// </summary>
    public enum MeetingProtocolTaskDeadlineType
    {
        /// <summary>
        /// В срок
        /// </summary>
        [Display(Name = "Дата")]
        OnTime,
        /// <summary>
        /// Перенесен
        /// </summary>
        [Display(Name = "Срок перенесен")]
        Postponed,
        /// <summary>
        /// Приостановлен
        /// </summary>
        [Display(Name = "Приостановлено")]
        Suspended,
        /// <summary>
        /// Не определен
        /// </summary>
        [Display(Name = "Без срока")]
        None
    }
}
