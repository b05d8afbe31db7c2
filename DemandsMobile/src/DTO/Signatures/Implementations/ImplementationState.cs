using System.ComponentModel.DataAnnotations;

namespace Demands.Mobile.DTO.Signatures.Implementations
{
    /// <summary>
    /// Состояние поручения на исполнение
    /// </summary>
    public enum ImplementationState
    {
        /// <summary>
        /// Не начат
        /// </summary>

        [Display(Name = "Ожидание исполнения")]
        NotStarted,
        /// <summary>
        /// Выполняется
        /// </summary>
        [Display(Name = "В процессе исполнения")]
        Started,
        /// <summary>
        /// Выполнен
        /// </summary>
        [Display(Name = "Исполнено")]
        Implemented = 3,
        /// <summary>
        /// Не выполнен
        /// </summary>
        [Display(Name = "Отказано в исполнении")]
        Refused = 4,
        /// <summary>
        /// Отменено исполнение
        /// </summary>
        [Display(Name = "Исполнение отменено")]
        Revoked = 5,
        /// <summary>
        /// На исполнении
        /// </summary>
        [Display(Name = "На исполнении")]
        Pending = 6,
        /// <summary>
        /// Поручение назначено исполнителю, исполнение не завершено
        /// </summary>
        [Display(Name = "Назначено")]
        SlotAssigned = 7,
        /// <summary>
        /// Поручение и все делегирования по нему исполнены
        /// </summary>
        [Display(Name = "Исполнено")]
        SlotAndDelegationsDone = 8,
        /// <summary>
        /// Поручение возвращено на доработку
        /// </summary>
        [Display(Name = "Возвращено на доработку")]
        SlotAssignedTaskReturn = 9,
        /// <summary>
        /// Делегирование исполнено
        /// </summary>
        [Display(Name = "Делегирование исполнено")]
        DelegationDone = 10,
        /// <summary>
        /// Состояние не определено
        /// </summary>
        [Display(Name = "Не определено")]
        Unknown = 11
    }
}
