using System.ComponentModel.DataAnnotations;

namespace Demands.Mobile.DTO.Documents.Orders
{
    /// <summary>
    /// Причина отсутствия на рабочем месте
    /// </summary>
    public enum AbsenceReason
    {
        /// <summary>
        /// Очередной ежегодный оплачиваемый отпуск
        /// </summary>
        [Display(Name = "Очередной ежегодный оплачиваемый отпуск")]
        AnnualPaidVacation = 0,

        /// <summary>
        /// Временная нетрудоспособность с предоставлением листка нетрудоспособности
        /// </summary>
        [Display(Name = "Временная нетрудоспособность")]
        TemporaryWorkIncapacity = 1,

        /// <summary>
        /// Служебная командировка
        /// </summary>
        [Display(Name = "Служебная командировка")]
        BusinessTrip = 2,

        /// <summary>
        /// Отпуск без сохранения заработной платы
        /// </summary>
        [Display(Name = "Отпуск без сохранения заработной платы")]
        Furlough = 3,

        /// <summary>
        /// Иная
        /// </summary>
        [Display(Name = "Иная")]
        Other = 4,
    }
}
