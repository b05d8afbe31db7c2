using System.ComponentModel.DataAnnotations;

namespace Demands.Mobile.DTO.Documents.Orders
{
    /// <summary>
    /// Форма поручения
    /// </summary>
    public enum DirectiveForm
    {
        /// <summary>
        /// Требую
        /// </summary>
        [Display(Name = "Требую")]
        Demand,
        /// <summary>
        /// Обязываю
        /// </summary>
        [Display(Name = "Обязываю")]
        Obligation,
        /// <summary>
        /// Предлагаю
        /// </summary>
        [Display(Name = "Предлагаю")]
        Suggestion,
        /// <summary>
        /// Распоряжаюсь
        /// </summary>
        [Display(Name = "Распоряжаюсь")]
        Directive
    }
}
