using System.ComponentModel.DataAnnotations;

namespace Demands.Mobile.DTO.Documents {
    /// <summary>
    /// Текущее состояние документа
    /// </summary>
    public enum DocumentState
    {
        /// <summary>
        /// На исполнении
        /// </summary>
        [Display(Name = "На исполнении")]
        Implementing,
        /// <summary>
        /// Отклонен/ возвращен
        /// </summary>
        [Display(Name = "Отклонено")]
        Rejected,
        /// <summary>
        /// На согласовании
        /// </summary>
        [Display(Name = "На согласовании")]
        Approving,
        /// <summary>
        /// Завершен
        /// </summary>
        [Display(Name = "Исполнено")]
        Implemented,
        /// <summary>
        /// Отозван
        /// </summary>
        [Display(Name = "Отозвано")]
        Revoked,
        /// <summary>
        /// Удален после согласования
        /// </summary>
        [Display(Name = "Удалено")]
        Deleted,
        /// <summary>
        /// Отказано в исполнении
        /// </summary>
        [Display(Name = "Отказано в исполнении")]
        RefusedToImplement,
        /// <summary>
        /// Черновик
        /// </summary>
        [Display(Name = "Черновик")]
        Draft,
        /// <summary>
        /// На редактировании
        /// </summary>
        [Display(Name = "На редактировании")]
        Editing,
        /// <summary>
        /// Согласован
        /// </summary>
        [Display(Name = "Согласовано")]
        Approved
    }
}
