using System.ComponentModel.DataAnnotations;

namespace Demands.Mobile.DTO.Documents.Correspondences
{
    /// <summary>
    /// Состояние выдачи оригинальных бумажных носителей
    /// </summary>
    public enum CorrespondenceOriginalIssueState
    {
        /// <summary>
        /// Выдан
        /// </summary>
        [Display(Name = "Оригинал выдан получателю")]
        Proposed,
        /// <summary>
        /// Подтвержден получателем
        /// </summary>
        [Display(Name = "Получение оригинала подтверждено")]
        Accepted,
        /// <summary>
        /// Не подтвержден получателем
        /// </summary>
        [Display(Name = "Получение оригинала не подтверждено")]
        Rejected,
        /// <summary>
        /// Возвращен
        /// </summary>
        [Display(Name = "Оригинал возвращен")]
        Returned,
        /// <summary>
        /// Запрошен получателем
        /// </summary>
        [Display(Name = "Оригинал запрошен")]
        Requested,
        /// <summary>
        /// Отказано в выдаче
        /// </summary>
        [Display(Name = "Отказано в выдаче оригинала")]
        Refused
    }
}
