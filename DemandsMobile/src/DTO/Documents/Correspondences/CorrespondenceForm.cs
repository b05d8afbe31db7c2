using System.ComponentModel.DataAnnotations;

namespace Demands.Mobile.DTO.Documents.Correspondences
{
    /// <summary>
    /// Форма корреспонденции
    /// </summary>
    public enum CorrespondenceForm
    {
        /// <summary>
        /// Неопределен
        /// </summary>
        [Display(Name = "Без типа")]
        Unknown,
        /// <summary>
        /// Бумажное
        /// </summary>
        [Display(Name = "Письмо")]
        Mail,
        /// <summary>
        /// ЭП
        /// </summary>
        [Display(Name = "Электронное письмо")]
        Email,
        /// <summary>
        /// Факс
        /// </summary>
        [Display(Name = "Факс")]
        Fax,
        /// <summary>
        /// Факс и письмо
        /// </summary>
        [Display(Name = "Факс и письмо")]
        FaxWithMail,
        /// <summary>
        /// Издание
        /// </summary>
        [Display(Name = "Издание")]
        Publication,
        /// <summary>
        /// Техническая документация
        /// </summary>
        [Display(Name = "Техническая документация")]
        TechnicalDocumentation,
        /// <summary>
        /// Письмо и оригинал
        /// </summary>
        [Display(Name = "Электронное письмо и оригинал")]
        EmailWithOriginal,
    }
}
