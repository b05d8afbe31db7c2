using System.ComponentModel.DataAnnotations;

namespace Demands.Mobile.DTO.Documents.Correspondences
{
    /// <summary>
    /// Способ доствки
    /// </summary>
    public enum DeliveryMethod
    {
        /// <summary>
        /// Письмо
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
        /// ККСПД
        /// </summary>
        [Display(Name = "ККСПД")]
        NetworkFolder
    }
}
