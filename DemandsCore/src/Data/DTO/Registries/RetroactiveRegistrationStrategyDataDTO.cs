using Demands.Core.Model.Registries;

namespace Demands.Core.Data.DTO.Registries;

public class RetroactiveRegistrationStrategyDataDTO : DataDTO
{
    public RetroactiveRegistrationStrategyType? Type { get; set; }
    /// <summary>Separator of the fraction part added to numbers registered back-dated.</summary>
    public string FractionNumberSeparator { get; set; }
    /// <summary>Numbers reserved at the end of each working day for back-dated registration.</summary>
    public int? ReservationCount { get; set; }
}
