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
        Pending = 6
    }
}
