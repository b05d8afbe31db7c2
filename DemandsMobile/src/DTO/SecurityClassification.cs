using System.ComponentModel.DataAnnotations;

namespace Demands.Mobile.DTO
{
    /// <summary>
    /// Гриф секретности
    /// </summary>
    public enum SecurityClassification
    {
        /// <summary>
        /// Не указан, открытая информация
        /// </summary>
        [Display(Name = "Без грифа")]
        None,
        /// <summary>
        /// Для служебного пользования
        /// </summary>
        [Display(Name = "ДСП")]
        Internal,
        /// <summary>
        /// Конфиденциально
        /// </summary>
        [Display(Name = "Конфиденциально")]
        Confidential
    }
}
