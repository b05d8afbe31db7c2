using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.Registries;

/// <summary>
/// Kind of <see cref="RetroactiveRegistrationStrategy"/>. ReservationWithMark and
/// FractionNumberWithMark are other names of the two kinds.
/// </summary>
public enum RetroactiveRegistrationStrategyType
{
    [Display(Name = "Резервирование номеров")] ReserveAdditionalNumbers = 1,
    ReservationWithMark = ReserveAdditionalNumbers,
    [Display(Name = "Дробный номер")] AddFractionNumber = 2,
    FractionNumberWithMark = AddFractionNumber
}
